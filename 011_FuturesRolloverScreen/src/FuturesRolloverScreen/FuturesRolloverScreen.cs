using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace FuturesRolloverScreen
{
    /// <summary>
    /// The futures rollover screen (the folder held only its view model): rolls the futures symbols of every plug-in of
    /// every workspace over to their next contracts. Cancel and the end of a rollover close it through the view model.
    /// </summary>
    public class FuturesRolloverScreen : Plugin
    {
        private FuturesRolloverViewModel viewModel;
        private FuturesRolloverView view;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = nameof(FuturesRolloverScreen),
                Title = nameof(FuturesRolloverScreen),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterMainWindow,
                }
            };
        }

        public override Size DefaultSize => new Size(300, 260);

        public override void Initialize()
        {
            base.Initialize();
            this.viewModel = new FuturesRolloverViewModel(_ => this.Window.Close());
            this.viewModel.Initialize();
            this.view = new FuturesRolloverView(this.Window.Browser, this.Window) { BindingContext = this.viewModel };
        }

        public override void Dispose()
        {
            this.view?.Dispose();
            base.Dispose();
        }
    }
}
