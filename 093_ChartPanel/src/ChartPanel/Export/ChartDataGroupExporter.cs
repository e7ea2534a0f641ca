/*
 * Turns what the chart shows into a table of columns and rows, then hands it to a platform
 * exporter chosen by file extension. Columns come from an ordered chain of collectors: date and
 * time, bar info, the main price series, one per indicator that has line series, volume analysis,
 * then any custom collectors that were added. Initialize must run once to load the exporter list.
 * UpdateCollectors must run before CollectData, because the main series collector stays null until
 * then. Export runs on a background task, collects the data there, and sends an export command
 * with the timezone, separator and date pattern settings.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using ChartPanel.Internal;
using TradingPlatform.BusinessLayer;

namespace ChartPanel.Export
{
  public class ChartDataGroupExporter : IChartDataGroupExporter
  {
    private readonly TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart;
    private readonly DateTimeDataCollector dateTimeCollector;
    private readonly TimeDataCollector infoCollector;
    /// <summary>
    /// Not readonly because UpdateCollectors replaces it with a tick or candle collector on each
    /// call; it is null until the first UpdateCollectors call.
    /// </summary>
    private IChartDataCollector mainSeriesCollector;
    private readonly IList<IChartDataCollector> indicatorCollectors;
    private readonly IChartDataCollector extraCollector;
    /// <summary>
    /// Filled only through AddCollector. UpdateCollectors never clears this list, unlike the
    /// indicator list, so these collectors survive rebuilds and always come last.
    /// </summary>
    private readonly IList<IChartDataCollector> customCollectors;
    
    private List<TradingPlatform.PresentationLayer.Exporting.IExporter> allowedExportServices;
    
    private string defaultFileName;
    private TradingPlatform.PresentationLayer.Exporting.ExporterSeparatorItem separatorItem;
    private TradingPlatform.BusinessLayer.TimeZone? destinationTimezone;
    
    /// <summary>
    /// Builds a fresh list on every read. Its order fixes both the column order and the cell order
    /// in each row: date/time, info, main series, indicators, volume analysis, custom. Before
    /// UpdateCollectors runs, the main series entry is null.
    /// </summary>
    public List<IChartDataCollector> ChartDataCollectors
    {
      get
      {
        List<IChartDataCollector> collectors = new List<IChartDataCollector>()
        {
          (IChartDataCollector) this.dateTimeCollector,
          (IChartDataCollector) this.infoCollector,
          this.mainSeriesCollector
        };
        collectors.AddRange(this.indicatorCollectors);
        collectors.Add(this.extraCollector);
        collectors.AddRange(this.customCollectors);
        return collectors;
      }
    }

    
    public List<TradingPlatform.PresentationLayer.Exporting.IExporter> AllowedExportServices
    {
      get => this.allowedExportServices;
      private set => this.allowedExportServices = value;
    }

    
    public string DefaultFileName
    {
      get => this.defaultFileName;
      private set => this.defaultFileName = value;
    }

    public TradingPlatform.PresentationLayer.Exporting.ExporterSeparatorItem SeparatorItem
    {
      get => this.separatorItem;
      set => this.separatorItem = value;
    }

    /// <summary>
    /// Read from the chart on every access, so an export uses the chart's timezone at the moment
    /// Export builds its parameters.
    /// </summary>
    public TradingPlatform.BusinessLayer.TimeZone SourceTimezone
    {
      get => this.chart.CurrentTimeZone;
    }

    /// <summary>
    /// A null value leaves the destination timezone unset in the export parameters.
    /// </summary>
    public TradingPlatform.BusinessLayer.TimeZone? DestinationTimezone
    {
      get => this.destinationTimezone;
      set => this.destinationTimezone = value;
    }

  
    /// <summary>
    /// Creates the fixed collectors and empty indicator and custom lists, and sets comma as the
    /// default separator. The main series collector is left for UpdateCollectors to create.
    /// </summary>
    public ChartDataGroupExporter(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart, string defaultFileName)
    {
      this.DefaultFileName = defaultFileName;
      this.chart = chart;
      this.SeparatorItem = TradingPlatform.PresentationLayer.Exporting.ExporterSeparatorItem.Comma;
      this.indicatorCollectors = (IList<IChartDataCollector>) new List<IChartDataCollector>();
      this.customCollectors = (IList<IChartDataCollector>) new List<IChartDataCollector>();
      this.dateTimeCollector = new DateTimeDataCollector(chart);
      this.infoCollector = new TimeDataCollector(chart);
      this.extraCollector = (IChartDataCollector) new VolumeAnalysisDataCollector(chart);
    }

    internal void Initialize()
    {
      this.dateTimeCollector.Initialize();
      // Export later searches this list by file extension to pick the exporter name.
      this.AllowedExportServices = this.GetExporters();
    }

    internal void UpdateCollectors()
    {
      // Indicator collectors are rebuilt from scratch, so removed indicators drop out and new ones
      // appear in the chart's renderer order.
      this.indicatorCollectors.Clear();
      foreach (TradingPlatform.PresentationLayer.Renderers.Chart.ChartIndicatorRenderer indicatorRenderer in this.chart.IndicatorRenderers)
      {
        // A renderer with no indicator, or whose indicator has no line series, yields no columns
        // and is skipped.
        if (indicatorRenderer.Indicator != null && indicatorRenderer.Indicator.LinesSeries.Length != 0)
        {
          IndicatorDataCollector obj = new IndicatorDataCollector(indicatorRenderer.Indicator);
          this.indicatorCollectors.Add((IChartDataCollector) obj);
        }
      }
      // With tick aggregation the main series is read by the tick price collector; otherwise the
      // candle collector is used. The date collector gets the same test through UseTicks, so both
      // follow the same aggregation.
      if (this.chart.MainCashItemSeries.CashItem.historicalData.Aggregation is TradingPlatform.BusinessLayer.HistoryAggregationTick)
        this.mainSeriesCollector = (IChartDataCollector) new TickPriceDataCollector(this.chart);
      else
        this.mainSeriesCollector = (IChartDataCollector) new CandleSeriesDataCollector(this.chart);
      if (this.dateTimeCollector != null)
        this.dateTimeCollector.UseTicks = this.chart.MainCashItemSeries.CashItem.historicalData.Aggregation is TradingPlatform.BusinessLayer.HistoryAggregationTick;
      // Initialization runs after every replacement, so each collector, custom ones included,
      // rebuilds its columns against the current chart. Null entries are skipped by the
      // null-conditional call.
      foreach (IChartDataCollector chartDataCollector in this.ChartDataCollectors)
        chartDataCollector?.Initialize();
    }

    
    /// <summary>
    /// The collector is not initialized here; that happens on the next UpdateCollectors call.
    /// </summary>
    internal void AddCollector(IChartDataCollector chartDataCollector)
    {
      this.customCollectors.Add(chartDataCollector);
    }

    internal TradingPlatform.PresentationLayer.Exporting.ExporterData CollectData()
    {
      // DateTime.MinValue.Ticks is 0, so the later TicksLeft >= ticks test drops only bars whose
      // start time is negative.
      long ticks = DateTime.MinValue.Ticks;
      List<TradingPlatform.PresentationLayer.Exporting.ExporterColumn> exporterColumnList = new List<TradingPlatform.PresentationLayer.Exporting.ExporterColumn>();
      List<TradingPlatform.PresentationLayer.Exporting.ExporterRow> exporterRowList = new List<TradingPlatform.PresentationLayer.Exporting.ExporterRow>();
      try
      {
        // Only visible columns go into the header list. Each collector's GetCells must emit cells
        // for those same visible columns in the same order, or the cells will not line up with the
        // headers.
        for (int index = 0; index < this.ChartDataCollectors.Count; ++index)
        {
          for (int local = 0; local < this.ChartDataCollectors[index].AllExportColumns.Count; ++local)
          {
            TradingPlatform.PresentationLayer.Exporting.ExporterColumn allExportColumn = this.ChartDataCollectors[index].AllExportColumns[local];
            if (allExportColumn.Visible)
              exporterColumnList.Add(allExportColumn);
          }
        }
        for (int i = 0; i < this.chart.MainCashItemSeries.FIndexList.Count; ++i)
        {
          // A bar is kept when there is no sessions container, no session is active, the chart
          // period is one day or longer, or the sessions container contains the bar's start time.
          // Example: on a 5-minute chart with an active session, a bar that starts outside the
          // session is left out, while on a daily chart every bar passes.
          if (this.chart.Model.SessionsContainer == null || !((IEnumerable<ISession>)this.chart.Model.SessionsContainer.ActiveSessions).Any<ISession>() || !(this.chart.Model.Aggregation.GetPeriod < TradingPlatform.BusinessLayer.Period.DAY1) || this.chart.Model.SessionsContainer.ContainsDate(this.chart.MainCashItemSeries.CashItem[i].TicksLeft))
          {
            if (this.chart.MainCashItemSeries.CashItem[i].TicksLeft >= ticks)
            {
              List<TradingPlatform.PresentationLayer.Exporting.ExporterCell> exporterCellList = new List<TradingPlatform.PresentationLayer.Exporting.ExporterCell>();
              // A collector with an empty AllExportColumns adds nothing to the row.
              foreach (IChartDataCollector chartDataCollector in this.ChartDataCollectors)
              {
                if (chartDataCollector.AllExportColumns.Count > 0)
                  exporterCellList.AddRange(chartDataCollector.GetCells(i));
              }
              // A row that ends up with no cells is not added.
              if (exporterCellList.Count > 0)
                exporterRowList.Add(new TradingPlatform.PresentationLayer.Exporting.ExporterRow()
                {
                  Cells = exporterCellList
                });
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception stops collection early. It is logged, and the columns and rows gathered so
        // far are still returned, so an export can be partial.
        Core.Instance.Loggers.Log(ex, Strings.CollectDataError(), TradingPlatform.BusinessLayer.LoggingLevel.System);
      }
      return new TradingPlatform.PresentationLayer.Exporting.ExporterData()
      {
        Columns = exporterColumnList,
        Rows = exporterRowList
      };
    }

    public void Export(string filePath)
    {
      // Export returns at once; collecting and sending happen on the task, and any failure there
      // is only logged.
      Task.Factory.StartNew((Action) (() =>
      {
        try
        {
          string ext = System.IO.Path.GetExtension(filePath);
          // Path.GetExtension returns the extension with its leading dot, and it is compared with
          // ==, so case must match. If no exporter matches, FirstOrDefault yields null, reading
          // Name throws, and the exception is logged with nothing sent.
          string name = this.AllowedExportServices.FirstOrDefault<TradingPlatform.PresentationLayer.Exporting.IExporter>((Func<TradingPlatform.PresentationLayer.Exporting.IExporter, bool>) (exporter => exporter.Extension == ext)).Name;
          // CollectData runs on the task thread while the command is built, and OverrideFile is
          // set to true.
          TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(new TradingPlatform.PresentationLayer.Exporting.ApplicationCommandExport()
          {
            ExporterName = name,
            exporterParams = new TradingPlatform.PresentationLayer.Exporting.ExporterParams()
            {
              exporterData = this.CollectData(),
              FilePath = filePath,
              OverrideFile = true,
              SourceTimezone = this.SourceTimezone,
              DestinationTimezone = this.DestinationTimezone,
              SeparatorItem = this.SeparatorItem,
              DateTimePattern = this.dateTimeCollector.DateTimePattern
            }
          });
          // Reached only if collecting the data and sending the command did not throw.
          TradingPlatform.PresentationLayer.Plugins.NotificatorExtensions.ShowNotification(TradingPlatform.PresentationLayer.Plugins.Application.Instance.Notifications, Strings.ExportNotificationTitle(), Strings.ExportNotificationMessage(), Strings.ExportNotificationDetails(), TradingPlatform.PresentationLayer.Plugins.NativeWindowDefaultPositionType.BottomRight, new Rectangle?());
        }
        catch (Exception ex)
        {
          TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex, Strings.ExportError(), TradingPlatform.BusinessLayer.LoggingLevel.System);
        }
      }));
    }

    /// <summary>
    /// Returns whatever the callback assigned before SendCommand returned. If the callback runs
    /// later or not at all, the empty list created here is returned instead.
    /// </summary>
    private List<TradingPlatform.PresentationLayer.Exporting.IExporter> GetExporters()
    {
      List<TradingPlatform.PresentationLayer.Exporting.IExporter> exporters = new List<TradingPlatform.PresentationLayer.Exporting.IExporter>();
      TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(new TradingPlatform.PresentationLayer.Exporting.ApplicationCommandGetExporters()
      {
        Callback = (Action<List<TradingPlatform.PresentationLayer.Exporting.IExporter>>) (items => exporters = items)
      });
      return exporters;
    }
  }
}
