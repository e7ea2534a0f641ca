// Stand-in for the trading platform's API: a row of a checkbox list, made from its template inside the list's element;
// the user's click on its checkbox tells the row (and the row's owner, through ValueChanged).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public abstract partial class ListElement : TemplateViewController
    {
        protected CheckBoxViewController checkBoxViewController;

        protected ListElement(IHtmlBindable bindedObject, string rootId)
            : base(bindedObject, nameof(ListElement), rootId)
        {
        }

        public string Label
        {
            get => this.checkBoxViewController?.Label;
            set => this.checkBoxViewController.Label = value;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.checkBoxViewController = new CheckBoxViewController(this.BindedObject, this.ElementId + "_checkbox");
            this.checkBoxViewController.Initialize();
            this.checkBoxViewController.ValueChanged += this.CheckboxMenuItemViewController_Click;
        }

        protected virtual void CheckboxMenuItemViewController_Click(ViewController sender) => this.OnValueChanged(this);

        public override void Dispose()
        {
            if (this.checkBoxViewController != null)
            {
                this.checkBoxViewController.ValueChanged -= this.CheckboxMenuItemViewController_Click;
                this.checkBoxViewController.Dispose();
            }
            base.Dispose();
        }
    }
}
