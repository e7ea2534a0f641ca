// Stand-in for the trading platform's API: turns an alert monitor's conditions into the settings that its screen edits,
// and back.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc.AlertMonitorSettingsConverters
{
    public partial interface IAlertMonitorSettingsConverter
    {
        IList<SettingItem> GetSettings(IExpressionContainer container);

        IExpressionContainer GetExpressionContainer(IList<SettingItem> settings);

        /// <summary>Whether a change of this setting changes which settings there are (the screen rebuilds them).</summary>
        bool IsRepopulateRequired(SettingItem settingItem);
    }
}
