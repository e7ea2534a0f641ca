// Stand-in for the trading platform's API: how a native window's first size is chosen.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeWindowDefaultSizeType
    {
        AlwaysUseDefaultWindowSize,
        AutoMinSize,
        AutoSize,
        ContentSize,
        Contextual,
        Custom,
        Default,
        FitContent,
        FormContent,
        Heavy,
        Normal_Restorable,
        PluginRequest,
        PluginRequested,
        default_size,
    }
}
