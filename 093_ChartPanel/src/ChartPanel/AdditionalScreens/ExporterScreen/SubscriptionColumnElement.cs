/*
 * Shows one exporter column as a checkbox in a list. Its checked state mirrors the column's
 * `Visible` flag: it is set from the flag on populate and written back to it on each click.
 */
using ChartPanel.Export;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins;

namespace ChartPanel.AdditionalScreens.ExporterScreen
{
    internal sealed class SubscriptionColumnElement : ListElement
    {
        private readonly ExporterColumn exporterColumn;

        public SubscriptionColumnElement(IHtmlBindable bindable, ExporterColumn column, string rootId)
            : base(bindable, rootId)
        {
            exporterColumn = column;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Makes the element visible as soon as it is initialized.
            BindedObject.UpdateHtml(ElementId, HtmlAction.Show, string.Empty);
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            checkBoxViewController.Checked = exporterColumn.Visible;
        }

        protected override void CheckboxMenuItemViewController_Click(ViewController sender)
        {
            base.CheckboxMenuItemViewController_Click(sender);

            // Reads `Checked` after the base handler has run, then stores it on the shared column
            // object that the exporter holds.
            exporterColumn.Visible = checkBoxViewController.Checked;
        }
    }
}
