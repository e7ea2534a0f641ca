// Stand-in for the trading platform's API: the first error of the shown settings' values (none when all are valid).
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemContainerViewController
    {
        public string Error => this.Controllers.Select(c => c.IsValid()).FirstOrDefault(r => r.State != ValidateState.Success)?.Reason;
    }
}
