/*
 * Exposes a table's settings through ICustomizable; reads and writes go straight to the wrapped
 * table's Settings, and no copy is kept here.
 */
#nullable disable
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace ChartPanel.Internal
{
internal class TableSettingsAdapter : ICustomizable
{
  private readonly Table table;

  public TableSettingsAdapter(Table table)
  {
    this.table = table;
  }

  public IList<SettingItem> Settings
  {
    get => this.table.Settings;
    set => this.table.Settings = value;
  }
}
}
