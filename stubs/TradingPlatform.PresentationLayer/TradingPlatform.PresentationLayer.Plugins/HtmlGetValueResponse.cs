// Stand-in for the trading platform's API: the answer of an HTML view to a read (GetHtmlValue).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class HtmlGetValueResponse
    {
        public HtmlGetValueResponse(bool success, object result)
        {
            this.Success = success;
            this.Result = result;
        }

        public bool Success { get; }

        public object Result { get; }
    }
}
