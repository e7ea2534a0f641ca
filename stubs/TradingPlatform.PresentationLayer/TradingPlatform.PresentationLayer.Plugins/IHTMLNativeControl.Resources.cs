// Stand-in for the trading platform's API: a browser control's page given as HTML text, and the resources (styles,
// images) it loads by address.
using System.IO;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IHTMLNativeControl
    {
        void RegisterResource(string path, Stream stream);

        void LoadHTML(string path, string html, string folderName);
    }
}
