// Stand-in for the trading platform's API: templates and style classes of the custom actions' editor.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions
{
    public static partial class WEB_UI_THEME
    {
        public const string COLLAPSED_CLASS = "collapsed";
        public const string CUSTOM_ACTIONS_CONTAINER_TEMPLATE = "custom_actions_container";
        public const string ALERT_ADD_REMOVE_BUTTON = "alert_add_remove_button";
    }
}
