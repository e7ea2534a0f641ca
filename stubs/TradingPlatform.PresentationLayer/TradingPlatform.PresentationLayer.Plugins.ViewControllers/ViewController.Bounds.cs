// Stand-in for the trading platform's API: where a view controller's element sits in its window, and its focus.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        /// <summary>The element's bounds in the window, as the view reports them.</summary>
        public Rectangle Bounds { get; set; }

        public virtual void Focus() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetFocus);
    }
}
