/*
 * Supplies the rows of a vertical details table for one selected symbol. SetSymbol rebuilds the
 * per-symbol row dictionary in three passes: copies of static default rows, then a separator and
 * one row per trading session for the current date, then the symbol's additional-info items. Row
 * visibility is decided during that rebuild from the symbol's state, type, quoting type, netting
 * type and a trading-rule check. GetValue is then called with a row key and reads the current
 * symbol's properties, returning a raw value together with the text to display. SetSymbol must run
 * first: before that, or after it receives null, every lookup returns an empty pair. GetGroupName
 * and GetSortIndex answer layout questions from the same row dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ResourceStrings;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.VerticalTable;

namespace SymbolDetailsPanel
{
    /// <summary>
    /// Holds one symbol at a time. All per-symbol state lives in currentSymbol and items, and both
    /// are replaced on every SetSymbol call.
    /// </summary>
    internal class SymbolDetailsItemProvider : ITableItemDataProvider
    {
        /// <summary>
        /// Builds a new list from the row dictionary on each read, in the dictionary's enumeration
        /// order. The list carries no ordering of its own; each item's SortIndex and GetSortIndex
        /// supply the order.
        /// </summary>
        public List<VerticalTableInfoItem> SymbolDetails => items.Values.ToList();

        /// <summary>
        /// Null until SetSymbol receives a symbol. GetValue returns a pair of nulls while it is
        /// null.
        /// </summary>
        private Symbol currentSymbol;

        /// <summary>
        /// Rows for the current symbol, keyed by row key. It holds copies of the defaults, then the
        /// sessions separator and session rows, then additional-info rows. It is cleared at the
        /// start of every SetSymbol call.
        /// </summary>
        private readonly Dictionary<string, VerticalTableInfoItem> items = new();

        /// <summary>
        /// Template rows shared by every instance. Each entry's Key equals its dictionary key, and
        /// SortIndex values rise from 0 to 24 with gaps. The first five entries use one group and
        /// the rest use another. SetSymbol stores Copy() results and sets Hidden on those, never on
        /// these entries.
        /// </summary>
        private static readonly Dictionary<string, VerticalTableInfoItem> defaultItems = new()
        {
            [ StringTable.쓸()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓸(),
                ItemName = loc.key(StringTable.쒆()),
                Visible = true,
                GroupName = StringTable.쓺(),
                SortIndex = 0,
                ToolTip = loc.key(StringTable.쒱())
            },
            [ StringTable.쒄()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒄(),
                ItemName = loc.key(StringTable.쓩()),
                Visible = true,
                GroupName = StringTable.쓺(),
                SortIndex = 1,
                ToolTip = loc.key(StringTable.쒅())
            },
            [ StringTable.쒓()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒓(),
                ItemName = loc.key(StringTable.쒓()),
                Visible = true,
                GroupName = StringTable.쓺(),
                SortIndex = 2,
                ToolTip = loc.key(StringTable.쓭())
            },
            [ StringTable.쓝()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓝(),
                ItemName = loc.key(StringTable.쒖()),
                Visible = true,
                GroupName = StringTable.쓺(),
                SortIndex = 4,
                ToolTip = loc.key(StringTable.쓶())
            },
            [ StringTable.쒟()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒟(),
                ItemName = loc.key(StringTable.쒟()),
                Visible = true,
                GroupName = StringTable.쓺(),
                SortIndex = 5,
                ToolTip = loc.key(StringTable.쓂())
            },
            [ StringTable.쓍()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓍(),
                ItemName = loc.key(StringTable.쒽()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 6,
                ToolTip = loc.key(StringTable.쓨())
            },
            [ StringTable.쓄()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓄(),
                ItemName = loc.key(StringTable.쒎()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 7,
                ToolTip = loc.key(StringTable.쓔())
            },
            [ StringTable.쒙()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒙(),
                ItemName = loc.key(StringTable.쓓()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 8,
                ToolTip = loc.key(StringTable.쓫())
            },
            [ StringTable.쒑()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒑(),
                ItemName = loc.key(StringTable.쑼()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 9,
                ToolTip = loc.key(StringTable.쒬())
            },
            [ StringTable.쓳()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓳(),
                ItemName = loc.key(StringTable.쒨()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 10,
                ToolTip = loc.key(StringTable.쓱())
            },
            [ StringTable.쒥()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒥(),
                ItemName = loc.key(StringTable.쓃()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 11,
                ToolTip = loc.key(StringTable.쒡())
            },
            [ StringTable.쓐()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓐(),
                ItemName = loc.key(StringTable.쒢()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 13,
                ToolTip = loc.key(StringTable.쒪())
            },
            [ StringTable.쓞()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓞(),
                ItemName = loc.key(StringTable.쓟()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 14,
                ToolTip = loc.key(StringTable.쒣())
            },
            [ StringTable.쒫()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒫(),
                ItemName = loc.key(StringTable.쓆()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 16,
                ToolTip = loc.key(StringTable.쓆())
            },
            [ StringTable.쓑()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓑(),
                ItemName = loc.key(StringTable.쓑()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 17,
                ToolTip = loc.key(StringTable.쓑())
            },
            [ StringTable.쓷()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓷(),
                ItemName = loc.key(StringTable.쓲()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 18,
                ToolTip = loc.key(StringTable.쓥())
            },
            [ StringTable.쒲()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒲(),
                ItemName = loc.key(StringTable.쒺()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 19,
                ToolTip = loc.key(StringTable.쒧())
            },
            [ StringTable.쓵()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓵(),
                ItemName = loc.key(StringTable.쓚()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 20,
                ToolTip = loc.key(StringTable.쓣())
            },
            [ StringTable.쓧()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓧(),
                ItemName = loc.key(StringTable.쒭()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 21,
                ToolTip = loc.key(StringTable.쓇())
            },
            [ StringTable.쓗()] = new VerticalTableInfoItem
            {
                Key = StringTable.쓗(),
                ItemName = loc.key(StringTable.쒚()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 22,
                ToolTip = loc.key(StringTable.쓊())
            },
            [ StringTable.쒷()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒷(),
                ItemName = loc.key(StringTable.쒈()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 23,
                ToolTip = StringTable.쒼()
            },
            [ StringTable.쒐()] = new VerticalTableInfoItem
            {
                Key = StringTable.쒐(),
                ItemName = loc.key(StringTable.쒐()),
                Visible = true,
                GroupName = StringTable.쓠(),
                SortIndex = 24,
                ToolTip = loc.key(StringTable.쓰())
            },
        };

        public const string GeneralGroupName = "#10.General";
        public const string TradingInfoGroupName = "#20.Trading info";
        private const string TradingSessionGroupName = "#30.Trading session";
        private const string TickCostKey = "Tick cost";

        /// <summary>
        /// Keys whose GetValue branches read ExpirationDate, Underlier, LastTradingDate and
        /// MaturityDate. Stocks and bonds keep these rows even though the keys are also in
        /// derivativeKeys.
        /// </summary>
        private static readonly List<string> derivativeDateKeys =
        [
            StringTable.쓷(),
            StringTable.쒐(),
            StringTable.쒲(),
            StringTable.쓵()
        ];

        /// <summary>
        /// Superset of derivativeDateKeys that adds the rows reading StrikePrice, OptionStyle and
        /// OptionSerie. Symbol types other than futures, options, stocks and bonds hide all of
        /// these rows.
        /// </summary>
        private static readonly List<string> derivativeKeys =
        [
            StringTable.쓷(),
            StringTable.쒐(),
            StringTable.쓧(),
            StringTable.쓗(),
            StringTable.쒷(),
            StringTable.쒲(),
            StringTable.쓵()
        ];

        /// <summary>
        /// Rows hidden by SetStrikeAndSeriesRow when the trading-rule check fails. In GetValue
        /// these keys read MaxLot, MinLot, NettingType, QuotingType, LotStep and the variable tick
        /// list.
        /// </summary>
        private static readonly List<string> strikeRestrictedKeys =
        [
            StringTable.쓳(),
            StringTable.쒑(),
            StringTable.쒥(),
            StringTable.쒦(),
            StringTable.쓞(),
            StringTable.쓌()
        ];

        /// <summary>
        /// The only rows left visible for a symbol in the Fake state: the ones GetValue fills from
        /// Id and Name.
        /// </summary>
        private static readonly List<string> fakeSymbolKeys =
        [
            StringTable.쓸(),
            StringTable.쒄()
        ];

        /// <summary>
        /// Rows that SetAssetAndDerivativesOptions marks visible for options, in addition to the
        /// derivative and date rows.
        /// </summary>
        private static readonly List<string> tradingInfoKeys =
        [
            StringTable.쓸(),
            StringTable.쒥(),
            StringTable.쒦(),
            StringTable.쓐(),
            StringTable.쒟(),
            StringTable.쓄()
        ];

        /// <summary>
        /// The single derivative row that combos keep visible: the row reading ExpirationDate.
        /// </summary>
        private static readonly List<string> comboVisibleKeys =
        [
            StringTable.쓷()
        ];

        /// <summary>
        /// Returns the raw value and the text to show for one row key. Each branch sets value,
        /// displayedValue or both. An empty string in displayedValue means the row shows nothing
        /// even though value is set. Null instead lets the final step fill the text from
        /// value.ToString() when RequireFormattedValue is true.
        /// </summary>
        public (object value, string displayedValue) GetValue(string key, bool RequireFormattedValue = true)
        {
            string displayedValue = null;
            object value = null;

            if (currentSymbol is null)
                return (value, displayedValue);

            // The keys come from StringTable method calls rather than constants, so they cannot be
            // case labels. Each case therefore matches through a when guard; the guards are tested
            // in order and the first equal key wins.
            switch (key)
            {
                case var _ when key == StringTable.쓸():
                    value = currentSymbol.Id;
                    break;
                case var _ when key == StringTable.쒄():
                    value = currentSymbol.Name;
                    break;
                case var _ when key == StringTable.쒓():
                    value = currentSymbol.Description;
                    break;
                case var _ when key == StringTable.쓝():
                    value = currentSymbol.SymbolType;
                    break;
                case var _ when key == StringTable.쓍():
                    value = currentSymbol.Product;
                    break;
                case var _ when key == StringTable.쓄():
                    value = currentSymbol.QuotingCurrency;
                    break;
                case var _ when key == StringTable.쒟():
                    // A symbol with no exchange leaves value null, so the row shows no text.
                    value = currentSymbol.Exchange?.ExchangeName;
                    break;
                case var _ when key == StringTable.쒙():
                    // A zero delay keeps value but forces empty text, so the fallback does not
                    // print a zero time span.
                    if (currentSymbol.QuoteDelay == default)
                    {
                        displayedValue = string.Empty;
                    }

                    value = currentSymbol.QuoteDelay;
                    break;
                case var _ when key == StringTable.쓳():
                    value = currentSymbol.MaxLot;
                    break;
                case var _ when key == StringTable.쒑():
                    value = currentSymbol.MinLot;
                    // The raw lot is kept in value, while the text uses max-precision price
                    // formatting.
                    displayedValue = currentSymbol.MinLot.FormatPriceWithMaxPrecision();
                    break;
                case var _ when key == StringTable.쓞():
                    // Here value is already formatted text, so the fallback ToString passes it
                    // through unchanged.
                    value = currentSymbol.LotStep.FormatPriceWithMaxPrecision();
                    break;
                case var _ when key == StringTable.쒥():
                    value = currentSymbol.NettingType;
                    // The text uses the enum's description rather than its member name.
                    displayedValue = currentSymbol.NettingType.GetDescription();
                    break;
                case var _ when key == StringTable.쒦():
                    value = currentSymbol.QuotingType;
                    // Only Regular and Variable get a custom label. Any other quoting type leaves
                    // displayedValue null and shows the enum's ToString.
                    switch (currentSymbol.QuotingType)
                    {
                        case SymbolQuotingType.Regular:
                            displayedValue = StringTable.쒢();
                            break;
                        case SymbolQuotingType.Variable:
                            displayedValue = StringTable.쓡();
                            break;
                        default:
                            break;
                    }
                    break;
                case var _ when key == StringTable.쓐():
                    // Fx and spot symbols show the lot size as an amount in the product's
                    // currency, or a fixed string when there is no product. Every other type
                    // prints the bare number; for example, a futures symbol with LotSize 100 shows
                    // "100".
                    if (currentSymbol.SymbolType != SymbolType.Fx && currentSymbol.SymbolType != SymbolType.Spot)
                    {
                        double lotSize = currentSymbol.LotSize;
                        displayedValue = lotSize.ToString();
                    }
                    else
                    {
                        displayedValue = currentSymbol.Product?.FormatPriceWithCurrency(currentSymbol.LotSize, true) ?? StringTable.쓒();
                    }

                    value = currentSymbol.LotSize;
                    break;
                case var _ when key == StringTable.쓌():
                    // For variable quoting, each tick is appended followed by a separator, and the
                    // StringBuilder itself becomes value; its ToString in the fallback supplies
                    // the text. For any other quoting type the text is forced empty while value
                    // keeps the list.
                    if (currentSymbol.QuotingType == SymbolQuotingType.Variable)
                    {
                        StringBuilder sb = new();
                        foreach (var tick in currentSymbol.VariableTickList)
                        {
                            sb.Append(tick.ToString() + StringTable.쓹());
                        }
                        value = sb;
                    }
                    else
                    {
                        displayedValue = string.Empty;
                        value = currentSymbol.VariableTickList;
                    }
                    break;
                case var _ when key == StringTable.쒫():
                    value = currentSymbol.TickSize.FormatPriceWithMaxPrecision();
                    break;
                case var _ when key == StringTable.쓑():
                    // Uses the cost of the first variable tick only. A null or empty list gives a
                    // null value and empty text.
                    value = currentSymbol.VariableTickList?.FirstOrDefault()?.TickCost;
                    displayedValue = (value is not null ? ((double)value).FormatPriceWithMaxPrecision() : null) ?? string.Empty;
                    break;
                case var _ when key == StringTable.쓷():
                    // A default (unset) date keeps the value but shows nothing. Otherwise the
                    // platform's time utilities format the date; the two dates below follow the
                    // same rule.
                    if (currentSymbol.ExpirationDate == default)
                    {
                        displayedValue = string.Empty;
                    }
                    else
                    {
                        displayedValue = Core.Instance.TimeUtils.GetFormatedDate(currentSymbol.ExpirationDate);
                    }
                    value = currentSymbol.ExpirationDate;
                    break;
                case var _ when key == StringTable.쒲():
                    if (currentSymbol.LastTradingDate == default)
                    {
                        displayedValue = string.Empty;
                    }
                    else
                    {
                        displayedValue = Core.Instance.TimeUtils.GetFormatedDate(currentSymbol.LastTradingDate);
                    }
                    value = currentSymbol.LastTradingDate;
                    break;
                case var _ when key == StringTable.쓵():
                    if (currentSymbol.MaturityDate == default)
                    {
                        displayedValue = string.Empty;
                    }
                    else
                    {
                        displayedValue = Core.Instance.TimeUtils.GetFormatedDate(currentSymbol.MaturityDate);
                    }

                    value = currentSymbol.MaturityDate;
                    break;
                case var _ when key == StringTable.쓧():
                    // A zero strike is blanked unless the symbol is a futures contract, which
                    // shows "0" through the fallback.
                    if (currentSymbol.StrikePrice == 0 && currentSymbol.SymbolType != SymbolType.Futures)
                    {
                        displayedValue = string.Empty;
                    }

                    value = currentSymbol.StrikePrice;
                    break;
                case var _ when key == StringTable.쓗():
                    // Unknown and any unlisted option style share one label.
                    switch (currentSymbol.OptionStyle)
                    {
                        case OptionCodingStyle.UsEquity:
                            displayedValue = StringTable.쓪();
                            break;
                        case OptionCodingStyle.European:
                            displayedValue = StringTable.쓘();
                            break;
                        case OptionCodingStyle.Unknown:
                        default:
                            displayedValue = StringTable.쓜();
                            break;
                    }

                    value = currentSymbol.OptionStyle;
                    break;
                case var _ when key == StringTable.쒷():
                    value = currentSymbol.OptionSerie;
                    break;
                case var _ when key == StringTable.쒐():
                    // Shows the underlier's name, or Root when there is no underlier. The value
                    // keeps the underlier object itself, which may be null.
                    displayedValue = currentSymbol.Underlier?.Name ?? currentSymbol.Root;
                    value = currentSymbol.Underlier;
                    break;
                // The sessions separator row returns the current holidays joined with a separator,
                // in both value and text. With no session info or no holiday list, both stay null.
                case var _ when key == StringTable.쒀():
                    {
                        var holidays = currentSymbol.CurrentSessionsInfo?.Holidays;
                        if (holidays is not null)
                        {
                            var holidaysStr = holidays.Select(x => x.ToString());
                            value = displayedValue = string.Join(StringTable.쒻(), holidaysStr);
                        }
                    }
                    break;
                default:
                    // Any other key is looked up first among the symbol's additional info, and
                    // otherwise treated as a session row key.
                    if (currentSymbol.AdditionalInfo is not null && currentSymbol.AdditionalInfo.TryGetItem(key, out var info))
                    {
                        // A formatting description takes precedence and leaves value null, so only
                        // its text is returned.
                        if (info.FormattingDescription is not null)
                        {
                            displayedValue = info.FormattingDescription.GetFormattedData();
                        }
                        else
                        {
                            value = info.Value;
                            // Data types other than Int and Double keep the value and rely on the
                            // fallback for their text.
                            switch (info.DataType)
                            {
                                // Int data is formatted as currency only when it is marked
                                // AsCurrency and names an asset id. Otherwise, or when the lookup
                                // yields no asset, the text stays null and the fallback prints the
                                // number.
                                case ComparingType.Int:
                                    {
                                        var intValue = (int)info.Value;
                                        if (info.FormatingType == AdditionalInfoItemFormatingType.AsCurrency && !string.IsNullOrEmpty(info.CustomAssetID))
                                        {
                                            displayedValue = Core.Instance.Connections[currentSymbol.ConnectionId]?.BusinessObjects.Assets.FirstOrDefault(x => x.Id == info.CustomAssetID)?.FormatWithCurrency(intValue);
                                        }

                                        break;
                                    }
                                // AsCurrency with an asset id uses that asset's currency format,
                                // or max-precision formatting when no matching asset exists.
                                // AsPercentage uses a StringTable format string followed by a
                                // suffix. Anything else uses max-precision formatting.
                                case ComparingType.Double:
                                    {
                                        var doubleValue = (double)info.Value;
                                        if (info.FormatingType == AdditionalInfoItemFormatingType.AsCurrency && !string.IsNullOrEmpty(info.CustomAssetID))
                                        {
                                            var asset = Core.Instance.Connections[currentSymbol.ConnectionId]?.BusinessObjects.Assets.FirstOrDefault(x => x.Id == info.CustomAssetID);
                                            if (asset is not null)
                                            {
                                                displayedValue = asset.FormatPriceWithCurrency((double)info.Value, true);
                                            }
                                            else
                                            {
                                                displayedValue = doubleValue.FormatPriceWithMaxPrecision();
                                            }
                                        }
                                        else if (info.FormatingType == AdditionalInfoItemFormatingType.AsPercentage)
                                        {
                                            displayedValue = doubleValue.ToString(StringTable.쒗()) + StringTable.쒳();
                                        }
                                        else
                                        {
                                            displayedValue = doubleValue.FormatPriceWithMaxPrecision();
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                    else
                    {
                        // Session rows are matched by index. Sessions for the current UTC date are
                        // sorted by open time the same way SetSymbol sorts them, so index i here
                        // matches the row built for index i; for example, the third session (i =
                        // 2) answers GetSessionRowKey(2). A key with no matching session leaves
                        // both values null.
                        if (currentSymbol.CurrentSessionsInfo is not null)
                        {
                            ISession[] sessions = currentSymbol.CurrentSessionsInfo.GetSessionsForDate(Core.Instance.TimeUtils.DateTimeUtcNow).OrderBy(x => x.OpenTime).ToArray();

                            for (int i = 0; i < sessions.Length; i++)
                            {
                                if (GetSessionRowKey(i) == key)
                                {
                                    ISession selectedSession = sessions[i];
                                    // Open and close times are converted from UTC to the selected
                                    // time zone, then formatted as a start-to-end range joined by
                                    // a StringTable separator.
                                    TimeSpan start = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(selectedSession.OpenTime);
                                    TimeSpan end = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(selectedSession.CloseTime);
                                    value = displayedValue = Core.Instance.TimeUtils.GetFormatedLongTime(start) + StringTable.쒴() + Core.Instance.TimeUtils.GetFormatedLongTime(end);
                                    // Leaves the session loop once the matching index is found;
                                    // the switch break follows.
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }

            // This fallback applies only when the caller asks for formatting, no branch set text,
            // and a value exists. An empty string set by a branch is not null, so it is kept.
            if (RequireFormattedValue && displayedValue is null && value is not null)
            {
                displayedValue = value.ToString();
            }

            return (value, displayedValue);
        }

        /// <summary>
        /// Rebuilds all rows for a new symbol; passing null clears the table and leaves GetValue
        /// returning empty pairs. The passes run in order: default rows with their visibility, then
        /// the session rows, then additional info. Additional info can overwrite any earlier row
        /// that has the same key.
        /// </summary>
        public void SetSymbol(Symbol symbol)
        {
            currentSymbol = symbol;
            items.Clear();

            if (symbol is null)
                return;

            foreach (var item in defaultItems)
            {
                // Hidden is set on the object returned by Copy(), never on the shared default
                // entry.
                items.Add(item.Key, item.Value.Copy());

                // A fake symbol shows only its two identity rows, and no other visibility rule
                // runs for it.
                if (symbol.State == BusinessObjectState.Fake)
                {
                    items[item.Key].Hidden = !fakeSymbolKeys.Contains(item.Key);
                }
                else
                {
                    // Visibility starts as shown, and each rule below can change it, so a later
                    // rule wins. The trading-rule check runs after the type rules, and the hedging
                    // rule runs last.
                    items[item.Key].Hidden = false;

                    SetAssetAndDerivativesOptions(symbol, items[item.Key]);
                    SetStrikeAndSeriesRow(symbol, items[item.Key]);

                    // Symbols with Hedging netting hide the netting type row, regardless of the
                    // rules above.
                    if (symbol.NettingType == NettingType.Hedging && item.Key == StringTable.쒥())
                    {
                        items[item.Key].Hidden = true;
                    }
                }
            }

            // Reads currentSymbol, which equals symbol here because it was assigned at the top of
            // the method.
            var sessionsInfo = currentSymbol.CurrentSessionsInfo;
            if (sessionsInfo is not null)
            {
                // Separator row that heads the sessions group. Its key is the one GetValue answers
                // with the holiday list, and it has no SortIndex set.
                VerticalTableInfoItem separator = new()
                {
                    Key = StringTable.쒀(),
                    ItemName = StringTable.쒀(),
                    GroupName = StringTable.쒍(),
                    ToolTip = StringTable.쒀(),
                    Visible = true,
                };

                items.Add(separator.Key, separator);

                // Uses the same query and ordering as GetValue's session lookup. The two must stay
                // in step so that each index-based row key maps to the same session.
                ISession[] sessions = sessionsInfo.GetSessionsForDate(Core.Instance.TimeUtils.DateTimeUtcNow).OrderBy(x => x.OpenTime).ToArray();
                for (int i = 0; i < sessions.Length; i++)
                {
                    var session = sessions[i];

                    string sessionName = session.Name;

                    // Primary, ECN and OTC sessions get a suffix appended to their name; other
                    // session types keep the plain name.
                    if (session.IsPrimary)
                    {
                        sessionName += StringTable.쑽();
                    }

                    switch (session.Type)
                    {
                        case SessionType.Ecn:
                            sessionName += StringTable.쓈();
                            break;
                        case SessionType.Otc:
                            sessionName += StringTable.쓛();
                            break;
                    }

                    // Session rows carry no tooltip or SortIndex, and their key is the index-based
                    // key from GetSessionRowKey.
                    VerticalTableInfoItem row = new()
                    {
                        Key = GetSessionRowKey(i),
                        ItemName = sessionName,
                        GroupName = StringTable.쒍(),
                        Visible = true,
                    };
                    items.Add(row.Key, row);
                }
            }

            // Each additional-info item updates the row with the same id, or a new row when none
            // exists. An id equal to a default or session key therefore has that row's details
            // replaced through UpdateBy.
            if (symbol.AdditionalInfo is not null)
            {
                foreach (var infoItem in symbol.AdditionalInfo)
                {
                    if (!items.TryGetValue(infoItem.Id, out var listItem))
                    {
                        items[infoItem.Id] = listItem = new VerticalTableInfoItem();
                    }

                    listItem.UpdateBy(infoItem);
                }
            }
        }

        /// <summary>
        /// Unknown keys fall back to the group used by the first five default rows.
        /// </summary>
        public string GetGroupName(string key)
        {
            if (items.ContainsKey(key))
            {
                return items[key].GroupName;
            }

            return StringTable.쓺();
        }

        /// <summary>
        /// Unknown keys get 1000, which is larger than every default SortIndex (the highest is 24).
        /// </summary>
        public int GetSortIndex(string key)
        {
            if (items.ContainsKey(key))
            {
                return items[key].SortIndex;
            }

            return 1000;
        }

        /// <summary>
        /// Applies type-based and value-based hiding to one row, and is called once per default row
        /// from SetSymbol.
        /// </summary>
        private void SetAssetAndDerivativesOptions(Symbol symbol, VerticalTableInfoItem itemToDisplay)
        {
            // Stocks and bonds keep the date rows but hide the other derivative rows; options show
            // their derivative, date and trading info rows; futures hide nothing; every other type
            // hides all derivative rows.
            switch (symbol.SymbolType)
            {
                case SymbolType.Stocks or SymbolType.Bonds:
                    if (!derivativeDateKeys.Contains(itemToDisplay.Key) && derivativeKeys.Contains(itemToDisplay.Key))
                    {
                        itemToDisplay.Hidden = true;
                    }
                    break;
                case SymbolType.Options:
                    if (derivativeDateKeys.Contains(itemToDisplay.Key) || derivativeKeys.Contains(itemToDisplay.Key) || tradingInfoKeys.Contains(itemToDisplay.Key))
                    {
                        itemToDisplay.Hidden = false;
                    }
                    break;
                case SymbolType.Futures:
                    break;
                default:
                    if (derivativeDateKeys.Contains(itemToDisplay.Key) || derivativeKeys.Contains(itemToDisplay.Key))
                    {
                        itemToDisplay.Hidden = true;
                    }

                    if (symbol.SymbolType == SymbolType.Combo && comboVisibleKeys.Contains(itemToDisplay.Key))
                    {
                        itemToDisplay.Hidden = false;
                    }

                    break;
            }

            // The tick cost row reads the first variable tick, so it is hidden for regular
            // quoting.
            if (itemToDisplay.Key == StringTable.쓑() && symbol.QuotingType == SymbolQuotingType.Regular)
            {
                itemToDisplay.Hidden = true;
            }

            // The quote delay row is hidden when there is no delay; GetValue also blanks its text
            // in that case.
            if (itemToDisplay.Key == StringTable.쒙())
            {
                if (symbol.QuoteDelay == TimeSpan.Zero)
                {
                    itemToDisplay.Hidden = true;
                }
            }

            // The product row is hidden when the symbol has no product.
            if (itemToDisplay.Key == StringTable.쓍())
                if (symbol.Product is null)
                {
                    itemToDisplay.Hidden = true;
                }
        }

        /// <summary>
        /// Hides the trading-limit rows when the rules manager does not report the rule named by
        /// the StringTable key as Allowed for this symbol. The check runs on every call, so
        /// SetSymbol queries the rules manager once for each default row.
        /// </summary>
        private void SetStrikeAndSeriesRow(Symbol symbol, VerticalTableInfoItem itemToDisplay)
        {
            var isTradingOperationAllowed =
                Core.Instance.RulesManager.IsAllowed(StringTable.쒸(), symbol).Status == TradingOperationStatus.Allowed;

            if (!isTradingOperationAllowed)
            {
                if (strikeRestrictedKeys.Contains(itemToDisplay.Key))
                {
                    itemToDisplay.Hidden = true;
                }
            }
        }

        /// <summary>
        /// Builds a session row key from a fixed StringTable prefix followed by the zero-based
        /// index; for example, index 2 gives the prefix then "2". SetSymbol and GetValue both call
        /// it, so the keys they use agree.
        /// </summary>
        private string GetSessionRowKey(int i)
        {
            return $"{StringTable.쒋()}{i}";
        }
    }
}
