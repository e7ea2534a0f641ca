// Stand-in for the trading platform's API: why a setting's value was set: by the program (restored, copied) or by the
// user in a settings screen (the modules name the user's change in several ways), or by a script.
namespace TradingPlatform.BusinessLayer
{
    public enum SettingItemValueChangingReason
    {
        Default,
        UserInput,
        UserInteraction = UserInput,
        ChangeByScript,
        UserChange = UserInput,
        ManualChange = UserInput,
        Manually = UserInput,
        User = UserInput,
        UI = UserInput,
    }
}
