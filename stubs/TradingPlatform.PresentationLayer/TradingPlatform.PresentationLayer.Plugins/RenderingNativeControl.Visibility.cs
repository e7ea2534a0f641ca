// Stand-in for the trading platform's API: a rendering control is shown while its place in the window's grid is.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class RenderingNativeControl
    {
        public bool Visible
        {
            get => this.Layout.Visible;
            set => this.Layout.Visible = value;
        }
    }
}
