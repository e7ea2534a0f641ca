/*
 * Draws a marked band over every gap item in the main series' visible screen data. It walks the
 * data from the newest bar at the right edge of the window towards the left. Each band is filled
 * with the theme's secondary background, edged with dashed, half-transparent warning-colour lines
 * and labelled with vertical text. The label is either a status string or a title followed by the
 * time until the next bar. ThemeChanged rebuilds the pen and brushes, and Localize sets both label
 * strings.
 */
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Resources;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    /// <summary>
    /// DOM Surface Gaps renderer.
    /// </summary>
    public class DomSurfaceGapsRenderer : ChartBaseRenderer
    {
        /// <summary>
        /// String format for drawing title and status.
        /// </summary>
        private readonly StringFormat _stringFormat;

        /// <summary>
        /// Localized title.
        /// </summary>
        private string _titleString;

        /// <summary>
        /// Localized status.
        /// </summary>
        private string _statusString;

        /// <summary>
        /// Font for drawing.
        /// </summary>
        private readonly Font _font;

        /// <summary>
        /// Pen for drawing.
        /// </summary>
        private Pen _gredPen;

        /// <summary>
        /// Brush for drawing.
        /// </summary>
        private SolidBrush _blackBrush;

        /// <summary>
        /// Brush for drawing.
        /// </summary>
        private SolidBrush _blackTextBrush;

        /// <summary>
        /// Initializes a new <see cref="DomSurfaceGapsRenderer"/> instance.
        /// </summary>
        public DomSurfaceGapsRenderer()
        {
            _stringFormat = new StringFormat();
            // Text runs vertically and is centred both ways inside the narrow band.
            _stringFormat.FormatFlags = StringFormatFlags.DirectionVertical;
            _stringFormat.LineAlignment = StringAlignment.Center;
            _stringFormat.Alignment = StringAlignment.Center;
            _font = new Font(Fonts.RobotoRegular.FontFamily, 8F, FontStyle.Regular);
            // Creates the theme-dependent pen and brushes at construction so that Draw has them
            // before any theme change.
            ThemeChanged(true);
        }

        /// <summary>
        /// Draws renderer in specific graphics.
        /// </summary>
        /// <param name="gr">Graphics to draw.</param>
        /// <param name="window"><see cref="ChartWindow"/> where this renderer is located.</param>
        /// <param name="windowsContainer"><see cref="ChartWindowsContainer"/> which contains owner <see cref="ChartWindow"/>.</param>
        /// <param name="advParams"></param>
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            // Drawing needs the chart's advanced parameters with screen data; without them nothing
            // is drawn.
            if (advParams is not ChartRendererDrawingAdvancedParams ma || ma.TerceraChart?.MainCashItemSeries?.ChartScreenData == null)
            {
                return;
            }

            // The caller's clip is saved here and restored in finally, so the clip to this window
            // does not affect other renderers.
            var clipBounds = gr.ClipBounds;
            try
            {
                var series = ma.TerceraChart.MainCashItemSeries;
                var screenData = series.ChartScreenData;
                var rect = window.ClientRectangle;
                gr.SetClip(rect);

                // XScale is truncated to whole pixels, and each bar is placed one bar width
                // further left. For example, with Right = 500, a bar size of 10 and 3 items, items
                // 2, 1 and 0 start at x = 490, 480 and 470.
                var barSize = (int)window.XScale;
                var x = rect.Right - barSize;
                for (var i = screenData.Count - 1; i >= 0; i--)
                {
                    if (screenData[i].HistoryItem is DomSurfaceHistoryItem { Gap: true } item)
                    {
                        // A band is at least 18 px wide and aligned to the bar's right edge, so
                        // widening it extends it to the left over earlier bars.
                        var gapWidth = 18;
                        gapWidth = Math.Max(gapWidth, barSize);
                        var r = new Rectangle(x + barSize - gapWidth, rect.Top, gapWidth, rect.Bottom);

                        gr.FillRectangle(_blackBrush, r);
                        gr.DrawLine(_gredPen, r.Left, r.Top, r.Left, r.Bottom);
                        gr.DrawLine(_gredPen, r.Right, r.Top, r.Right, r.Bottom);

                        string text;

                        // The status text is shown when the next slot has no history item or when
                        // this gap is the newest item in the history. Otherwise the label gives
                        // the tick difference between the next bar and this one.
                        if ((i + 1 < screenData.Count && screenData[i + 1].HistoryItem == null) ||
                            (series.CashItem.historicalData.Count > 0 && (DomSurfaceHistoryItem)series.CashItem.historicalData[0, SeekOriginHistory.End] == item))
                        {
                            text = _statusString;
                        }
                        else
                        {
                            // For example, if the next bar's time is 5 minutes after this one's,
                            // the label is the title followed by a 5-minute span.
                            text = _titleString + Environment.NewLine +
                                ChartUtils.ToTimeSpanString(TimeSpan.FromTicks(screenData[i + 1].Time - screenData[i].Time), TimeSpanFormat.All);
                        }

                        gr.DrawString(text, _font, _blackTextBrush, r, _stringFormat);
                    }

                    x -= barSize;
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                gr.SetClip(clipBounds);
            }
        }

        /// <summary>
        /// Localize texts.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            // Both label strings come from the localization table, so Localize must run before
            // they hold text.
            _titleString = loc._("NewTimeFrameTerceraNew");
            _statusString = loc._("TerceraCompletionStatus");
        }

        /// <summary>
        /// Applies theme.
        /// </summary>
        /// <param name="applyToTable"></param>
        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);
            // An alpha of 127 makes the dashed border half transparent. New pen and brush objects
            // are created on every theme change.
            _gredPen = new Pen(Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.WarningColor), 1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            _blackBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SecondaryBackColor);
            _blackTextBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.WarningColor);
        }
    }
}
