// Stand-in for the trading platform's API: the custom action that plays a sound: its settings as a new alert's one has
// them.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions
{
    public partial class SoundCustomAction
    {
        public static IList<SettingItem> DefaultSettingsForAlert => new List<SettingItem>
        {
            new SettingItemInteger(Glossary.Type, (int)CustomActionType.Sound),
            new SettingItemBoolean(Glossary.Enabled, true),
            new SettingItemString(Glossary.SoundPath, string.Empty),
        };
    }
}
