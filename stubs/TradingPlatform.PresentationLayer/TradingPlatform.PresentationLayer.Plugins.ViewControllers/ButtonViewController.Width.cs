// Stand-in for the trading platform's API: a button's width on the page, in pixels.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ButtonViewController
    {
        private int width;

        public int Width
        {
            get => this.width;
            set
            {
                if (this.SetValue(ref this.width, value))
                    this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetStyle, "width:" + value + "px");
            }
        }
    }
}
