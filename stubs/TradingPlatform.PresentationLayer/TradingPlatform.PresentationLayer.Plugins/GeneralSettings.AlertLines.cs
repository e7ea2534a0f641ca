// Stand-in for the trading platform's API: the default settings that the user saved for a kind of template (a line tool,
// an indicator) by its name, kept among the general settings (none until saved).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class GeneralSettings
    {
        public IList<SettingItem> GetDefaultSettings(TemplateType type, string name) => this.GetSettingValue(type + "." + name) as IList<SettingItem>;
    }
}
