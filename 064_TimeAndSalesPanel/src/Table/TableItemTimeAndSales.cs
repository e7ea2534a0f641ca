/*
 * Supplies one row of a time-and-sales table: each instance wraps a TimeAndSalesBusinessObject in
 * DataObject and turns its fields into (value, formatted text) pairs for the sixteen columns of
 * the shared static definition list. GetCellValue picks a field by column index. It formats prices
 * through the symbol and may trim them according to a shared CutPriceOptions. It formats
 * quantities through the injected IFormattedValueProvider using the static lots flag, and converts
 * times to the selected time zone for display only. A cell whose text is still null at the end
 * falls back to the raw value's ToString when formatted text is requested.
 */
using System;
using System.Collections.Generic;
using TimeAndSalesPanel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TimeAndSalesPanel;

class TableItemTimeAndSales : TableItem
{
    /// <summary>
    /// Static, so the setting is shared by every row instance rather than stored per row.
    /// </summary>
    private static bool abbreviateVolumes;
    public static bool AbbreviateVolumes
    {
        get => abbreviateVolumes;
        set => abbreviateVolumes = value;
    }

    /// <summary>
    /// Static flag read by every row when quantities are formatted; changing it affects all rows on
    /// their next GetCellValue call.
    /// </summary>
    private static bool displayQuantityInLots;
    public static bool DisplayQuantityInLots
    {
        get => displayQuantityInLots;
        set => displayQuantityInLots = value;
    }

    /// <summary>
    /// Shared cut-price settings; may be null, in which case price columns are shown uncut.
    /// </summary>
    private readonly CutPriceOptions settings;
    /// <summary>
    /// May be null; then quantity cells get null text from the ?. call and fall back to the raw
    /// number's ToString.
    /// </summary>
    private readonly IFormattedValueProvider formattedValueProvider;

    /// <summary>
    /// Position in this list is the column index passed to GetCellValue, 0 Symbol through 15
    /// Ticket, so inserting or reordering entries requires the switch cases to move in step. Symbol
    /// is marked Hidden; apart from it only Time, Last and Size are left without Visible = false,
    /// and Time, Size, BidSize and AskSize request totals.
    /// </summary>
    private static readonly List<TableColumnDefinition> columnsDefinition = new()
    {
        new TableColumnDefinition(loc.key("SYMBOL"), TableComparingType.String, 70, true, false)
            {Hidden = true},
        new TableColumnDefinition(loc.key("TIME"), TableComparingType.DateTime, 70, true, false) {ShowTotal = true},
        new TableColumnDefinition(loc.key("LAST"), TableComparingType.Double, 70, true, false),
        new TableColumnDefinition(loc.key("SIZE"), TableComparingType.Double, 70, true, false) {ShowTotal = true},
        new TableColumnDefinition(loc.key("AGGRESSOR_FLAG"), TableComparingType.String, 70, true, false) {Visible = false},
        new TableColumnDefinition(loc.key("BID"), TableComparingType.Double, 70, true, false) {Visible = false},
        new TableColumnDefinition(loc.key("BIDSIZE"), TableComparingType.Double, 70, true, false)
            {Visible = false, ShowTotal = true},
        new TableColumnDefinition(loc.key("ASK"), TableComparingType.Double, 70, true, false) {Visible = false},
        new TableColumnDefinition(loc.key("ASKSIZE"), TableComparingType.Double, 70, true, false){Visible = false, ShowTotal = true},
        new TableColumnDefinition(loc.key("TICKDIRECTION_TRADE"), TableComparingType.String, 70, true, false) {Visible = false},
        new TableColumnDefinition(loc.key("TICKDIRECTION_BID"), TableComparingType.String, 70, true, false) {Visible = false},
        new TableColumnDefinition(loc.key("TICKDIRECTION_ASK"), TableComparingType.String, 70, true, false) {Visible = false},
        new TableColumnDefinition(loc.key("OPEN_INTEREST"), TableComparingType.Double, 70, true, false) {Visible = false},
        new TableColumnDefinition(loc.key("BUYER"), TableComparingType.String, 70, true, false) {Visible = false},
        new TableColumnDefinition(loc.key("SELLER"), TableComparingType.String, 70, true, false) {Visible = false},
        new TableColumnDefinition(loc.key("TICKET"), TableComparingType.String, 70, true, false) {Visible = false}
    };

