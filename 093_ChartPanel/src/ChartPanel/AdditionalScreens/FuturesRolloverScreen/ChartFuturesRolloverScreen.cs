/*
 * Hosts the futures rollover window as a plugin. Initialize creates the view model and a view
 * bound to it, Populate gives the view model the caller's apply callback from the plugin
 * parameters, and the view model closes the window through CloseWindow. Initialize must run before
 * Populate, Localize or Dispose, because each of them uses the view or view model it creates.
 */
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace ChartPanel.AdditionalScreens.FuturesRolloverScreen
{
    public class ChartFuturesRolloverScreen : Plugin
    {
        private FuturesRolloverViewModel viewModel;
        private FuturesRolloverView view;

        public static PluginInfo GetInfo()
        {
            // Registers the screen as an account-bound window with a header, centred on the main
            // window and cached on closing.
            return new PluginInfo
            {
                Name = a.bj.쒁쒁(),
                Title = loc.key(a.bj.쒁쓺()),
                TemplateName = a.bj.쒁쓠(),
                FolderName = a.bj.쓈(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.CacheOnClosing,
                    PluginType = PluginType.WithAccount,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterMainWindow,
                }
            };
        }

        public override Size DefaultSize => new Size(251, 184);

        public override void Initialize()
        {
            base.Initialize();

            // CloseWindow becomes the view model's close action, and its cancel command calls it
            // both from the cancel button and after a successful rollover.
            this.viewModel = new FuturesRolloverViewModel(this.CloseWindow);

            this.view = new FuturesRolloverView(this.Window.Browser)
            {
                BindingContext = this.viewModel
            };
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // When args is null, the key is absent or the value is not exactly this action type,
            // Setup is skipped and the view model keeps its earlier callback and choices.
            if (args?.GetParam(a.bj.쒇쒎()) is not Action<RolloverPriceAdjustment, int> callback)
                return;

            this.viewModel.Setup(callback);
        }

        public override void Localize()
        {
            this.view.Localize();
            base.Localize();
        }

        public override void Dispose()
        {
            this.view.Dispose();
            base.Dispose();
        }

        private void CloseWindow(object parameter)
        {
            this.Window.Close();
        }
    }
}
