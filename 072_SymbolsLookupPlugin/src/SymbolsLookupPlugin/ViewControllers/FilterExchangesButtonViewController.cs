/*
 * Offers a filter menu of exchange names, letting the user narrow a lookup to exchanges with
 * chosen names. OnPopulate groups Core's exchanges by name and marks each name as allowed if Core
 * still has it. It marks a name as enabled if a connection from the supplied delegate offers it,
 * and applies the Filtration include or exclude name list to selection. Only allowed and enabled
 * names reach the sorted menu. States are kept per name across populates, and
 * GetSelectedExchangeIds turns the selected names back into exchange ids for one connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SymbolsLookupPlugin.ViewControllers
{
    public class FilterExchangesButtonViewController : FilterButtonViewController
    {
        private SymbolLookupViewControllerFiltration _filtration;
        /// <summary>
        /// One state per exchange name; keys are never removed, so names that vanish keep their
        /// selection, and Allowed and Enabled are recomputed on each populate.
        /// </summary>
        private Dictionary<string, DependFilterationItem> _itemsCheckedStates;
        /// <summary>
        /// Exchange name to all exchanges sharing it, which may belong to different connections.
        /// </summary>
        private Dictionary<string, List<Exchange>> _lookupExchanges;
        /// <summary>
        /// Called on every populate to decide which exchange names are enabled.
        /// </summary>
        private readonly Func<IEnumerable<Connection>> _getAllowedConnections;

        public SymbolLookupViewControllerFiltration Filtration
        {
            get { return _filtration; }
            set { _filtration = value; }
        }

        /// <summary>
        /// A selected name counts only while it is also allowed and enabled, so a checked name
        /// hidden after its connection dropped does not turn the filter on.
        /// </summary>
        protected override bool IsFilterApplied => _itemsCheckedStates.Any(kvp => kvp.Value.Allowed && kvp.Value.Enabled && kvp.Value.Selected);

        public FilterExchangesButtonViewController(
            IHtmlBindable bindedObject,
            string elementId,
            Func<IEnumerable<Connection>> getAllowedConnections
        ) : base(bindedObject, elementId)
        {
            _getAllowedConnections = getAllowedConnections;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _itemsCheckedStates = new Dictionary<string, DependFilterationItem>();
            _lookupExchanges = new Dictionary<string, List<Exchange>>();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            _lookupExchanges = Core.Instance.Exchanges.GroupBy(x => x.ExchangeName).ToDictionary(x => x.Key, x => x.ToList());

            var connectedExchanges = _getAllowedConnections().SelectMany(x => x.BusinessObjects.Exchanges)
                .Select(x => x.ExchangeName).Distinct()
                .ToArray();

            var allExchanges = _lookupExchanges.Keys;

            // The union keeps earlier keys, so names no longer in Core are still visited and get
            // Allowed set to false.
            var keys = _itemsCheckedStates.Keys.Union(_lookupExchanges.Keys);

            var menuList = new List<TableStringFilterMenuItem>();
            foreach (var key in keys)
            {
                if (!_itemsCheckedStates.TryGetValue(key, out var checkItem))
                {
                    _itemsCheckedStates[key] = checkItem = new DependFilterationItem();
                }

                checkItem.Allowed = allExchanges.Contains(key);
                checkItem.Enabled = connectedExchanges.Contains(key);

                if (checkItem.Allowed && checkItem.Enabled)
                {
                    // A Filtration name list overwrites the selection on every populate: under
                    // Excluded with list {"X"}, "X" ends unchecked and all other names checked;
                    // any other type checks only listed names.
                    if (Filtration?.ExchangesNames != null)
                    {
                        checkItem.Selected = Filtration.FiltrationType == SymbolLookupViewControllerFiltrationType.Excluded
                            ? !Filtration.ExchangesNames.Contains(key)
                            : Filtration.ExchangesNames.Contains(key);
                    }

                    menuList.Add(new TableStringFilterMenuItem()
                    {
                        Key = key,
                        IsChecked = checkItem.Selected,
                    });
                }
            }

            // With fewer than two names shown the button hides, and the menu and status text keep
            // their previous contents.
            Visible = menuList.Count > 1;
            if (!Visible)
                return;

            menuList.Sort((a, b) => a.Key.CompareTo(b.Key));
            filterMenu.Items = menuList;
            filterMenu.ColumnName = loc.key(LR.__Market);
            UpdateFilterStatus();
        }

        protected override void OnItemCheckedChanged(TableStringFilterMenuItem menuItem)
        {
            base.OnItemCheckedChanged(menuItem);
            var key = menuItem.Key;

            if (key != null)
            {
                // Menu keys always come from the dictionary, so the lookup finds them; an item
                // with a null key only raises the change event.
                _itemsCheckedStates[key].Selected = menuItem.IsChecked;
            }
            OnFiltrationChanged();
        }

        protected override void OnClearFilter()
        {
            base.OnClearFilter();
            foreach (var v in _itemsCheckedStates)
            {
                // Every stored name is deselected, hidden ones too; the following populate then
                // reapplies any Filtration name list.
                v.Value.Selected = false;
            }
            OnFiltrationChanged();
            Populate();
        }

        public override void UpdateFilterStatus()
        {
            // The total counts every allowed name, including ones not enabled and so not in the
            // menu; with 4 allowed and 2 selected the text reads "2 of 4".
            var exchangesCount = _itemsCheckedStates.Count(i => i.Value.Allowed);
            var selectedCount = IsFilterApplied ? _itemsCheckedStates.Where(i => i.Value.Selected).Count() : exchangesCount;

            var textValue = selectedCount == exchangesCount ? loc._("All") : string.Format(loc._("{0} of {1}"), selectedCount, exchangesCount);
            BindedObject.UpdateHtml(ValueId, HtmlAction.Value, textValue);
        }

        public IList<string> GetSelectedExchangeIds(string connectionId)
        {
            if (!IsFilterApplied)
            {
                // Without a filter, returns ids of every exchange in Core on that connection,
                // whatever the allowed connections are.
                return _lookupExchanges.Values.SelectMany(v => v.Where(x => x.ConnectionId == connectionId).Select(x => x.Id)).ToList();
            }
            // Each selected name expands to all exchanges of that name, kept only where they
            // belong to the given connection; Allowed guarantees the name is in the lookup.
            return _itemsCheckedStates.Where(x => x.Value.Allowed && x.Value.Enabled && x.Value.Selected)
                .Select(x => x.Key)
                .SelectMany(x => _lookupExchanges[x])
                .Where(x => x.ConnectionId == connectionId)
                .Select(x => x.Id)
                .ToList();
        }
    }
}
