/*
 * Adjusts a numeric setting whenever the price step measurement selector changes. Whole ticks get
 * a minimum and increment of 1 with no decimals, and percentages get 0.01 steps with two decimals.
 * The constructor maps the parent setting name to the selector options and installs
 * FormattingAction as the relation delegate. FormattingAction resets the dependent value to 1 only
 * when the unit actually changes outside of populating.
 */
using OrdersGridPlacingStrategy.Models;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace OrdersGridPlacingStrategy.Misc
{
    public class SettingItemValueFormattingRelation : SettingItemRelation
    {
        public SettingItemValueFormattingRelation(string parentName, params SelectItem[] options)
            : base(new Dictionary<string, IEnumerable<object>>() { [parentName] = options })
        {
            // Without this delegate the relation would only link the settings and never change the
            // limits or unit of the dependent item.
            RelationDelegate = FormattingAction;
        }

        private bool FormattingAction(SettingItemRelationParameters relationParameters)
        {
            // The selector stores the enum as an int inside a SelectItem, so any other value shape
            // leaves the dependent setting untouched and reports false.
            if (relationParameters.ChangedItem.Value is not SelectItem selectedItem || selectedItem.Value is not int priceStepValue)
            {
                return false;
            }

            if (relationParameters.DependentItem is not SettingItemDouble priceStepSetting)
            {
                return false;
            }

            // The int is cast back to the enum, so a value outside Ticks and Percentage falls
            // through both switches and returns false.
            var priceStepMeasurement = (PriceStepMeasurement)priceStepValue;

            var dimension = priceStepMeasurement switch
            {
                PriceStepMeasurement.Ticks => loc._("ticks"),
                PriceStepMeasurement.Percentage => "%",
                _ => default(string)
            };

            switch (priceStepMeasurement)
            {
                case PriceStepMeasurement.Ticks:
                    priceStepSetting.Minimum = 1;
                    priceStepSetting.Maximum = int.MaxValue;
                    priceStepSetting.Increment = 1;
                    priceStepSetting.DecimalPlaces = 0;

                    // An unchanged unit keeps the user's value, so repeated triggers for the same
                    // selection do not overwrite it.
                    if (priceStepSetting.Dimension == dimension)
                    {
                        return true;
                    }

                    priceStepSetting.Dimension = loc._("ticks");
                    // While the settings are being populated, the stored value is kept and only
                    // the unit and limits are applied.
                    if (relationParameters.IsPopulating)
                    {
                        return true;
                    }

                    // A real switch from percentage to ticks restarts the value at 1 tick, because
                    // the old number would mean something else in the new unit.
                    priceStepSetting.Value = 1d;

                    return true;

                case PriceStepMeasurement.Percentage:
                    priceStepSetting.Minimum = 0.01;
                    priceStepSetting.Maximum = int.MaxValue;
                    priceStepSetting.Increment = 0.01;
                    priceStepSetting.DecimalPlaces = 2;

                    if (priceStepSetting.Dimension == dimension)
                    {
                        return true;
                    }

                    priceStepSetting.Dimension = "%";
                    if (relationParameters.IsPopulating)
                    {
                        return true;
                    }

                    // For example, switching from 3 ticks to Percentage leaves the value at 1,
                    // read as 1%.
                    priceStepSetting.Value = 1d;

                    return true;
            }

            return false;
        }
    }
}
