/*
 * Builds one row of a per-price-level volume statistics table, with headers supplied by a string
 * table. The row holds a PriceLevelStatistic and its Symbol, declares 22 columns, and answers each
 * cell request with a raw value and display text. The value drives sorting and totals; the text is
 * what is shown. Header names come from LocalizedStrings: its static constructor XOR-restores one
 * byte table, and each accessor then decodes its slice as UTF-8 on first request and caches it.
 * When a symbol is set and its VolumeType is not SymbolVolumeType.Real, the trade-based cells keep
 * their values but show empty text.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer; using TradingPlatform.PresentationLayer.Renderers.Table; using Resources;

namespace PriceStatisticPanel
{
    /// <summary>
    /// A table row whose DataObject is a PriceLevelStatistic. Column layout comes from
    /// ColumnsDefinition, and per-cell content comes from GetCellValue, which matches those columns
    /// by position.
    /// </summary>
    internal class PriceStatisticTableItem : TableItem
    {
        /// <summary>
        /// May be null when the parameterless constructor is used. Every formatting call reaches it
        /// through ?., so a null symbol leaves text null, and GetCellValue then falls back to the
        /// value's ToString. A null symbol also turns hideTradeValues off.
        /// </summary>
        private Symbol symbol;

        /// <summary>
        /// Leaves DataObject and symbol unset. GetCellValue needs DataObject to hold a
        /// PriceLevelStatistic before it is called.
        /// </summary>
        public PriceStatisticTableItem()
        {
        }

        /// <summary>
        /// Stores the statistic as the row's DataObject, which GetCellValue casts back on every
        /// call, and keeps the symbol for price and quantity formatting.
        /// </summary>
        public PriceStatisticTableItem(PriceLevelStatistic statistic, Symbol symbol)
        {
            this.DataObject = statistic;
            this.symbol = symbol;
        }

        /// <summary>
        /// The position of each definition in this list is the columnIndex that GetCellValue
        /// switches on, so Price is 0 and FilteredSellVolumePercent is 21. Adding, removing or
        /// reordering a column here without changing the matching case there would put values under
        /// the wrong header. Every column is 70 wide and compares as Double, except the three
        /// trade-count columns, which compare as Int.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition
        {
            get
            {
                // A new list is built on every get, so each call also calls the LocalizedStrings
                // accessors again. After their first call, those return the cached strings.
                return new List<TableColumnDefinition>
                {
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.PriceHeader()), TableComparingType.Double, 70, true, false)
                    {
                        // The tooltip repeats the header key. Columns without Visible = false,
                        // namely Price, Trades, Volume, Delta and DeltaPercent, are the ones shown
                        // by default.
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.PriceHeader())
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.TradesHeader()), TableComparingType.Int, 70, true, false)
                    {
                        // ShowTotal is set on the additive columns: trade counts, volumes, delta
                        // and filtered volumes. Their per-row values can be summed into a footer.
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.TradesHeader()),
                        ShowTotal = true
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.BuyTradesHeader()), TableComparingType.Int, 70, true, false)
                    {
                        // Hidden by default; its total is still enabled if the user shows the
                        // column.
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.BuyTradesHeader()),
                        Visible = false,
                        ShowTotal = true
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.SellTradesHeader()), TableComparingType.Int, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.SellTradesHeader()),
                        Visible = false,
                        ShowTotal = true
                    },

                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.VolumeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        // The total sums the raw value returned by GetCellValue, not the formatted
                        // text.
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.VolumeHeader()),
                        ShowTotal = true
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.BuyVolumeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.BuyVolumeHeader()),
                        Visible = false,
                        ShowTotal = true
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.BuyVolumePercentHeader()), TableComparingType.Double, 70, true, false)
                    {
                        // Percentages are per-row ratios, so adding them across rows gives no
                        // meaningful figure, and ShowTotal is false for each of them.
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.BuyVolumePercentHeader()),
                        Visible = false,
                        ShowTotal = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.SellVolumeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.SellVolumeHeader()),
                        Visible = false,
                        ShowTotal = true
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.SellVolumePercentHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.SellVolumePercentHeader()),
                        Visible = false,
                        ShowTotal = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.DeltaHeader()), TableComparingType.Double, 70, true, false)
                    {
                        // Delta is summed like the volumes; its percentage column below is not.
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.DeltaHeader()),
                        ShowTotal = true
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.DeltaPercentHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.DeltaPercentHeader()),
                        ShowTotal = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.AverageSizeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        // The averages are per-row ratios too, so they get no total.
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.AverageSizeHeader()),
                        Visible = false,
                        ShowTotal = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.AverageBuySizeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.AverageBuySizeHeader()),
                        Visible = false,
                        ShowTotal = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.AverageSellSizeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.AverageSellSizeHeader()),
                        Visible = false,
                        ShowTotal = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.MaxOneTradeVolumeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        // ShowTotal is not set on the two max-one-trade columns, so they keep
                        // whatever default TableColumnDefinition gives.
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.MaxOneTradeVolumeHeader()),
                        Visible = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.MaxOneTradeVolumePercentHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.MaxOneTradeVolumePercentHeader()),
                        Visible = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredTotalVolumeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        // The six filtered columns follow the same pattern: absolute volumes are
                        // totalled and percentages are not. All six start hidden.
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredTotalVolumeHeader()),
                        Visible = false,
                        ShowTotal = true
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredTotalVolumePercentHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredTotalVolumePercentHeader()),
                        Visible = false,
                        ShowTotal = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredBuyVolumeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredBuyVolumeHeader()),
                        Visible = false,
                        ShowTotal = true
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredBuyVolumePercentHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredBuyVolumePercentHeader()),
                        Visible = false,
                        ShowTotal = false
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredSellVolumeHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredSellVolumeHeader()),
                        Visible = false,
                        ShowTotal = true
                    },
                    new TableColumnDefinition(TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredSellVolumePercentHeader()), TableComparingType.Double, 70, true, false)
                    {
                        HeaderToolTip = TradingPlatform.BusinessLayer.loc.key(LocalizedStrings.FilteredSellVolumePercentHeader()),
                        Visible = false,
                        ShowTotal = false
                    }
                };
            }
        }

        /// <summary>
        /// Returns a pair: the raw value used for sorting and totals, and the display text. When
        /// RequireFormattedValue is true and no case produced text, the text falls back to
        /// value.ToString(). When it is false, text can come back null.
        /// </summary>
        public override (object?, string?) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            // A DataObject of another type throws InvalidCastException here. A null one passes the
            // cast and fails on the next line.
            PriceLevelStatistic statistic = (PriceLevelStatistic)this.DataObject!;
            VolumeAnalysisItem volumeAnalysisItem = statistic.VolumeAnalysisItem;
            string? text = null;
            object? value = null;

            // False when symbol is null, so a row with no symbol shows every cell in full.
            bool hideTradeValues = this.symbol != null && this.symbol.VolumeType != SymbolVolumeType.Real;

            // An index outside 0 to 21 matches no case, leaving both value and text null. The
            // method then returns (null, null), since the fallback below needs a non-null value.
            switch (columnIndex)
            {
                case 0:
                    value = statistic.Price;
                    // With no symbol, text stays null, and the fallback below turns the price into
                    // its default ToString, without symbol-specific precision.
                    text = this.symbol?.FormatPrice(statistic.Price);
                    break;
                case 1:
                    // No formatter is used for trade counts. When they are not hidden, text stays
                    // null and the fallback prints the count, so 42 trades shows as "42".
                    value = volumeAnalysisItem.Trades;
                    if (hideTradeValues)
                    {
                        // Only the display text is emptied; value still carries the count, so
                        // sorting and the column total still see it.
                        text = string.Empty;
                    }
                    break;
                case 2:
                    // Buy and sell trade counts use the same blanking rule as the total trade
                    // count.
                    value = volumeAnalysisItem.BuyTrades;
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 3:
                    value = volumeAnalysisItem.SellTrades;
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 4:
                    value = volumeAnalysisItem.Volume;
                    // Volume, its buy and sell parts, their percentages, and delta (cases 4 to 10)
                    // are never blanked, even when hideTradeValues is true.
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.Volume, true, false);
                    break;
                case 5:
                    value = volumeAnalysisItem.BuyVolume;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.BuyVolume, true, false);
                    break;
                case 6:
                    value = volumeAnalysisItem.BuyVolumePercent;
                    // Percent cells are rounded only for display; value keeps the full-precision
                    // value for sorting.
                    text = this.FormatPercent(volumeAnalysisItem.BuyVolumePercent);
                    break;
                case 7:
                    value = volumeAnalysisItem.SellVolume;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.SellVolume, true, false);
                    break;
                case 8:
                    value = volumeAnalysisItem.SellVolumePercent;
                    // Same display-only rounding as case 6, applied to the sell side.
                    text = this.FormatPercent(volumeAnalysisItem.SellVolumePercent);
                    break;
                case 9:
                    value = volumeAnalysisItem.Delta;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.Delta, true, false);
                    break;
                case 10:
                    value = volumeAnalysisItem.DeltaPercent;
                    // DeltaPercent uses the same two-decimal rounding as the other percentage
                    // columns.
                    text = this.FormatPercent(volumeAnalysisItem.DeltaPercent);
                    break;
                case 11:
                    // The text is formatted first and then may be overwritten with an empty
                    // string, so hidden rows still pay for the formatting call. From here through
                    // case 21, every column follows this same hide rule.
                    value = volumeAnalysisItem.AverageSize;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.AverageSize, true, false);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 12:
                    value = volumeAnalysisItem.AverageBuySize;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.AverageBuySize, true, false);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 13:
                    value = volumeAnalysisItem.AverageSellSize;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.AverageSellSize, true, false);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 14:
                    // Like the other hidden columns, the raw value still goes out with empty text,
                    // so it still affects sorting.
                    value = volumeAnalysisItem.MaxOneTradeVolume;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.MaxOneTradeVolume, true, false);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 15:
                    value = volumeAnalysisItem.MaxOneTradeVolumePercent;
                    // Percentage columns in the hidden group use FormatPercent and are then
                    // blanked the same way as the quantity columns.
                    text = this.FormatPercent(volumeAnalysisItem.MaxOneTradeVolumePercent);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 16:
                    // The filtered values come straight from VolumeAnalysisItem; no filtering
                    // happens in this class.
                    value = volumeAnalysisItem.FilteredTotalVolume;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.FilteredTotalVolume, true, false);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 17:
                    value = volumeAnalysisItem.FilteredTotalVolumePercent;
                    text = this.FormatPercent(volumeAnalysisItem.FilteredTotalVolumePercent);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 18:
                    value = volumeAnalysisItem.FilteredBuyVolume;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.FilteredBuyVolume, true, false);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 19:
                    value = volumeAnalysisItem.FilteredBuyVolumePercent;
                    text = this.FormatPercent(volumeAnalysisItem.FilteredBuyVolumePercent);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 20:
                    value = volumeAnalysisItem.FilteredSellVolume;
                    text = this.symbol?.FormatQuantity(volumeAnalysisItem.FilteredSellVolume, true, false);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
                case 21:
                    value = volumeAnalysisItem.FilteredSellVolumePercent;
                    text = this.FormatPercent(volumeAnalysisItem.FilteredSellVolumePercent);
                    if (hideTradeValues)
                    {
                        text = string.Empty;
                    }
                    break;
            }

            // An empty string is not null, so blanked cells stay blank here even though value is
            // set. Only cells whose formatting produced nothing get the ToString fallback.
            if (RequireFormattedValue && text == null && value != null)
            {
                text = value.ToString();
            }

            return (value, text);
        }

        /// <summary>
        /// Math.Round with two digits uses the default midpoint rule, which rounds to even, so
        /// 0.125 becomes 0.12. 12.3456 becomes 12.35, and 50 stays "50" because nothing pads it to
        /// two decimals. ToString uses the current culture, so the decimal separator follows the
        /// user's locale.
        /// </summary>
        private string? FormatPercent(double value)
        {
            return Math.Round(value, 2).ToString();
        }
    }
}
namespace Resources
{
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    internal partial class LocalizedStrings
    {
        /// <summary>
        /// After the static constructor finishes, this holds the restored UTF-8 bytes of all
        /// strings laid end to end. Each accessor knows its own start offset and byte count within
        /// it.
        /// </summary>
        internal static byte[] EncodedBytes;

        /// <summary>
        /// One slot per accessor, indexed 0 to 64. A slot stays null until its string is first
        /// decoded, and the ?? in each accessor uses that null as the not-yet-decoded marker.
        /// </summary>
        internal static string[] StringCache;

        /// <summary>
        /// Decodes count bytes starting at offset, stores the result in the cache slot, and returns
        /// it. There is no locking, so two threads making the first call together may both decode;
        /// each stores an equal string from the same bytes.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            string obj = global::System.Text.Encoding.UTF8.GetString(EncodedBytes, offset, count);
            StringCache[index] = obj;
            return obj;
        }

        /// <summary>
        /// Each accessor passes its cache index, start offset and byte length. Offsets run on from
        /// the previous slice: String0 covers 0 plus 19, so String1 starts at 19. String1 covers 19
        /// plus 15, so String2 starts at 34. The counts are bytes, not characters, so a slice
        /// holding multi-byte UTF-8 characters yields a shorter string.
        /// </summary>
        public static string String0()
        {
            return StringCache[0] ?? Decode(0, 0, 19);
        }

        public static string String1()
        {
            return StringCache[1] ?? Decode(1, 19, 15);
        }

        public static string String2()
        {
            return StringCache[2] ?? Decode(2, 34, 3);
        }

        public static string String3()
        {
            return StringCache[3] ?? Decode(3, 37, 59);
        }

        public static string String4()
        {
            return StringCache[4] ?? Decode(4, 96, 21);
        }

        public static string String5()
        {
            return StringCache[5] ?? Decode(5, 117, 5);
        }

        public static string String6()
        {
            return StringCache[6] ?? Decode(6, 122, 14);
        }

        /// <summary>
        /// The method name has no bearing on where the slice lies. This header uses cache slot 7
        /// and bytes 136 to 150, among the numbered accessors, while the other column headers sit
        /// in slots 34 to 64.
        /// </summary>
        public static string FilteredTotalVolumeHeader()
        {
            return StringCache[7] ?? Decode(7, 136, 15);
        }

        public static string String8()
        {
            // The longest slice in the table, 139 bytes, running from 151 to 289. The next
            // accessor starts at 290.
            return StringCache[8] ?? Decode(8, 151, 139);
        }

        public static string String9()
        {
            return StringCache[9] ?? Decode(9, 290, 3);
        }

        public static string String10()
        {
            return StringCache[10] ?? Decode(10, 293, 15);
        }

        public static string String11()
        {
            return StringCache[11] ?? Decode(11, 308, 21);
        }

        public static string String12()
        {
            return StringCache[12] ?? Decode(12, 329, 8);
        }

        public static string String13()
        {
            return StringCache[13] ?? Decode(13, 337, 9);
        }

        public static string String14()
        {
            return StringCache[14] ?? Decode(14, 346, 10);
        }

        public static string String15()
        {
            return StringCache[15] ?? Decode(15, 356, 10);
        }

        public static string String16()
        {
            return StringCache[16] ?? Decode(16, 366, 6);
        }

        public static string String17()
        {
            return StringCache[17] ?? Decode(17, 372, 7);
        }

        public static string String18()
        {
            return StringCache[18] ?? Decode(18, 379, 7);
        }

        public static string String19()
        {
            return StringCache[19] ?? Decode(19, 386, 8);
        }

        public static string String20()
        {
            return StringCache[20] ?? Decode(20, 394, 5);
        }

        public static string String21()
        {
            return StringCache[21] ?? Decode(21, 399, 9);
        }

        public static string String22()
        {
            return StringCache[22] ?? Decode(22, 408, 10);
        }

        public static string String23()
        {
            return StringCache[23] ?? Decode(23, 418, 21);
        }

        public static string String24()
        {
            return StringCache[24] ?? Decode(24, 439, 17);
        }

        public static string String25()
        {
            return StringCache[25] ?? Decode(25, 456, 13);
        }

        public static string String26()
        {
            return StringCache[26] ?? Decode(26, 469, 8);
        }

        public static string String27()
        {
            return StringCache[27] ?? Decode(27, 477, 10);
        }

        public static string String28()
        {
            return StringCache[28] ?? Decode(28, 487, 16);
        }

        public static string String29()
        {
            return StringCache[29] ?? Decode(29, 503, 5);
        }

        public static string String30()
        {
            return StringCache[30] ?? Decode(30, 508, 18);
        }

        public static string String31()
        {
            return StringCache[31] ?? Decode(31, 526, 7);
        }

        public static string String32()
        {
            return StringCache[32] ?? Decode(32, 533, 11);
        }

        public static string String33()
        {
            return StringCache[33] ?? Decode(33, 544, 3);
        }

        /// <summary>
        /// The column headers used by the table item start here. Their offsets keep running on from
        /// String33, whose slice ends at 547.
        /// </summary>
        public static string VolumeHeader()
        {
            return StringCache[34] ?? Decode(34, 547, 6);
        }

        public static string BuyVolumeHeader()
        {
            return StringCache[35] ?? Decode(35, 553, 10);
        }

        public static string BuyVolumePercentHeader()
        {
            return StringCache[36] ?? Decode(36, 563, 13);
        }

        public static string SellVolumeHeader()
        {
            return StringCache[37] ?? Decode(37, 576, 11);
        }

        public static string SellVolumePercentHeader()
        {
            return StringCache[38] ?? Decode(38, 587, 14);
        }

        public static string DeltaHeader()
        {
            return StringCache[39] ?? Decode(39, 601, 5);
        }

        public static string DeltaPercentHeader()
        {
            return StringCache[40] ?? Decode(40, 606, 8);
        }

        public static string String41()
        {
            return StringCache[41] ?? Decode(41, 614, 5);
        }

        public static string String42()
        {
            return StringCache[42] ?? Decode(42, 619, 8);
        }

        public static string String43()
        {
            return StringCache[43] ?? Decode(43, 627, 11);
        }

        public static string String44()
        {
            return StringCache[44] ?? Decode(44, 638, 10);
        }

        public static string String45()
        {
            return StringCache[45] ?? Decode(45, 648, 13);
        }

        public static string String46()
        {
            return StringCache[46] ?? Decode(46, 661, 11);
        }

        public static string String47()
        {
            return StringCache[47] ?? Decode(47, 672, 14);
        }

        public static string String48()
        {
            return StringCache[48] ?? Decode(48, 686, 2);
        }

        /// <summary>
        /// Slices of one byte hold a single UTF-8 byte, so they decode to one character only if
        /// that byte is below 0x80.
        /// </summary>
        public static string String49()
        {
            return StringCache[49] ?? Decode(49, 688, 1);
        }

        public static string String50()
        {
            return StringCache[50] ?? Decode(50, 689, 1);
        }

        /// <summary>
        /// Slot 51 is bytes 690 to 694. Any edit to a slice length would shift every later offset,
        /// so all following accessors would need new offsets.
        /// </summary>
        public static string PriceHeader()
        {
            return StringCache[51] ?? Decode(51, 690, 5);
        }

        public static string TradesHeader()
        {
            return StringCache[52] ?? Decode(52, 695, 6);
        }

        public static string BuyTradesHeader()
        {
            return StringCache[53] ?? Decode(53, 701, 10);
        }

        public static string SellTradesHeader()
        {
            return StringCache[54] ?? Decode(54, 711, 11);
        }

        public static string AverageSizeHeader()
        {
            return StringCache[55] ?? Decode(55, 722, 12);
        }

        public static string AverageBuySizeHeader()
        {
            return StringCache[56] ?? Decode(56, 734, 16);
        }

        public static string AverageSellSizeHeader()
        {
            return StringCache[57] ?? Decode(57, 750, 17);
        }

        public static string MaxOneTradeVolumeHeader()
        {
            return StringCache[58] ?? Decode(58, 767, 20);
        }

        public static string MaxOneTradeVolumePercentHeader()
        {
            return StringCache[59] ?? Decode(59, 787, 23);
        }

        public static string FilteredTotalVolumePercentHeader()
        {
            return StringCache[60] ?? Decode(60, 810, 18);
        }

        public static string FilteredBuyVolumeHeader()
        {
            return StringCache[61] ?? Decode(61, 828, 19);
        }

        public static string FilteredBuyVolumePercentHeader()
        {
            return StringCache[62] ?? Decode(62, 847, 22);
        }

        public static string FilteredSellVolumeHeader()
        {
            return StringCache[63] ?? Decode(63, 869, 20);
        }

        /// <summary>
        /// The last slice in offset order, bytes 889 to 911, filling slot 64, which is the final
        /// index of the 65-entry cache.
        /// </summary>
        public static string FilteredSellVolumePercentHeader()
        {
            return StringCache[64] ?? Decode(64, 889, 23);
        }

        /// <summary>
        /// Runs once, before the first access to any static member of the class. So every accessor
        /// sees a created cache and fully restored bytes, even though none of them checks for it.
        /// </summary>
        static LocalizedStrings()
        {
            // The size must be at least the highest index any accessor uses plus one, which is 65
            // here. A smaller array would throw IndexOutOfRangeException on the later accessors.
            StringCache = new string[65];
            byte[] array = new byte[]
            {
                250, 217, 193, 202, 203, 252, 216, 204, 214, 202,
                211, 213, 207, 196, 244, 196, 212, 222, 212, 233,
                204, 214, 223, 216, 146, 192, 196, 208, 194, 222,
                199, 193, 227, 232, 216, 251, 221, 231, 248, 249,
                242, 240, 186, 174, 169, 239, 225, 233, 234, 181,
                233, 236, 255, 241, 232, 242, 229, 246, 226, 191,
                245, 248, 249, 186, 139, 133, 137, 133, 151, 155,
                133, 142, 145, 206, 144, 128, 136, 130, 136, 150,
                213, 139, 138, 144, 157, 154, 209, 142, 134, 146,
                132, 152, 133, 131, 157, 150, 139, 135, 132, 134,
                153, 144, 129, 140, 140, 150, 129, 141, 153, 132,
                150, 128, 155, 143, 145, 150, 144, 141, 189, 179,
                181, 182, 150, 184, 186, 163, 177, 167, 79, 79,
                126, 70, 66, 90, 65, 72, 100, 74, 76, 85,
                67, 85, 65, 65, 26, 77, 87, 85, 75, 82,
                89, 126, 8, 111, 119, 88, 66, 91, 85, 87,
                39, 89, 125, 103, 96, 106, 126, 81, 96, 118,
                105, 109, 98, 116, 88, 55, 121, 67, 45, 91,
                80, 83, 76, 65, 35, 79, 115, 125, 127, 114,
                122, 97, 54, 31, 13, 27, 3, 6, 2, 12,
                14, 63, 4, 4, 16, 2, 8, 10, 10, 22,
                29, 23, 10, 35, 44, 15, 23, 0, 21, 31,
                2, 22, 0, 28, 37, 37, 4, 40, 55, 42,
                62, 17, 18, 47, 53, 38, 107, 46, 42, 54,
                6, 11, 57, 55, 59, 51, 47, 1, 2, 33,
                57, 50, 51, 4, 32, 52, 222, 194, 219, 221,
                199, 204, 252, 204, 204, 198, 204, 253, 246, 213,
                205, 198, 223, 232, 204, 216, 202, 214, 207, 201,
                219, 208, 224, 208, 216, 210, 216, 155, 233, 248,
                102, 45, 13, 251, 227, 226, 238, 193, 225, 243,
                212, 226, 234, 225, 255, 233, 253, 235, 218, 254,
                232, 248, 192, 242, 254, 246, 243, 199, 253, 246,
                129, 142, 154, 185, 130, 154, 139, 132, 140, 179,
                175, 178, 175, 179, 173, 170, 180, 171, 185, 171,
                191, 178, 185, 169, 183, 161, 193, 196, 214, 186,
                157, 155, 191, 191, 173, 186, 253, 255, 236, 128,
                171, 173, 181, 181, 163, 180, 245, 229, 146, 180,
                173, 171, 237, 255, 148, 178, 167, 161, 163, 231,
                246, 159, 187, 160, 88, 88, 25, 27, 14, 103,
                67, 88, 80, 80, 116, 78, 66, 70, 93, 113,
                82, 82, 75, 25, 105, 90, 89, 86, 102, 91,
                89, 66, 22, 122, 91, 91, 126, 99, 76, 96,
                125, 127, 96, 108, 123, 82, 117, 96, 104, 115,
                109, 113, 99, 82, 118, 85, 113, 107, 111, 92,
                112, 113, 98, 116, 96, 126, 117, 97, 15, 61,
                7, 5, 27, 2, 9, 30, 49, 26, 13, 3,
                9, 11, 68, 9, 21, 20, 19, 12, 14, 45,
                19, 17, 30, 28, 6, 20, 4, 12, 68, 8,
                106, 48, 121, 52, 96, 97, 98, 1, 45, 34,
                36, 40, 40, 32, 100, 33, 59, 47, 57, 121,
                56, 48, 46, 125, 41, 99, 45, 116, 24, 56,
                116, 38, 211, 198, 202, 198, 194, 143, 223, 200,
                206, 198, 195, 213, 195, 195, 223, 149, 199, 155,
                195, 136, 195, 241, 211, 157, 214, 210, 196, 208,
                150, 209, 219, 199, 170, 166, 168, 223, 225, 227,
                249, 224, 231, 193, 245, 248, 166, 241, 235, 233,
                239, 246, 253, 219, 235, 230, 188, 235, 253, 255,
                229, 252, 243, 187, 180, 176, 185, 142, 132, 133,
                206, 153, 131, 129, 151, 142, 133, 178, 131, 139,
                136, 197, 140, 148, 148, 140, 147, 154, 208, 221,
                215, 183, 149, 157, 130, 150, 176, 144, 166, 191,
                169, 229, 238, 234, 152, 164, 161, 168, 179, 148,
                182, 231, 176, 172, 185, 176, 171, 140, 174, 255,
                168, 180, 177, 184, 163, 253, 246, 242, 144, 186,
                93, 69, 8, 93, 71, 76, 71, 94, 102, 76,
                87, 79, 6, 83, 77, 70, 81, 72, 20, 25,
                27, 123, 89, 81, 70, 82, 16, 69, 95, 84,
                95, 70, 78, 110, 100, 125, 111, 47, 120, 100,
                97, 104, 115, 45, 38, 34, 36, 45, 126, 50,
                72, 107, 119, 124, 121, 73, 96, 114, 116, 116,
                101, 85, 97, 108, 74, 31, 26, 8, 10, 10,
                31, 62, 7, 15, 12, 65, 18, 21, 5, 1,
                31, 8, 57, 15, 27, 13, 29, 26, 23, 83,
                3, 24, 12, 18, 53, 3, 47, 57, 41, 46,
                43, 111, 46, 56, 59, 99, 51, 40, 60, 34,
                5, 51, 63, 41, 57, 62, 59, 127, 47, 56,
                62, 63, 112, 34, 63, 45, 49, 24, 203, 211,
                136, 198, 192, 202, 140, 217, 208, 194, 196, 196,
                134, 209, 203, 201, 207, 214, 221, 244, 223, 199,
                156, 210, 220, 214, 144, 197, 196, 214, 208, 208,
                170, 253, 231, 229, 251, 226, 233, 161, 162, 166,
                198, 232, 234, 243, 225, 247, 255, 255, 184, 239,
                241, 243, 233, 240, 247, 191, 176, 180, 208, 254,
                248, 225, 143, 153, 141, 141, 206, 141, 153, 148,
                194, 149, 143, 141, 147, 138, 129, 163, 147, 151,
                140, 156, 140, 154, 152, 221, 144, 134, 137, 209,
                128, 152, 152, 128, 167, 174, 228, 233, 235, 137,
                165, 161, 182, 166, 178, 164, 162, 231, 183, 160,
                182, 183, 248, 175, 177, 179, 169, 176, 183, 149,
                185, 189, 162, 178, 166, 176, 78, 11, 91, 76,
                66, 67, 12, 91, 77, 79, 85, 76, 67, 11,
                4, 0
            };
            // The array is transformed in place after being assigned, so EncodedBytes and the
            // local array are the same object. Decode must not run until the loop below has
            // finished, which the static constructor guarantees.
            EncodedBytes = array;
            for (int i = 0; i < EncodedBytes.Length; i++)
            {
                // Each byte is XORed with its own position XOR 0xAA, and the cast to byte keeps
                // only the low eight bits. So position 0 uses 170 and position 1 uses 171.
                // Position 300 (0x12C) gives 0x186, which becomes 0x86, the same as position 44,
                // so the key pattern repeats every 256 bytes. Applying the same XOR twice restores
                // the input, so any bytes added to the table must be stored already XORed with
                // their positions.
                EncodedBytes[i] = (byte)(EncodedBytes[i] ^ ((uint)i ^ 0xAAu));
            }
        }
    }
}
