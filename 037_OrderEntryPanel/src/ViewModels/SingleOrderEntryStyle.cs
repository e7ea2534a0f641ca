namespace OrderEntryPanel;

using System.Collections.Generic;
using System.Linq;

using TradingPlatform.BusinessLayer;

/// <summary>
/// The look of the single order entry panels, shared by all of them and kept in the panels' general settings (the
/// style settings as the user last saved them).
/// </summary>
internal sealed class SingleOrderEntryStyle
{
    private IList<SettingItem> settings = new List<SettingItem>();

    public static SingleOrderEntryStyle Instance { get; } = new SingleOrderEntryStyle();

    public IList<SettingItem> Settings
    {
        get => this.settings.DeepCopy().ToList();
        set => this.settings = value?.DeepCopy().ToList() ?? new List<SettingItem>();
    }
}
