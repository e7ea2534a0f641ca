/*
 * Keeps a flag record for every SymbolType and uses it to drive a checkbox filter menu of symbol
 * types. OnPopulate recomputes which types are allowed by the lookup filtration and offered by the
 * allowed connections, then builds the menu from types that are both. Checking a menu item records
 * it as selected, and SelectedSymbolTypes reads the selection back for the lookup. Clearing the
 * filter resets every selection, notifies listeners and repopulates the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SymbolsLookupPlugin.ViewControllers
{
    // Uses for filtering list of symbol types.
    public class FilterSymbolTypesButtonViewController: FilterButtonViewController
    {
        public SymbolLookupViewControllerFiltration Filtration { get; set; }

        // Provides the connections whose symbol types are available.
        private readonly Func<IEnumerable<Connection>> allowedConnectionGetter;

        // State of each symbol type in the dependent filtration.
        private readonly Dictionary<SymbolType, DependFilterationItem> dependentItems;

        /// <summary>
        /// With nothing selected this returns every allowed and enabled type, so an empty selection
        /// means "all". For example, with A and B both allowed and enabled, it returns A and B
        /// until B alone is checked, and then it returns only B.
        /// </summary>
        public IList<SymbolType> SelectedSymbolTypes
        {
            get
            {
                if (!IsFilterApplied)
                    return dependentItems.Where(x => x.Value.Allowed && x.Value.Enabled)
                                        .Select(x => x.Key)
                                        .ToList();
                
                return dependentItems.Where(x => x.Value.Allowed && 
                                                 x.Value.Enabled &&
                                                 x.Value.Selected)
                                     .Select(x => x.Key)
                                     .ToList();
            }
        }

        /// <summary>
        /// A checked type that a later repopulate marks as not allowed or not enabled no longer
        /// counts, so the filter can switch back to "all" without the user unchecking anything.
        /// </summary>
        protected override bool IsFilterApplied => dependentItems.Any(x => x.Value.Allowed && 
                                                                         x.Value.Enabled &&
                                                                         x.Value.Selected);
        
        public FilterSymbolTypesButtonViewController(IHtmlBindable bindedObject, string elementId,
                                                     Func<IEnumerable<Connection>> getAllowedConnections)
            : base(bindedObject, elementId)
        {
            allowedConnectionGetter = getAllowedConnections;
            
            // Every enum value gets an entry up front, so OnItemCheckedChanged can index the
            // dictionary without a missing key. The entries are reused on each populate, so
            // Selected survives a repopulate.
            dependentItems = Enum.GetValues(typeof(SymbolType))
                                 .Cast<SymbolType>()
                                 .ToDictionary(x => x, x => new DependFilterationItem());
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            
            // synthetics is the candidate list of every type the core knows. availableSynthetics
            // may repeat a type across connections, which Contains tolerates.
            var synthetics = Core.Instance.SymbolTypes.ToList();
            
            var availableSynthetics = allowedConnectionGetter().SelectMany(x => x.BusinessObjects.SymbolTypes).ToList();

            // No connection lists Synthetic, so it is added to both lists by hand, and only when
            // the core actually has synthetics.
            if (Core.Instance.Synthetics.Count > 0)
            {
                synthetics.Add(SymbolType.Synthetic);
                availableSynthetics.Add(SymbolType.Synthetic);
            }
            
            // Exclude drops the listed types and Include keeps only them. A null filtration, a
            // null list or any other filtration type leaves all candidates.
            if (Filtration?.SymbolTypelist != null)
            {
                if (Filtration.FiltrationType == SymbolLookupViewControllerFiltrationType.Exclude)
                    synthetics = synthetics.Except(Filtration.SymbolTypelist).ToList();
                else if (Filtration.FiltrationType == SymbolLookupViewControllerFiltrationType.Include)
                    synthetics = synthetics.Intersect(Filtration.SymbolTypelist).ToList();
            }
            
            // Update status for each item in the dependent filtration.
            foreach (var item in dependentItems)
            {
                // A type can be allowed but not enabled, for example when no allowed connection
                // offers it. Such a type gets no menu item.
                item.Value.Allowed = synthetics.Contains(item.Key);

                item.Value.Enabled = availableSynthetics.Contains(item.Key);
            }
            
            var menuItems = dependentItems.Where(x => x.Value.Allowed)
                                          .Where(x => x.Value.Enabled)
                                          .Select(x => new TableStringFilterMenuItem
                                          {
                                              Key = x.Key.ToString(),
                                              IsChecked = x.Value.Selected,
                                              Tag = x.Key
                                          })
                                          .ToList();
            
            // If there are fewer than 2 enabled dependentItems items, hide this filtration element.
            Visible = menuItems.Count > 1;

            // The early return leaves filterMenu items and the status text as they were.
            if (!Visible)
                return;
            
            // Items are ordered alphabetically by enum name, not by enum value.
            menuItems.Sort((x, y) => x.Key.CompareTo(y.Key));

            filterMenu.Items = menuItems;

            filterMenu.ColumnName = loc.key(LocalizationKeys.SymbolType /*"Symbol type"*/);

            UpdateFilterStatus();
        }

        /// <summary>
        /// Only SymbolType tags update the dictionary, but the base handler runs for every item.
        /// </summary>
        protected override void OnItemCheckedChanged(TableStringFilterMenuItem menuItem)
        {
            if (menuItem.Tag is SymbolType symbolType)
                dependentItems[symbolType].Selected = menuItem.IsChecked;

            base.OnItemCheckedChanged(menuItem);
        }

        /// <summary>
        /// Selections are cleared before OnFiltrationChanged, so listeners reading
        /// SelectedSymbolTypes already see every type. The menu is rebuilt afterwards with all
        /// items unchecked.
        /// </summary>
        protected override void OnClearFilter()
        {
            base.OnClearFilter();

            foreach (var item in dependentItems)
                item.Value.Selected = false;

            OnFiltrationChanged();

            Populate();
        }

        /// <summary>Updates the state of the filter.</summary>
        public override void UpdateFilterStatus()
        {
            // The total counts allowed types only. For example, with four allowed types and two
            // selected, the text reads "2 of 4". With no selection the count equals the total and
            // the text reads "All".
            var totalItems = dependentItems.Values.Count(x => x.Allowed);

            var selectedItemsCount = IsFilterApplied
                    ? dependentItems.Where(x => x.Value.Selected).Count()
                    : totalItems;

            var filterStatusText = selectedItemsCount == totalItems
                    ? loc._(LocalizationKeys.All /*"All"*/, parent: LocalizationKeys._GlobalVariables)
                    : string.Format(loc._(LocalizationKeys._0of1 /*"{0} of {1}"*/, parent: LocalizationKeys._GlobalVariables),
                                    selectedItemsCount, totalItems);

            BindedObject.UpdateHtml(ValueId, HtmlAction.Text, filterStatusText);
        }
    }

    /// <summary>
    /// Holds the three flags for one symbol type. OnPopulate overwrites Allowed and Enabled on
    /// every call.
    /// </summary>
    public class DependFilterationItem
    {
        /// <summary>
        /// This is the user's checkbox state. Only a checkbox change or a cleared filter changes
        /// it, so it survives a repopulate.
        /// </summary>
        public bool Selected { get; set; }

        // Indicates whether a symbol type is allowed by the lookup filtration settings.
        public bool Allowed { get; set; }

        // Indicates whether a symbol type is available in the allowed connections.
        public bool Enabled { get; set; }
    }
}
