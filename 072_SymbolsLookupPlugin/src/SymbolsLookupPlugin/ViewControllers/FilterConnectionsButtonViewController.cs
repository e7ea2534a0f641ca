/*
 * Offers a filter menu of the currently connected connections so the user can narrow a symbol
 * lookup to chosen ones. OnPopulate takes Core's connected connections and narrows them by the
 * Filtration type list and id list. It then carries each connection's checked state over, by id,
 * into a fresh dictionary and binds the menu. Check changes and clearing update that dictionary
 * and raise OnFiltrationChanged, and SelectedConnections reads it back as connection objects.
 * Every member reading the dictionary needs OnInitialize to have run first, since that is where it
 * is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SymbolsLookupPlugin.ViewControllers
{
    public class FilterConnectionsButtonViewController : FilterButtonViewController
    {
        private SymbolLookupViewControllerFiltration _filtration;
        /// <summary>
        /// Connection id to checked flag, replaced on every populate so it holds only the
        /// connections currently in the menu.
        /// </summary>
        private Dictionary<string, bool> _itemsCheckedStates;

        public SymbolLookupViewControllerFiltration Filtration
        {
            get { return _filtration; }
            set { _filtration = value; }
        }

        public IList<Connection> SelectedConnections
        {
            get
            {
                var lst = new List<Connection>();
                foreach (var kvp in _itemsCheckedStates)
                {
                    // No checked item means the filter is off, so every listed connection counts
                    // as selected; with three listed and none checked, all three are returned.
                    if (kvp.Value || !IsFilterApplied)
                    {
                        // The id is looked up again because the dictionary holds only ids; a null
                        // result is skipped.
                        var connection = Core.Instance.Connections[kvp.Key];
                        if (connection != null)
                            lst.Add(connection);
                    }
                }
                return lst;
            }
        }

        protected override bool IsFilterApplied => _itemsCheckedStates.Any(kvp => kvp.Value);

        public FilterConnectionsButtonViewController(IHtmlBindable bindedObject, string elementId) : base(bindedObject, elementId)
        {
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _itemsCheckedStates = new Dictionary<string, bool>();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            var connections = Core.Instance.Connections
                .All
                .Where(c => c.State == ConnectionState.Connected);

            // The type list and the id list narrow the set one after the other under the same
            // FiltrationType; any other FiltrationType value leaves the set as it is.
            if (Filtration?.ConnectionTypelist != null)
            {
                if (Filtration.FiltrationType == SymbolLookupViewControllerFiltrationType.Excluded)
                {
                    connections = connections.Where(c => !Filtration.ConnectionTypelist.Contains(c.Type));
                }
                else if (Filtration.FiltrationType == SymbolLookupViewControllerFiltrationType.Included)
                {
                    connections = connections.Where(c => Filtration.ConnectionTypelist.Contains(c.Type));
                }
            }
            if (Filtration?.ConnectionIds != null)
            {
                if (Filtration.FiltrationType == SymbolLookupViewControllerFiltrationType.Excluded)
                {
                    connections = connections.Where(c => !Filtration.ConnectionIds.Contains(c.Id));
                }
                else if (Filtration.FiltrationType == SymbolLookupViewControllerFiltrationType.Included)
                {
                    connections = connections.Where(c => Filtration.ConnectionIds.Contains(c.Id));
                }
            }

            var list = connections.ToArray();
            // The button is shown only when at least two connections remain.
            Visible = list.Count() > 1;

            var menuList = new List<TableStringFilterMenuItem>();
            var itemsCheckedStates = new Dictionary<string, bool>();

            foreach (var conn in list)
            {
                // Connections new to the menu start unchecked; ids of connections no longer listed
                // are dropped when the dictionary is swapped at the end.
                if (!_itemsCheckedStates.TryGetValue(conn.Id, out bool isChecked))
                {
                    isChecked = false;
                }
                itemsCheckedStates[conn.Id] = isChecked;
                menuList.Add(new TableStringFilterMenuItem()
                {
                    Key = conn.Name,
                    IsChecked = isChecked,
                    Tag = conn.Id
                });
            }
            _itemsCheckedStates = itemsCheckedStates;

            filterMenu.Items = menuList;
            filterMenu.ColumnName = loc.key(LR.__Connection);
            UpdateFilterStatus();
        }

        protected override void OnItemCheckedChanged(TableStringFilterMenuItem menuItem)
        {
            base.OnItemCheckedChanged(menuItem);
            // An item tagged with a string id changes that connection alone; any other item sets
            // every listed connection to its own checked state.
            if (menuItem.Tag is string id)
            {
                _itemsCheckedStates[id] = menuItem.IsChecked;
            }
            else
            {
                foreach (var key in _itemsCheckedStates.Keys.ToList())
                {
                    _itemsCheckedStates[key] = menuItem.IsChecked;
                }
            }
            OnFiltrationChanged();
        }

        protected override void OnClearFilter()
        {
            base.OnClearFilter();
            foreach (var key in _itemsCheckedStates.Keys.ToList())
            {
                _itemsCheckedStates[key] = false;
            }
            OnFiltrationChanged();
            // Repopulating redraws the menu so every item shows unchecked.
            Populate();
        }

        public override void UpdateFilterStatus()
        {
            // With nothing checked all count as selected, so the text is "All"; with 2 of 5
            // checked it reads "2 of 5", and checking all 5 shows "All" again.
            var selectedCount = IsFilterApplied ? _itemsCheckedStates.Where(i => i.Value).Count() : _itemsCheckedStates.Count;
            var totalCount = _itemsCheckedStates.Count;
            var textValue = selectedCount == totalCount ? loc._("All") : string.Format(loc._("{0} of {1}"), selectedCount, totalCount);
            BindedObject.UpdateHtml(ValueId, HtmlAction.Value, textValue);
        }
    }
}
