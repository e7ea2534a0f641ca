// Stand-in for the trading platform's API: a radio button of a plug-in's HTML view (a check box of a group).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class RadioButtonViewController : CheckBoxViewController
    {
        public RadioButtonViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }
    }
}
