// Stand-in for the trading platform's API: the text of a slider's label (the step it is at, unless a subclass shows
// another value), written when its step changes.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SliderViewController
    {
        public string Text
        {
            get => this.text;
            set
            {
                this.text = value;
                this.BindedObject.UpdateHtml(this.stepLabelId, HtmlAction.SetInnerHtml, value);
            }
        }

        private string text;

        protected virtual void UpdateDotToolTip(decimal value) => this.Text = value.ToString();
    }
}
