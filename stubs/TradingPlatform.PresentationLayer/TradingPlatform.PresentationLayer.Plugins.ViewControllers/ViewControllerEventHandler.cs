// Stand-in for the trading platform's API: a view controller's event (the controller that raised it).
using System;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public delegate void ViewControllerEventHandler(ViewController sender, EventArgs args);
}
