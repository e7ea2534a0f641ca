/*
 * Shows one linking-color row as a template view with three child controllers: a name text box, a
 * color picker and a button, all bound to the same object. Each lifecycle stage (initialize, bind,
 * populate, dispose) runs on the base class first and then on each child.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.BusinessLayer.DataBinding;
using Strings;

namespace LinkTypesManagerScreen.ViewControllers
{
    public class LinkingColorViewController : TemplateViewController
    {
        private readonly TextBoxViewController  _nameTextBoxViewController;
        private readonly ColorPickerViewController _colorPickerViewController;
        private readonly ButtonViewController _buttonViewController;

        public LinkingColorViewController(IHtmlBindable bindedObject) : base(bindedObject, StringTable.LinkingColorElementId(), StringTable.LinkingColorViewName())
        {
            // Each child's element id is this view's ElementId plus a suffix, so the markup must
            // use those same ids. The name box is read-only, so the name is shown here but cannot
            // be edited.
            _nameTextBoxViewController = new TextBoxViewController(bindedObject, ElementId + StringTable.NameTextBoxIdSuffix(), isReadOnly: true);
            _colorPickerViewController = new ColorPickerViewController(bindedObject, ElementId + StringTable.ColorPickerIdSuffix());
            _buttonViewController = new ButtonViewController(bindedObject, ElementId + StringTable.ButtonIdSuffix());
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _nameTextBoxViewController.Initialize();
            _colorPickerViewController.Initialize();
            _buttonViewController.Initialize();
        }

        protected override void BindContext()
        {
            base.BindContext();

            // ApplyValue pushes the current value into the child right away instead of waiting for
            // a change. Only the name binding passes an explicit source path.
            Bind(_nameTextBoxViewController, StringTable.NameTextBoxBindingPath(), StringTable.NameSourcePath()).ApplyValue();
            Bind(_colorPickerViewController, StringTable.ColorPickerBindingPath()).ApplyValue();
            Bind(_buttonViewController, StringTable.ButtonBindingPath()).ApplyValue();
            // The button also gets this view's BindingContext directly, on top of its path
            // binding.
            _buttonViewController.BindingContext = BindingContext;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            _nameTextBoxViewController.Populate();
            _colorPickerViewController.Populate();
            _buttonViewController.Populate();
        }

        public override void Dispose()
        {
            base.Dispose();

            _nameTextBoxViewController.Dispose();
            _colorPickerViewController.Dispose();
            _buttonViewController.Dispose();

            //clear content:
            BindedObject.UpdateHtml(ElementId, HtmlAction.OuterHtml, string.Empty);
        }
    }
}
