/*
 * Draws one heat-map cell for an RSymbol: the symbol name, its description, then label and value
 * rows. Live data gives four rows read directly from the Symbol. History data gives one row chosen
 * by Source, from the container's volume or change, followed by the history close price. Text
 * wider than the cell is painted with a gradient that fades into Background. The fonts come from
 * OnThemeChanged and the price brush from EnableFontColor, so both must be set before DrawContent
 * runs.
 */
using System.Drawing.Drawing2D;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using a;

using System.Drawing;

namespace MarketHeatMapPanel
{
    class SimpleCell : GridItem
    {
        Color enablePriceFontColor;

        SolidBrush enablePriceBrush;

        Font regularFont;

        Font boldFont;

        /// <summary>
        /// The text keeps most of its color across the width: it blends only 20% toward the
        /// background by 70% of the width, and reaches the full background color only at the right
        /// edge.
        /// </summary>
        readonly Blend fadeBlend = new Blend
        {
            Factors = new float[] { 0, .2f, 1 },
            Positions = new float[] { 0, .7f, 1 }
        };

        public Color EnablePriceFontColor
        {
            get => enablePriceFontColor;
            set
            {
                enablePriceFontColor = value;
                enablePriceBrush = new SolidBrush(value);
            }
        }
        public SimpleCell(RSymbol dataContainer) : base(dataContainer)
        { }

        public override Color EnableFontColor
        {
            get => base.EnableFontColor;
            set
            {
                base.EnableFontColor = value;
                // Value rows use the enabled font color at alpha 150 of 255, so they are dimmer
                // than the name lines.
                EnablePriceFontColor = Color.FromArgb(150, value);
            }
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            regularFont = Resources.Fonts.UbuntuRegular10;
            boldFont = Resources.Fonts.UbuntuBold10;
        }

        public override void DrawContent(Graphics g)
        {
            var symbol = DataContainer.Symbol;

            // Cells scrolled entirely above the top edge are skipped.
            if (ClientRectangle.Y + ClientRectangle.Height <= 0)
                return;

            // The insets are 3 px on each side and 2 px at the top. Because the height also grows
            // by 4, the clip extends 6 px below the cell.
            var textRectangle = new Rectangle(
                ClientRectangle.X + 3,
                ClientRectangle.Y + 2,
                ClientRectangle.Width - 6,
                ClientRectangle.Height + 4);

            var currentY = textRectangle.Y;

            g.SetClip(textRectangle);

            Brush textBrush = Enabled ? enabledFontBrush : disabledFontBrush;
            Brush priceBrush = Enabled ? enablePriceBrush : disabledFontBrush;

            var symbolNameSize = g.MeasureString(symbol.Name, SecondaryFont);
            // A name wider than the box is still drawn in full but clipped, and the fade brush
            // blends its color into Background toward the right edge.
            var symbolNameBrush = symbolNameSize.Width > textRectangle.Width ? CreateFadeBrush(textRectangle.Left, textRectangle.Right, ((SolidBrush)textBrush).Color, Background) : textBrush;

            g.DrawString(symbol.Name, SecondaryFont, symbolNameBrush, textRectangle.X, currentY);

            // Each row advances currentY by its measured height, so rows stack correctly whatever
            // the font size.
            currentY += (int)symbolNameSize.Height + 1;

            var symbolLocalizedName = symbol.Description;
            var localizedNameSize = g.MeasureString(symbolLocalizedName, PrimaryFont);
            var symbolLocalizedNameBrush = localizedNameSize.Width > textRectangle.Width ? CreateFadeBrush(textRectangle.Left, textRectangle.Right, ((SolidBrush)textBrush).Color, Background) : textBrush;

            g.DrawString(symbolLocalizedName, PrimaryFont, symbolLocalizedNameBrush, textRectangle.X, currentY);

            currentY += (int)localizedNameSize.Height - 1;

            if (DataContainer.DataType == EData.Live)
            {
                currentY += DrawLabelValue(g, priceBrush, o.쓨(), symbol.FormatPrice(symbol.Change), textRectangle, currentY);
                currentY += DrawLabelValue(g, priceBrush, o.쒎(), symbol.FormatPrice(symbol.Bid), textRectangle, currentY);
                currentY += DrawLabelValue(g, priceBrush, o.쓔(), symbol.FormatPrice(symbol.Ask), textRectangle, currentY);
                currentY += DrawLabelValue(g, priceBrush, o.쓓(), symbol.FormatPrice(symbol.Last), textRectangle, currentY);
            }
            else if (DataContainer.DataType == EData.History)
            {
                // Only ISource.Live, which adds a volume row, and ISource.Demo, which adds a
                // change row, contribute a row here; any other source shows only the close price
                // row.
                switch (DataContainer.Source)
                {
                    case ISource.Live:
                        currentY += DrawLabelValue(g, priceBrush, o.쓫(), symbol.FormatQuantity(DataContainer.Volume, DisplayQuantityInLots, UseAbbriviateVolume), textRectangle, currentY);
                        break;
                    case ISource.Demo:
                        currentY += DrawLabelValue(g, priceBrush, o.쓨(), symbol.FormatPrice(DataContainer.Change), textRectangle, currentY);
                        break;
                    default:
                        break;
                }
                currentY += DrawLabelValue(g, priceBrush, o.쑼(), symbol.FormatPrice(DataContainer.HistoryClosePrice), textRectangle, currentY);
            }

            g.ResetClip();
        }

        /// <summary>
        /// Draws a label and its value on one line, with the value starting right after the label's
        /// measured width. Returns the taller of the two heights so the caller can advance
        /// currentY. The value fades only when it doesn't fit in the width left after the label: in
        /// a 100 px box with a 40 px label, a 70 px value fades. The faded value starts at alpha
        /// 230 of the brush color.
        /// </summary>
        int DrawLabelValue(Graphics g, Brush labelBrush, string labelText, string valueText, Rectangle textRectangle, int currentY)
        {
            labelText += o.쓧();

            var nameTextSize = g.MeasureString(labelText, regularFont);
            var valueTextSize = g.MeasureString(valueText, boldFont);
            var changeTextColor = valueTextSize.Width > textRectangle.Width - nameTextSize.Width ? CreateFadeBrush(textRectangle.Left, textRectangle.Right, Color.FromArgb(230, ((SolidBrush)labelBrush).Color), Background) : labelBrush;

            g.DrawString(labelText, boldFont, labelBrush, textRectangle.X, currentY);
            g.DrawString(valueText, regularFont, changeTextColor, textRectangle.X + nameTextSize.Width, currentY);

            return (int)System.Math.Max(nameTextSize.Height, valueTextSize.Height);
        }

        /// <summary>
        /// Both points share y 10, so the gradient varies only along x, from one pixel left of the
        /// box to its right edge.
        /// </summary>
        LinearGradientBrush CreateFadeBrush(int left, int right, Color color, Color bColor)
        {
            var point1 = new Point(left - 1, 10);
            var point2 = new Point(right, 10);
            return new LinearGradientBrush(point1, point2, color, bColor)
            {
                Blend = fadeBlend
            };
        }
    }
}
