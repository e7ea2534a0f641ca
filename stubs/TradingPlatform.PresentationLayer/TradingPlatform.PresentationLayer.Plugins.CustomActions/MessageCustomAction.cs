// Stand-in for the trading platform's API: the custom action that shows a message: its settings as a new one has them.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions
{
    public partial class MessageCustomAction
    {
        public static IList<SettingItem> DefaultSettings => new List<SettingItem>
        {
            new SettingItemInteger(Glossary.Type, (int)CustomActionType.Message),
            new SettingItemBoolean(Glossary.Enabled, true),
            new SettingItemString(Glossary.NotificationText, string.Empty),
        };
    }
}
