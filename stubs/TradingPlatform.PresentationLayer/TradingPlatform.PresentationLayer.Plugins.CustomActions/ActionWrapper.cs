// Stand-in for the trading platform's API: one custom action (show a message, play a sound...) held as its settings.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions
{
    public partial class ActionWrapper
    {
        public ActionWrapper(IList<SettingItem> settings) => this.Settings = settings;

        public IList<SettingItem> Settings { get; set; }
    }
}
