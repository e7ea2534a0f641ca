// Stand-in for the trading platform's API: the window that the platform opens a plug-in in. It runs the plug-in's life
// cycle as the platform does (Initialize, Populate, timer ticks, Dispose) and keeps what the plug-in shows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow : INativeWindow
    {
        private readonly Queue<Action> pending = new Queue<Action>();

        public NativeWindow(PluginInfo info)
        {
            this.Info = info;
            this.Title = info?.Title ?? info?.Name;
        }

        public PluginInfo Info { get; }
        public Plugin Plugin { get; private set; }
        public string Title { get; set; }
        public NativeBrowser Browser { get; } = new NativeBrowser();
        public ClipboardManager ClipboardManager { get; } = new ClipboardManager();
        public Size Size { get; set; }
        public Point Position { get; set; }
        public bool IsVisibleNative => !this.IsClosed && !this.hidden;
        public bool IsClosed { get; private set; }
        public PluginClosingContext ClosingContext { get; private set; }
        public List<RenderingNativeControl> RenderingControls { get; } = new List<RenderingNativeControl>();

        /// <summary>Creates the plug-in of this type, opens it in a new window and populates it with the parameters.</summary>
        public static NativeWindow Open(Type pluginType, PluginParameters parameters = null)
        {
            var getInfo = pluginType.GetMethod("GetInfo", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static, Type.EmptyTypes);
            var info = (PluginInfo)getInfo?.Invoke(null, null);
            var plugin = (Plugin)Activator.CreateInstance(pluginType, true);
            return Open(plugin, info, parameters);
        }

        public static NativeWindow Open(Plugin plugin, PluginInfo info, PluginParameters parameters = null)
        {
            var window = new NativeWindow(info) { Plugin = plugin };
            plugin.Info = info;
            plugin.Window = window;
            window.Size = plugin.DefaultSize;
            plugin.CreateCaptionRenderer();
            plugin.Initialize();
            plugin.PluginState = PluginState.Initialized;
            plugin.PluginState = PluginState.PostInitialized;
            // A plug-in of a type whose settings were set as its defaults starts with them.
            if (Application.Instance.PluginDefaults.TryGetValue(plugin.GetType(), out var defaults))
                plugin.Settings = defaults;
            window.InvokeAsync(window.Browser.RaiseLoaded);
            window.ArrangeControls();
            // The plug-in loads what it is opened with.
            plugin.PluginState = PluginState.Loading;
            plugin.Populate(parameters ?? new PluginParameters());
            plugin.PluginState = PluginState.Populated;
            plugin.Localize();
            window.Pump();
            plugin.PluginState = PluginState.Loaded;
            // The window is up and nothing else is left to load: the plug-in is open until it closes.
            plugin.PluginState = PluginState.AllPluginsLoaded;
            plugin.PluginState = PluginState.Full;
            plugin.PluginState = PluginState.OpenToClose;
            return window;
        }

        /// <summary>Shows the window: each rendering control takes the window's size, its renderer lays itself out, and the plug-in hears of it (its new size, its layout).</summary>
        public void ArrangeControls()
        {
            foreach (var control in this.RenderingControls)
                control.Size = this.Size;
            this.Plugin?.Window_Resize(this.Size);
            this.Plugin?.OnLayoutUpdated();
        }

        public IRenderingNativeControl CreateRenderingControl(string id)
        {
            var control = new RenderingNativeControl(id, this.Size);
            this.RenderingControls.Add(control);
            return control;
        }

        public void Invoke(Action action) => action();

        public void InvokeAsync(Action action)
        {
            lock (this.pending)
                this.pending.Enqueue(action);
        }

        /// <summary>Runs what was posted with InvokeAsync.</summary>
        public void Pump()
        {
            while (true)
            {
                Action action;
                lock (this.pending)
                {
                    if (this.pending.Count == 0)
                        return;
                    action = this.pending.Dequeue();
                }
                action();
            }
        }

        /// <summary>The UI loop for the time given: animation ticks, the plug-in's async timer each second, posted work.</summary>
        public void Run(TimeSpan duration)
        {
            var watch = Stopwatch.StartNew();
            var nextTimer = TimeSpan.Zero;
            while (!this.IsClosed && watch.Elapsed < duration)
            {
                if (watch.Elapsed >= nextTimer)
                {
                    this.Plugin?.OnAsyncTimer();
                    nextTimer += TimeSpan.FromSeconds(1);
                }
                Application.Instance.OnAnimationTimerTick();
                this.Pump();
                Thread.Sleep(40);
            }
        }

        public void Close(PluginClosingContext context = default)
        {
            if (this.IsClosed)
                return;
            this.IsClosed = true;
            this.ClosingContext = context;
            if (this.Plugin == null)
                return;
            this.Plugin.PluginState = PluginState.Unloading;
            this.Plugin.OnWindowClose();
            this.Plugin.OnBeforeDispose();
            this.Plugin.Dispose();
        }

        /// <summary>Prints what the window shows: its title, size, HTML elements, the context menu shown last and rendering controls.</summary>
        public void Describe(TextWriter output)
        {
            output.WriteLine($"Window: {this.Title} ({this.Size.Width}x{this.Size.Height}){(this.IsClosed ? " closed" : string.Empty)}");
            // read under the lock that the plug-ins' updates take (they update from worker threads too)
            List<string> elements;
            lock (this.Browser.Elements)
                elements = this.Browser.Elements.Select(element => $"  #{element.Key}: {element.Value}").ToList();
            output.WriteLine($"HTML elements: {elements.Count}");
            elements.ForEach(output.WriteLine);
            // the view controllers too: they join and leave under their list's lock, from worker threads as well
            List<ViewControllers.ViewController> controllers;
            lock (this.Browser.ViewControllers)
                controllers = this.Browser.ViewControllers.ToList();
            output.WriteLine($"View controllers: {controllers.Count}");
            foreach (var controller in controllers)
                output.WriteLine("  " + controller);
            if (this.ContextMenu != null)
                output.WriteLine("Context menu: " + string.Join(" | ", this.ContextMenu.Items.Where(i => i.Visible).Select(i => i.Items?.Count > 0 ? $"{i.Text} > {string.Join(", ", i.Items.Select(s => s.Text))}" : i.Text)));
            foreach (var control in this.HtmlControls)
                output.WriteLine($"HTML control {control.Id}: {control.Url ?? "no page"}{(control.IsDisposed ? " (disposed)" : string.Empty)}");
            foreach (var control in this.RenderingControls)
            {
                output.WriteLine($"Rendering control {control.Id}: {control.Renderer?.GetType().Name ?? "no renderer"} {control.Size.Width}x{control.Size.Height}{(control.Visible ? string.Empty : " (hidden)")}");
                if (control.Renderer is TradingPlatform.PresentationLayer.Renderers.Table.Table table)
                {
                    // the header: the shown columns in their order, with their widths
                    var columns = table.columns.Where(c => c.visible && !c.Hidden).OrderBy(c => c.DisplayIndex).ToList();
                    output.WriteLine("  columns: " + string.Join(" | ", columns.Select(c => $"{c.HeaderText} {c.Width:0}")));
                    output.WriteLine($"  rows: {table.RowsArray.Count}");
                    foreach (var row in table.RowsArray)
                        output.WriteLine("  | " + row);
                    // the totals row, under the shown columns (blank where a column shows no total)
                    if (table.ShowTotal)
                        output.WriteLine("  total: " + string.Join(" | ", columns.Select(c => table.GetTotalText(c.Index))));
                }
                else if (control.Renderer is global::TradingPlatform.PresentationLayer.Renderers.GDI.Tree.Tree tree)
                    DescribeNodes(output, tree.Nodes, "  ");
                else if (control.Renderer is global::TradingPlatform.PresentationLayer.Renderers.Level1Bar.Level1BarManager level1)
                    output.WriteLine("  " + string.Join(" | ", level1.Texts.Select(t => $"{t.Key} {t.Value}")));
                else if (control.Renderer is global::TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer toolbar && toolbar.Visible)
                    output.WriteLine("  items: " + string.Join(" | ", toolbar.Items.ToArray().Where(i => i.Visible && !string.IsNullOrEmpty(i.Text)).Select(i => i.Text + (i.Enabled ? string.Empty : " (disabled)"))));
                else if (control.Renderer is global::TradingPlatform.PresentationLayer.Renderers.Scalper.ScalperControlBase depth && depth.Renderers.OfType<global::TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl.MarketDepthColumnBase>().Any())
                {
                    // A depth made of columns: their titles, then a line per level of the book.
                    var columns = depth.Renderers.OfType<global::TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl.MarketDepthColumnBase>().Where(c => c.Visible && !c.IsSeparator).ToList();
                    output.WriteLine("  | " + string.Join(" | ", columns.Select(c => c.Title)));
                    for (int i = 0; columns.Any(c => c.TextAt(i) != null); i++)
                        output.WriteLine("  | " + string.Join(" | ", columns.Select(c => c.TextAt(i) ?? string.Empty)));
                }
                else if (control.Renderer is global::TradingPlatform.PresentationLayer.Renderers.Scalper.ScalperControlBase ladder)
                    foreach (var (row, index) in ladder.Rows.ToList().Select((r, i) => (r, i)).Where(r => r.r.BidSize > 0 || r.r.AskSize > 0 || r.r.Volume > 0))
                        output.WriteLine($"  | bid {row.BidSize} | {ladder.Symbol.FormatPrice(row.Price)} | ask {row.AskSize} | volume {row.Volume} | y {ladder.TopMargin + index * TradingPlatform.PresentationLayer.Renderers.Scalper.ScalperControlBase.RowHeight}");
            }
        }

        /// <summary>A tree's shown nodes, a level deeper per indent (a collapsed node's children aren't shown).</summary>
        private static void DescribeNodes(TextWriter output, global::TradingPlatform.PresentationLayer.Renderers.GDI.Tree.NodesCollection<global::TradingPlatform.PresentationLayer.Renderers.GDI.Tree.TreeNode> nodes, string indent)
        {
            foreach (var node in nodes.Where(n => n.Visible))
            {
                output.WriteLine($"{indent}{(node.HasChildNodes ? (node.Collapsed ? "+ " : "- ") : "  ")}{node.Text}");
                if (!node.Collapsed)
                    DescribeNodes(output, node.Nodes, indent + "  ");
            }
        }

        /// <summary>Saves what each renderer draws as PNG into the folder; returns the files written. No painting runs
        /// meanwhile: a renderer marked dirty from a data thread would free the bitmap being saved.</summary>
        public List<string> SaveImages(string folder)
        {
            Directory.CreateDirectory(folder);
            var files = new List<string>();
            foreach (var control in this.RenderingControls)
            {
                lock (BufferedGraphic.PaintSync)
                {
                    var image = control.GetImage();
                    if (image == null)
                        continue;
                    string file = Path.Combine(folder, $"{Sanitize(this.Info?.Name ?? "window")}_{Sanitize(control.Id)}.png");
                    image.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                    files.Add(file);
                }
            }
            return files;
        }

        private static string Sanitize(string name) => new string((name ?? "control").Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
    }
}
