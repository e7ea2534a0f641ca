namespace TradingPlatform.PresentationLayer.Plugins.Clusters;

/// <summary>
/// The colouring levels' texts and name parts (the folder's readable string class, missing from the repo): each text gives
/// its own name; the separator and the empty text are what their names say, since the level settings' names are built
/// and parsed back with them.
/// </summary>
static class Res
{
    internal const string COLON_SEPARATOR = ":";
    internal const string EMPTY = "";
    internal const string Empty = nameof(Empty);
    internal const string Text = nameof(Text);
    internal const string Background = nameof(Background);
    internal const string BackStyle = nameof(BackStyle);
    internal const string MPG = nameof(MPG);
    internal const string Z = nameof(Z);
    internal const string L = nameof(L);
    internal const string LX = nameof(LX);
    internal const string Level = nameof(Level);
    internal const string SessionContainer = nameof(SessionContainer);
}
