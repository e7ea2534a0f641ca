/*
 * Builds a checkbox list for a chart data collector's export columns, under a header checkbox
 * labelled with the collector's name. OnInitialize creates the header and one column checkbox per
 * ChartExporterColumn. Toggling the header pushes its value to every column, and toggling a column
 * sets the header to whether any column is checked. Both paths sync through SetCheckedSilently and
 * end with UpdatePartialState.
 */
using System.Collections.Generic;
using System.Linq;
using ChartPanel.Export;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ChartPanel.Controls
{
  internal class ExportColumnsGroupViewController : TemplateViewController
  {
    private readonly IChartDataCollector dataCollector;
    private GroupCheckBoxViewController headerCheckBox;
    /// <summary>
    /// Filled only in OnInitialize; Dispose walks it to detach handlers.
    /// </summary>
    private readonly IList<ColumnCheckBoxViewController> columnCheckBoxes;
    public ExportColumnsGroupViewController(IHtmlBindable bindedObject, IChartDataCollector collector, string elementId = null) : base(bindedObject, HtmlTemplates.Keys.ExportColumnsGroup(), elementId)
    {
      dataCollector = collector;
      columnCheckBoxes = new List<ColumnCheckBoxViewController>();
    }
    protected override void OnInitialize()
    {
      base.OnInitialize();
      headerCheckBox = new GroupCheckBoxViewController(BindedObject, ElementId);
      headerCheckBox.Initialize();
      headerCheckBox.Text = dataCollector.Name;
      headerCheckBox.ValueChanged += OnHeaderValueChanged;
      // Columns that aren't ChartExporterColumn get no checkbox, but hidden ones do and still
      // count for the header and partial state.
      foreach (var col in dataCollector.AllExportColumns)
      {
        var chartCol = col as ChartExporterColumn;
        if (chartCol != null)
        {
          var control = new ColumnCheckBoxViewController(BindedObject, chartCol, ElementId);
          control.Initialize();
          control.Visible = !chartCol.IsHidden;
          control.Text = chartCol.FormattedVisualName;
          control.Checked = chartCol.Visible;
          // Subscribed after Checked is set, so the initial value doesn't run
          // OnColumnValueChanged.
          control.ValueChanged += OnColumnValueChanged;
          columnCheckBoxes.Add(control);
        }
      }
      // With no columns the header starts unchecked.
      headerCheckBox.SetCheckedSilently(columnCheckBoxes.Any(c => c.Checked));
      UpdatePartialState();
    }
    public override void Dispose()
    {
      base.Dispose();
      if (headerCheckBox != null)
      {
        headerCheckBox.ValueChanged -= OnHeaderValueChanged;
        headerCheckBox.Dispose();
      }

      foreach (var control in columnCheckBoxes)
      {
        control.ValueChanged -= OnColumnValueChanged;
        control.Dispose();
      }
    }
    private void OnHeaderValueChanged(ViewController sender)
    {
      var root = sender as GroupCheckBoxViewController;
      if (root != null)
      {
        foreach (var control in columnCheckBoxes)
        {
          control.SetCheckedSilently(root.Checked);
        }
        UpdatePartialState();
      }
    }
    private void OnColumnValueChanged(ViewController sender)
    {
      headerCheckBox.SetCheckedSilently(columnCheckBoxes.Any(c => c.Checked));
      UpdatePartialState();
    }
    private void UpdatePartialState()
    {
      // With 3 columns and 1 checked, Any is true and All false, so the partial class is added;
      // with 0 or 3 checked it is removed.
      if (columnCheckBoxes.Any(c => c.Checked) && !columnCheckBoxes.All(c => c.Checked))
        headerCheckBox.AddClass(HtmlTemplates.Keys.PartialClass());
      else
        headerCheckBox.RemoveClass(HtmlTemplates.Keys.PartialClass());
    }
  }
}
