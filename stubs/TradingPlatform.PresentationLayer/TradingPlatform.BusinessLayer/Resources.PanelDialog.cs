// Stand-in for the trading platform's API: the name of the UI resource that a panel's dialog-like parts use (its
// rendering control, its empty-table glyph).
namespace TradingPlatform.BusinessLayer
{
    public static partial class Resources
    {
        public const string UsePanelDialogSettings = nameof(UsePanelDialogSettings);
    }
}
