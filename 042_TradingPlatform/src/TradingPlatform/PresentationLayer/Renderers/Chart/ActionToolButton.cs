namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using TradingPlatform.BusinessLayer;

/// <summary>
/// Button for a setting item that runs a delegate, and it keeps a typed copy of the item next to
/// the base one.
/// </summary>
class ActionToolButton : SettingToolButton
{
    private SettingItemAction actionItem;
    protected override string DefaultText => loc._(((SettingItem) this.actionItem).Text, default, g.pe.쒌쓲());
    protected override string TooltipKey => loc._(this.actionItem.LabelText, default, g.pe.쒌쓲());

    public ActionToolButton(SettingItemAction item)
    {
        this.settingItem = item;
        this.actionItem = item;
    }

    public override void ProcessAction()
    {
        // Only a value of type SettingItemActionDelegate runs, and it is called with null; any
        // other value makes the click do nothing.
        if (((SettingItem) this.actionItem).Value is SettingItemActionDelegate del)
        {
            del(null);
        }
    }

    public override void Update(IList<SettingItem> settings)
    {
        if (settings.GetItemByName(this.SettingItem.Name) is { } item)
        {
            this.SettingItem = item;
            // This becomes null if the refreshed item with the same name is not an action item.
            this.actionItem = this.SettingItem as SettingItemAction;
        }
    }
}
