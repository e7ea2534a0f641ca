// Stand-in for the trading platform's API: what the browser view answers when a plug-in reads from it. An element's
// bounds are those its view controller was given; the stand-in view runs no scripts, so whatever else is read comes from
// the run that plays the page (Page), and fails when nothing plays it.
using System;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        /// <summary>Plays the page's side of a read: (target or script, action, argument) to the value, or null.</summary>
        public Func<string, HtmlGetValueAction, string, object> Page { get; set; }

        public HtmlGetValueResponse GetHtmlValue(string target, HtmlGetValueAction action, string argument = null)
        {
            object result = this.Page?.Invoke(target, action, argument);
            if (result == null && action == HtmlGetValueAction.Bounds)
                result = this.ViewControllers.FirstOrDefault(c => c.ElementId == target)?.Bounds;
            return new HtmlGetValueResponse(result != null, result);
        }
    }
}
