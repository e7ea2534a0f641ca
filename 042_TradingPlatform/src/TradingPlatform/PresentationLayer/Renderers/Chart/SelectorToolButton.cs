namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using TradingPlatform.BusinessLayer;

/// <summary>
/// Menu button that picks one option of a localized selector setting.
/// </summary>
class SelectorToolButton : SettingToolButton, IListToolButton, IComparer<object>
{
    private bool isMenuExpanded;

    private SettingItemSelectorLocalized selectorItem;
    protected override string TooltipKey => this.SettingItem.Text;
    protected override string DefaultText => ((SettingItem) this.selectorItem).Text;

    public bool IsContextMenuExpanded
    {
        get => this.isMenuExpanded;
        set => this.isMenuExpanded = value;
    }

    public SelectorToolButton(SettingItemSelectorLocalized item)
    {
        this.settingItem = item;
        this.selectorItem = item;
    }

    public override void Update(IList<SettingItem> settings)
    {
        if (settings.GetItemByName(this.SettingItem.Name) is { } item)
        {
            this.SettingItem = item;
            // This becomes null if the refreshed item is not a localized selector, and then
            // building the menu throws.
            this.selectorItem = item as SettingItemSelectorLocalized;
        }
    }

    public void Select(object value)
    {
        this.SetSettingValue(this.SettingItem.Name, value);
    }

    public int Compare(object x, object y)
    {
        // Any null compares as less. Non-null values are assumed to be SelectItem, and anything
        // else throws.
        if (x == null || y == null)
        {
            return -1;
        }

        var valueX = x as SelectItem;
        var valueY = y as SelectItem;

        return valueX!.Value.CompareTo(valueY!.Value);
    }

    public IEnumerable<MenuListItem> GetItems() => this.selectorItem.Items.Select(a => new MenuListItem(a.Text, a));

    /// <summary>
    /// Equals compares the setting value with the SelectItem carried by each menu entry.
    /// </summary>
    public bool Contains(MenuListItem item) => ((SettingItem) this.selectorItem).Value.Equals(item.Value);
}
