// Stand-in for the trading platform's API: how a button of a plug-in's HTML view acts on a click.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public enum ButtonViewControllerBehavior
    {
        Button,
        Checkbox,
        CheckBox = Checkbox,
        Switcher = Checkbox,
        Toggle = Checkbox,
        Persistent = Checkbox,
        CheckButton = Checkbox,
    }
}
