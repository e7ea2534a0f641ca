/*
 * A toolbar button that shows counts taken from the analytics data together with the current
 * strike-count choice, and opens a series popup beneath itself when clicked. The click handler
 * converts the button's rectangle to screen coordinates and sends an open-plugin command carrying
 * the shared IOptionAnalyticsData and the popup location. The text is rebuilt only in
 * UpdateTextButton, which must be called when that data changes; it also marks the toolbar for
 * redraw.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens;
using System;
using System.Drawing;
using System.Linq;
using global::OptionAnalyticsPanel.Business;
using global::OptionAnalyticsPanel.AdditionalScreen;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace OptionAnalyticsPanel.Renderers
{
    public class ToolBarSerieSelectorButtonItem : ToolBarRendererButtonItem
    {

        
        /// <summary>
        /// Shared data read for the button text and passed to the popup as its parameter.
        /// </summary>
        private readonly IOptionAnalyticsData deskRenderer;
        /// <summary>
        /// Horizontal pixel shift of the popup from the button's left edge.
        /// </summary>
        private const int X_OffsetOfPopupToolbarX = 5;

        /// <summary>
        /// Width of the measured text, which callers can use as a minimum width.
        /// </summary>
        public double MinCorrectWidth => textSize.Width;

        public ToolBarSerieSelectorButtonItem(IOptionAnalyticsData deskRenderer)
        {
            this.deskRenderer = deskRenderer;
            OnMouseClick += OnOnMouseClick;
            ContentType = ToolBarRendererButtonItemContentType.TextAndShape;
            TextCorrectionY = -2;
        }

        private void OnOnMouseClick(ToolBarRendererBaseItem obj)
        {

            var screenAbsoluteLocation =
                parentToolbar.PointToScreen(ClientRectangle.Location.X, ClientRectangle.Location.Y);

            // The popup anchors at the button's bottom-left corner on screen, shifted right by 5:
            // a button at screen (100, 40) with height 22 gives (105, 62).
            var budgetButtonLocation = new Point(screenAbsoluteLocation.X + X_OffsetOfPopupToolbarX,
                screenAbsoluteLocation.Y + ClientRectangle.Height);

            var command = new ApplicationCommandOpenPlugin
            {
                Name = OptionAnalyticsPopupScreen.NAME,
                Parameters = new PluginParameters(
                    PluginParameters.PARAMETER,
                    new OptionAnalyticsPopupParameters
                    {
                        Parameter = deskRenderer,
                        ScreenType = OptionAnalyticsPopupScreenType.Series
                    }
                ).Add(OptionAnalyticsPopupScreen.LocationPopupParameterKey, budgetButtonLocation)
            };

            Application.Instance.SendCommand(command);
        }

        public void UpdateTextButton()
        {
            // Null collections count as 0. The first format argument is the SelectedSeries count
            // and the second is the Series count.
            var selectedSeriesCount = deskRenderer.Series?.Count ?? 0;
            var selectedStrikesCount = deskRenderer.SelectedSeries?.Count ?? 0;
            // The strike label is the title of the first combo item whose value equals
            // StrikesCount. If none matches, the fallback key constant is shown as is.
            var strikes = Converter.PriceSpectrumVariables()
                .FirstOrDefault(s => OnSameStrikesCount(s));

            var bText = string.Format(loc._(Localization.Keys.욢욥옛옒옖용옘용욞우, null, Localization.Keys.옇옊욨욢옏욢).ToUpper(), selectedStrikesCount.ToString(),
                selectedSeriesCount.ToString(),
                strikes != null ? strikes.Title.ToUpper() : Localization.Keys.욙옗옥용옙응);
            Text = bText;
            // Marks the toolbar background dirty so that the new text gets drawn.
            parentToolbar.BGisDirty();
        }

        public override void CalcClientRectangle(int x, int y, Graphics gr)
        {
            base.CalcClientRectangle(x, y, gr);
            // The item's own Width and Height replace the size computed by the base call.
            ClientRectangle.Width = Width;
            ClientRectangle.Height = Height;
        }

        private bool OnSameStrikesCount(TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem f)
        {
            return f.Value.Equals(deskRenderer.StrikesCount);
        }
    }
}
