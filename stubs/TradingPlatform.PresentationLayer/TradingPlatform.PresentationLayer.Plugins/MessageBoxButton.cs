// Stand-in for the trading platform's API: the buttons of a message box.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum MessageBoxButton
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel,
        AcceptDecline,
        OkCancel = OKCancel,
        Ok = OK,
    }
}
