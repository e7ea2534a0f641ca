// Stand-in for the trading platform's API: the kinds of custom action (a setting "Type" holds it as a number).
namespace TradingPlatform.PresentationLayer.Plugins.CustomActions
{
    public enum CustomActionType
    {
        Message = 1,
        Sound = 2,
        EnablePlatformByTime,
        DisablePlatformByTime,
    }
}
