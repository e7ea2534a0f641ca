/*
 * Shows screener expression operands as a filterable tree grouped by operand group in a lookup
 * window. Populate stores the operand list and an optional predicate from the plugin parameters.
 * PopulateScripts later pulls them through GetOperands, sorts them by title and keeps those
 * matching the filter text. It places each one under a shared root node or a per-group node.
 * PopulateOperandNode builds each leaf, tagging it with its operand and trimming the group prefix
 * from its caption.
 */
using System.ComponentModel;

using App.Localization;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;
using TradingPlatform.BusinessLayer;

namespace ScriptsLookupPlugin
{
    public sealed class ScreenerOperandLookup : ModulesLookupPlugin<IExpressionOperand>
    {
        #region Additional Variables

        /// <summary>
        /// Operand source supplied through Populate; it stays null until Populate receives that
        /// parameter.
        /// </summary>
        private IEnumerable<IExpressionOperand> m_expressionOperands;
        /// <summary>
        /// Optional predicate; when it is null, every operand from the source is listed.
        /// </summary>
        private PluginDataObjectFilterHandler m_expressionOperandsFilterHandler;

        #endregion

        #region Original methods

        /// <summary>
        /// Describes the lookup window: an opaque combo-style popup, cached between uses, placed
        /// from above, with no header and no taskbar entry.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = StringTable.PluginName(),
                Title = loc.key(StringTable.PluginTitle()),
                TemplateName = StringTable.TemplateName(),
                FolderName = StringTable.ScreenerFolder(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    AllowsTransparency = false,
                    WindowBehavior = NativeWindowBehavior.Combo,
                    CachingBehavior = CachingBehavior.Cache,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.FromAbove,
                    ShowInTaskbar = false,
                    HeaderVisible = false,
                },
            };
        }
        public override void Populate(PluginParameters args = null)
        {
            // A missing or differently typed parameter yields null rather than throwing, because
            // of the null-conditional call and the as cast.
            m_expressionOperands = args?.GetParam(StringTable.OperandsParam()) as IEnumerable<IExpressionOperand>;
            m_expressionOperandsFilterHandler = args?.GetParam(StringTable.OperandsFilterParam()) as PluginDataObjectFilterHandler;

            base.Populate(args);
        }

        public override void Localize()
        {
            base.Localize();

            ((IHtmlBindable)Window.Browser).UpdateHtml(StringTable.TitleElement(), HtmlAction.SetValue,
                loc._(StringTable.PluginTitle(), null, StringTable.ScreenerContext()));
        }

        /// <summary>
        /// Rebuilds the whole tree on each call, with drawing suspended while nodes change; a
        /// cancellation returns at once without adding anything further.
        /// </summary>
        protected override void PopulateScripts(string filterReq, CancellationToken token)
        {
            int count = 0;
            tree.SuspendDrawing = true;
            tree.Nodes.Clear();

            var operands = GetOperands().ToList();

            // Sorting before grouping keeps the leaves in title order inside every group node,
            // since each node receives operands in list order.
            operands.Sort((x, y) => x.Title.CompareTo(y.Title));

            var mainGroupNode = new TreeNode(StringTable.OperandsGroup());
            var groupNodes = new Dictionary<string, TreeNode>();

            if (token.IsCancellationRequested)
                return;

            foreach (var operand in operands)
            {
                if (token.IsCancellationRequested)
                    return;

                // An empty filter keeps every operand; otherwise the title must contain the text
                // in any letter case, e.g. "ave" matches "Moving Average".
                if (string.IsNullOrEmpty(filterReq) || operand.Title.Contains(filterReq, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Add nodes to the main group node
                    var node = mainGroupNode;

                    // Operands without a group go under the shared root; a group node is created
                    // the first time its name is seen and reused after that.
                    if (!string.IsNullOrEmpty(operand.Group))
                    {
                        if (!groupNodes.ContainsKey(operand.Group))
                            groupNodes[operand.Group] = new TreeNode(operand.Group);

                        node = groupNodes[operand.Group];
                    }

                    PopulateOperandNode(node, operand);
                    count++;
                }
            }

            // The shared root goes in first, then the group nodes; each is added only when it
            // holds matches, so a filter that hits nothing leaves the tree empty.
            if (mainGroupNode.Nodes.Count > 0)
                tree.Nodes.Add(mainGroupNode);

            foreach (var node in groupNodes.Values)
            {
                if (token.IsCancellationRequested)
                    return;

                if (node.Nodes.Count > 0)
                    tree.Nodes.Add(node);
            }

            tree.RedrawBuffer();
            tree.SuspendDrawing = false;

            // The tree control is hidden when nothing matched, and the same count feeds the item
            // counter.
            if (nativeControlTree != null)
                this.nativeControlTree.Visible = count > 0;

            UpdateItemsCount(count);
        }

        #region Private

        private IExpressionOperand[] GetOperands()
        {
            var items = m_expressionOperands;

            // The handler acts as a Where predicate, so operands for which it returns false are
            // dropped.
            if (m_expressionOperandsFilterHandler != null)
                items = items.Where(m_expressionOperandsFilterHandler.Invoke).ToArray();

            return items.ToArray();
        }

        private static void PopulateOperandNode(TreeNode node, IExpressionOperand operand)
        {
            var title = operand.Title;

            // Strips a leading group name and separator from the caption, since the node already
            // sits under that group; the slice skips Group.Length + 1 characters, so for group
            // "Price" a title of "Price", separator, "Close" becomes "Close".
            if (title.StartsWith(operand.Group + StringTable.GroupSeparator()))
                title = title[(operand.Group.Length + 1)..];

            var scriptTreeNode = new TreeNode(title)
            {
                Tag = operand,
            };

            // The description is drawn beside the caption only when it is non-empty.
            if (!string.IsNullOrEmpty(operand.Description))
            {
                scriptTreeNode.DrawSymbolsDescription = true;
                scriptTreeNode.SymbolDescription = operand.Description;
            }

            node.Nodes.Add(scriptTreeNode);
        }

        #endregion

        #endregion
    }
}