    public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;
        
    /// <summary>
    /// Default pattern for the Time column; the full constructor replaces it with the caller's
    /// format.
    /// </summary>
    public string TimeFormat = TimeAndSales.TIME_FORMAT;

    /// <summary>
    /// Leaves DataObject, settings and the value provider unset, so prices are not cut and quantity
    /// text falls back to ToString.
    /// </summary>
    public TableItemTimeAndSales()
    {
    }

    public TableItemTimeAndSales(TimeAndSalesBusinessObject tsBusinessObj, string timeFormat, CutPriceOptions settings
        , IFormattedValueProvider formattedValueProvider)
    {
        DataObject = tsBusinessObj;
        TimeFormat = timeFormat;
        this.settings = settings;
        this.formattedValueProvider = formattedValueProvider;
    }

    /// <summary>
    /// Returns the raw value, used for comparing, and the display text for one column of this row;
    /// an index outside 0..15 matches no case and, with both still null, returns (null, null).
    /// </summary>
    public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
    {
        // Hard cast: a DataObject of any other non-null type throws InvalidCastException here.
        var tsBusObj = (TimeAndSalesBusinessObject)DataObject;

        string formattedValue = null;
        object value = null;

        switch (columnIndex)
        {
            case 0:
                value = tsBusObj.Symbol.Name;
                break;

            case 1: // "Time":
                // A missing time shows as empty text but still gets the column's default value so
                // sorting has something to compare.
                if (!tsBusObj.Time.HasValue)
                {
                    formattedValue = string.Empty;
                    value = GetDefaultValueForColumn(columnIndex);
                }
                else
                {
                    // Only the text is shifted to the selected time zone; value keeps the stored
                    // time so ordering does not depend on the display zone.
                    DateTime time = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(tsBusObj.Time.Value);
                    value = tsBusObj.Time.Value;
                    formattedValue = time.ToString(TimeFormat, Core.Instance.TimeUtils.CultureInfo);
                }
                break;

            case 2: // "Last":
                if (tsBusObj.Last.HasValue)
                {
                    formattedValue = tsBusObj.Symbol?.FormatPrice(tsBusObj.Last.Value);
                    // Trimming needs all three: settings present, CutPrice on and a positive
                    // count; a CutDigitsCount of 0 or below leaves the full formatted price. A
                    // null Symbol makes the text null, which the final fallback turns into the raw
                    // number's ToString.
                    if (settings != null && settings.CutPrice && settings.CutDigitsCount > 0)
                        formattedValue = tsBusObj.Symbol?.CutPrice(formattedValue, settings.CutDigitsCount);
                    value = tsBusObj.Last.Value;
                }
                else
                {
                    formattedValue = string.Empty;
                    value = GetDefaultValueForColumn(columnIndex);
                }
                break;

            case 3: // "Size":
                if (tsBusObj.Size.HasValue)
                {
                    formattedValue = formattedValueProvider?.FormatQuantity(tsBusObj.Size.Value, tsBusObj.Symbol, DisplayQuantityInLots);
                    value = tsBusObj.Size.Value;
                }
                else
                {
                    formattedValue = string.Empty;
                    value = GetDefaultValueForColumn(columnIndex);
                }
                break;

            case 4: // "Aggressor Flag":
                if (tsBusObj.AggressorFlag.HasValue)
                {
                    // Here the description string is the value itself and formattedValue stays
                    // null, so the fallback below copies the same string into the text.
                    value = tsBusObj.AggressorFlag.GetDescription();
                }
                else
                {
                    formattedValue = string.Empty;
                    value = GetDefaultValueForColumn(columnIndex);
                }
                break;

            case 5: // "Bid":
                if (tsBusObj.Bid.HasValue)
                {
                    formattedValue = tsBusObj.Symbol?.FormatPrice(tsBusObj.Bid.Value);
                    if (settings != null && settings.CutPrice && settings.CutDigitsCount > 0)
                        formattedValue = tsBusObj.Symbol?.CutPrice(formattedValue, settings.CutDigitsCount);
                    value = tsBusObj.Bid.Value;
                }
                else
                {
                    formattedValue = string.Empty;
                    value = GetDefaultValueForColumn(columnIndex);
                }
                break;

            case 6: // "BidSize":
                if (tsBusObj.BidSize.HasValue)
                {
                    // A NaN size is shown blank but NaN is still returned as value; the empty
                    // string, not null, keeps the fallback from printing NaN.
                    if (double.IsNaN(tsBusObj.BidSize.Value))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = formattedValueProvider?.FormatQuantity(tsBusObj.BidSize.Value, tsBusObj.Symbol, DisplayQuantityInLots);
                    }
                    value = tsBusObj.BidSize.Value;
                }
                else
                {
                    formattedValue = string.Empty;
                    value = GetDefaultValueForColumn(columnIndex);
                }
                break;

            case 7: // "Ask":
                if (tsBusObj.Ask.HasValue)
                {
                    formattedValue = tsBusObj.Symbol?.FormatPrice(tsBusObj.Ask.Value);
                    if (settings != null && settings.CutPrice && settings.CutDigitsCount > 0)
                        formattedValue = tsBusObj.Symbol?.CutPrice(formattedValue, settings.CutDigitsCount);
                    value = tsBusObj.Ask.Value;
                }
                else
                {
                    formattedValue = string.Empty;
                    value = GetDefaultValueForColumn(columnIndex);
                }
                break;

            case 8: // "AskSize":
                if (tsBusObj.AskSize.HasValue)
                {
                    if (double.IsNaN(tsBusObj.AskSize.Value))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = formattedValueProvider?.FormatQuantity(tsBusObj.AskSize.Value,tsBusObj.Symbol , DisplayQuantityInLots);
                    }
                    value = tsBusObj.AskSize.Value;
                }
                else
                {
                    formattedValue = string.Empty;
                    value = GetDefaultValueForColumn(columnIndex);
                }
                break;

