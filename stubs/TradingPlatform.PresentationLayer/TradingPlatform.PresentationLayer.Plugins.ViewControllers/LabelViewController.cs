// Stand-in for the trading platform's API: a text of a plug-in's HTML view.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class LabelViewController : ViewController
    {
        private string text;

        public LabelViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public virtual string Text
        {
            get => this.text;
            set
            {
                if (this.SetValue(ref this.text, value))
                    this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetInnerHtml, value);
            }
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetInnerHtml, this.text);
        }
    }
}
