/*
 * Draws a chart's horizontal time axis and handles its mouse input and context menu. Draw walks
 * the series' on-screen bars from right to left, uses the step from CalculateStepMin to decide
 * which bars get a label, and sorts the labels into lists by date separator type. It then draws
 * tick marks, grid lines and labels, using IsDrawItem to reserve pixel ranges so that overlapping
 * labels are skipped. Separator lines are either drawn directly or collected into
 * ExternalDrawingsForSeparatorLines when that list exists. A middle-button drag sets mouseState
 * and mouseDownLocation in ProcessMouseDown; ProcessMouseMove turns each further 15 pixels of drag
 * into a zoom command, and ProcessMouseUp ends the drag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;

namespace TradingPlatform.PresentationLayer.Renderers.Chart;

public class ChartTimeScaleRenderer : ChartBaseScaleRenderer
{
    /// <summary>
    /// Candidate tick spacings in seconds, in ascending order; CalculateStepMin picks the first one
    /// wide enough in pixels, or the last one if none is.
    /// </summary>
    private static readonly int[] TimeScaleStepsInSeconds = new int[]
    {
        1,
        5,
        15,
        30,
        60,
        300,
        900,
        1800,
        3600,
        14400,
        43200,
        86400,
        172800,
        259200,
        345600,
        432000,
        864000,
        2592000,
        5184000,
        7776000,
        25920000
    };
    
    /// <summary>
    /// Thirty days expressed in minutes; Draw divides a step in seconds by 60 and then by this
    /// value to get a step in months.
    /// </summary>
    private const int MonthMinutes = 43200;
    
    /// <summary>
    /// Formats labels only for bars whose period equals Period.TICK1; the constructor sets it to
    /// the long-time-with-milliseconds formatter, and it can be replaced.
    /// </summary>
    public Func<DateTime, string> GetFormatedTickScale;
    public ChartTimeScaleRendererSettings settings;
    /// <summary>
    /// Draw sets only Width from the window; X, Y and Height must be set elsewhere before drawing.
    /// </summary>
    public Rectangle Rectangle;
    public int TIMESCALE_HEIGHT;
    /// <summary>
    /// Anchor of a middle-button drag; ProcessMouseMove moves it forward after each zoom step.
    /// </summary>
    private Point mouseDownLocation;
    
    protected readonly Chart chart;
    /// <summary>
    /// When non-null, Draw clears this list and fills it with separator pens and X positions
    /// instead of drawing separator lines across the windows itself.
    /// </summary>
    public List<TimeScaleRendererExternalDrawingForSeparatorLineItem> ExternalDrawingsForSeparatorLines;
    private ChartMouseEvent mouseState;

    /// <summary>
    /// Starts with a nominal height of 20 and the millisecond tick formatter.
    /// </summary>
    public ChartTimeScaleRenderer(Chart chart, ChartTimeScaleRendererSettings settings) : base(settings)
    {
        this.TIMESCALE_HEIGHT = 20;
        this.settings = settings;
        this.chart = chart;
        this.GetFormatedTickScale = Core.Instance.TimeUtils.GetFormatedLongTimeWithMilliseconds;
    }

    /// <summary>
    /// Paints the background and axis line, then, for cash item series only, builds and draws
    /// labels, ticks, grid lines and separators inside a temporary clip.
    /// </summary>
    public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
    {
        // No width is left once the right padding is removed, so nothing is drawn.
        if (window.Rectangle.Width <= window.PaddingRight)
        {
            return;
        }

        this.Rectangle.Width = window.Rectangle.Width - window.PaddingRight + 1;

        gr.FillRectangle(this.settings.scaleBackBrush, this.Rectangle);
        gr.DrawLine(this.settings.scaleAxisPen, this.Rectangle.X, this.Rectangle.Y, this.Rectangle.Right - 1, this.Rectangle.Y);

        // Any other series type gets only the empty background and axis line.
        if (this.Series is not ChartCashItemSeries cashItemSeries)
        {
            return;
        }

        // The clip spans the client width and the whole container height, so grid and separator
        // lines can reach every window; ResetClip at the end undoes it.
        gr.SetClip(new Rectangle(window.ClientRectangle.Location, new Size(window.ClientRectangle.Width, window.WindowsContainer.Rectangle.Height)));

        StringFormat stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Near;

        List<ChartCashItemSeriesCacheScreenData> cashChartScreenData = cashItemSeries.ChartScreenData;

        // One list per DateSeparatorType value, indexed by that value's integer, so that each kind
        // of label can be drawn as a group.
        List<ChartTimeScaleRendererItem>[] allDateScaleItems = new List<ChartTimeScaleRendererItem>[7];

        for (int i = 0; i < allDateScaleItems.Length; i++)
        {
            allDateScaleItems[i] = new List<ChartTimeScaleRendererItem>();
        }

        // One flag per pixel of axis width; IsDrawItem marks the pixels a drawn label takes so
        // that later labels which would overlap are skipped.
        bool[] usedCoords = new bool[this.Rectangle.Width];

        // Extra padding added to each measured label width; the second offset widens separator
        // labels on the right to make room for the letter badge.
        int timeItemXOffset = 6;
        int timeItemXOffset2 = 14;
        int maxXPixelTimeScaleStep = 50; // макс шаг деления шкалы времени

        // Despite its name this holds a step in seconds; 0 means tick aggregation, where spacing
        // is by pixels instead.
        int stepMinutesOfTimeScale = -1;

        Period currentPeriod = cashItemSeries.CashItem.historicalData.Aggregation.GetPeriod;
        long currentPeriodInSeconds = currentPeriod.Ticks / TimeSpan.TicksPerSecond;

        if (cashItemSeries.CashItem.historicalData.Aggregation.TimeScaleType == TimeScaleType.Tick)
        {
            stepMinutesOfTimeScale = 0;
        }
        else
        {
            // Example: a 60-second period at XScale 10 with a 50 px minimum needs a step of at
            // least 300 s (300/60*10 = 50), so every 5 minutes gets a mark.
            stepMinutesOfTimeScale = CalculateStepMin(currentPeriod, (int)window.XScale, currentPeriodInSeconds, maxXPixelTimeScaleStep);
        }

        // Bars are laid out right to left in slots of (int)XScale pixels, starting at the client's
        // right edge.
        int markOfXScale = (int)window.XScale;
        double markXRightBound = window.ClientRectangle.Right;
        int lastMarkXCoord = 0;

        // Minute and day separators are highlighted only for periods up to 4 hours, hour
        // separators only up to 15 minutes; year, month and week separators depend only on
        // settings.
        bool needRenderCriticalMinutes = currentPeriod <= Period.HOUR4 && settings.MinuteSeparatorsVisibility;
        bool needRenderCriticalDay = currentPeriod <= Period.HOUR4 && settings.DaySeparatorsVisibility;
        bool needRenderCriticalHour = currentPeriod <= Period.MIN15 && settings.HourSeparatorsVisibility;
        bool needRenderCriticalYear = settings.YearSeparatorsVisibility;
        bool needRenderCriticalMonth = settings.MonthSeparatorsVisibility;
        bool needRenderCriticalWeek = settings.WeekSeparatorsVisibility;

        // Iterates from the last screen item backwards, so markXRightBound steps left in the same
        // order.
        for (int idx = cashChartScreenData.Count - 1; idx >= 0; idx--)
        {
            ChartCashItemSeriesCacheScreenData screenData = cashChartScreenData[idx];
            DateTime time = cashChartScreenData[idx].DateTime;
            // Centre of the bar's slot; e.g. with right bound 800 and XScale 10 the first bar is
            // at 795, the next at 785.
            int timeX = (int)Math.Floor(markXRightBound - window.XScale / 2);
            bool renderMark = false;

            if (stepMinutesOfTimeScale == 0)
            {
                // Tick data: a separator always gets a mark, otherwise a mark is placed once more
                // than 50 px lie between it and the previous mark.
                if (screenData.DateSeparatorType != DateSeparatorType.None || Math.Abs(timeX - lastMarkXCoord) > maxXPixelTimeScaleStep)
                {
                    renderMark = true;
                    lastMarkXCoord = timeX;
                }
            }
            else if (stepMinutesOfTimeScale == currentPeriodInSeconds)
            {
                // The step equals one bar, so every bar is labeled.
                renderMark = true;
            }
            else if (stepMinutesOfTimeScale < 24 * 60 * 60)
            {
                // Intraday step: mark bars whose seconds since midnight divide evenly by the step,
                // e.g. 10:05:00 with a 300 s step.
                renderMark = (time.Hour * 60 * 60 + time.Minute * 60 + time.Second) % stepMinutesOfTimeScale == 0;

                // Bars that start a new minute, hour, day and so on are labeled even when off the
                // step grid.
                if (!renderMark && screenData.DateSeparatorType != DateSeparatorType.None)
                {
                    renderMark = true;
                }
            }
            else if (stepMinutesOfTimeScale == 24 * 60 * 60)
            {
                // A step of exactly one day labels only separator bars.
                renderMark = screenData.DateSeparatorType != DateSeparatorType.None;
            }
            else if (screenData.DateSeparatorType != DateSeparatorType.None && screenData.DateSeparatorType != DateSeparatorType.Day)
            {
                // For steps above a day, any separator coarser than Day is always labeled.
                renderMark = true;
            }
            else if (currentPeriod >= Period.MONTH1)
            {
                // Monthly periods: e.g. a 5184000 s step gives 86400 minutes, 2 months, so only
                // even-numbered months are marked.
                renderMark = time.Month % (stepMinutesOfTimeScale / 60 / MonthMinutes) == 0;
            }
            else if (currentPeriod >= Period.DAY1)
            {
                // Daily periods: e.g. a 172800 s step gives 2 days, so only even day-of-month
                // values are marked.
                renderMark = time.Day % (stepMinutesOfTimeScale / 60 / 1440) == 0;
            }
            else
            {
                // Intraday bars with a multi-day step: only bars that are day separators and fall
                // on the day grid are marked.
                renderMark = time.Day % (stepMinutesOfTimeScale / 60 / 1440) == 0 && screenData.DateSeparatorType == DateSeparatorType.Day;
            }

            if (renderMark)
            {
                string factoryLineText = String.Empty;
                Font font = settings.ScaleFont;

                // Defaults to the None list; the switch below picks the list by the bar's original
                // separator type.
                List<ChartTimeScaleRendererItem> factoryItems = allDateScaleItems[(int)DateSeparatorType.None];
                DateSeparatorType screenDataValue = screenData.DateSeparatorType;
                DateSeparatorType dateType = screenData.DateSeparatorType;

                // The stored type may be lowered to a finer or None type when its separator kind
                // is hidden; the list cast gives access to the allow-display flags.
                dateType = this.GetVisibleSeparatorType(dateType, (ChartCashItemSeriesCacheScreenDataStorage)cashChartScreenData);

                switch (screenDataValue)
                {
                    case DateSeparatorType.None:
                        // Sub-tick periods and periods with a tick base show the long time format.
                        if (currentPeriod < Period.TICK1 || currentPeriod.BasePeriod == BasePeriod.Tick)
                        {
                            factoryLineText = Core.Instance.TimeUtils.GetFormatedLongTime(time);
                        }
                        else if (currentPeriod == Period.TICK1)
                        {
                            factoryLineText = this.GetFormatedTickScale.Invoke(time);
                        }
                        else if (currentPeriod >= Period.YEAR1)
                        {
                            // Two days are added before formatting, so a bar stamped up to two
                            // days before a year boundary is labeled with the following year; the
                            // month case below does the same.
                            factoryLineText = time.AddDays(2).ToString("yyyy", Core.Instance.TimeUtils.CultureInfo);
                        }
                        else if (currentPeriod >= Period.MONTH1)
                        {
                            factoryLineText = time.AddDays(2).ToString("MM.yyyy", Core.Instance.TimeUtils.CultureInfo);
                        }
                        else if (currentPeriod >= Period.DAY1)
                        {
                            // Daily bars are labeled with the date the chart derives from the
                            // bar's UTC time rather than the local time.
                            DateTime experationTime = this.chart.GetCorrectDateForDailyBar(screenData.DateTimeUTC);
                            factoryLineText = Core.Instance.TimeUtils.GetFormatedDate(experationTime);
                        }
                        else
                        {
                            factoryLineText = Core.Instance.TimeUtils.GetFormatedShortTime(time);
                        }
                        factoryItems = allDateScaleItems[(int)DateSeparatorType.None];
                        break;
                    case DateSeparatorType.Minute:
                        factoryLineText = Core.Instance.TimeUtils.GetFormatedShortTime(time);
                        if (needRenderCriticalMinutes)
                            font = settings.TimeScaleImportantDatesFont;
                        factoryItems = allDateScaleItems[(int)DateSeparatorType.Minute];
                        break;
                    case DateSeparatorType.Hour:
                        factoryLineText = Core.Instance.TimeUtils.GetFormatedShortTime(time);
                        if (needRenderCriticalHour)
                            font = settings.TimeScaleImportantDatesFont;
                        factoryItems = allDateScaleItems[(int)DateSeparatorType.Hour];
                        break;
                    case DateSeparatorType.Day:
                        factoryLineText = Core.Instance.TimeUtils.GetFormatedDate(time);
                        if (needRenderCriticalDay)
                            font = settings.TimeScaleImportantDatesFont;
                        factoryItems = allDateScaleItems[(int)DateSeparatorType.Day];
                        break;
                    case DateSeparatorType.Week:
                        if (currentPeriod >= Period.DAY1)
                        {
                            DateTime experationTime = this.chart.GetCorrectDateForDailyBar(screenData.DateTimeUTC);
                            factoryLineText = Core.Instance.TimeUtils.GetFormatedDate(experationTime);
                        }
                        else
                        {
                            factoryLineText = Core.Instance.TimeUtils.GetFormatedDate(time);
                        }
                        if (needRenderCriticalWeek)
                            font = settings.TimeScaleImportantDatesFont;
                        factoryItems = allDateScaleItems[(int)DateSeparatorType.Week];
                        break;
                    case DateSeparatorType.Month:
                        factoryLineText = time.ToString("MM.yyyy", Core.Instance.TimeUtils.CultureInfo);
                        if (needRenderCriticalMonth)
                            font = settings.TimeScaleImportantDatesFont;
                        factoryItems = allDateScaleItems[(int)DateSeparatorType.Month];
                        break;
                    case DateSeparatorType.Year:
                        factoryLineText = time.ToString("yyyy", Core.Instance.TimeUtils.CultureInfo);
                        if (needRenderCriticalYear)
                            font = settings.TimeScaleImportantDatesFont;
                        factoryItems = allDateScaleItems[(int)DateSeparatorType.Year];
                        break;
                }
                // The width is measured in the font chosen above, which is the highlighted font
                // only when that separator kind is highlighted.
                int currtimeItemsW = (int)Math.Round(gr.MeasureString(factoryLineText, font).Width) + timeItemXOffset;
                // Plain labels are centred on timeX; separator labels extend right of it, e.g. a
                // 40 px text gives width 46 and a right bound at timeX + 60.
                int rightBound = dateType == DateSeparatorType.None ? timeX + currtimeItemsW / 2 : timeX + currtimeItemsW + timeItemXOffset2;
                // Left border is always timeX minus half the width; the item carries the visible
                // type, not the original one.
                factoryItems.Add(new ChartTimeScaleRendererItem(dateType, timeX - currtimeItemsW / 2, rightBound, factoryLineText, timeX));
            }

            // Moves to the next slot to the left.
            markXRightBound -= markOfXScale;
        }

        // The list is cleared on every draw, so it only ever holds separators from the latest
        // frame.
        if (this.ExternalDrawingsForSeparatorLines != null)
        {
            this.ExternalDrawingsForSeparatorLines.Clear();
        }

        // Lists are taken from the last index down, so items in higher-indexed lists reserve axis
        // pixels before the others.
        for (int i = allDateScaleItems.Length - 1; i >= 0; i--)
        {
            List<ChartTimeScaleRendererItem> currentItemList = allDateScaleItems[i];
            for (int j = 0; j < currentItemList.Count; j++)
            {
                // The 3 px tick and the grid lines are drawn for every item, even when IsDrawItem
                // later rejects its label.
                gr.DrawLine(settings.scaleAxisPen, currentItemList[j].X, Rectangle.Y, currentItemList[j].X, Rectangle.Y + 3);
                // Grid lines run through the client area of each window in the container.
                if (settings.ScaleGridVisibility)
                {
                    for (int wndIdx = 0; wndIdx < windowsContainer.Windows.Count; wndIdx++)
                    {
                        gr.DrawLine(this.settings.scaleGridPen, currentItemList[j].X,
                            windowsContainer.Windows[wndIdx].ClientRectangle.Y, currentItemList[j].X,
                            windowsContainer.Windows[wndIdx].ClientRectangle.Bottom);
                    }
                }
                // Only labels whose pixel range does not overlap an already drawn label are drawn;
                // this call also reserves the range.
                if (IsDrawItem(currentItemList[j], usedCoords))
                {
                    Pen pen = null;
                    Color color = Color.Empty;
                    string importDateText = null;
                    bool needDrawTimeScaleImportantDatesFont = true;

                    // A highlighted separator gets a pen, the theme accent colour and a
                    // one-character badge text from the first character of the string returned by
                    // loc._ for the given key.
                    switch (currentItemList[j].DateSeparatorType)
                    {
                        case DateSeparatorType.Day:
                            if (needRenderCriticalDay)
                            {
                                pen = settings.daySeparatorsPen;
                                color = Application.Instance.Themes.SelectedTheme.AccentColor;
                                importDateText = loc._("D")[0].ToString();
                                needDrawTimeScaleImportantDatesFont = false;
                            }
                            break;
                        case DateSeparatorType.Week:
                            if (needRenderCriticalWeek)
                            {
                                pen = settings.weekSeparatorsPen;
                                color = Application.Instance.Themes.SelectedTheme.AccentColor;
                                importDateText = loc._("W")[0].ToString();
                                needDrawTimeScaleImportantDatesFont = false;
                            }
                            break;
                        case DateSeparatorType.Month:
                            if (needRenderCriticalMonth)
                            {
                                pen = settings.monthSeparatorsPen;
                                color = Application.Instance.Themes.SelectedTheme.AccentColor;
                                importDateText = loc._("M")[0].ToString();
                                needDrawTimeScaleImportantDatesFont = false;
                            }
                            break;
                        case DateSeparatorType.Year:
                            if (needRenderCriticalYear)
                            {
                                pen = settings.yearSeparatorsPen;
                                color = Application.Instance.Themes.SelectedTheme.AccentColor;
                                importDateText = loc._("Y")[0].ToString();
                                needDrawTimeScaleImportantDatesFont = false;
                            }
                            break;
                        case DateSeparatorType.Minute:
                            if (needRenderCriticalMinutes)
                            {
                                pen = settings.minuteSeparatorsPen;
                                color = Application.Instance.Themes.SelectedTheme.AccentColor;
                                importDateText = loc._("m")[0].ToString();
                                needDrawTimeScaleImportantDatesFont = false;
                            }
                            break;
                        case DateSeparatorType.Hour:
                            if (needRenderCriticalHour)
                            {
                                pen = settings.hourSeparatorsPen;
                                color = Application.Instance.Themes.SelectedTheme.AccentColor;
                                importDateText = loc._("H")[0].ToString();
                                needDrawTimeScaleImportantDatesFont = false;
                            }
                            break;
                    }
                    // Plain labels and non-highlighted separators are centred on X in the scale
                    // font.
                    if (currentItemList[j].DateSeparatorType == DateSeparatorType.None | needDrawTimeScaleImportantDatesFont)
                    {
                        gr.DrawString(currentItemList[j].Text, settings.ScaleFont, settings.scaleTextBrush,
                            currentItemList[j].X, Rectangle.Y + 4, stringFormat);
                    }
                    else
                    {
                        // Highlighted labels are shifted right by half their width plus 9 px so
                        // they start right of the badge drawn at X.
                        gr.DrawString(currentItemList[j].Text, settings.TimeScaleImportantDatesFont, settings.scaleTextBrush, currentItemList[j].X + gr.MeasureString(currentItemList[j].Text, settings.TimeScaleImportantDatesFont).Width / 2 + 9, Rectangle.Y + 4, stringFormat);
                    }
                    // A pen is only set for highlighted separators, so only they get a separator
                    // line and badge.
                    if (pen != null)
                    {
                        if (this.ExternalDrawingsForSeparatorLines != null)
                        {
                            this.ExternalDrawingsForSeparatorLines.Add(new TimeScaleRendererExternalDrawingForSeparatorLineItem()
                            {
                                SeparatorLinePen = pen,
                                SeparatorLineX = currentItemList[j].X
                            });
                        }
                        else
                        {
                            // Without an external list, the separator line is drawn through every
                            // window here.
                            for (int wndIdx = 0; wndIdx < windowsContainer.Windows.Count; wndIdx++)
                            {
                                gr.DrawLine(pen,
                                currentItemList[j].X,
                                windowsContainer.Windows[wndIdx].ClientRectangle.Y,
                                currentItemList[j].X,
                                windowsContainer.Windows[wndIdx].ClientRectangle.Bottom);
                            }
                        }

                        // A 17x17 badge centred on X (from X-8 to X+8), just below the axis line.
                        Rectangle rectangle = new Rectangle(currentItemList[j].X - 8, this.Rectangle.Y + 1, 17, 17);
                        // Alpha 102 of 255 makes the accent fill about 40 percent opaque.
                        gr.FillRectangle(new SolidBrush(Color.FromArgb(102, color)), rectangle);
                        gr.DrawLine(new Pen(pen.Color), rectangle.X, rectangle.Y, rectangle.Right - 1, rectangle.Y);
                        // The one-character text is centred in the badge.
                        gr.DrawString(importDateText, settings.ScaleFont, new SolidBrush(settings.textSeparatoeColor), rectangle, Utils.StringFormatCenterCenter);
                    }
                }
            }
        }

        gr.ResetClip();
    }

    /// <summary>
    /// Returns a step in seconds despite the name: the smallest listed step that spans at least
    /// stepPixel pixels, never less than one bar.
    /// </summary>
    protected static int CalculateStepMin(Period currentPeriod, int xScale, long secondsInPeriod, int stepPixel)
    {
        int stepMinutes = -1;
        for (int step = 0; step < TimeScaleStepsInSeconds.Length; step++)
        {
            // Pixel width of the step is (step / period seconds) * xScale; e.g. 900 s at 60 s bars
            // and xScale 4 gives 60 px.
            if (TimeScaleStepsInSeconds[step] / (double)secondsInPeriod * xScale >= stepPixel)
            {
                stepMinutes = TimeScaleStepsInSeconds[step];
                break;
            }
        }
        // No step was wide enough, so the largest listed step is used.
        if (stepMinutes == -1)
        {
            stepMinutes = TimeScaleStepsInSeconds[TimeScaleStepsInSeconds.Length - 1];
        }

        // A step shorter than one bar is raised to the bar length, e.g. 300 s becomes 3600 s on
        // hourly bars.
        if (stepMinutes < secondsInPeriod)
        {
            stepMinutes = (int)secondsInPeriod;
        }
        return stepMinutes;
    }

    /// <summary>
    /// Lowers a hidden separator type to the next finer type the storage allows, recursing until it
    /// reaches a visible type, None or Minute.
    /// </summary>
    private DateSeparatorType GetVisibleSeparatorType(DateSeparatorType separatorType, ChartCashItemSeriesCacheScreenDataStorage storage)
    {
        DateSeparatorType result = separatorType;
        switch (separatorType)
        {
            // Week and Month both fall back to Day, then follow Day's own rule.
            case DateSeparatorType.Week:
                if (!this.settings.WeekSeparatorsVisibility)
                {
                    if (storage.AllowDisplayDaySeparators)
                    {
                        result = DateSeparatorType.Day;
                        result = this.GetVisibleSeparatorType(result, storage);
                    }
                    else
                    {
                        result = DateSeparatorType.None;
                    }
                }
                break;
            case DateSeparatorType.Month:
                if (!this.settings.MonthSeparatorsVisibility)
                {
                    if (storage.AllowDisplayDaySeparators)
                    {
                        result = DateSeparatorType.Day;
                        result = this.GetVisibleSeparatorType(result, storage);
                    }
                    else
                    {
                        result = DateSeparatorType.None;
                    }
                }
                break;
            case DateSeparatorType.Year:
                // A hidden Year becomes Month only when month separators are allowed; otherwise it
                // stays Year.
                if (!this.settings.YearSeparatorsVisibility && storage.AllowDisplayMonthSeparators)
                {
                    result = DateSeparatorType.Month;
                    result = this.GetVisibleSeparatorType(result, storage);
                }
                break;
            case DateSeparatorType.Day:
                if (!this.settings.DaySeparatorsVisibility)
                {
                    if (storage.AllowDisplayHourSeparators)
                    {
                        result = DateSeparatorType.Hour;
                        result = this.GetVisibleSeparatorType(result, storage);
                    }
                    else
                    {
                        result = DateSeparatorType.None;
                    }
                }
                break;
            case DateSeparatorType.Hour:
                // Hour falls back to Minute without checking whether minute separators are
                // visible.
                if (!this.settings.HourSeparatorsVisibility)
                {
                    if (storage.AllowDisplayMinSeparators)
                    {
                        result = DateSeparatorType.Minute;
                    }
                    else
                    {
                        result = DateSeparatorType.None;
                    }
                }
                break;
        }

        return result;
    }

    /// <summary>
    /// Height that fits the larger of the scale and highlighted fonts plus 4 px.
    /// </summary>
    public int GetPreferredHeight()
    {
        try
        {
            int fontH1 = settings.ScaleFont.Height;
            int fontH2 = settings.TimeScaleImportantDatesFont.Height;
            if (fontH1 < fontH2)
                fontH1 = fontH2;

            return fontH1 + 4;
        }
        catch (Exception)
        {
            // If reading either font height throws, the current height is kept.
            return this.Rectangle.Height;
        }
    }

    /// <summary>
    /// Clamps the item's borders into the axis, rejects it if any pixel in its range is taken, and
    /// otherwise marks the range as taken; the clamped borders stay on the item.
    /// </summary>
    private static bool IsDrawItem(ChartTimeScaleRendererItem item, bool[] usedCoords)
    {
        // A label starting right of the axis cannot be placed at all.
        if(item.LeftBorder > usedCoords.Length - 1)
        {
            return false;
        }

        // Example: width 300 and borders -10..30 become 0..30 before the overlap check.
        if(item.LeftBorder < 0)
        {
            item.LeftBorder = 0;
        }

        if(item.RightBorder < 0)
        {
            item.RightBorder = 0;
        }

        if(item.RightBorder > usedCoords.Length - 1)
        {
            item.RightBorder = usedCoords.Length - 1;
        }

        // Both end pixels are checked first, so a range of zero or one pixel is still tested.
        if (usedCoords[item.LeftBorder] || usedCoords[item.RightBorder])
        {
            return false;
        }

        // The interior check stops two pixels short of the right border; that border itself was
        // checked above.
        for(int i = item.LeftBorder + 1; i < item.RightBorder - 1; i++)
        {
            if(usedCoords[i])
            {
                return false;
            }
        }

        // Marks from the left border up to but excluding the right border.
        for (int i = item.LeftBorder; i < item.RightBorder; i++)
        {
            usedCoords[i] = true;
        }

        return true;
    }

    public override void ThemeChanged(bool applyToTable)
    {
        base.ThemeChanged(applyToTable);
    }

    /// <summary>
    /// Only a middle-button press inside the axis starts a drag; mouse capture keeps later moves
    /// coming here.
    /// </summary>
    public override bool ProcessMouseDown(ChartMouseNativeEventArgs e)
    {
        if (!Visible || e.Button != NativeMouseButton.MiddleButton)
            return false;

        this.mouseState = ChartMouseEvent.None;
        if (this.Rectangle.Contains(e.Location))
        {
            this.mouseState = ChartMouseEvent.MouseDown;
            this.mouseDownLocation = e.Location;
            e.NeedMouseCapture = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// While a drag is active every move is consumed and asks for a redraw, even below the zoom
    /// threshold.
    /// </summary>
    public override bool ProcessMouseMove(ChartMouseNativeEventArgs e)
    {
        if (!Visible)
            return false;

        if (this.mouseState == ChartMouseEvent.MouseDown)
        {
            int x1 = this.mouseDownLocation.X;
            int x = e.Location.X - x1;
            // Example: pressed at x=100 and moved to 120 gives +20, which zooms in; moved to 80
            // gives -20, which zooms out.
            if (Math.Abs(x) > 15)
            {
                if (x > 0)
                {
                    chart.CommandProcessor
                        .ExecuteCommand(new Commands.General.ZoomInChartCommand(chart, keepRightAnchor: false,
                            animate: false));
                }
                else
                {
                    chart.CommandProcessor
                        .ExecuteCommand(new Commands.General.ZoomOutChartCommand(chart, keepRightAnchor: false,
                            animate: false));
                }
                // Resetting the anchor means each further 15 px of drag gives one more zoom step.
                this.mouseDownLocation = e.Location;
            }
            e.NeedRedraw = true;
            return true;
        }

        // Without an active drag, moves go to the base class.
        return base.ProcessMouseMove(e);
    }

    /// <summary>
    /// Ends any drag and always reports the event as not consumed.
    /// </summary>
    public override bool ProcessMouseUp(ChartMouseNativeEventArgs e)
    {
        this.mouseState = ChartMouseEvent.None;
        base.ProcessMouseUp(e);
        return false;
    }

    public override NativeContextMenu GetContextMenu(NativeMouseEventArgs e, ChartBase chartBase)
    {
        // Outside the axis, when hidden, or for other chart types, the base menu is returned.
        if (!Visible || !Rectangle.Contains(e.Location) || chartBase is not Chart)
        {
            return base.GetContextMenu(e, chartBase);
        }
        
        // One toggle per separator type from Minute to Year; None has no entry.
        var nativeContextMenu = new NativeContextMenu([])
        { 
            Items = new List<NativeMenuItem>()
            { 
                new Commands.General.ShowTimeSeparatorChartCommand(chart, DateSeparatorType.Minute)
                    .ToNativeMenuItem(chart.CommandProcessor, NativeMenuClickType.Classic),
                new Commands.General.ShowTimeSeparatorChartCommand(chart, DateSeparatorType.Hour)
                    .ToNativeMenuItem(chart.CommandProcessor, NativeMenuClickType.Classic),
                new Commands.General.ShowTimeSeparatorChartCommand(chart, DateSeparatorType.Day)
                    .ToNativeMenuItem(chart.CommandProcessor, NativeMenuClickType.Classic),
                new Commands.General.ShowTimeSeparatorChartCommand(chart, DateSeparatorType.Week)
                    .ToNativeMenuItem(chart.CommandProcessor, NativeMenuClickType.Classic),
                new Commands.General.ShowTimeSeparatorChartCommand(chart, DateSeparatorType.Month)
                    .ToNativeMenuItem(chart.CommandProcessor, NativeMenuClickType.Classic),
                new Commands.General.ShowTimeSeparatorChartCommand(chart, DateSeparatorType.Year)
                    .ToNativeMenuItem(chart.CommandProcessor, NativeMenuClickType.Classic),
            }
        };
        return nativeContextMenu;
    }
}

/// <summary>
/// One label found by Draw, holding its pixel range for overlap tests and the X of its tick.
/// </summary>
public class ChartTimeScaleRendererItem
{
    public DateSeparatorType DateSeparatorType;
    /// <summary>
    /// IsDrawItem may clamp these borders to the axis width in place.
    /// </summary>
    public int LeftBorder;
    public int RightBorder;
    public string Text;
    /// <summary>
    /// Centre of the bar's slot, where the tick, grid line and badge are drawn.
    /// </summary>
    public int X;

    public ChartTimeScaleRendererItem(DateSeparatorType dateSeparatorType, int LeftBorder, int RightBorder, string Text, int x)
    {
        this.DateSeparatorType = dateSeparatorType;
        this.LeftBorder = LeftBorder;
        this.RightBorder = RightBorder;
        this.Text = Text;
        this.X = x;
    }
}
