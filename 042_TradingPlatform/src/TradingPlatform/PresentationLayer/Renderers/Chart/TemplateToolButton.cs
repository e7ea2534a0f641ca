namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Internal;

/// <summary>
/// Button that lists saved templates for the drawing's type and applies the one the user picks.
/// </summary>
class TemplateToolButton : SettingToolButton, IContextMenuOwner, IListToolButton, IComparer<object>
{
    internal Chart Chart { get; private set; }

    private const string IconGlyph = "\uE98B";
    private readonly string tooltipKey = loc.key(g.pe.쒌쓟());

    private bool isMenuExpanded;

    public TemplateToolButton(Chart chart)
    {
        Chart = chart;
    }

    /// <summary>
    /// The smallest sort index keeps this button first in the toolbar.
    /// </summary>
    public override int SortIndex => int.MinValue;
    protected override string TooltipKey => this.tooltipKey;

    protected override string DefaultImage => g.pe.쒌쒪();

    public override void Update(IList<SettingItem> settings)
    {
    }

    public override bool IsVisible => ToolView.dataCacheTool.IsCloneAllowed;

    public bool IsContextMenuExpanded
    {
        get => this.isMenuExpanded;
        // The setter does nothing, so the expanded flag is only changed by building the menu and
        // by the menu-closed callback.
        set { }
    }

    public IEnumerable<MenuListItem> GetItems()
    {
        var result = new List<MenuListItem>();

        var presets = DrawingTemplatesManager.Instance.GetTemplates(ToolView.dataCacheTool.Type);
        var defaultStrategies = Application.Instance.Settings.GetDefaultSettings(TemplateType.LineTool, ToolView.dataCacheTool.Name);
        // With no presets and no default settings the menu still gets one entry with a default
        // value, so it never opens empty.
        if (presets.Length == 0 && defaultStrategies == null)
        {
            result.Add(new MenuListItem(loc._(g.pe.쒌쒣(), default, g.pe.쒌쓆()), default));
        }
        else
        {
            if (defaultStrategies != null)
            {
                // Default settings come first, and their value is the settings list itself rather
                // than a name.
                result.Add(new MenuListItem(loc._(g.pe.쓢쒻(), default, g.pe.쒌쓆()), defaultStrategies));
            }

            foreach (var preset in presets)
            {
                result.Add(new MenuListItem(preset.Name, preset.Name));
            }
        }

        return result;
    }

    public virtual void Select(object value)
    {
        // A string value is a preset name, and a name with no matching preset is ignored; a
        // settings list replaces the drawing's settings directly.
        if (value is string templateName)
        {
            var presetStrategy = DrawingTemplatesManager.Instance.GetTemplates(ToolView.dataCacheTool.Type).FirstOrDefault(x => x.Name == templateName);
            if (presetStrategy is not null)
            {
                DrawingTemplatesManager.Instance.ApplyTemplate(presetStrategy, ToolView.dataCacheTool, this.Chart);
            }
        }
        else if (value is IList<SettingItem> items)
        {
            ToolView.dataCacheTool.Settings = items;
        }
    }

    public bool Contains(MenuListItem item)
    {
        return false;
    }

    IEnumerable<MenuListItem> IContextMenuItemsProvider.GetItems() => this.GetItems();

    void IContextMenuItemsProvider.Select(object item) => this.Select(item);

    bool IContextMenuItemsProvider.Contains(MenuListItem item) => this.Contains(item);

    public int Compare(object x, object y)
    {
        return String.CompareOrdinal(Convert.ToString(x), Convert.ToString(y));
    }

    public NativeContextMenu CreateContextMenu()
    {
        var menu = new NativeContextMenu(Array.Empty<NativeMenuItem>())
        {
            OnClosedCallback = this.OnMenuClosed
        };

        // While a menu is already open, an empty menu is returned so the items are not listed
        // twice; the flag resets only when the menu closes.
        if (!this.isMenuExpanded)
        {
            foreach (var item in this.GetItems())
            {
                menu.Items.Add(new NativeMenuItem
                {
                    Text = item.Text,
                    Tag = item.Value,
                    Action = this.OnMenuItemClicked
                });
            }

            this.isMenuExpanded = true;
        }

        return menu;
    }

    void OnMenuClosed()
    {
        this.isMenuExpanded = false;
    }

    void OnMenuItemClicked(NativeMenuItem menuItem)
    {
        this.Select(menuItem.Tag);
    }
}
