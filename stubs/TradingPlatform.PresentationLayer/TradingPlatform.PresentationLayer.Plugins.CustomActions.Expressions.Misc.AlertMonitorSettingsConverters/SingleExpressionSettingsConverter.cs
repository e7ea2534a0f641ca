// Stand-in for the trading platform's API: the converter of a monitor on one condition: its settings are its first
// expression's; new settings are applied to that expression. A change of the comparison or of an operand's value
// keeps the same settings, so none asks for a rebuild.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc.AlertMonitorSettingsConverters
{
    public partial class SingleExpressionSettingsConverter : IAlertMonitorSettingsConverter
    {
        private IExpressionContainer container;

        public IList<SettingItem> GetSettings(IExpressionContainer container)
        {
            this.container = container;
            return FirstExpression(container)?.Settings ?? new List<SettingItem>();
        }

        public IExpressionContainer GetExpressionContainer(IList<SettingItem> settings)
        {
            if (FirstExpression(this.container) is IExpression expression && settings != null)
                expression.Settings = settings;
            return this.container;
        }

        public bool IsRepopulateRequired(SettingItem settingItem) => false;

        private static IExpression FirstExpression(IExpressionContainer container) => container?.ExpressionLists.FirstOrDefault()?.Expressions.FirstOrDefault();
    }
}
