// Stand-in for the trading platform's API: the suffix of a label's element within its owner's element.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class LabelViewController
    {
        public const string LABEL_ID = "label";
    }
}
