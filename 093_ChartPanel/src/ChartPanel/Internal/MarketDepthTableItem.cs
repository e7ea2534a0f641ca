/*
 * Shows one market depth level as a table row with five columns: size histogram, size, price,
 * imbalance and imbalance histogram. GetCellValue returns the raw value used for sorting together
 * with its display text. The histogram columns return a value with empty text, and the size
 * histogram also takes its scale from the shared settings. Container and Settings must both be
 * set, because the columns read them.
 */
#nullable disable
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace ChartPanel.Internal
{
internal class MarketDepthTableItem : TableItem
{
  /// <summary>
  /// These indices match the histogram positions in columnsDefinition, so reordering that list
  /// means changing them as well.
  /// </summary>
  public const int SizeHistogramColumnIndex = 0;
  public const int ImbalanceHistogramColumnIndex = 4;
  /// <summary>
  /// Static, so all rows share these definitions; changing Visible or any other property on one
  /// affects the table for every row.
  /// </summary>
  private static List<TableColumnDefinition> columnsDefinition = new List<TableColumnDefinition>()
  {
    new TableColumnDefinition(loc.key(Strings.SizeHistogramColumn()), TableComparingType.Double, 70, true, false)
    {
      Visible = true,
      AllowGrouping = false,
      HeaderToolTip = loc.key(Strings.SizeHistogramColumn())
    },
    new TableColumnDefinition(loc.key(Strings.SizeColumn()), TableComparingType.Double, 70, true, false)
    {
      Visible = true,
      AllowGrouping = false,
      HeaderToolTip = loc.key(Strings.SizeColumn())
    },
    new TableColumnDefinition(loc.key(Strings.PriceColumn()), TableComparingType.Double, 70, true, false)
    {
      Visible = true,
      AllowGrouping = false,
      HeaderToolTip = loc.key(Strings.PriceColumn())
    },
    new TableColumnDefinition(loc.key(Strings.ImbalanceColumn()), TableComparingType.Double, 70, true, false)
    {
      Visible = true,
      AllowGrouping = false,
      HeaderToolTip = loc.key(Strings.ImbalanceColumn())
    },
    new TableColumnDefinition(loc.key(Strings.ImbalanceHistogramColumn()), TableComparingType.Double, 70, true, false)
    {
      Visible = true,
      AllowGrouping = false,
      HeaderToolTip = loc.key(Strings.ImbalanceHistogramTooltip())
    }
  };
  private MarketDepthDataContainer container;
  private MarketDepthTableSettings settings;

  public MarketDepthDataContainer Container
  {
    get => this.container;
    private set => this.container = value;
  }

  public MarketDepthTableSettings Settings
  {
    get => this.settings;
    private set => this.settings = value;
  }

  public override List<TableColumnDefinition> ColumnsDefinition => MarketDepthTableItem.columnsDefinition;

  /// <summary>
  /// Leaves Container and Settings null, and GetCellValue dereferences both, so a row built this
  /// way must be given neither cells nor reads.
  /// </summary>
  public MarketDepthTableItem()
  {
  }

  public MarketDepthTableItem(MarketDepthDataContainer container, MarketDepthTableSettings settings)
  {
    this.Container = container;
    this.Settings = settings;
  }

  public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
  {
    object object1 = (object) null;
    string empty = string.Empty;
    switch (columnIndex)
    {
      case 0:
        object1 = (object) this.Container.Size;
        // The histogram maximum is reset on every read of this cell, so a new
        // Settings.MaxAskBidSize takes effect the next time the cell is read. Rows without editing
        // info return only the size.
        if (this.QuickTableRow.cells[0].QuickTableEditingInfo != null)
        {
          this.QuickTableRow.cells[0].QuickTableEditingInfo.TableHistogramItemInfo.MaxValue = this.Settings.MaxAskBidSize;
          break;
        }
        break;
      case 1:
        object1 = (object) this.Container.Size;
        // If no value provider is set, the text is null rather than empty.
        empty = this.Settings.FormattedValueProvider?.FormatQuantity(this.Container.Size, this.Settings.Symbol, Chart.DisplayQuantityInLots);
        break;
      case 2:
        object1 = (object) this.Container.Price;
        // Symbol is dereferenced without a check, so a price cell needs Settings.Symbol to be set.
        empty = this.Settings.Symbol.FormatPrice(this.Container.Price);
        break;
      case 3:
        object1 = (object) this.Container.Imbalance;
        empty = this.Container.Imbalance.ToString(Strings.ImbalanceFormat());
        break;
      case 4:
        object1 = (object) this.Container.Imbalance;
        break;
    }
    // An index outside 0 to 4 returns a null value with empty text.
    return (object1, empty);
  }
}
}
