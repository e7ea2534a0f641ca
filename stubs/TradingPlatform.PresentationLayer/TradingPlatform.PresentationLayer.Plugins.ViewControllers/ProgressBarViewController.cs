// Stand-in for the trading platform's API: a progress bar of a plug-in's HTML view (the done part, 0 to 1).
using System.Globalization;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ProgressBarViewController : ViewController
    {
        private float progress;

        public ProgressBarViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public float ProgressPrecent
        {
            get => this.progress;
            set
            {
                if (this.SetValue(ref this.progress, value))
                    this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
