namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

/// <summary>
/// Menu button that picks the line width from a fixed set of 10, 8, 6, 4, 2 and 1 pixels.
/// </summary>
class LineWidthToolButton : SettingToolButton, IListToolButton, IComparer<object>
{
    private const string IconGlyph = "\uE953";
    private readonly string tooltipKey = loc.key(g.pe.쒌쒺());

    private LineOptions lineOptions;

    private bool isMenuExpanded;

    private readonly Dictionary<string, int> widths = new()
    {
        {g.pe.쒌쒧(), 10},
        {g.pe.쒌쓚(), 8},
        {g.pe.쒌쓣(), 6},
        {g.pe.쒌쒭(), 4},
        {g.pe.쒌쓇(), 2},
        {g.pe.쒌쒚(), 1},
    };

    protected override string TooltipKey => this.tooltipKey;

    /// <summary>
    /// No image is returned until the button is attached to a tool view.
    /// </summary>
    protected override string DefaultImage => ToolView == null ? null : g.pe.쒌쓥();

    public LineWidthToolButton(SettingItemLineOptions item)
    {
        this.settingItem = item;
        // This is null if the item value is not LineOptions, and then selecting or comparing
        // throws.
        this.lineOptions = ((SettingItem) item).Value as LineOptions;
    }

    public override void Update(IList<SettingItem> settings)
    {
        if (settings.GetItemByName(this.SettingItem.Name) is { } item)
        {
            this.SettingItem = item;
            this.lineOptions = this.SettingItem.Value as LineOptions;
        }
    }


    public bool IsContextMenuExpanded
    {
        get => this.isMenuExpanded;
        set => this.isMenuExpanded = value;
    }

    public IEnumerable<MenuListItem> GetItems() =>
        this.widths.Select(a => new MenuListItem(a.Key, a.Value));

    public virtual void Select(object value)
    {
        // The LineOptions object is changed in place and then written back under the setting name,
        // so the change goes through the same path as other edits.
        this.lineOptions.Width = (int) value;
        this.SetSettingValue(this.SettingItem.Name, this.lineOptions);
    }

    public bool Contains(MenuListItem item) => (int) item.Value == this.lineOptions.Width;

    public int Compare(object x, object y)
    {
        // Any null compares as less, including when both are null.
        if (x == null || y == null)
        {
            return -1;
        }

        return ((int) x).CompareTo((int) y);
    }
}
