// Stand-in for the trading platform's API: whether what a view controller holds is valid (controllers with rules say why
// not), and the error that it shows (as its element's tooltip; none when empty).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        public virtual ValidateResult IsValid() => new ValidateResult { State = ValidateState.Success };

        public virtual void SetError(string error) => this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetTooltip, error);
    }
}
