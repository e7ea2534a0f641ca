// Stand-in for the trading platform's API: the editor of a number setting, whose value is a T.
using System;
using System.Globalization;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemNumberViewController<T> : SettingItemViewController
        where T : struct
    {
        public SettingItemNumberViewController(IHtmlBindable bindedObject, SettingItem settingItem, string containerClass = null, string parentId = null)
            : base(bindedObject, settingItem, containerClass, parentId)
        {
        }

        protected override object ToValue(string text) => (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }
}
