/*
 * Converts one group of quote-generation options to and from the platform's settings items, so a
 * settings screen can show and edit them. The getter builds the items with names prefixed by
 * SettingGroup, and visibility relations show each option only when its parent choices make it
 * relevant. The setter finds items by the same prefixed names and copies their values back into
 * the properties, so the two accessors must build names the same way. Instances come from the
 * default constructor, by copying another instance, or from DOM parameters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;

namespace SimulationEnvironmentControls.Models
{
    /// <summary>
    /// Represents entire info necessary for quote generation
    /// </summary>

    public sealed class QuoteGenerationParameters : QuoteGenerationParametersBase
    {
        /// <summary>
        /// Defines whether to enable generation or not Custom / Use DOM
        /// </summary>

        public QuoteGenerationParametersGenerationType EnableGeneration { get; set; }

        /// <summary>
        /// Defines settings group
        /// </summary>

        public string SettingGroup { get; set; }

        /// <summary>
        /// Each read builds a new list from the current property values. Writing a list back
        /// changes only the properties whose items are found in it.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                // Items are added in SortIndex order 0, 20, 30, 40, 50, 60, 70, which sets their
                // display order.
                var settingsList = new List<SettingItem>();

                // The generation choices. Later relations use items[2] (Custom) as the value that
                // makes dependent options visible, so this order must not change.
                var items = new[]
                {
                    new SelectItem(loc._("Disabled"), QuoteGenerationParametersGenerationType.Disabled),
                    new SelectItem(loc._("Use DOM settings"), QuoteGenerationParametersGenerationType.UsingGeneralSettings),
                    new SelectItem(loc._("Use custom settings"), QuoteGenerationParametersGenerationType.Custom)
                };

                // The current EnableGeneration is matched against each item value through
                // IComparable. If nothing matches, the first item (Disabled) is selected.
                settingsList.Add(
                    new SettingItemSelectorLocalized(
                        SettingGroup + nameof(EnableGeneration),
                        items.FirstOrDefault(x => ((IComparable)x.Value).CompareTo(EnableGeneration) == 0) ?? items.First(), items.ToList(), 0)
                    {
                        // The label is built from the group name, so each group gets its own
                        // heading, such as "<group> quotes generation".
                        Text = loc._(SettingGroup + " quotes generation"),
                        SortIndex = 0,
                    }
                );

                // Period is shown only while the generation selector holds items[2], the
                // custom-settings choice.
                settingsList.Add(
                    new SettingItemPeriod(
                        SettingGroup + nameof(Period), this.Period)
                    {
                        Text = loc._("Period"),
                        SortIndex = 20,
                        Relation = new SettingItemRelationVisibility(
                            SettingGroup + nameof(EnableGeneration),
                            new object[] { items[2] })
                    }
                );

                // The display order of the modelling schemes. The Custom scheme is shown as "Every
                // price inside".
                var modellingSchameItems = new[]
                {
                    new SelectItem(loc._("OHLC"), (int)ModellingSchema.OHLC),
                    new SelectItem(loc._("Open"), (int)ModellingSchema.StartBar),
                    new SelectItem(loc._("Close"), (int)ModellingSchema.EndBar),
                    new SelectItem(loc._("Every price inside"), (int)ModellingSchema.Custom)
                };

                // FirstOrDefault gives no selected item when the current ModellingSchema is not in
                // the list. Unlike the generation selector, there is no fallback to the first
                // item.
                settingsList.Add(
                    new SettingItemSelectorLocalized(
                        SettingGroup + nameof(ModellingSchema),
                        modellingSchameItems.FirstOrDefault(i => ((ModellingSchema)i.Value == ModellingSchema)), new List<SelectItem>(modellingSchameItems))
                    {
                        // The scheme selector depends on two parents. The callback below
                        // recomputes its visibility whenever either parent changes.
                        SortIndex = 30,
                        Text = loc._("Modelling scheme"),

                        Relation = new SettingItemRelation(
                            new Dictionary<string, IEnumerable<object>>
                            {
                                { SettingGroup + nameof(EnableGeneration), null },
                                { SettingGroup + nameof(Period), null }
                            }, relationParameters =>
                            {
                                // The callback collects the parents' current values here. Both
                                // stay null if the matching parent is absent or holds a value of
                                // an unexpected type.
                                QuoteGenerationParametersGenerationType? enableGeneration = null;
                                Period? period = null;

                                // Each relation key is one parent item. It is recognised by its
                                // prefixed name, not by its position.
                                foreach (var relation in relationParameters.RelationValuesByParentItem)
                                {
                                    if (relation.Key.Name == SettingGroup + nameof(EnableGeneration))
                                    {
                                        if (relation.Key.Value is SelectItem selectItem)
                                        {
                                            // The selected item's boxed enum is unboxed through
                                            // int and cast back to the generation type.
                                            enableGeneration = (QuoteGenerationParametersGenerationType)(int)selectItem.Value;
                                            continue;
                                        }
                                    }

                                    // A parent value that is not a Period leaves period null.
                                    if (relation.Key.Name == SettingGroup + nameof(Period))
                                        period = relation.Key.Value as Period?;
                                }

                                // The scheme matters only for custom bar periods. With
                                // Period.TICK1, or with any generation choice other than Custom,
                                // it is hidden. A null period compares as not TICK1.
                                var visible = period != Period.TICK1 && enableGeneration == QuoteGenerationParametersGenerationType.Custom;

                                // The callback returns false when visibility is already correct,
                                // and true only after it changes it. This tells the caller whether
                                // anything changed.
                                if (relationParameters.DependentItem.Visible == visible)
                                    return false;

                                relationParameters.DependentItem.Visible = visible;

                                return true;
                            })
                    }
                );

                // One relation shared by the bar-direction and tick-step items, because both apply
                // only to the "Every price inside" scheme. It adds the scheme selector as a third
                // parent.
                var everyPriceInsideRelation = new SettingItemRelation(
                    new Dictionary<string, IEnumerable<object>>
                    {
                        { SettingGroup + nameof(EnableGeneration), null },
                        { SettingGroup + nameof(Period), null },
                        { SettingGroup + nameof(ModellingSchema), null }

                    }, relationParameters =>
                    {
                        QuoteGenerationParametersGenerationType? enableGeneration = null;
                        Period? period = null;
                        // Stays null unless the scheme parent holds a SelectItem, and a null value
                        // keeps the dependents hidden.
                        ModellingSchema? modellingSchema = null;

                        foreach (var relation in relationParameters.RelationValuesByParentItem)
                        {
                            if (relation.Key.Name == SettingGroup + nameof(EnableGeneration))
                            {
                                if (relation.Key.Value is SelectItem selectItem)
                                {
                                    enableGeneration = (QuoteGenerationParametersGenerationType)(int)selectItem.Value;
                                    continue;
                                }
                            }

                            if (relation.Key.Name == SettingGroup + nameof(Period))
                                period = relation.Key.Value as Period?;
                            else if (relation.Key.Name == SettingGroup + nameof(ModellingSchema))
                                if (relation.Key.Value is SelectItem selectItem)
                                {
                                    modellingSchema = (ModellingSchema)(int)selectItem.Value;

                                }
                        }

                        // All three must hold. For example, Custom generation with period TICK1
                        // hides these items even when the scheme is Custom.
                        var visible = period != Period.TICK1 && enableGeneration == QuoteGenerationParametersGenerationType.Custom && modellingSchema == ModellingSchema.Custom;

                        if (relationParameters.DependentItem.Visible == visible)
                            return false;

                        relationParameters.DependentItem.Visible = visible;

                        return true;
                    });

                // The direction options. They are matched to the current
                // EveryPriceInsideBarDirection by casting each item's value to the enum.
                var everyPriceInsideBarDirectionItems = new List<SelectItem>() {
                        new SelectItem(loc._("By bar direction"), (int)EveryPriceInsideBarDirection.BarDirection),
                        new SelectItem(loc._("From high to low"), (int)EveryPriceInsideBarDirection.HighToLow),
                        new SelectItem(loc._("From low to high"), (int)EveryPriceInsideBarDirection.LowToHigh)
                };

                settingsList.Add(
                    new SettingItemSelectorLocalized(
                        SettingGroup + nameof(EveryPriceInsideBarDirection),
                        everyPriceInsideBarDirectionItems.FirstOrDefault(i => ((EveryPriceInsideBarDirection)i.Value == EveryPriceInsideBarDirection)), everyPriceInsideBarDirectionItems)
                    {
                        Text = loc._("Every price inside direction"),
                        SortIndex = 40,

                        Relation = everyPriceInsideRelation
                    });

                // The tick step is edited as a plain integer and shares the every-price-inside
                // visibility rule.
                settingsList.Add(
                    new SettingItemInteger(
                        SettingGroup + nameof(TickSizeStep), TickSizeStep)
                    {
                        Text = loc._("Every price inside tick size step"),
                        SortIndex = 50,

                        Relation = everyPriceInsideRelation
                    }
                );

                // The "Mark" group gets no trade-aggregation items. Because the setter skips items
                // it cannot find, AggregateTrades and AggregateTradesTime keep their values for
                // that group.
                if (SettingGroup != "Mark")
                {
                    // Trade aggregation is offered only for Custom generation with period TICK1.
                    // MultipleRelationCondition.And requires both parent conditions at once.
                    settingsList.Add(
                        new SettingItemBoolean(
                            SettingGroup + nameof(AggregateTrades), this.AggregateTrades)
                        {
                            SortIndex = 60,
                            Text = loc._("Aggregate ticks"),

                            Relation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                            {
                                { SettingGroup + nameof(EnableGeneration), new object[] { items[2] } },
                                { SettingGroup + nameof(Period), new object[] { Period.TICK1 } },
                            }) { MultipleRelationCondition = MultipleRelationCondition.And }
                        }
                    );

                    // The TimeSpan is edited as whole milliseconds with a minimum of 1. For
                    // example, 2.7 ms is truncated to 2 by the int cast. The item appears only
                    // when aggregation itself is switched on, together with the two conditions
                    // above.
                    settingsList.Add(
                        new SettingItemInteger(
                            SettingGroup + nameof(AggregateTradesTime), (int)AggregateTradesTime.TotalMilliseconds)
                        {
                            SortIndex = 70,
                            Text = loc._("Aggregate ticks time, ms"),
                            Minimum = 1,

                            Relation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                            {
                                { SettingGroup + nameof(EnableGeneration), new object[] { items[2] } },
                                { SettingGroup + nameof(Period), new object[] { Period.TICK1 } },
                                { SettingGroup + nameof(AggregateTrades), new object[] { true } },
                            }) { MultipleRelationCondition = MultipleRelationCondition.And }
                        }
                    );
                }

                return settingsList;
            }
            // Each branch applies only when an item with the expected prefixed name and type
            // exists. Any missing or differently typed item leaves the matching property
            // unchanged.
            set
            {
                // A selector's Value is the chosen SelectItem. Its own Value holds the enum, which
                // is unboxed through int.
                if (value.GetItemByName(SettingGroup + nameof(EnableGeneration)) is SettingItemSelectorLocalized enableGeneration)
                    EnableGeneration = (QuoteGenerationParametersGenerationType)(int)((SelectItem)enableGeneration.Value).Value;

                if (value.GetItemByName(SettingGroup + nameof(ModellingSchema)) is SettingItemSelectorLocalized modellingSchema)
                    ModellingSchema = (ModellingSchema)(int)((SelectItem)modellingSchema.Value).Value;

                // The Period item holds the value itself, so it is cast directly with no
                // SelectItem step.
                if (value.GetItemByName(SettingGroup + nameof(Period)) is SettingItemPeriod period)
                    this.Period = (Period)period.Value;

                if (value.GetItemByName(SettingGroup + nameof(EveryPriceInsideBarDirection)) is SettingItemSelectorLocalized everyPriceInsideBarDirection)
                    EveryPriceInsideBarDirection = (EveryPriceInsideBarDirection)(int)((SelectItem)everyPriceInsideBarDirection.Value).Value;

                if (value.GetItemByName(SettingGroup + nameof(TickSizeStep)) is SettingItemInteger tickSizeStep)
                    this.TickSizeStep = (int)tickSizeStep.Value;

                if (value.GetItemByName(SettingGroup + nameof(AggregateTrades)) is SettingItemBoolean aggregateTrades)
                    this.AggregateTrades = (bool)aggregateTrades.Value;

                // Converts the integer back to a TimeSpan, so the value read is the truncated
                // millisecond count shown in the editor.
                if (value.GetItemByName(SettingGroup + nameof(AggregateTradesTime)) is SettingItemInteger aggregateTradesTime)
                    this.AggregateTradesTime = TimeSpan.FromMilliseconds((int)aggregateTradesTime.Value);

            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuoteGenerationParameters"/> class.
        /// </summary>
        public QuoteGenerationParameters()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuoteGenerationParameters"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public QuoteGenerationParameters(QuoteGenerationParameters parameters): base(parameters)
        {
            // The base constructor copies the shared generation fields. Only this class's two
            // properties are copied here.
            this.EnableGeneration = parameters.EnableGeneration;
            // Copying SettingGroup keeps the copy's setting names matching the source's, so lists
            // built by one can be applied to the other.
            this.SettingGroup = parameters.SettingGroup;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuoteGenerationParameters"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public QuoteGenerationParameters(QuoteGenerationParametersDom parameters) : base(parameters)
        {
            // Parameters taken from DOM settings start in the "Use DOM settings" mode.
            // SettingGroup is left unset, so setting names are the bare property names, since
            // concatenating a null string adds nothing.
            this.EnableGeneration = QuoteGenerationParametersGenerationType.UsingGeneralSettings;
        }
    }
}
