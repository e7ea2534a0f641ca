// Stand-in for the trading platform's API: a UI theme as the themes manager lists, selects and edits it: its kind, its
// colours (read by every renderer) and a copy of them to edit.
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface ITheme
    {
        string Name { get; }
        ThemeType Type { get; }
        IList<string> Urls { get; }
        IThemeColorsContainer GetColorsContainer();
        SettingItemSeparatorGroup GetSeparatorGroup();

        Color PrimaryBackColor { get; }
        Color SecondaryBackColor { get; }
        Color MiddleBackColor { get; }
        Color WindowBackColor { get; }
        Color WindowInternalBorderColor { get; }
        Color PrimaryTextColor { get; }
        Color SecondaryTextColor { get; }
        Color AccentTextColor { get; }
        Color ActiveTextColor { get; }
        Color DisabledTextColor { get; }
        Color ContextMenuTextColor { get; }
        Color ContextMenuDisabledTextColor { get; }
        Color AccentColor { get; }
        Color AccentHoverColor { get; }
        Color BuyColor { get; }
        Color SellColor { get; }
        Color SuccessColor { get; }
        Color SuccessHoverColor { get; }
        Color WarningColor { get; }
        Color WarningStatusColor { get; }
        Color DangerColor { get; }
        Color InfoColor { get; }
    }
}
