/*
 * Opens a small window showing one trading signal through BarView. Initialize builds the Element
 * binding context and the view. Populate reads the signal and an order-entry callback from the
 * parameters, sets the title and fills the context. It then requests HTML-based sizing, after
 * which AutosizeWindow centers the window over the stored main-window rectangle.
 */
using System;
using System.Drawing;
using StringStore;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingSignalsPanel
{
    public class TradingSignalDetailsScreen : Plugin
    {
        private Element app;
        private App.BarView barView;

        public static PluginInfo GetInfo() => new PluginInfo()
        {
            Name = StringTable.DetailsScreenName(),
            TemplateName = StringTable.DetailsScreenTemplateName(),
            FolderName = "TradingSignalsPanel",
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                PluginType = PluginType.Performance,
                HeaderVisible = true,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterScreen,
            },
        };

        public override Size DefaultSize => new Size(341, 100);

        public override void Initialize()
        {
            base.Initialize();
            // Element receives TogglePause as its callback, which closes the window whatever
            // argument it gets.
            this.app = new Element(this.TogglePause);
            this.barView = new App.BarView(this.Window.Browser)
            {
                BindingContext = this.app,
            };
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            TradingSignal signal = args?.GetValue<TradingSignal>("signal");
            Action<TradingSignal> openOrderEntry = args?.GetValue<Action<TradingSignal>>(StringTable.OpenOrderEntryKey());
            // With no signal, the side and ticker parts become empty text; Root is shown only when
            // Ticker is null.
            this.CustomTitle = $"{loc._("title", null, StringTable.TitleContext())}{StringTable.TitleSeparator()}{signal?.Side.ToString().ToUpperInvariant()}{StringTable.SideSeparator()}{signal?.Ticker ?? signal?.Root}";

            // The window closes after the order-entry call even when no callback was supplied.
            this.app.OpenOrderEntryAction = (tradingSignal) =>
            {
                openOrderEntry?.Invoke(tradingSignal);
                this.Window.Close();
            };

            if (signal != null)
                this.app.FromSignal(signal);
            this.AutoSizeWindowToHTMLContent(AutosizeWindow);
        }

        public override void Dispose()
        {
            this.barView.Dispose();
            base.Dispose();
        }

        private void TogglePause(object _)
        {
            this.Window.Close();
        }

        private void AutosizeWindow()
        {
            object settingValue = Application.Instance.Settings.GetSettingValue("MainWindowPosition");
            // Nothing moves unless the stored setting is a Rectangle; an empty one falls back to
            // the primary screen's working area.
            if (settingValue is Rectangle rectangle)
            {
                this.Window.Invoke(() =>
                {
                    rectangle = rectangle != Rectangle.Empty ? rectangle : this.Window.Screen.PrimaryScreen.WorkingArea;
                    Size size = this.Window.Size;
                    // Uses integer halves: a 1000x800 area at (100,50) and a 341x100 window give
                    // (100+500-170, 50+400-50) = (430, 400).
                    this.Window.Position = new Point(rectangle.X + (rectangle.Width / 2) - (size.Width / 2), rectangle.Y + (rectangle.Height / 2) - (size.Height / 2));
                });
            }
        }
    }
}
