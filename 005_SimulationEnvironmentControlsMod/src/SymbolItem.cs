/*
 * Holds one symbol's simulation settings (the symbol, netting type, margin flag, fee settings and
 * session container) and exposes them as a settings list for the platform's customization UI. The
 * Settings getter builds a fresh list of setting items from the current state on every read. The
 * setter looks items up by name and writes their values back into the fields. Setting keys (the
 * nameof results and "sessionsTemplate") must match between getter and setter, or a value silently
 * fails to round-trip.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using EmulatorBasedHelper;
using System;

namespace SimulationEnvironmentControls.Models
{
    /// <summary>
    /// Presentation for the symbol item in the settings
    /// </summary>
    public class SymbolItem : ICustomizable
    {
        /// <summary>
        /// GUID
        /// </summary>
        public string UniqueId { get; private set; }

        /// <summary>
        /// Selected Symbol
        /// </summary>
        public Symbol Symbol
        {
            get => this.symbol;
            set
            {
                // Skipping identical assignments keeps SymbolChanged from firing when the same
                // symbol is set again.
                if (this.symbol == value)
                {
                    return;
                }

                this.symbol = value;
                // The null-conditional call lets the setter run with no subscribers attached.
                this.SymbolChanged?.Invoke();
            }
        }

        private Symbol symbol;

        /// <summary>
        /// Selected netting type
        /// </summary>
        public NettingType NettingType
        {
            // With margin trading off, reads report NoNetting but the stored value is kept. For
            // example, stored OnePosition with MarginalTrading false reads as NoNetting, and
            // turning margin back on reads OnePosition again.
            get => MarginalTrading ? this.nettingType : NettingType.NoNetting;
            set => this.nettingType = value;
        }


        /// <summary>
        /// The Settings getter selects its netting entry from this field, not the property, so the
        /// selector shows the stored type even when margin trading is off.
        /// </summary>
        private NettingType nettingType;
        /// <summary>
        /// Whether margin trading is used
        /// </summary>
        public bool MarginalTrading { get; set; }

        /// <summary>
        /// Calculation settings for fee
        /// </summary>
        public FeeCalculationSettings Fee { get; private set; }

        /// <summary>
        /// Raised only by the Symbol property setter, not when Settings restores the symbol.
        /// </summary>
        public event Action SymbolChanged;

        /// <summary>
        /// Container consisting all custom sessions
        /// </summary>
        public ISessionsContainer CustomSessionContainer { get; private set; }

        /// <summary>
        /// Symbol margin
        /// </summary>
        public double Margin { get; set; }

        /// <summary>
        /// Settings for the symbol
        /// </summary>
        public virtual IList<SettingItem> Settings
        {
            get
            {
                // Create a ist of all NettingTypes
                var netting = new[]
                {
                    new SelectItem(loc._("Non marginal trading"), NettingType.NoNetting),
                    new SelectItem(loc._("Multiple positions"), NettingType.MultiplePosition),
                    new SelectItem(loc._("Multiple per side"), NettingType.MultiplePerSide),
                    new SelectItem(loc._("One Position"), NettingType.OnePosition),
                    new SelectItem(loc._("One Position per side"), NettingType.OnePositionPerSide),
                };

                // Create a list of all FeeMeasurements
                var feeMeasurements = new[]
                {
                    new SelectItem(loc._("None"), FeeMeasurement.None),
                    new SelectItem(loc._("Absolute"), FeeMeasurement.Absolute),
                    new SelectItem(loc._("Absolute per lot"), FeeMeasurement.AbsolutePerLot),
                    new SelectItem(loc._("Percent"), FeeMeasurement.Percent),
                };

                // Fee value and accrual items are visible only while the measurement selector
                // holds entries 1 to 3 (Absolute, AbsolutePerLot, Percent), so choosing None hides
                // them. Reordering feeMeasurements changes which entries these indices refer to.
                var feeRelation = new SettingItemRelationVisibility(nameof(Fee.Measurement), feeMeasurements[1], feeMeasurements[2], feeMeasurements[3]);

                // Create a list of all FeeAccrualTypes
                var feeAccrualTypes = new[]
                {
                    new SelectItem(loc._("Per side"), FeeAccrualType.OncePerSide),
                    new SelectItem(loc._("Per round"), FeeAccrualType.OncePerRound)
                };

                // Create a list for the container items
                var sessionContainerItems = new List<SelectItem>() { new SelectItem("Default", null) };
                // Each custom session known to Core becomes a choice labelled with its name, with
                // the session object as its value.
                var custom = Core.Instance.CustomSessions.Select(s => new SelectItem(s.Name, s));

                // The custom sessions are appended after "Default", whose value is null, so a null
                // CustomSessionContainer matches Default. An unmatched container also falls back
                // to the first entry.
                sessionContainerItems.AddRange(custom);

                // One separator instance is shared by the three fee items so they appear grouped
                // under a single heading.
                var feeSeparator = new SettingItemSeparatorGroup(loc._("Fee"), 50);

                // Return the settings
                return new List<SettingItem>()
                {
                    new SettingItemString(nameof(UniqueId), this.UniqueId) { VisibilityMode = VisibilityMode.AlwaysInvisible },

                    new SettingItemSymbol(nameof(Symbol), this.Symbol) { VisibilityMode = VisibilityMode.AlwaysInvisible },

                    new SettingItemSelectorLocalized(
                        nameof(NettingType),
                        netting.FirstOrDefault(i => (NettingType)i.Value == this.nettingType),
                        new List<SelectItem>(netting))
                        { SortIndex = 30, Text = loc._("Netting type") },

                    new SettingItemSelectorLocalized(nameof(Fee.Measurement),
                        feeMeasurements.FirstOrDefault(i => (FeeMeasurement)i.Value == Fee.Measurement),
                        new List<SelectItem>(feeMeasurements))
                    { Text = loc._("Fee measurement"), SortIndex = 40, SeparatorGroup = feeSeparator },

                 new SettingItemDouble(nameof(Fee.FeeValue), Fee.FeeValue)
                 {
                     Text = loc._("Fee value"),
                     Increment = 0.00000001,
                     Minimum = 0,
                     SortIndex = 50,
                     DecimalPlaces = 8,
                     SeparatorGroup = feeSeparator,
                     Relation = feeRelation,
                 },

                 new SettingItemSelectorLocalized(
                     nameof(Fee.AccrualType),
                     feeAccrualTypes.FirstOrDefault(i => (FeeAccrualType)i.Value == this.Fee.AccrualType),
                     new List<SelectItem>(feeAccrualTypes))
                     {
                         Text = loc._("Fee accrual"),
                         SortIndex = 60,
                         SeparatorGroup = feeSeparator,
                         Relation = feeRelation,
                     },

                    // The sessions container setting
                    new SettingItemSelectorLocalized(
                        "sessionsTemplate",
                        sessionContainerItems.FirstOrDefault(i => i.Value == CustomSessionContainer) ?? sessionContainerItems.First(),
                        sessionContainerItems)
                        {
                            Text = loc._("Sessions template"),
                            SortIndex = 70,
                            SeparatorGroup = new SettingItemSeparatorGroup("Sessions", 2000)
                        },
                };
            }

            // Each block applies only if an item with that name and type is present, so missing
            // items leave the matching member unchanged.
            set
            {
                if (value.GetItemByName("UniqueId") is SettingItemString settingUIId)
                {
                    // Keeps the current id when the item's value is not a string.
                    UniqueId = settingUIId.Value as string ?? UniqueId;
                }

                if (value.GetItemByName(nameof(Symbol)) is SettingItemSymbol settingSymbol)
                {
                    // Writes the backing field directly, so restoring settings does not raise
                    // SymbolChanged.
                    this.symbol = settingSymbol.Value as Symbol;
                }

                if (value.GetItemByName(nameof(NettingType)) is SettingItemSelectorLocalized settingNettingType)
                {
                    // The selector's value is a SelectItem whose Value is converted through int to
                    // the enum.
                    var item = (NettingType)(int)((SelectItem)settingNettingType.Value).Value;

                    // Both branches store the chosen type, and only the margin flag differs. For
                    // example, OnePositionPerSide sets MarginalTrading true and the property then
                    // reads OnePositionPerSide, while NoNetting turns margin trading off.
                    if (item == NettingType.NoNetting)
                    {
                        NettingType = item;
                        MarginalTrading = false;
                    }
                    else
                    {
                        NettingType = item;
                        MarginalTrading = true;
                    }
                }

                if (value.GetItemByName(nameof(Fee.FeeValue)) is SettingItemDouble settingFeeValue)
                {
                    // Fee is assigned only in the constructor, so it is not null here.
                    Fee.FeeValue = (double)settingFeeValue.Value;
                }

                if (value.GetItemByName(nameof(Fee.Measurement)) is SettingItemSelectorLocalized settingFeeMeasurement)
                {
                    // Measurement is converted the same way as the netting type, through the
                    // SelectItem's Value and int.
                    Fee.Measurement = (FeeMeasurement)(int)((SelectItem)settingFeeMeasurement.Value).Value;
                }

                if (value.GetItemByName(nameof(Fee.AccrualType)) is SettingItemSelectorLocalized settingFeeAccrualType)
                {
                    Fee.AccrualType = (FeeAccrualType)(int)((SelectItem)settingFeeAccrualType.Value).Value;
                }

                if (value.GetItemByName("sessionsTemplate") is SettingItemSelectorLocalized settingContainerItem)
                {
                    // The "Default" entry carries a null value, in contrast to the custom session
                    // entries.
                    CustomSessionContainer = (ISessionsContainer)settingContainerItem.GetValue<ISessionsContainer>();
                }
            }
        }

        /// <summary>
        /// Custructor for the symbol item
        /// </summary>
        public SymbolItem()
        {
            // Each new item gets its own GUID string, which the Settings setter may later replace
            // with a stored id.
            this.UniqueId = Guid.NewGuid().ToString();
            // New items start as OnePosition with margin trading on, so NettingType reads
            // OnePosition.
            this.NettingType = NettingType.OnePosition;
            this.MarginalTrading = true;

            // Creating Fee here lets the Settings getter and setter dereference it without null
            // checks.
            this.Fee = new FeeCalculationSettings();
        }
    }
}
