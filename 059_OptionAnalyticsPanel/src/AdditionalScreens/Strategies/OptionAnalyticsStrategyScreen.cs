/*
 * Plugin window that lists the strategies from OptionStrategiesCatalog as collapsible groups,
 * shows the chosen one's name, structure, description and image, and on the add button hands a
 * name, the strategy and its allowed expiration dates to a callback received through
 * PluginParameters. Initialize builds the group panels and view controllers, and Populate takes
 * the callback, expiration dates and symbol, then preselects a strategy. Every selection passes
 * through the SelectedGroup setter, which fills the edit area via AddEdit. Filter text is
 * debounced: each change cancels the pending FilterAsync, and the groups are rebuilt 500 ms after
 * the last change.
 */
using global::OptionAnalyticsPanel.Common;
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Business;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OptionAnalyticsPanel.AdditionalScreens.Strategies
{
    public class OptionAnalyticsStrategyScreen : Plugin
    {
        /// <summary>
        /// Element ids in the HTML template, targeted by the view controllers and by the UpdateHtml
        /// calls.
        /// </summary>
        private const string STRATEGY_DEFINITION_PANEL_ID = "strategy_definition_panel";
        private const string GROUPS_CONTAINER_ID = "groups_container";
        private const string FOOTER_BUTTONS_CONTAINER_ID = "withButtons";
        private const string IMAGE_ID = "strategy_image";
        private const string STRATEGY_NAME_ID = "strategy_name";
        private const string STRATEGY_FILTER_ID = "strategy_filter";
        private const string ALLOWED_OPTIONS_ID = "allowed_options";
        private const string STRATEGY_STRUCTURE_ID = "strategy_structure";
        private const string STRATEGY_DESCRIPTION_ID = "strategy_description";
        private const string STRATEGY_DESCRIPTIONLABEL_ID = "strategy_description:label";
        private const string ADD_STRATEGY_ID = "add_strategy";
        private const string CANCEL_STRATEGY_ID = "cancel_strategy";
        /// <summary>
        /// Fallback used when the name box or the strategy's own name is empty.
        /// </summary>
        private const string UNKNOWN_STRATEGY_NAME = "Unknown";

        /// <summary>
        /// Keys built from Loc.All and Loc.None; they serve as both title and value of the two
        /// fixed drop-down items created in Initialize.
        /// </summary>
        private static string LOC_ALL = loc.key(Loc.All);
        private static string LOC_NONE = loc.key(Loc.None);
        private OptionStrategiesCatalog _strategies;
        /// <summary>
        /// Maps each leaf group shown in the list to its catalog strategy; SelectedGroup and
        /// Populate look strategies up here.
        /// </summary>
        private Dictionary<ISettingsGroup, OptionStrategy> _settingsToObject;
        /// <summary>
        /// Top-level category panels currently rendered; ResetAddStrategyPanel unsubscribes,
        /// disposes and clears them before each rebuild.
        /// </summary>
        private List<SettingsGroupViewController> _panelsGroup;
        private TextBoxViewController _strategyNameViewController;
        private TextBoxViewController _strategyFilterViewController;
        private TextBoxViewController _strategyStructureViewController;
        private LabelViewController _strategyDescriptionViewController;

        private DropDownViewController _allowedOptionsViewController;
        private ButtonViewController _addButtonViewController;
        private ButtonViewController _cancelButtonViewController;
        
        private bool _footerButtonsVisibility = false;
        private SettingsGroupViewController _selectedGroup;
        private OptionStrategy _selectedStrategy;
        /// <summary>
        /// Stays null when Populate gets no matching parameter, in which case the add button only
        /// closes the window.
        /// </summary>
        private Action<string, OptionStrategy, IEnumerable<DateTime>> _addOptionStrategyCallback;
        /// <summary>
        /// Dates sent with the strategy: either all expiration dates or the single date picked in
        /// the drop-down.
        /// </summary>
        private IEnumerable<DateTime> _strategyAllowedOptions;
        /// <summary>
        /// Expiration dates from Populate, or an empty list when the parameter is missing; AddEdit
        /// builds the drop-down from them.
        /// </summary>
        private IEnumerable<DateTime> _expirationDates;
        private ComboItem _noLimitationCombo;
        private ComboItem _noAllowedOptionsCombo;
        /// <summary>
        /// Token source of the pending debounced filter run; it is replaced on every filter change.
        /// </summary>
        private CancellationTokenSource _filterCancellationTokenSource;
        /// <summary>
        /// Connection id of the symbol passed to Populate; IsConnected is true only while a
        /// connected connection has this id.
        /// </summary>
        private string _selectedConnectionId;
        private bool _isConnected;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = nameof(OptionAnalyticsStrategyScreen),
                TemplateName = SR.IndexHtml,
                Title = loc._(SR.StrategyDefinitionPanel, default, typeof(OptionAnalyticsStrategyScreen)),
                FolderName = SR.StrategyDefinitionPanel,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.AboveMouseCenter,
                    HeaderVisible = true
                } 
            };
        }

        /// <summary>
        /// Moves the Selected highlight from the old group to the new one, then fills the edit area
        /// via AddEdit when the new group maps to a strategy; otherwise it resets the footer and
        /// clears _selectedStrategy.
        /// </summary>
        private SettingsGroupViewController SelectedGroup
        {
            get => _selectedGroup;
            set
            {
                // Assigning the current group again returns here, so the edit area is not
                // refilled.
                if (_selectedGroup == value)
                    return;
                if (_selectedGroup != null)
                    _selectedGroup.Selected = false;
                _selectedGroup = value;
                if (_selectedGroup != null)
                    _selectedGroup.Selected = true;
                if (_selectedGroup != null && _settingsToObject.TryGetValue(_selectedGroup.SettingsGroup, out var enity))
                {
                    AddEdit(enity, _expirationDates);
                    _selectedStrategy = enity;
                }
                else
                {
                    ResetPanel();
                    _selectedStrategy = null;
                }
            }
        }

        /// <summary>
        /// Showing the footer removes the SR.WithoutButtons class from its container and hiding
        /// adds it; the field only remembers the last value set.
        /// </summary>
        private bool FooterButtonsVisibility
        {
            get => _footerButtonsVisibility;
            set
            {
                _footerButtonsVisibility = value;
                Window.Browser.UpdateHtml(FOOTER_BUTTONS_CONTAINER_ID,
                    value ? HtmlAction.RemoveClass : HtmlAction.AddClass, SR.WithoutButtons);
            }
        }

        public override Size DefaultSize => new Size(575, 490);

        public bool IsConnected { get => _isConnected; private set => _isConnected = value; }

        /// <summary>
        /// The collections and the two fixed combo items are created first, then the groups
        /// container and footer are reset. The filter box is built and the full list is filled with
        /// an empty filter before the remaining controls exist.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            _strategies = new OptionStrategiesCatalog();
            _settingsToObject = new Dictionary<ISettingsGroup, OptionStrategy>();
            _panelsGroup = new List<SettingsGroupViewController>();
            _strategyAllowedOptions = new List<DateTime>();
            _noLimitationCombo = new ComboItem(LOC_ALL, LOC_ALL);
            _noAllowedOptionsCombo = new ComboItem(LOC_NONE, LOC_NONE);

            ResetAddStrategyPanel();
            ResetPanel();

            _strategyFilterViewController =
                new TextBoxViewController(Window.Browser, STRATEGY_FILTER_ID, true); 
            _strategyFilterViewController.Initialize();
            _strategyFilterViewController.Populate();
            _strategyFilterViewController.ValueChanged += _strategyFilterViewController_ValueChanged;
            // An empty filter matches every strategy in the catalog.
            FillStrategyGroups(string.Empty);

            _strategyNameViewController = new TextBoxViewController(Window.Browser, STRATEGY_NAME_ID, true);
            _strategyNameViewController.Initialize();
            _strategyNameViewController.Populate();
            _strategyNameViewController.Enabled = true;

            _strategyStructureViewController = new TextBoxViewController(Window.Browser, STRATEGY_STRUCTURE_ID, true);
            _strategyStructureViewController.Initialize();
            _strategyStructureViewController.Populate();
            // The structure box is display-only, while the name box stays editable so the user can
            // rename the strategy before adding it.
            _strategyStructureViewController.Enabled = false;

            _strategyDescriptionViewController = new LabelViewController(Window.Browser, STRATEGY_DESCRIPTION_ID);
            _strategyDescriptionViewController.Initialize();
            _strategyDescriptionViewController.Populate();

            _allowedOptionsViewController = new DropDownViewController(Window.Browser, ALLOWED_OPTIONS_ID);
            _allowedOptionsViewController.Initialize();
            // The drop-down gets no items here; AddEdit supplies them once a strategy is selected.
            _allowedOptionsViewController.ValueChanged += _allowedOptionsViewController_ValueChanged;


            _addButtonViewController = new ButtonViewController(Window.Browser, ADD_STRATEGY_ID);
            _addButtonViewController.Initialize();
            _addButtonViewController.Populate();
            _addButtonViewController.Click += AddOptionWithParameters;

            _cancelButtonViewController = new ButtonViewController(Window.Browser, CANCEL_STRATEGY_ID);
            _cancelButtonViewController.Initialize();
            _cancelButtonViewController.Populate();
            _cancelButtonViewController.Click += HandleCancelButtonClick;

        }


        
        /// <summary>
        /// Reads the optional callback, expiration dates and symbol from args, with null args
        /// treated as all three missing.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            if (args?.GetParam(SR.AddOptionStrategyAction) is Action<string, OptionStrategy, IEnumerable<DateTime>> 
                action)
            {
                _addOptionStrategyCallback = action;
            }
            else
            {
                _addOptionStrategyCallback = null;
            }

            if(args?.GetParam(SR.OptionChainExpirationDates) is IEnumerable<DateTime> expirationDates)
            {
                _expirationDates = expirationDates;
            }
            else
            {
                _expirationDates = new List<DateTime>();
            }    

            // Without a symbol, _selectedConnectionId and IsConnected keep their earlier values.
            if ( args?.GetParam(SR.SymbolParam) is Symbol symbol)
            {
                _selectedConnectionId = symbol.ConnectionId;
                IsConnected = Core.Instance.Connections.Connected.Any(c => c.Id == _selectedConnectionId);
            }

            // Preselects the group found by the first mapped key's text, which fills the edit area
            // with the dates just received and sets that panel's Collapsed to true. If that group
            // is already selected, the setter returns early and the drop-down keeps its earlier
            // dates.
            if (_settingsToObject.Count > 0)
            {
                var groupKey = _settingsToObject.First().Key.Text;
                AddEdit(groupKey, true);
            }

        }

        /// <summary>
        /// Retranslates the titles of the two fixed combo items and every group panel. The item
        /// values stay as the keys, since the drop-down handler compares values, not titles.
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            if(_noLimitationCombo != null)
            {
                _noLimitationCombo.Title = loc._(LOC_ALL, default, typeof(OptionAnalyticsStrategyScreen));
            }

            if (_noAllowedOptionsCombo != null)
            {
                _noAllowedOptionsCombo.Title = loc._(LOC_NONE, default, typeof(OptionAnalyticsStrategyScreen));
            }

            if (_panelsGroup.Count > 0)
            {
                foreach(var panel in _panelsGroup)
                {
                    panel.Localize();
                }
            }
        }
        /// <summary>
        /// Each handler is detached before its controller is disposed, and then
        /// ResetAddStrategyPanel disposes the group panels and empties their container before the
        /// base dispose.
        /// </summary>
        public override void Dispose()
        {
            if (_strategyNameViewController != null)
            {
                _strategyNameViewController?.Dispose();
            }
            if (_strategyFilterViewController != null)
            {
                _strategyFilterViewController.ValueChanged -= _strategyFilterViewController_ValueChanged;
                _strategyFilterViewController.Dispose();
            }
            if (_strategyStructureViewController != null)
            {
                _strategyStructureViewController?.Dispose();
            }
            if (_strategyDescriptionViewController != null)
            {
                _strategyDescriptionViewController?.Dispose();
            }
            if (_allowedOptionsViewController != null)
            {
                _allowedOptionsViewController.ValueChanged -= _allowedOptionsViewController_ValueChanged;
                _allowedOptionsViewController?.Dispose();
            }
            if (_addButtonViewController != null)
            {
                _addButtonViewController.Click -= AddOptionWithParameters;
                _addButtonViewController.Dispose();
            }
            if (_cancelButtonViewController != null)
            {
                _cancelButtonViewController.Click -= HandleCancelButtonClick;
                _cancelButtonViewController.Dispose();
            }
            ResetAddStrategyPanel();
            base.Dispose();
        }

        /// <summary>
        /// Recomputes IsConnected from the current connections each time it is called, sets footer
        /// visibility to match and declares no connection dependency. This can show the buttons
        /// even when there are no expiration dates.
        /// </summary>
        public override ConnectionDependency GetConnectionStateDependency()
        {
            IsConnected = Core.Instance.Connections.Connected.Any(c => c.Id == _selectedConnectionId);
            FooterButtonsVisibility = (this.IsConnected);
            return ConnectionDependency.NoDependency;
        }

        /// <summary>
        /// Toggles collapse on auto-collapsing groups and selects only groups whose child list is
        /// empty. A null settings group or child list gives null, which is not equal to 0, so such
        /// a group is never selected.
        /// </summary>
        private void _panel_Click(ViewController sender, EventArgs e)
        {
            if (sender is SettingsGroupViewController viewController)
            {
                if (viewController.IsNeedAutoCollapse)
                    viewController.Collapsed = !viewController.Collapsed;
                if (viewController.SettingsGroup?.ChildGroups?.Count() == 0)
                    SelectedGroup = viewController;
            }
        }

        /// <summary>
        /// A string value equal to Loc.All allows every expiration date, and a DateTime value
        /// narrows the allowed dates to that one date. Any other value, such as the none item's
        /// key, leaves the previous allowed dates unchanged.
        /// </summary>
        private void _allowedOptionsViewController_ValueChanged(ViewController sender)
        {
            string selectedValue = (_allowedOptionsViewController.SelectedItem.Value as string);
            if (selectedValue != null && selectedValue == Loc.All)
            {
                _strategyAllowedOptions = _expirationDates;
            }
            else
            {
                DateTime selectedDate;
                IComparable value = _allowedOptionsViewController.SelectedItem.Value;
                if (value is DateTime)
                {
                    selectedDate = (DateTime)value;

                    _strategyAllowedOptions = new List<DateTime> { selectedDate };
                }
            }
                
        }

        #region Methods

        /// <summary>
        /// Closes the window without calling the add callback.
        /// </summary>
        private void HandleCancelButtonClick(object sender, EventArgs e)
        {
            Window?.Close();
        }

        /// <summary>
        /// The name is read on the calling thread, with the fallback applied when it is empty. The
        /// callback then runs on a thread-pool task so the window can close at once. The lambda
        /// reads _selectedStrategy and _strategyAllowedOptions only when the task runs, and the
        /// task is not awaited.
        /// </summary>
        private void AddOptionWithParameters(object sender, EventArgs e)
        {
            var strategyName = string.IsNullOrEmpty(_strategyNameViewController.Text) ? UNKNOWN_STRATEGY_NAME : _strategyNameViewController.Text;
            _ = Task.Run(() =>
            {
                _addOptionStrategyCallback?.Invoke(strategyName, _selectedStrategy, _strategyAllowedOptions);
            });
            Window?.Close();
        }

        private void _strategyFilterViewController_ValueChanged(ViewController sender)
        {
            FilterCancellationTokenSourceDebounce();
        }

        /// <summary>
        /// For each catalog category it keeps the strategies whose name contains filterText,
        /// ignoring case, and records each kept one in _settingsToObject under its new group. A
        /// panel is created only for a category with at least one match. Numbers step by 10, so
        /// three matches in a category get 10, 20, 30, and the matching categories get 10, 20, and
        /// so on, skipping empty ones.
        /// </summary>
        private void FillStrategyGroups(string filterText)
        {
            var id = 0;
            foreach (var structure in _strategies.DefinedStrategies)
            {
                var data = new List<StrategySettingsGroup>();
                var pos = 0;
                foreach (var value in structure.Value)
                {
                    if (string.IsNullOrEmpty(filterText) ||
                       (value.Name.Contains(filterText, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        var item = new StrategySettingsGroup(value.Name, pos += 10, new List<StrategySettingsGroup>());
                        data.Add(item);
                        _settingsToObject[item] = value;
                    }
                }
                if (data.Count != 0)
                {
                    var panel = new SettingsGroupViewController(this.Window.Browser, GROUPS_CONTAINER_ID,
                        new StrategySettingsGroup(structure.Key, id += 10, data), null);
                    panel.Initialize();
                    panel.Populate();
                    panel.Localize();
                    panel.GroupClicked += _panel_Click;
                    _panelsGroup.Add(panel);
                }
            }
        }

        /// <summary>
        /// Puts the footer into its reset style and hides its buttons; used when the selection has
        /// no strategy.
        /// </summary>
        private void ResetPanel()
        {
            Window.Browser.UpdateHtml(FOOTER_BUTTONS_CONTAINER_ID, HtmlAction.Display, SR.ResetStyle);
            FooterButtonsVisibility = false;
        }

        /// <summary>
        /// Fills the edit area for one strategy, showing the footer only when connected and at
        /// least one date exists. With two or more dates the list starts with the all item, so
        /// every date is the default. With one date, that date is the only, default item and the
        /// drop-down is disabled. With none, the none item is selected, the earlier items stay and
        /// the drop-down is disabled.
        /// </summary>
        private void AddEdit(OptionStrategy enity, IEnumerable<DateTime> expirationDates)
        {
            Window.Browser.UpdateHtml(FOOTER_BUTTONS_CONTAINER_ID, HtmlAction.Display, SR.EditStyle);
            
            var expirationsCount = expirationDates.Count();
            FooterButtonsVisibility = IsConnected && expirationsCount > 0;
            if (expirationsCount > 0)
            {
                var comboItems = new List<ComboItem>();
                if (expirationsCount > 1)
                    comboItems.Add(_noLimitationCombo);
                comboItems.AddRange(expirationDates.Select(e => new ComboItem(Utils.AsStringOptionDate(e), e)).ToList());
                _allowedOptionsViewController.Items = comboItems;
                _allowedOptionsViewController.SelectedItem = comboItems.FirstOrDefault();
            }
            else
                _allowedOptionsViewController.SelectedItem = _noAllowedOptionsCombo;

            _allowedOptionsViewController.Enabled = expirationsCount > 1;
            _strategyNameViewController.Text =
                string.IsNullOrEmpty(enity.Name) ? UNKNOWN_STRATEGY_NAME : enity.Name;

            _strategyStructureViewController.Text = enity.Structure.Definition;
            _strategyDescriptionViewController.Text = enity.Description;

            Window.Browser.UpdateHtml(IMAGE_ID, HtmlAction.AppendImage, enity.RelativeImagePath);
        }

        /// <summary>
        /// Walks the panels in list order and selects the first group that FindGroup returns for
        /// the text, setting that panel's Collapsed to the flag and stopping there. Empty text or
        /// no match changes nothing.
        /// </summary>
        private void AddEdit(string filterText, bool IsNeedAutoCollapse)
        {
            if (string.IsNullOrEmpty(filterText))
            {
                return;
            }
            foreach (var panel in _panelsGroup)
            {
                var selectedGroup = panel.FindGroup(filterText);
                if (selectedGroup != null)
                {
                    SelectedGroup = selectedGroup;
                    panel.Collapsed = IsNeedAutoCollapse;
                    return;
                }
            }
        }

        /// <summary>
        /// Unsubscribes and disposes every group panel, empties the list and clears the container's
        /// HTML so a rebuild starts from nothing. Entries in _settingsToObject are kept.
        /// </summary>
        private void ResetAddStrategyPanel()
        {
            if (_panelsGroup != null)
            {
                foreach (var panel in _panelsGroup)
                {
                    panel.GroupClicked -= _panel_Click;
                    panel?.Dispose();
                }
                _panelsGroup.Clear();
            }
            Window.Browser.UpdateHtml(GROUPS_CONTAINER_ID, HtmlAction.InnerHtml, string.Empty);
        }

        /// <summary>
        /// Waits 500 ms, and if a newer change cancels the token meanwhile, Task.Delay throws
        /// TaskCanceledException and the rebuild is skipped. Otherwise it rebuilds the groups from
        /// the current filter text and collapses every panel when that text is not empty.
        /// </summary>
        private async void FilterAsync(CancellationToken cancellationToken)
        {
            try
            {
                await Task.Delay(500, cancellationToken);
                // Filter
                ResetAddStrategyPanel();
                FillStrategyGroups(_strategyFilterViewController.Text);
                if (!string.IsNullOrEmpty(_strategyFilterViewController.Text))
                {
                    foreach (var panel in _panelsGroup)
                    {
                        panel.Collapsed = true;
                    }
                }
            }
            catch (TaskCanceledException)
            {
                return;
            }
        }

        /// <summary>
        /// Cancels any pending filter run and starts a new one with a fresh token. If "bu" and then
        /// "bull" are typed within 500 ms, the "bu" run is cancelled and only "bull" rebuilds the
        /// list.
        /// </summary>
        private void FilterCancellationTokenSourceDebounce()
        {
            _filterCancellationTokenSource?.Cancel();
            _filterCancellationTokenSource = new CancellationTokenSource();
            FilterAsync(_filterCancellationTokenSource.Token);
        }
        #endregion
    }
}
