// Stand-in for the trading platform's API: the browser controls that a plug-in embeds in its window.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public List<NativeBrowser> HtmlControls { get; } = new List<NativeBrowser>();

        public IHTMLNativeControl CreateHTMLControl(string id)
        {
            var control = new NativeBrowser { Id = id };
            this.HtmlControls.Add(control);
            return control;
        }
    }
}
