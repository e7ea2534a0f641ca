// Stand-in for the trading platform's API: an element's event handler whose value the page passes on a given time
// (ms) after the user's last change (the stand-in view raises the event with its value as the page passes it).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public void AddEventHandler(string elementId, string eventName, JavaScriptHandler handler, bool preventDefault, int delay) =>
            this.AddEventHandler(elementId, eventName, handler);
    }
}
