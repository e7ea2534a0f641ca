using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {

/// <summary>
/// Draws the time scale under a TPO chart: one tick and label per displayed profile, plus per-bar
/// ticks inside profiles that are split.
/// </summary>
internal class TPOChartTimeScaleRenderer : ChartTimeScaleRenderer
{
  public TPOChartTimeScaleRenderer(Chart chart, ChartTimeScaleRendererSettings settings)
    : base(chart, settings)
  {
  }

  /// <summary>
  /// Any exception is logged rather than thrown, and the clip is reset in finally so later drawing
  /// is never left clipped.
  /// </summary>
  public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
  {
    try
    {
      if (window.Rectangle.Width > window.PaddingRight)
      {
        if (!(chart is TPOChart tpoChart))
          return;
        if (tpoChart.TPOChartRenderer != null)
        {
          if (tpoChart.TPOChartRenderer.DisplayedProfiles != null)
          {
            if (tpoChart.TPOChartRenderer.DisplayedProfiles.Count != 0)
            {
              if (!(Series is ChartCashItemSeries series))
                return;
              Period period = series.CashItem.historicalData.Aggregation.GetPeriod;
              BasePeriod profilePeriod = tpoChart.TPOChartSettings.ProfilePeriod;
              // The scale stops at the right padding; the extra pixel makes the fill reach the
              // padding edge.
              this.Rectangle.Width = window.Rectangle.Width - window.PaddingRight + 1;
              gr.FillRectangle(settings.scaleBackBrush, this.Rectangle);
              gr.DrawLine(settings.scaleAxisPen, this.Rectangle.X, this.Rectangle.Y, this.Rectangle.Right - 1, this.Rectangle.Y);
              StringFormat format = new StringFormat()
              {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Near
              };
              Rectangle clientRectangle = window.ClientRectangle;
              // The clip keeps the window's client width but takes the whole container height, so
              // grid lines can cross every stacked window.
              gr.SetClip(new Rectangle(clientRectangle.Location, new Size(clientRectangle.Width, window.WindowsContainer.Rectangle.Height)));
              // Second-based profiles ask for a wider minimum spacing (65 instead of 50), since
              // their labels are longer. Period ticks are 100 ns, so dividing by 10,000,000 gives
              // seconds, e.g. a one-minute period gives 60.
              int stepSeconds = ChartTimeScaleRenderer.CalculateStepMin(period, (int) window.XScale, period.Ticks / 10000000L, profilePeriod == BasePeriod.Second ? 65 : 50);
              // Starting at the minimum date makes the first intraday label include the date.
              DateTime lastLabelDate = DateTime.MinValue.Date;
              // A far-left start lets the first visible profile always get a label.
              int lastLabelRight = -100000;
              foreach (KeyValuePair<DateTime, TPOChartRendereDisplayedProfile> displayedProfile in tpoChart.TPOChartRenderer.DisplayedProfiles)
              {
                TPOChartRendereDisplayedProfile rendereDisplayedProfile = displayedProfile.Value;
                // Profiles that end left of the client area are skipped; those that start left of
                // it but reach into it are still drawn.
                if (rendereDisplayedProfile.Rectangle.Right >= clientRectangle.Left)
                {
                  gr.DrawLine(settings.scaleAxisPen, rendereDisplayedProfile.Rectangle.Left, this.Rectangle.Y, rendereDisplayedProfile.Rectangle.Left, this.Rectangle.Y + 3);
                  if (settings.ScaleGridVisibility)
                  {
                    for (int index = 0; index < windowsContainer.Windows.Count; ++index)
                      gr.DrawLine(settings.scaleGridPen, rendereDisplayedProfile.Rectangle.Left, windowsContainer.Windows[index].ClientRectangle.Y, rendereDisplayedProfile.Rectangle.Left, windowsContainer.Windows[index].ClientRectangle.Bottom);
                  }
                  // A label is drawn only if it would not overlap the previous one; the tick and
                  // grid line are drawn either way.
                  if (rendereDisplayedProfile.Rectangle.Left >= lastLabelRight)
                  {
                    DateTime labelTime = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(displayedProfile.Key);
                    string text;
                    // The two days added keep a start near a period boundary, moved by the time
                    // zone, inside the intended year or month.
                    if (profilePeriod >= BasePeriod.Year)
                      text = labelTime.AddDays(2.0).ToString("yyyy", Core.Instance.TimeUtils.CultureInfo);
                    else if (profilePeriod >= BasePeriod.Month)
                      text = labelTime.AddDays(2.0).ToString("yyyy/MM", Core.Instance.TimeUtils.CultureInfo);
                    else if (profilePeriod >= BasePeriod.Day)
                      text = Core.Instance.TimeUtils.GetFormatedDate(labelTime);
                    else if (profilePeriod < BasePeriod.Minute)
                      text = labelTime.Date <= lastLabelDate ? Core.Instance.TimeUtils.GetFormatedLongTime(labelTime) : Core.Instance.TimeUtils.GetFormatedDateTime(labelTime);
                    else
                      text = labelTime.Date <= lastLabelDate ? Core.Instance.TimeUtils.GetFormatedShortTime(labelTime) : Core.Instance.TimeUtils.GetFormatedDateShortTime(labelTime);
                    lastLabelRight = rendereDisplayedProfile.Rectangle.Left + 2 + (int) gr.MeasureString(text, settings.ScaleFont).Width;
                    gr.DrawString(text, settings.ScaleFont, settings.scaleTextBrush, rendereDisplayedProfile.Rectangle.Left + 2, this.Rectangle.Y + 4, format);
                    // Split profiles get extra ticks at each bar whose time of day is a multiple
                    // of the step, e.g. a 900-second step marks 09:00, 09:15 and so on.
                    if (rendereDisplayedProfile.Profile.State == TPOChartItemState.Split || rendereDisplayedProfile.Profile.State == TPOChartItemState.SplitAndStandard)
                    {
                      for (int index = rendereDisplayedProfile.Profile.LeftIndex; index <= rendereDisplayedProfile.Profile.RightIndex; ++index)
                      {
                        labelTime = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.chart.MainCashItemSeries.CashItem.historicalData[index, SeekOriginHistory.Begin].TimeLeft);
                        if ((labelTime.Hour * 60 * 60 + labelTime.Minute * 60 + labelTime.Second) % stepSeconds == 0)
                        {
                          // The bar's x is its offset from the profile's first bar times the bar
                          // width, plus the profile's technical zone width.
                          int x = (int) ((index - rendereDisplayedProfile.Profile.LeftIndex) * window.XScale + rendereDisplayedProfile.Rectangle.Left) + rendereDisplayedProfile.Profile.LeftTechnicalZoneWidth;
                          gr.DrawLine(settings.scaleAxisPen, x, this.Rectangle.Y, x, this.Rectangle.Y + 3);
                          if (settings.ScaleGridVisibility)
                          {
                            for (int windowIndex = 0; windowIndex < windowsContainer.Windows.Count; ++windowIndex)
                              gr.DrawLine(settings.scaleGridPen, x, windowsContainer.Windows[windowIndex].ClientRectangle.Y, x, windowsContainer.Windows[windowIndex].ClientRectangle.Bottom);
                          }
                          if (period >= Period.YEAR1)
                            text = labelTime.AddDays(2.0).ToString("yyyy", Core.Instance.TimeUtils.CultureInfo);
                          else if (period >= Period.MONTH1)
                            text = labelTime.AddDays(2.0).ToString("yyyy/MM", Core.Instance.TimeUtils.CultureInfo);
                          else if (period >= Period.DAY1)
                            text = Core.Instance.TimeUtils.GetFormatedDate(labelTime);
                          else
                            text = period >= Period.MIN1 ? Core.Instance.TimeUtils.GetFormatedShortTime(labelTime) : Core.Instance.TimeUtils.GetFormatedLongTime(labelTime);
                          // A per-bar label is skipped when it would overlap the profile label,
                          // but it does not move lastLabelRight forward.
                          if (x > lastLabelRight)
                            gr.DrawString(text, settings.ScaleFont, settings.scaleTextBrush, x + 2, this.Rectangle.Y + 4, format);
                        }
                      }
                    }
                    // labelTime may be the last bar's time here, so the date check for the next
                    // label uses that bar's date.
                    lastLabelDate = labelTime.Date;
                  }
                }
              }
            }
          }
        }
      }
    }
    catch (Exception ex)
    {
      Core.Instance.Loggers.Log(ex);
    }
    finally
    {
      gr.ResetClip();
    }
  }

  public override NativeContextMenu GetContextMenu(NativeMouseEventArgs e, ChartBase chartBase) => null;
}
}
