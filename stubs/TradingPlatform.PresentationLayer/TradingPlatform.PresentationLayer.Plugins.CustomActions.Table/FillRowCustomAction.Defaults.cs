// Stand-in for the trading platform's API: the settings of a new row-colouring action of a table alert.
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Table
{
    public partial class FillRowCustomAction
    {
        public static IList<SettingItem> ColoringRowDefaultSettings => new List<SettingItem>
        {
            new SettingItemInteger(Glossary.Type, (int)CustomActionType.ColoringRow),
            new SettingItemBoolean(Glossary.Enabled, true),
            new SettingItemColor(nameof(ForeColor), Color.Red),
        };
    }
}
