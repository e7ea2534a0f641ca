<<<<<<< HEAD
// Stand-in for the trading platform's API: why a setting's value changes (the object that applies it may act on that).
=======
// Stand-in for the trading platform's API: why a setting's value was set: by the program (restored, copied) or by the
// user in a settings screen (the modules name the user's change both ways).
>>>>>>> main
namespace TradingPlatform.BusinessLayer
{
    public enum SettingItemValueChangingReason
    {
<<<<<<< HEAD
        Unknown,
        ManualChange,
=======
        Default,
        UserInput,
        UserChange = UserInput
>>>>>>> main
    }
}
