/*
 * Exports a bar's total volume-analysis values. Initialize creates one column per field returned
 * by VolumeAnalysisResultItemFieldTypes with all four flags false. Headers are localized with the
 * chart symbol's volume type, and every column starts hidden. GetCells emits one cell per visible
 * column, and a bar without volume-analysis data gets empty cells. This keeps the row the same
 * width either way.
 */
using System.Collections.Generic;
using ChartPanel.Export;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel.Internal;
internal class VolumeAnalysisDataCollector : IChartDataCollector
{
    private Chart chart;
    private IList<ExporterColumn> allExportColumns;
    private bool isHidden;
    public string Name => a.bj.쓠쓪();
    public IList<ExporterColumn> AllExportColumns
    {
        get
        {
            return allExportColumns;
        }
        private set
        {
            allExportColumns = value;
        }
    }

    public bool IsHidden
    {
        get
        {
            return isHidden;
        }
        private set
        {
            isHidden = value;
        }
    }

    public VolumeAnalysisDataCollector(Chart chart)
    {
        this.chart = chart;
    }

    public void Initialize()
    {
        // A new list on each call, so repeated initialization does not duplicate columns.
        AllExportColumns = [];
        foreach (VolumeAnalysisField volumeAnalysisField in VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(false, false, false, false))
        {
            AllExportColumns.Add(new RowColumn
            {
                ColumnValueType = ColumnValueType.IndicatorValue,
                Header = VolumeAnalysisUtils.GetLocalized(volumeAnalysisField, chart.Model.Symbol.VolumeType),
                Visible = false,
                ValueKey = volumeAnalysisField
            });
        }
    }

    public IEnumerable<ExporterCell> GetCells(int index)
    {
        List<ExporterCell> list = [];
        foreach (RowColumn item in AllExportColumns)
        {
            if (!item.Visible)
            {
                continue;
            }

            // The cell is created before the data check, so a bar with no data still adds one
            // empty cell per visible column.
            ExporterCell exporterCell = new ExporterCell();
            if (chart.MainCashItemSeries.CashItem[index].VolumeAnalysisData != null)
            {
                // Reads from the Total part of the bar's volume-analysis data, and ValueKey holds
                // the field set in Initialize.
                double value = chart.MainCashItemSeries.CashItem[index].VolumeAnalysisData.Total.GetValue((VolumeAnalysisField)item.ValueKey);
                exporterCell.Value = value;
                exporterCell.FormattedValue = value.ToString();
            }

            list.Add(exporterCell);
        }

        return list;
    }
}
