// Stand-in for the trading platform's API: what the stand-in browser keeps of one HTML element.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class HtmlElementState
    {
        public string Template { get; set; }
        public bool Visible { get; set; } = true;
        public SortedSet<string> Classes { get; } = new SortedSet<string>(System.StringComparer.Ordinal);

        /// <summary>The last value given by each other action (text, HTML, value, attribute...).</summary>
        public SortedDictionary<string, string> Values { get; } = new SortedDictionary<string, string>(System.StringComparer.Ordinal);

        public override string ToString()
        {
            var parts = new List<string>();
            if (this.Template != null)
                parts.Add("template=" + this.Template);
            if (!this.Visible)
                parts.Add("hidden");
            if (this.Classes.Count > 0)
                parts.Add("class=" + string.Join(" ", this.Classes));
            parts.AddRange(this.Values.Select(v => v.Key + "=" + v.Value));
            return string.Join("; ", parts);
        }
    }
}
