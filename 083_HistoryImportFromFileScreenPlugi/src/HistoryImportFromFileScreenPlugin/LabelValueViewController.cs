/*
 * Shows a label/value pair by writing the Label and Value strings as text into their bound HTML
 * elements on population.
 */
using TradingPlatform.PresentationLayer.Plugins;

namespace HistoryImportFromFileScreenPlugin
{
    internal class LabelValueViewController : TradingPlatform.PresentationLayer.Plugins.ViewControllers.TemplateViewController
    {
        /// <summary>
        /// Read only in OnPopulate, so set both before population; changing them later does not
        /// update the page.
        /// </summary>
        public string Label;
        public string Value;

        public LabelValueViewController(TradingPlatform.PresentationLayer.Plugins.IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId, (string)null)
        {
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            base.BindedObject.UpdateHtml(LabelId, HtmlAction.Text, Label);

            base.BindedObject.UpdateHtml(ValueId, HtmlAction.Text, Value);
        }

    }
}
