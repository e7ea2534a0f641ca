using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Localization;

namespace ExportScreenControls
{
/// <summary>
/// Describes the class which represents a view controller which contains the view for exporter column.
/// </summary>
internal sealed class ExporterColumnViewController : TemplateViewController
{
private const string CheckboxId = "checkbox";
private readonly CheckBoxViewController checkBox;
private readonly ExporterColumn exporterColumn;

/// <summary>
/// Creates an instance of the <see cref="ExporterColumnViewController"/> class.
/// </summary>
/// <param name="bindedObject">Element for placing a view (wrapper object that is received from IPopup).</param>
/// <param name="exporterColumn">Column that will be displayed in list.</param>
/// <param name="elementId">Element identifier.</param>
public ExporterColumnViewController(
IHtmlBindable bindedObject,
ExporterColumn exporterColumn,
string elementId = null)
: base(bindedObject, LocalizedStrings.ColumnTemplateName(), elementId)
{
checkBox = new CheckBoxViewController(BindedObject, ElementId);
this.exporterColumn = exporterColumn;
}

public bool Checked
{
get => checkBox.Checked;
set => checkBox.Checked = value;
}

protected override void OnInitialize()
{
base.OnInitialize();

checkBox.Initialize();
checkBox.ValueChanged += OnCheckBoxValueChanged;
}

protected override void OnPopulate()
{
base.OnPopulate();

checkBox.Populate();
// The checkbox starts from the column's current visibility, so hidden columns open unticked.
checkBox.Checked = exporterColumn.Visible;
}

public override void Dispose()
{
checkBox.Dispose();
base.Dispose();
}

public override void Localize()
{
base.Localize();
// The label comes from the column header rather than the localization table.
checkBox.Label = exporterColumn.Header;
}

private void OnCheckBoxValueChanged(ViewController controller)
{
// Writes straight into the shared ExporterColumn, so the plugin's export filter sees the change
// without further copying.
exporterColumn.Visible = checkBox.Checked;
// Raised after Visible is updated so listeners read the new state.
base.OnValueChanged(null);
}
}
}
