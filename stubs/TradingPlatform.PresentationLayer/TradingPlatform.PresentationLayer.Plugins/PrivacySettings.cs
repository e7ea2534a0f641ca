// Stand-in for the trading platform's API: the user's privacy setting of hiding account names on screen (all but the
// name's last characters are masked).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PrivacySettings
    {
        private bool hideAccountName;

        public bool HideAccountName
        {
            get => this.hideAccountName;
            set
            {
                this.hideAccountName = value;
                this.ParametersChanged?.Invoke();
            }
        }

        public event System.Action ParametersChanged;

        public string ProcessAccountName(string name) =>
            string.IsNullOrEmpty(name) || name.Length <= 2 ? name : new string('*', name.Length - 2) + name.Substring(name.Length - 2);
    }
}
