// Stand-in for the trading platform's API: the error that a text box shows under its input (none when empty).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class TextBoxViewController
    {
        public override void SetError(string error)
        {
            this.BindedObject.UpdateHtml(this.ElementId, string.IsNullOrEmpty(error) ? HtmlAction.RemoveClass : HtmlAction.AddClass, "error");
            this.BindedObject.UpdateHtml(this.ElementId + "_error", HtmlAction.SetInnerHtml, error);
        }
    }
}
