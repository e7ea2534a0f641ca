// Stand-in for the trading platform's API: a native control that tells which modifier keys are held.
namespace TradingPlatform.BusinessLayer.Native
{
    public partial interface IModifierKeys
    {
        NativeModifierKeys ModifierKeys { get; }
    }
}
