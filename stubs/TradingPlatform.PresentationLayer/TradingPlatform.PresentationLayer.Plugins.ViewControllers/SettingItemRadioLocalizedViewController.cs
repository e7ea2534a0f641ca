// Stand-in for the trading platform's API: a setting whose choices are shown as radio buttons side by side (such as
// an order's side), with the classes of the group and of its left and right button.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemRadioLocalizedViewController : SettingItemViewController
    {
        public SettingItemRadioLocalizedViewController(IHtmlBindable bindedObject, SettingItem settingItem, string parentId)
            : base(bindedObject, settingItem, null, parentId)
        {
        }

        public string ComboRadioClass { get; set; }

        public string LeftRadioClass { get; set; }

        public string RightRadioClass { get; set; }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.AddClass(this.ComboRadioClass);
        }
    }
}
