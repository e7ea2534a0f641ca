// Stand-in for the trading platform's API: a browser control's page given as HTML text (kept, and its load reported) and
// the resources registered for its addresses (kept by address).
using System.Collections.Generic;
using System.IO;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public Dictionary<string, byte[]> Resources { get; } = new Dictionary<string, byte[]>();

        /// <summary>The HTML text of the page loaded by LoadHTML(path, html, folder).</summary>
        public string Html { get; private set; }

        public void RegisterResource(string path, Stream stream)
        {
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            this.Resources[path] = copy.ToArray();
        }

        public void LoadHTML(string path, string html, string folderName)
        {
            this.Html = html;
            this.LoadHTML(path);
        }
    }
}
