// The account lookup's connection filter (missing from the folder; written after the symbol lookup's one in 072): a
// filter button listing the connected connections that the caller's filtration allows; an empty selection means all.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace AccountsLookupPlugin.ViewControllers;

internal class FilterConnectionsButtonViewController : FilterButtonViewController
{
    private Dictionary<string, bool> itemsCheckedStates = new Dictionary<string, bool>();

    public FilterConnectionsButtonViewController(IHtmlBindable bindedObject, string elementId)
        : base(bindedObject, elementId)
    {
    }

    public AccountLookupViewControllerFiltration Filtration { get; set; }

    /// <summary>The checked connections, or all listed ones while none is checked.</summary>
    public IList<Connection> SelectedConnections => this.itemsCheckedStates
        .Where(kvp => kvp.Value || !this.IsFilterApplied)
        .Select(kvp => Core.Instance.Connections[kvp.Key])
        .Where(c => c != null)
        .ToList();

    protected override bool IsFilterApplied => this.itemsCheckedStates.Any(kvp => kvp.Value);

    protected override void OnPopulate()
    {
        base.OnPopulate();
        var connections = Core.Instance.Connections.All
            .Where(c => c.State == ConnectionState.Connected && (this.Filtration == null || this.Filtration.Allows(c)))
            .ToArray();
        // With one connection or none there is nothing to choose, so the button hides.
        this.Visible = connections.Length > 1;

        // Checks on connections that remain survive the repopulate; new ones start unchecked.
        this.itemsCheckedStates = connections.ToDictionary(c => c.Id, c => this.itemsCheckedStates.TryGetValue(c.Id, out bool isChecked) && isChecked);
        this.filterMenu.Items = connections.Select(c => new TableStringFilterMenuItem { Key = c.Name, IsChecked = this.itemsCheckedStates[c.Id], Tag = c.Id }).ToList();
        this.filterMenu.ColumnName = loc.key(LR.__Connection);
        this.UpdateFilterStatus();
    }

    protected override void OnItemCheckedChanged(TableStringFilterMenuItem menuItem)
    {
        if (menuItem.Tag is string id && this.itemsCheckedStates.ContainsKey(id))
            this.itemsCheckedStates[id] = menuItem.IsChecked;
        base.OnItemCheckedChanged(menuItem);
    }

    protected override void OnClearFilter()
    {
        base.OnClearFilter();
        foreach (var key in this.itemsCheckedStates.Keys.ToList())
            this.itemsCheckedStates[key] = false;
        this.OnFiltrationChanged();
        // Repopulate so the menu shows the cleared checks.
        this.Populate();
    }

    public override void UpdateFilterStatus()
    {
        int totalCount = this.itemsCheckedStates.Count;
        int selectedCount = this.IsFilterApplied ? this.itemsCheckedStates.Count(i => i.Value) : totalCount;
        string text = selectedCount == totalCount ? loc._("All") : string.Format(loc._("{0} of {1}"), selectedCount, totalCount);
        this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.Value, text);
    }
}
