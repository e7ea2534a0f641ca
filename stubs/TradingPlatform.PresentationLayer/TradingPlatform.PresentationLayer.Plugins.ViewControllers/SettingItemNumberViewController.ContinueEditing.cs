// Stand-in for the trading platform's API: the number box takes the focus with a first value typed in, for the user to
// go on typing.
using System.Globalization;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemNumberViewController<T>
    {
        public void FocusAndContinueEditing(decimal initialValue)
        {
            this.Focus();
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, initialValue.ToString(CultureInfo.InvariantCulture));
        }
    }
}
