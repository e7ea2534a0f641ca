// Stand-in for the trading platform's API: a "hot input" of a plug-in's HTML view: a read-only field that shows a title
// (its default title while it has none) and is clicked like a button (e.g. to open a file dialog).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class HotInputViewController : ButtonViewController
    {
        private string title;
        private string defaultTitle;

        public HotInputViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public string Title
        {
            get => string.IsNullOrEmpty(this.title) ? this.defaultTitle : this.title;
            set
            {
                this.title = value;
                this.ShowTitle();
            }
        }

        public string DefaultTitle
        {
            get => this.defaultTitle;
            set
            {
                this.defaultTitle = value;
                this.ShowTitle();
            }
        }

        public override void SetError(string error) =>
            this.BindedObject.UpdateHtml(this.ElementId, string.IsNullOrEmpty(error) ? HtmlAction.RemoveClass : HtmlAction.AddClass, "error");

        private void ShowTitle() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetText, this.Title);
    }
}
