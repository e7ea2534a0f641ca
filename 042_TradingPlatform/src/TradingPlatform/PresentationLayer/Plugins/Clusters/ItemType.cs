namespace TradingPlatform.PresentationLayer.Plugins.Clusters;

/// <summary>
/// The parts of the colouring levels' setting names, the current ones and those of older saved settings (missing from the
/// repo): each gives its own name.
/// </summary>
static class ItemType
{
    internal const string TextStyle = nameof(TextStyle);
    internal const string BackgroundStyle = nameof(BackgroundStyle);
    internal const string OldTextStyle = nameof(OldTextStyle);
    internal const string OldBackgroundStyle = nameof(OldBackgroundStyle);
    internal const string Level = nameof(Level);
    internal const string Session = nameof(Session);
    internal const string OldSellLevel = nameof(OldSellLevel);
    internal const string OldBuyLevel = nameof(OldBuyLevel);
    internal const string NewSellLevel = nameof(NewSellLevel);
    internal const string NewBuyLevel = nameof(NewBuyLevel);
}
