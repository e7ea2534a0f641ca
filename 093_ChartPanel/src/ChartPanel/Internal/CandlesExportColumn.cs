/*
 * An export column that carries a data-type tag and an optional visual name; FormattedVisualName
 * falls back to Header when that name is null or empty.
 */
#nullable disable
using TradingPlatform.PresentationLayer.Exporting;

namespace ChartPanel.Internal
{
internal class CandlesExportColumn : ExporterColumn
{
  
  public object DataType;
  public bool IsAdditional;
  
  private string formattedVisualName;

  public string FormattedVisualName
  {
    get => string.IsNullOrEmpty(this.formattedVisualName) ? this.Header : this.formattedVisualName;
    set => this.formattedVisualName = value;
  }
}
}
