// Stand-in for the trading platform's API: the general settings that the control center reads and writes: whether closing
// the platform asks first (its setting, ConfirmApplicationClose, asks unless set to false).
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer
{
    public partial class SettingsManager
    {
        public const string ConfirmApplicationCloseKey = nameof(ConfirmApplicationClose);

        public bool ConfirmApplicationClose => Application.Instance.Settings.GetSettingValue(ConfirmApplicationCloseKey) is not false;

        public void SetSettingValue(string name, object value) => Application.Instance.Settings.SetSettingValue(name, value);
    }
}
