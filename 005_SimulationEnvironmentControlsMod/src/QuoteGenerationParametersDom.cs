/*
 * Holds the parameters for generating quotes in a simulation and exposes them as an editable
 * settings list. The Settings getter builds a fresh list of setting items from the current
 * property values. Relations on those items hide or show them depending on the chosen period,
 * history type, modelling schema, offset mode and level size type. The Settings setter walks the
 * edited items and writes each known one back by name, unwrapping selector values from their
 * SelectItem. The copy constructor passes the inherited values to the base copy constructor and
 * copies the members declared here.
 */
using EmulatorBasedHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace SimulationEnvironmentControls.Models
{
    /// <summary>
    /// Adds history type, bid/ask offset mode and offsets, and DOM level size choices to the
    /// members inherited from QuoteGenerationParametersBase, which the settings list also reads and
    /// writes.
    /// </summary>
    public sealed class QuoteGenerationParametersDom : QuoteGenerationParametersBase
    {
        /// <summary>
        /// Selects whether AskOffset and BidOffset read back their stored values (Custom) or read
        /// back as zero (Auto).
        /// </summary>
        public enum QuoteGenerationParametersDomBidAskOffsetMode
        {
            Auto,
            Custom
        }

        /// <summary>
        /// Backing values for AskOffset and BidOffset; they keep whatever was last set, even while
        /// Auto mode makes the properties read as zero.
        /// </summary>
        public int askOffset;
        public int bidOffset;

        public HistoryPlayerSourceType HistoryType { get; set; }

        public QuoteGenerationParametersDomBidAskOffsetMode DomBidAskOffsetMode { get; set; }

        public int AskOffset
        {
            // Both branches of the inner HistoryType test give 0, so in Auto mode the result is 0
            // for every history type; only Custom returns the stored askOffset.
            get => DomBidAskOffsetMode == QuoteGenerationParametersDomBidAskOffsetMode.Auto ? HistoryType == HistoryPlayerSourceType.HISTORY ? 0 : 0 : askOffset;
            // The setter stores in either mode, so switching back to Custom later brings the
            // stored value back.
            set => askOffset = value;
        }

        public int BidOffset
        {
            // Same rule as AskOffset: 0 in Auto mode for any HistoryType, the stored bidOffset in
            // Custom mode.
            get => DomBidAskOffsetMode == QuoteGenerationParametersDomBidAskOffsetMode.Auto ? HistoryType == HistoryPlayerSourceType.HISTORY ? 0 : 0 : bidOffset;
            set => bidOffset = value;
        }

        public DomLevelSizeType DomLevelSizeType { get; set; }

        /// <summary>
        /// Offered in the settings only when DomLevelSizeType is Custom and HistoryType is not
        /// HISTORY, with a minimum of 0 in the editor.
        /// </summary>
        public double CustomDomLevelSize { get; set; }

        /// <summary>
        /// Get and set form a round trip keyed by setting names: each item is named with nameof of
        /// the property it edits, and the setter matches on those same names.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                // Each selector value is the enum cast to int, which the setter and relation
                // callbacks cast back. The entry labelled Dom carries
                // HistoryPlayerSourceType.HISTORY, the case in which the relations below hide the
                // bar-based and DOM options.
                var historyTypes = new List<SelectItem>
                {
                    new SelectItem(loc._("BidAsk"), (int)HistoryPlayerSourceType.BidAsk),
                    new SelectItem(loc._("Last"), (int)HistoryPlayerSourceType.LAST),
                    new SelectItem(loc._("Mark"), (int)HistoryPlayerSourceType.MARK),
                    new SelectItem(loc._("MidPoint"), (int)HistoryPlayerSourceType.MIDPOINT),
                    new SelectItem(loc._("Bid"), (int)HistoryPlayerSourceType.BID),
                    new SelectItem(loc._("Ask"), (int)HistoryPlayerSourceType.ASK),
                    new SelectItem(loc._("Dom"), (int)HistoryPlayerSourceType.HISTORY)
                };

                var modellingSchemas = new SelectItem[]
                {
                    new SelectItem(loc._("OHLC"), (int)ModellingSchema.OHLC),
                    new SelectItem(loc._("Open"), (int)ModellingSchema.Open),
                    new SelectItem(loc._("Close"), (int)ModellingSchema.Close),
                    new SelectItem(loc._("Every price inside"), (int)ModellingSchema.EveryPriceInsideBar)
                };

                // Shared by the direction and tick size step items. A null value list for each
                // parent means the callback receives those parents' values and decides visibility
                // itself instead of matching a fixed list.
                var everyPriceInsideRelation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>
                {
                    [nameof(Period)] = null,
                    [nameof(HistoryType)] = null,
                    [nameof(ModellingSchema)] = null
                }, (relationParameters) =>
                {
                    // Each stays null if its parent is absent from the relation values. Null
                    // compares unequal to any enum value, so a missing Period or HistoryType does
                    // not hide the item, while a missing ModellingSchema does.
                    Period? period = null;
                    HistoryPlayerSourceType? historyType = null;
                    ModellingSchema? modellingSchema = null;

                    foreach (var item in relationParameters.RelationValuesByParentItem)
                    {
                        // Period arrives as a raw value, whereas HistoryType and ModellingSchema
                        // arrive as the SelectItem chosen in their selectors, so the enum is
                        // recovered from that item's int value.
                        if (item.Key.Name == nameof(Period))
                            period = item.Key.Value as Period?;
                        else if (item.Key.Name == nameof(HistoryType) && item.Key.Value is SelectItem historyItem)
                            historyType = (HistoryPlayerSourceType)(int)historyItem.Value;
                        else if (item.Key.Name == nameof(ModellingSchema) && item.Key.Value is SelectItem schemaItem)
                            modellingSchema = (ModellingSchema)(int)schemaItem.Value;
                    }

                    // Example: Period MIN1, HistoryType LAST and schema EveryPriceInsideBar give
                    // visible = true; switching Period to TICK1, HistoryType to HISTORY, or schema
                    // to OHLC makes it false.
                    bool visible = period != Period.TICK1
                        && historyType != HistoryPlayerSourceType.HISTORY
                        && modellingSchema == ModellingSchema.EveryPriceInsideBar;

                    // Returns false when visibility already matches and true only when it was
                    // changed here.
                    if (relationParameters.DependentItem.Visible == visible)
                        return false;

                    relationParameters.DependentItem.Visible = visible;

                    return true;
                });

                var directions = new List<SelectItem>
                {
                    new SelectItem(loc._("By bar direction"), (int)EveryPriceInsideBarDirection.ByBarDirection),
                    new SelectItem(loc._("From high to low"), (int)EveryPriceInsideBarDirection.FromHighToLow),
                    new SelectItem(loc._("From low to high"), (int)EveryPriceInsideBarDirection.FromLowToHigh)
                };

                var offsetModes = new List<SelectItem>
                {
                    new SelectItem(loc._ (QuoteGenerationParametersDomBidAskOffsetMode.Auto.ToString()), (int)QuoteGenerationParametersDomBidAskOffsetMode.Auto),
                    new SelectItem(loc._ (QuoteGenerationParametersDomBidAskOffsetMode.Custom.ToString()), (int)QuoteGenerationParametersDomBidAskOffsetMode.Custom)
                };

                // Applied to both offset items: they show only when the selected mode is Custom
                // and HistoryType is anything but HISTORY at the same time; And requires both
                // parent conditions.
                var offsetRelation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                {
                    [nameof(DomBidAskOffsetMode)] = offsetModes.Where(i => (QuoteGenerationParametersDomBidAskOffsetMode)i.Value == QuoteGenerationParametersDomBidAskOffsetMode.Custom).ToArray(),
                    [nameof(HistoryType)] = historyTypes.Where(i => (HistoryPlayerSourceType)i.Value != HistoryPlayerSourceType.HISTORY).ToArray()
                })
                {
                    MultipleRelationCondition = MultipleRelationCondition.And
                };

                var domLevelSizeTypes = new List<SelectItem>()
                {
                    new SelectItem(loc._ (DomLevelSizeType.Original.ToString()), (int)DomLevelSizeType.Original),
                    new SelectItem(loc._ (DomLevelSizeType.Custom.ToString()), (int)DomLevelSizeType.Custom)
                };

                // Built anew on each read, so item values reflect the current properties; the
                // SortIndex values set the display order.
                return new List<SettingItem>
                {
                    new SettingItemPeriod(nameof(Period), Period)
                    {
                        Text = loc._("Period"),
                        SortIndex = 20
                    },
                    new SettingItemSelectorLocalized(nameof(HistoryType), historyTypes.FirstOrDefault(i => (HistoryPlayerSourceType)i.Value == HistoryType), historyTypes)
                    {
                        Text = loc._("History type")
                    },
                    new SettingItemSelectorLocalized(nameof(ModellingSchema), modellingSchemas.FirstOrDefault(i => (ModellingSchema)i.Value == ModellingSchema), new List<SelectItem>(modellingSchemas))
                    {
                        // Hidden for the TICK1 period or the HISTORY source, using the same test
                        // as the every-price-inside relation but without the schema condition.
                        SortIndex = 30,
                        Text = loc._("Modelling scheme"),
                        Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>
                        {
                            [nameof(Period)] = null,
                            [nameof(HistoryType)] = null
                        }, (relationParameters) =>
                        {
                            Period? period = null;
                            HistoryPlayerSourceType? historyType = null;

                            foreach (var item in relationParameters.RelationValuesByParentItem)
                            {
                                if (item.Key.Name == nameof(Period))
                                    period = item.Key.Value as Period?;
                                else if (item.Key.Name == nameof(HistoryType) && item.Key.Value is SelectItem selectItem)
                                    historyType = (HistoryPlayerSourceType)(int)selectItem.Value;
                            }

                            // Example: Period TICK1 with any history type gives false; Period MIN5
                            // with BidAsk gives true.
                            bool visible = period != Period.TICK1 && historyType != HistoryPlayerSourceType.HISTORY;

                            // As in the other callback, a change is reported only when Visible
                            // actually flips.
                            if (relationParameters.DependentItem.Visible == visible)
                                return false;

                            relationParameters.DependentItem.Visible = visible;

                            return true;
                        })
                    },
                    new SettingItemSelectorLocalized(nameof(EveryPriceInsideBarDirection), directions.FirstOrDefault(i => (EveryPriceInsideBarDirection)i.Value == EveryPriceInsideBarDirection), directions)
                    {
                        Text = loc._("Every price inside direction"),
                        SortIndex = 40,
                        Relation = everyPriceInsideRelation
                    },
                    new SettingItemInteger(nameof(TickSizeStep), TickSizeStep)
                    {
                        Text = loc._("Every price inside tick size step"),
                        SortIndex = 50,
                        Relation = everyPriceInsideRelation
                    },
                    new SettingItemSelectorLocalized(nameof(DomBidAskOffsetMode), offsetModes.FirstOrDefault(i => (QuoteGenerationParametersDomBidAskOffsetMode)i.Value == DomBidAskOffsetMode), offsetModes)
                    {
                        // The offset mode selector appears only for history types other than
                        // HISTORY; its value then decides whether the offset items, each with a
                        // minimum of 0, appear too.
                        Text = loc._("DOM level price type"),
                        SortIndex = 80,
                        Relation = new SettingItemRelationVisibility(nameof(HistoryType), historyTypes.Where(i => (HistoryPlayerSourceType)i.Value != HistoryPlayerSourceType.HISTORY).ToArray())
                    },
                    new SettingItemInteger(nameof(AskOffset), AskOffset)
                    {
                        SortIndex = 90,
                        Text = loc._("Ask offset"),
                        Minimum = 0,
                        Relation = offsetRelation
                    },
                    new SettingItemInteger(nameof(BidOffset), BidOffset)
                    {
                        SortIndex = 100,
                        Text = loc._("Bid offset"),
                        Minimum = 0,
                        Relation = offsetRelation
                    },
                    new SettingItemSelectorLocalized(nameof(DomLevelSizeType), domLevelSizeTypes.FirstOrDefault(i => (DomLevelSizeType)i.Value == DomLevelSizeType), domLevelSizeTypes)
                    {
                        // DOM level size type is offered only for sources other than HISTORY;
                        // CustomDomLevelSize below also needs the Custom level size type to be
                        // chosen.
                        SortIndex = 105,
                        Text = loc._("DOM level size type"),
                        Relation = new SettingItemRelationVisibility(nameof(HistoryType), historyTypes.Where(i => (HistoryPlayerSourceType)i.Value != HistoryPlayerSourceType.HISTORY).ToArray())
                    },

                    new SettingItemDouble(nameof(CustomDomLevelSize), CustomDomLevelSize)
                    {
                        SortIndex = 106,
                        Text = loc._("Custom DOM level size"),
                        Minimum = 0,
                        Relation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                        {
                            [nameof(DomLevelSizeType)] = domLevelSizeTypes.Where((m) => (int)m.Value == (int)DomLevelSizeType.Custom),
                            [nameof(HistoryType)] = historyTypes.Where(i => (HistoryPlayerSourceType)i.Value != HistoryPlayerSourceType.HISTORY).ToArray()
                        })
                        {
                            MultipleRelationCondition = MultipleRelationCondition.And
                        }
                    },

                    new SettingItemBoolean(nameof(AggregateTrades), AggregateTrades)
                    {
                        SortIndex = 107,
                        Text = loc._("Aggregate ticks"),
                        Relation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                        {
                            [nameof(Period)] = new object[] { Period.TICK1 },
                            [nameof(HistoryType)] = historyTypes.Where(i => (HistoryPlayerSourceType)i.Value == HistoryPlayerSourceType.LAST).ToArray()
                        })
                        {
                            // Aggregate ticks shows only for the TICK1 period combined with the
                            // LAST source, both required.
                            MultipleRelationCondition = MultipleRelationCondition.And
                        }
                    },

                    new SettingItemInteger(nameof(AggregateTradesTime), (int)AggregateTradesTime.TotalMilliseconds)
                    {
                        SortIndex = 108,
                        Text = loc._("Aggregate ticks time, ms"),
                        Minimum = 1,
                        Relation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                        {
                            [nameof(Period)] = new object[] { Period.TICK1 },
                            [nameof(HistoryType)] = historyTypes.Where(i => (HistoryPlayerSourceType)i.Value == HistoryPlayerSourceType.LAST).ToArray(),
                            [nameof(AggregateTrades)] = new object[] { true }
                        })
                        {
                            // The time item needs the same two conditions plus AggregateTrades
                            // switched on. Its value is the TimeSpan as whole milliseconds, so
                            // 250.7 ms shows as 250, and the setter turns 250 back into a 250 ms
                            // TimeSpan.
                            MultipleRelationCondition = MultipleRelationCondition.And
                        }
                    }
                };
            }
            // Items whose names match no case are skipped. Selector items hold a SelectItem whose
            // Value is the enum as int, so those are unwrapped twice, while Period, integer,
            // double and boolean items hold the value itself.
            set
            {
                // Each case writes only its own property and reads no other, so the order of items
                // in the list does not change the outcome.
                foreach (var item in value)
                {
                    switch (item.Name)
                    {
                        case nameof(ModellingSchema):
                            ModellingSchema = (ModellingSchema)(int)((SelectItem)item.Value).Value;
                            break;
                        case nameof(Period):
                            Period = (Period)item.Value;
                            break;
                        case nameof(EveryPriceInsideBarDirection):
                            EveryPriceInsideBarDirection = (EveryPriceInsideBarDirection)(int)((SelectItem)item.Value).Value;
                            break;
                        case nameof(TickSizeStep):
                            TickSizeStep = (int)item.Value;
                            break;
                        case nameof(HistoryType):
                            HistoryType = (HistoryPlayerSourceType)(int)((SelectItem)item.Value).Value;
                            break;
                        case nameof(DomBidAskOffsetMode):
                            DomBidAskOffsetMode = (QuoteGenerationParametersDomBidAskOffsetMode)(int)((SelectItem)item.Value).Value;
                            break;
                        case nameof(AskOffset):
                            // Written through the property setter, so the value is stored even
                            // when DomBidAskOffsetMode is Auto.
                            AskOffset = (int)item.Value;
                            break;
                        case nameof(BidOffset):
                            BidOffset = (int)item.Value;
                            break;
                        case nameof(DomLevelSizeType):
                            DomLevelSizeType = (DomLevelSizeType)(int)((SelectItem)item.Value).Value;
                            break;
                        case nameof(CustomDomLevelSize):
                            CustomDomLevelSize = (double)item.Value;
                            break;
                        case nameof(AggregateTrades):
                            AggregateTrades = (bool)item.Value;
                            break;
                        case nameof(AggregateTradesTime):
                            // Turns the integer milliseconds from the editor back into the
                            // TimeSpan the property holds.
                            AggregateTradesTime = TimeSpan.FromMilliseconds((int)item.Value);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Leaves the members declared here at their type defaults.
        /// </summary>
        public QuoteGenerationParametersDom() : base() { }
        /// <summary>
        /// Copies the inherited parameters through the base copy constructor, then the members
        /// declared here.
        /// </summary>
        public QuoteGenerationParametersDom(QuoteGenerationParametersDom parameters) :
                        base(parameters)
        {
            HistoryType = parameters.HistoryType;

            DomBidAskOffsetMode = parameters.DomBidAskOffsetMode;
            // Reads through the getters, so when the source is in Auto mode the copy stores 0 in
            // askOffset and bidOffset instead of the source's stored values.
            AskOffset = parameters.AskOffset;
            BidOffset = parameters.BidOffset;

            DomLevelSizeType = parameters.DomLevelSizeType;
            CustomDomLevelSize = parameters.CustomDomLevelSize;
        }
    }
}
