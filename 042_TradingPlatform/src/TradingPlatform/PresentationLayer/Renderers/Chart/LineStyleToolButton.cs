namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

/// <summary>
/// Menu button that lists every LineStyle value by its description.
/// </summary>
class LineStyleToolButton : SettingToolButton, IListToolButton, IComparer<object>
{
    private const string IconGlyph = "\uE954";
    private readonly string tooltipKey = loc.key(g.pe.쒌쒈());

    private readonly Dictionary<string, LineStyle> lineStyles;
    private LineOptions lineOptions;

    private bool isMenuExpanded;

    protected override string TooltipKey => this.tooltipKey;
    protected override string DefaultImage => g.pe.쒌쓊();

    public bool IsContextMenuExpanded
    {
        get => this.isMenuExpanded;
        set => this.isMenuExpanded = value;
    }

    public LineStyleToolButton(SettingItemLineOptions item)
    {
        this.settingItem = item;
        this.lineOptions = this.SettingItem.Value as LineOptions;

        this.lineStyles = Enum
            .GetValues(typeof(LineStyle))
            .Cast<LineStyle>()
            .ToDictionary(x => x.GetDescription(), x => x);
    }

    public override void Update(IList<SettingItem> settings)
    {
        // When no refreshed item has the same name, the current item is kept, unlike the sibling
        // buttons that skip the update.
        this.SettingItem = settings.GetItemByName(this.SettingItem.Name) ?? this.SettingItem;
        this.lineOptions = this.SettingItem.Value as LineOptions;
    }

    public IEnumerable<MenuListItem> GetItems() =>
        this.lineStyles.Select(a => new MenuListItem(a.Key, a.Value));

    public virtual void Select(object value)
    {
        // The value must be a LineStyle, which holds for entries built from the lineStyles
        // dictionary.
        this.lineOptions.LineStyle = (LineStyle) value;
        this.SetSettingValue(this.SettingItem.Name, this.lineOptions);
    }

    public bool Contains(MenuListItem item) => this.lineOptions.LineStyle == ((LineStyle) item.Value);

    public int Compare(object x, object y)
    {
        return String.CompareOrdinal(Convert.ToString(x), Convert.ToString(y));
    }
}
