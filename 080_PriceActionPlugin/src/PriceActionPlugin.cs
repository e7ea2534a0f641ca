/*
 * Hosts the price-action window: a rendered results table and a PatternManager that drives the
 * browser view and fills that table. The manager's callbacks hide the table panel while scanning
 * and switch between the advanced and normal layouts. Each layout change reruns UpdateTable on the
 * window thread, which sets the table's margin, alignment and fixed height.
 */
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace PriceActionPlugin
{
    public class PriceActionPlugin : Plugin
    {

        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = m.PriceActionPlugin,
                Title = loc.key(m.PriceActionPluginTitle),
                ShortName = m.ShortName,
                Group = PluginGroup.Special,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    AllowsTransparency = true,
                    ResizeMode = NativeResizeMode.NoResize,
                    HeaderVisible = true
                },
                CustomProperties = new Dictionary<string, object>()
                {
                    { m.SaveRelativeWindowBounds, true }
                }
            };
        }

        public override Size DefaultSize => new(720, 722);

        private NativeVerticalAlignment _tableVerticalAlignment;
        private Table table;
        private PatternManager patternManager;
        private IRenderingNativeControl panel;

        public override void Initialize()
        {
            base.Initialize();

            panel = Window.CreateRenderingControl(m.RenderingPanel);
            table = new Table(panel, Window.ClipboardManager);
            table.Initialize(new PivotZones.QuaryTableRow());
            table.ContextMenuReady += ShowContextMenu;

            // Created after the table because it receives it; Initialize and Populate run before
            // the two callbacks are registered.
            patternManager = new PatternManager(Window.Browser, table);
            patternManager.Initialize();
            patternManager.Populate();
            patternManager.ScaningVisibility(scaningVisibility);
            patternManager.ShowAdvancedViewChanged(showAdvancedViewChange);
        }

        private void scaningVisibility(bool visibility) 
        {
            // The panel is hidden while scanning is visible, and shown otherwise.
            panel.Visible = !visibility;
        }
        /// <summary>
        /// Top headspace for the table: 418 in the normal view, 118 in the advanced view.
        /// </summary>
        int pointHeadspace = 418;
        private void showAdvancedViewChange(bool showAdvView) 
        {
            pointHeadspace = showAdvView ? 118 : 418;
            _tableVerticalAlignment = showAdvView ? NativeVerticalAlignment.Top : NativeVerticalAlignment.Bottom;
            // Moves to the window thread, where tableAlignmentChange calls OnLayoutUpdated and so
            // reapplies the table layout with the new values.
            Window.Invoke(tableAlignmentChange);
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
        }

        public override void Dispose()
        {
            base.Dispose();
            patternManager.Dispose();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            Window.Invoke(UpdateTable);
        }

        private void UpdateTable()
        {
            // Null until Initialize creates the table, so layout updates that arrive earlier do
            // nothing.
            if (table != null)
            {
                // pointHeadspace is the second value, the only one that differs between views: in
                // the advanced view it is 118 with top alignment, otherwise 418 with bottom
                // alignment.
                table.Layout.Margin = NonClientMargin.Add(5, pointHeadspace, 5, 60);
                table.Layout.VerticalAlignment = _tableVerticalAlignment;
                table.Layout.Height = 217;
            }
        }
        private void tableAlignmentChange()
        {
            OnLayoutUpdated();
        }
    }
}