            case 9: // "TickDirection":
                // Unlike the columns above there is no else branch: a missing direction leaves
                // both parts null and the fallback is skipped, so the cell returns (null, null)
                // instead of a default value. The same holds for the bid and ask direction
                // columns.
                if (tsBusObj.TickDirection.HasValue)
                {
                    formattedValue = tsBusObj.TickDirection.GetDescription();
                    value = tsBusObj.TickDirection.Value;
                }
                break;

            case 10: // "BidTickDirection":
                if (tsBusObj.BidTickDirection.HasValue)
                {
                    formattedValue = tsBusObj.BidTickDirection.GetDescription();
                    value = tsBusObj.BidTickDirection.Value;
                }
                break;

            case 11: // "AskTickDirection":
                if (tsBusObj.AskTickDirection.HasValue)
                {
                    formattedValue = tsBusObj.AskTickDirection.GetDescription();
                    value = tsBusObj.AskTickDirection.Value;
                }
                break;

            case 12: // "OpenInterest":
                if (tsBusObj.OpenInterest.HasValue)
                {
                    // Open interest goes through the quantity formatter with the same lots flag as
                    // the size columns.
                    formattedValue = formattedValueProvider?.FormatQuantity(tsBusObj.OpenInterest.Value, tsBusObj.Symbol, DisplayQuantityInLots);
                    value = tsBusObj.OpenInterest.Value;
                }
                else
                {
                    formattedValue = string.Empty;
                    value = GetDefaultValueForColumn(columnIndex);
                }
                break;

            case 13: // "Buyer":
                // Buyer, Seller and Ticket pass the field straight through; the text comes from
                // the fallback, or stays null when the field is null.
                value = tsBusObj.Buyer;
                break;

            case 14: // "Seller":
                value = tsBusObj.Seller;
                break;

            case 15: // "Ticket":
                value = tsBusObj.TradeID;
                break;
        }

        // Fallback for cells no case formatted, e.g. Symbol: value holds the name and
        // formattedValue is null, so the text becomes that name. It runs only when formatted text
        // is requested; with RequireFormattedValue false those cells return null text.
        if (RequireFormattedValue && formattedValue == null && value != null)
        {
            formattedValue = value.ToString();
        }
            
        return (value, formattedValue);
    }
}
