// Stand-in for the trading platform's API: a search box made from its template; it reports each change of its text.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SearchFieldTemplateViewController : TemplateViewController
    {
        public readonly TextBoxViewController viewController;

        public SearchFieldTemplateViewController(IHtmlBindable bindedObject, string templateName, string parentId = null)
            : base(bindedObject, templateName, parentId)
        {
            this.viewController = new TextBoxViewController(bindedObject, this.ElementId, true);
            this.viewController.ValueChanged += _ => this.OnValueChanged(this);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.viewController.Initialize();
        }

        public override void Dispose()
        {
            this.viewController.Dispose();
            base.Dispose();
        }
    }
}
