/*
 * Holds three arrays of doubles and two single values and lets the platform save and restore them
 * as setting items. Reading Settings builds one double item per single value and one group per
 * array. Assigning Settings matches items back by name and rebuilds each array from its group's
 * items, in order.
 */
namespace BacktestOptimizePanel {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using TradingPlatform.BusinessLayer;

    sealed class ValueSeriesSettings : ICustomizable {
        public double[]
            FirstValues,
            SecondValues,
            ThirdValues;

        /// <summary>
        /// Both values stay at double.MinValue until a Settings assignment supplies them.
        /// </summary>
        public double
            FirstValue = double.MinValue,
            SecondValue = double.MinValue;

        /// <summary>
        /// All three arrays start with the given length and are filled with zeros.
        /// </summary>
        public ValueSeriesSettings(int length)
            => (FirstValues, SecondValues, ThirdValues) = (new double[length], new double[length], new double[length]);

        public IList<SettingItem> Settings {
            get {
                // Items inside each group get a new GUID name on every read, so restoring relies
                // on the group name and item order, never on item names.
                List<SettingItem> settings = [
                    new SettingItemDouble(a.ai.쓢쓀(), FirstValue) { VisibilityMode = VisibilityMode.ManyInstances },
                    new SettingItemDouble(a.ai.쓢쓴(), SecondValue) { VisibilityMode = VisibilityMode.ManyInstances },
                    new SettingItemGroup(a.ai.쓢쒇(), [..FirstValues.Select(value => new SettingItemDouble(Guid.NewGuid()
                            .ToString(), value))]),
                    new SettingItemGroup(a.ai.쓢쑻(), [..SecondValues.Select(value => new SettingItemDouble(Guid.NewGuid()
                            .ToString(), value))]),
                    new SettingItemGroup(a.ai.쓢쒁(), [..ThirdValues.Select(value => new SettingItemDouble(Guid.NewGuid()
                            .ToString(), value))])
                ];

                return settings;
            }

            set {
                // Items with unknown names are skipped, and a field whose name is absent keeps its
                // current value.
                foreach (SettingItem setting in value) {
                    if (setting.Name == a.ai.쓢쓀()) {
                        FirstValue = (double)setting.Value;
                        continue;
                    }

                    if (setting.Name == a.ai.쓢쓴()) {
                        SecondValue = (double)setting.Value;
                        continue;
                    }

                    if (setting.Name == a.ai.쓢쒇()) {
                        // The array takes its length from the group: a group of 3 items replaces a
                        // 5-element array with a 3-element one.
                        FirstValues = [..((IList<SettingItem>)setting.Value).Select(item => (double)item.Value)];
                        continue;
                    }

                    if (setting.Name == a.ai.쓢쑻()) {
                        SecondValues = [..((IList<SettingItem>)setting.Value).Select(item => (double)item.Value)];
                        continue;
                    }

                    if (setting.Name == a.ai.쓢쒁()) {
                        ThirdValues = [..((IList<SettingItem>)setting.Value).Select(item => (double)item.Value)];
                    }
                }
            }
        }
    }
}
