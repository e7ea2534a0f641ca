/*
 * Shows one power trades area as a table row. Six column definitions are shared statically: start
 * time, end time, cumulative, delta percent, basis ratio and level 2 ratio; end time and level 2
 * ratio are hidden by default. GetCellValue converts times from UTC into the settings timezone and
 * formats numbers. When a value is missing or a precondition fails, it leaves both the value and
 * the text null.
 */
#nullable disable
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace ChartPanel.Internal
{
internal class PowerTradesTableItem : TableItem
{
  /// <summary>
  /// Matches the delta percent position in columnsDefinition.
  /// </summary>
  internal const int DeltaPercentColumnIndex = 3;
  private PowerTradesArea area;
  private PowerTradesTableSettings settings;
  /// <summary>
  /// Static and shared by all rows, so changing one definition changes it for the whole table.
  /// </summary>
  private static List<TableColumnDefinition> columnsDefinition = new List<TableColumnDefinition>()
  {
    new TableColumnDefinition(loc.key(Strings.StartTimeColumn()), TableComparingType.Date, 70, true, false)
    {
      Visible = true,
      AllowGrouping = false,
      HeaderToolTip = loc.key(Strings.StartTimeColumn())
    },
    new TableColumnDefinition(loc.key(Strings.EndTimeColumn()), TableComparingType.Date, 70, true, false)
    {
      Visible = false,
      AllowGrouping = false,
      HeaderToolTip = loc.key(Strings.EndTimeColumn())
    },
    new TableColumnDefinition(loc.key(Strings.CumulativeColumn()), TableComparingType.Double, 70, true, false)
    {
      Visible = true,
      AllowGrouping = true,
      HeaderToolTip = loc.key(Strings.CumulativeColumn())
    },
    new TableColumnDefinition(loc.key(Strings.DeltaPercentColumn()), TableComparingType.Double, 70, true, false)
    {
      Visible = true,
      AllowGrouping = true,
      HeaderToolTip = loc.key(Strings.DeltaPercentTooltip())
    },
    new TableColumnDefinition(loc.key(Strings.BasisRatioColumn()), TableComparingType.Double, 70, true, false)
    {
      Visible = true,
      AllowGrouping = true,
      HeaderToolTip = loc.key(Strings.BasisRatioTooltip())
    },
    new TableColumnDefinition(loc.key(Strings.Level2RatioColumn()), TableComparingType.Double, 70, true, false)
    {
      Visible = false,
      AllowGrouping = true,
      HeaderToolTip = loc.key(Strings.Level2RatioTooltip())
    }
  };

  public PowerTradesArea Area
  {
    get => this.area;
    set => this.area = value;
  }

  public override List<TableColumnDefinition> ColumnsDefinition => PowerTradesTableItem.columnsDefinition;

  internal PowerTradesTableItem()
  {
  }

  /// <summary>
  /// GetCellValue reads both the area and the settings; the parameterless constructor leaves them
  /// null.
  /// </summary>
  internal PowerTradesTableItem(PowerTradesArea area, PowerTradesTableSettings settings)
  {
    this.Area = area;
    this.settings = settings;
  }

  public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
  {
    string s = (string) null;
    object object1 = (object) null;
    switch (columnIndex)
    {
      case 0:
        // LeftTime is treated as UTC and shown in settings.TimeZone; for example, with a zone two
        // hours ahead of UTC, a 10:00 UTC start shows as 12:00.
        DateTime dateTime1 = Core.Instance.TimeUtils.ConvertFromUTCToTimeZone(this.Area.Data.LeftTime, this.settings.TimeZone);
        object1 = (object) dateTime1;
        s = dateTime1.ToString(Strings.DateTimeFormat());
        break;
      case 1:
        DateTime dateTime2 = Core.Instance.TimeUtils.ConvertFromUTCToTimeZone(this.Area.Data.RightTime, this.settings.TimeZone);
        object1 = (object) dateTime2;
        s = dateTime2.ToString(Strings.DateTimeFormat());
        break;
      case 2:
        // Without a symbol the quantity cannot be formatted, so the cell stays empty even though
        // Cumulative has a value.
        if (this.settings.Symbol != null)
        {
          object1 = (object) this.Area.Data.Cumulative;
          // With a symbol set but no value provider, the value is filled in and the text is null.
          s = this.settings.FormattedValueProvider?.FormatQuantity(this.Area.Data.Cumulative, this.settings.Symbol, Chart.DisplayQuantityInLots);
          break;
        }
        break;
      case 3:
        // When IsNanOrDefault is true for the value, both value and text stay null and the cell
        // shows blank.
        if (!this.Area.Data.DeltaPercent.IsNanOrDefault())
        {
          object1 = (object) this.Area.Data.DeltaPercent;
          // The parameterless ToString follows the current culture and shows full precision.
          s = this.Area.Data.DeltaPercent.ToString();
          break;
        }
        break;
      case 4:
        if (!this.Area.Data.BasisRatioPercent.IsNanOrDefault())
        {
          object1 = (object) this.Area.Data.BasisRatioPercent;
          s = this.Area.Data.BasisRatioPercent.ToString();
          break;
        }
        break;
      case 5:
        double leve2RatioPercent = this.Area.Leve2RatioPercent;
        // The level 2 and ask/bid ratios are checked only for NaN, so a zero still appears, unlike
        // delta percent and basis ratio.
        if (!double.IsNaN(leve2RatioPercent))
        {
          object1 = (object) leve2RatioPercent;
          s = this.Area.Leve2RatioPercent.ToString();
          break;
        }
        break;
      case 6:
        double askBidRatioPercent = this.Area.AskBidRatioPercent;
        if (!double.IsNaN(askBidRatioPercent))
        {
          object1 = (object) askBidRatioPercent;
          s = this.Area.AskBidRatioPercent.ToString();
          break;
        }
        break;
    }
    // An index with no matching case returns null for both value and text, whereas the market
    // depth row returns empty text.
    return (object1, s);
  }
}
}
