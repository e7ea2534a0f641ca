/*
 * Supplies the main series export columns: open, high, low, close, volume and ticks, each tagged
 * with the PriceType it reads. Initialize builds the column list. GetCells reads one bar's values
 * for the visible columns in that same order, matching the header order the exporter collects.
 */
#nullable disable
using System.Collections.Generic;
using ChartPanel.Export;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel.Internal
{
internal class CandleSeriesDataCollector : IChartDataCollector
{
  
  /// <summary>
  /// Protected, and Name and Initialize are virtual, so a subclass can reuse this chart reference
  /// and supply its own columns.
  /// </summary>
  protected Chart chart;
  
  /// <summary>
  /// Null until Initialize runs, and GetCells enumerates it, so Initialize must come first.
  /// </summary>
  private IList<ExporterColumn> allExportColumns;
  private bool isHidden;

  public virtual string Name => Strings.MainSeriesName();

  public IList<ExporterColumn> AllExportColumns
  {
    get => this.allExportColumns;
    protected set => this.allExportColumns = value;
  }

  public bool IsHidden
  {
    get => this.isHidden;
    private set => this.isHidden = value;
  }

  public CandleSeriesDataCollector(Chart renderer) => this.chart = renderer;

  /// <summary>
  /// Each call replaces the whole list, which discards any Visible changes made on the previous
  /// columns.
  /// </summary>
  public virtual void Initialize()
  {
    this.AllExportColumns = (IList<ExporterColumn>) new List<ExporterColumn>()
    {
      (ExporterColumn) new CandlesExportColumn()
      {
        ColumnValueType = ColumnValueType.Number,
        Header = Strings.OpenHeader(),
        Visible = true,
        DataType = (object) PriceType.Open
      },
      (ExporterColumn) new CandlesExportColumn()
      {
        ColumnValueType = ColumnValueType.Number,
        Header = Strings.HighHeader(),
        Visible = true,
        DataType = (object) PriceType.High
      },
      (ExporterColumn) new CandlesExportColumn()
      {
        ColumnValueType = ColumnValueType.Number,
        Header = Strings.LowHeader(),
        Visible = true,
        DataType = (object) PriceType.Low
      },
      (ExporterColumn) new CandlesExportColumn()
      {
        ColumnValueType = ColumnValueType.Number,
        Header = Strings.CloseHeader(),
        Visible = true,
        DataType = (object) PriceType.Close
      },
      (ExporterColumn) new CandlesExportColumn()
      {
        ColumnValueType = ColumnValueType.Number,
        Header = Strings.VolumeHeader(),
        Visible = true,
        DataType = (object) PriceType.Volume,
        FormattedVisualName = Strings.VolumeVisualName()
      },
      (ExporterColumn) new CandlesExportColumn()
      {
        ColumnValueType = ColumnValueType.Number,
        Header = Strings.TicksHeader(),
        Visible = true,
        DataType = (object) PriceType.Ticks,
        FormattedVisualName = Strings.TicksVisualName()
      }
    };
  }

  public IEnumerable<ExporterCell> GetCells(int index)
  {
    List<ExporterCell> list = new List<ExporterCell>();
    // The foreach casts every column to CandlesExportColumn, and DataType is cast to PriceType, so
    // every entry must be that column type carrying a PriceType.
    foreach (CandlesExportColumn allExportColumn in (IEnumerable<ExporterColumn>) this.AllExportColumns)
    {
      if (allExportColumn.Visible)
      {
        // Reads the bar at the given index for the column's PriceType; for example, the Close
        // column at index 3 reads CashItem[3, PriceType.Close].
        double num = this.chart.MainCashItemSeries.CashItem[index, (PriceType) allExportColumn.DataType];
        // FormattedValue uses the parameterless double.ToString, so it follows the current culture
        // rather than the symbol's price format.
        list.Add(new ExporterCell()
        {
          Value = (object) num,
          FormattedValue = num.ToString()
        });
      }
    }
    return (IEnumerable<ExporterCell>) list;
  }
}
}
