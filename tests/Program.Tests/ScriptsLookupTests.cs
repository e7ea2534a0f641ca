/*
 * Exercises the platform's three script pickers end to end. Each test registers scripts or builds
 * operands, then opens a picker through Open with PluginParameters that usually carry a selection
 * callback. It drives the window the way a user would: search events, key presses, double-clicks
 * and context menus. The tree is read through TreeOf and walked with Flatten from the statically
 * imported helpers. Texts the pickers show or save are read from the plugin assembly by S rather
 * than written out. Some tests read or overwrite the pickers' static GeneralSettings, which lives
 * for the whole process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;
using Xunit;
using IndicatorsLookup = global::ScriptsLookupPlugin.IndicatorScreenPlugin;
using StrategiesLookup = global::ScriptsLookupPlugin.StrategiesLookupPlugin;
using OperandsLookup = global::ScriptsLookupPlugin.ScreenerOperandLookup;
using static Program.Tests.LookupTreesTests;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The scripts pickers (002): indicators and strategies that the platform loaded, and a screener's operands,
    /// picked from a tree, as a chart or a screener opens them.
    /// </summary>
    public class ScriptsLookupTests
    {
        /// <summary>
        /// Minimal one-line indicators that exist only to be registered under different folders;
        /// the tree shows them by their type names.
        /// </summary>
        public sealed class ChannelLine : Indicator
        {
            public ChannelLine() : base(nameof(ChannelLine), 1) { }

            protected override double[] Calculate(HistoricalData data, int index) => new double[1];
        }

        public sealed class TrendLine : Indicator
        {
            public TrendLine() : base(nameof(TrendLine), 1) { }

            protected override double[] Calculate(HistoricalData data, int index) => new double[1];
        }

        /// <summary>
        /// Registered under the common folder, so the first test can check that it is left out of
        /// the list.
        /// </summary>
        public sealed class SharedLine : Indicator
        {
            public SharedLine() : base(nameof(SharedLine), 1) { }

            protected override double[] Calculate(HistoricalData data, int index) => new double[1];
        }

        /// <summary>
        /// Separate empty strategy types, so each strategy test registers its own script and finds
        /// it by the info its registration returned.
        /// </summary>
        public sealed class PickedStrategy : Strategy
        {
        }

        public sealed class KeptStrategy : Strategy
        {
        }

        /// <summary>
        /// An operand handed to the screener picker directly; Name mirrors Title, and a null Group
        /// puts it in the picker's default operands group, as the last tests assert.
        /// </summary>
        private sealed class Operand : IExpressionOperand
        {
            public Operand(string group, string title, string description = null)
            {
                this.Group = group;
                this.Title = title;
                this.Description = description;
            }

            public string Group { get; }
            public string Name => this.Title;
            public string Title { get; }
            public string Description { get; }
            public ExpressionOperandType OperandType => default;
            public ExpressionOperandDataType DataType => ExpressionOperandDataType.Number;
            public ExpressionOperandSide OperandSide => default;
            public IList<SettingItem> Settings { get; set; } = new List<SettingItem>();
        }

        /// <summary>What the module's string getter (or constant) of that name gives.</summary>
        private static string S(string name)
        {
            // The first type, in the order GetTypes returns them, with a matching member wins, so
            // a name shared by two types resolves to whichever comes first.
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            foreach (var type in typeof(IndicatorsLookup).Assembly.GetTypes())
            {
                // Type.EmptyTypes matches only a parameterless overload, and the return-type check
                // skips a same-named method that does not return a string; Invoke takes a null
                // target because the method is static.
                if (type.GetMethod(name, statics, Type.EmptyTypes) is MethodInfo getter && getter.ReturnType == typeof(string))
                    return (string)getter.Invoke(null, null);
                // IsLiteral admits const fields only; a static readonly field of that name is
                // passed over.
                if (type.GetField(name, statics) is FieldInfo field && field.IsLiteral)
                    return (string)field.GetValue(null);
            }
            // An unknown name fails the test here, naming the member, rather than later with a
            // null text.
            throw new ArgumentException(name);
        }

        /// <summary>
        /// Single throws on zero or several matches, so each predicate must pick exactly one node
        /// in the whole flattened tree.
        /// </summary>
        private static TreeNode Node(Tree tree, Func<TreeNode, bool> match) => Flatten(tree.Nodes.ToList()).Single(match);

        /// <summary>The script's node in its folders (not under Favorites or Recent).</summary>
        private static TreeNode ScriptNode(Tree tree, ScriptInfo script) => Node(tree, n => n.Tag == script && n.ParentNode?.Tag is not string);

        /// <summary>The user double-clicks the node's text (the tree lays its nodes out on a tall control first).</summary>
        private static void DoubleClick(NativeWindow window, TreeNode node)
        {
            // Assumes the window has exactly one rendering control drawn by a Tree.
            var control = window.RenderingControls.Single(c => c.Renderer is Tree);
            control.Size = new Size(control.Size.Width, 5000);
            // Rendering once is what gives the nodes their text rectangles; the click point below
            // is read from them.
            control.GetImage();
            // Two pixels into the text, vertically centred: a rectangle at X=40, Y=100, Height=18
            // gives (42, 109).
            var point = new Point(node.TextRectangle.X + 2, node.TextRectangle.Y + node.TextRectangle.Height / 2);
            // Mirrors a real double-click's event sequence: a press and release with click count
            // 1, then another pair with count 2.
            foreach (int clicks in new[] { 1, 2 })
            {
                control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, clicks, point.X, point.Y, 0));
                control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, clicks, point.X, point.Y, 0));
            }
        }

        [Fact]
        public void IndicatorPickerListsTheIndicatorsInTheirFoldersAndReturnsTheOneSearchedAndPicked()
        {
            // ChannelLine goes under Lines/Channel, while TrendLine's last folder bears its own
            // name, the case the test expects to be flattened.
            Core.Instance.Indicators.Register(typeof(ChannelLine), "Lines", "Channel");
            var trend = Core.Instance.Indicators.Register(typeof(TrendLine), "Lines", nameof(TrendLine));
            var shared = Core.Instance.Indicators.Register(typeof(SharedLine), S("CommonFolder"));
            IndicatorInfo picked = null;
            // picked stays null until the picker calls the handler passed under
            // "SelectionHandler".
            var window = Open<IndicatorsLookup>(new PluginParameters("SelectionHandler", new Action<IndicatorInfo>(i => picked = i)));
            var tree = TreeOf(window);

            // The platform's indicators under the system root, the user's in their folders; a script in a folder of its
            // own name is not put in a folder; the common folder's scripts are not listed.
            var system = Node(tree, n => n.Text == ScriptCreationType.SystemDefined.GetDescription());
            Assert.Contains(system.Nodes, n => n.Text == nameof(BollingerBandsIndicator));
            var lines = Node(tree, n => n.Text == "Lines");
            Assert.Equal(ScriptCreationType.UserDefined.GetDescription(), lines.ParentNode.Text);
            // The Channel folder holds ChannelLine and nothing else.
            Assert.Equal(nameof(ChannelLine), Assert.Single(lines.Nodes.Single(n => n.Text == "Channel").Nodes).Text);
            // TrendLine sits directly under Lines as an indicator node, not as a folder.
            Assert.Contains(lines.Nodes, n => n.Text == nameof(TrendLine) && n.Tag is IndicatorInfo);
            Assert.DoesNotContain(Flatten(tree.Nodes.ToList()), n => n.Tag == shared);

            // A search (run in the background after the typing stops) leaves the user's matching indicator only, its
            // folder lifted to the top as the only root left.
            window.Browser.RaiseEvent("indicator_search", "SerchValueChanged", "trend");
            // WaitForTree waits until the predicate holds, because the filtered tree arrives only
            // after the background search.
            WaitForTree(window, () => tree.Nodes.ToList().Any(n => n.Text == "Lines"));
            // Only nodes tagged with an indicator are checked, so the folders left around
            // TrendLine do not fail the assertion.
            Assert.All(Flatten(tree.Nodes.ToList()).Where(n => n.Tag is IndicatorInfo), n => Assert.Equal(nameof(TrendLine), n.Text));

            // Enter returns the indicator picked, closes the picker and puts it first in the Recent list that is saved.
            TreeOf(window).SelectedNode = ScriptNode(tree, trend);
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
            Assert.Same(trend, picked);
            Assert.True(window.IsClosed);
            // The Recent setting's Value is the list of saved items, newest first; each item holds
            // a script key as a string.
            var recent = (IList<SettingItem>)IndicatorsLookup.GeneralSettings.Single(s => s.Name == S("RecentIndicators")).Value;
            Assert.Equal(picked.Key.ToString(), recent.First().Value);
        }

        [Fact]
        public void StrategyPickerReturnsTheStrategyDoubleClicked()
        {
            var registered = Core.Instance.Strategies.Register(typeof(PickedStrategy), "Tests");
            StrategyInfo picked = null;
            var window = Open<StrategiesLookup>(new PluginParameters("SelectionHandler", new Action<StrategyInfo>(s => picked = s)));

            DoubleClick(window, ScriptNode(TreeOf(window), registered));

            Assert.Same(registered, picked);
            // FoldersHierarchy is exactly the single folder given at registration.
            Assert.Equal(new[] { "Tests" }, picked.Key.FoldersHierarchy);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void StrategyPickerKeepsTheSavedFavoritesAndRecentAndItsMenuEditsThem()
        {
            var kept = Core.Instance.Strategies.Register(typeof(KeptStrategy), "Tests");
            // Saved settings in the shape the picker reads, a favorites group and a recent group
            // each holding the kept strategy's key, set before Open so the picker loads them.
            var saved = new List<SettingItem>
            {
                new SettingItemGroup(S("FavoriteNodeName"), new List<SettingItem> { new SettingItemString(S("FavoriteSettingItem"), kept.Key.ToString()) }),
                new SettingItemGroup(S("RecentNodeName"), new List<SettingItem> { new SettingItemString(S("RecentSettingItem"), kept.Key.ToString()) }),
            };
            StrategiesLookup.GeneralSettings = saved;
            var window = Open<StrategiesLookup>(new PluginParameters());
            var tree = TreeOf(window);
            // The group nodes carry their group strings as tags, which is why ScriptNode skips
            // nodes whose parent's tag is a string.
            var favorites = tree.Nodes.FindByTagValue(S("FavoritesGroup"));
            var recent = tree.Nodes.FindByTagValue(S("RecentGroup"));
            // The group's title is the strategies-specific name, not its tag.
            Assert.Equal(S("StrategiesFavoriteNodeName"), favorites.Text);
            Assert.Same(kept, Assert.Single(favorites.Nodes).Tag);
            Assert.Contains(recent.Nodes, n => n.Tag == kept);

            // Elsewhere the menu opens the script in the platform's script editor.
            ApplicationCommandOpenInScriptEditor opened = null;
            // ??= keeps the first open-in-editor command; any other command casts to null and
            // changes nothing.
            Action<ApplicationCommand> listen = c => opened ??= c as ApplicationCommandOpenInScriptEditor;
            // The handler is detached in finally, so a failing click does not leave it on the
            // shared Application instance.
            Application.Instance.CommandSent += listen;
            try
            {
                RightClick(window, ScriptNode(tree, kept)).Items.Single(i => i.Text == S("OpenInScriptEditor")).Click();
            }
            finally
            {
                Application.Instance.CommandSent -= listen;
            }
            // If no command came, opened is null and this line fails the test.
            Assert.Same(kept, opened.Script);

            // Removing the only favorite empties the group and hides it.
            RightClick(window, favorites.Nodes.Single()).Items.Single(i => i.Text == S("RemoveFromFavorites")).Click();
            Assert.Empty(favorites.Nodes);
            Assert.False(favorites.Visible);
            // Clearing from one recent entry's menu empties the whole group and hides it.
            RightClick(window, recent.Nodes.First(n => n.Tag == kept)).Items.Single(i => i.Text == S("ClearRecent")).Click();
            Assert.False(recent.Visible);
            // Both saved groups end empty, so the menu's edits are written back to
            // GeneralSettings.
            Assert.All(StrategiesLookup.GeneralSettings, group => Assert.Empty((IList<SettingItem>)group.Value));
            // Nothing was picked, so the window is closed here.
            window.Close();
        }

        [Fact]
        public void ScreenerOperandPickerGroupsTheCallersOperandsSortedAndFiltered()
        {
            // Given out of order: two operands with no group, and three under Price, one of which
            // the filter rejects.
            var operands = new[] { new Operand(null, "Volume"), new Operand("Price", "Open", "first price"), new Operand(null, "Change"), new Operand("Price", "Close"), new Operand("Price", "Hidden") };
            IExpressionOperand picked = null;
            var parameters = new PluginParameters(S("OperandsParam"), operands)
                .Add(S("OperandsFilterParam"), new PluginDataObjectFilterHandler(o => ((IExpressionOperand)o).Title != "Hidden"))
                .Add("SelectionHandler", new Action<IExpressionOperand>(o => picked = o));
            var window = Open<OperandsLookup>(parameters);
            var tree = TreeOf(window);

            // The default group comes first, then Price.
            Assert.Equal(new[] { S("OperandsGroup"), "Price" }, tree.Nodes.Select(n => n.Text));
            // Titles are sorted, so Change precedes Volume, and Close precedes Open below; Hidden
            // is filtered out.
            Assert.Equal(new[] { "Change", "Volume" }, tree.Nodes[0].Nodes.Select(n => n.Text));
            Assert.Equal(new[] { "Close", "Open" }, tree.Nodes[1].Nodes.Select(n => n.Text));
            // After sorting, Open is at index 1, and its description shows as SymbolDescription.
            Assert.Equal("first price", tree.Nodes[1].Nodes[1].SymbolDescription);

            // Nodes[1].Nodes[0] is Close, which is operands[3]; Assert.Same shows the handler
            // receives the caller's own instance.
            tree.SelectedNode = tree.Nodes[1].Nodes[0];
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
            Assert.Same(operands[3], picked);
        }

        [Fact]
        public void ScreenerOperandSearchFillsTheTreeOnTheWindowsThread()
        {
            var operands = new[] { new Operand(null, "Volume"), new Operand(null, "Change") };
            // Each filter call records its thread; the lock covers calls from any thread, which is
            // what the test checks.
            var threads = new List<int>();
            var parameters = new PluginParameters(S("OperandsParam"), operands)
                .Add(S("OperandsFilterParam"), new PluginDataObjectFilterHandler(o =>
                {
                    lock (threads)
                        threads.Add(Environment.CurrentManagedThreadId);
                    return true;
                }));
            var window = Open<OperandsLookup>(parameters);
            var tree = TreeOf(window);

            // The search waits in the background after the typing stops, then the tree is filled where the window
            // runs (here, the thread that pumps it), as was the first list.
            window.Browser.RaiseEvent("indicator_search", "SerchValueChanged", "vol");
            // The search is done once one group with a single operand remains.
            WaitForTree(window, () => tree.Nodes.Count == 1 && tree.Nodes[0].Nodes.Count == 1);
            Assert.Equal("Volume", tree.Nodes[0].Nodes[0].Text);
            // Every filter call, the first fill's and the search's, ran on the test thread, which
            // pumps the window.
            lock (threads)
                Assert.All(threads, thread => Assert.Equal(Environment.CurrentManagedThreadId, thread));
        }
    }
}
