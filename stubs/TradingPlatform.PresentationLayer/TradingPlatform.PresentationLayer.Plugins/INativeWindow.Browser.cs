// Stand-in for the trading platform's API: a window's smallest size and showing it.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        double MinHeight { get; set; }

        double MinWidth { get; set; }

        void Show(bool showModal = false);
    }
}
