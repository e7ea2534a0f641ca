/*
 * Drives a modal popup that edits one table column's filter. Populate takes a TableFilterMenu from
 * the plugin parameters, writes a header, then builds string, number or date controls according to
 * the menu's runtime type. Each control handler writes the new value into the shared filterMenu,
 * fires the menu's callback so the owner can refilter, and refreshes which of two header elements
 * is shown. Handlers are removed before the markup is rebuilt and added again afterwards, so
 * calling Populate again leaves no duplicates. Choosing a preset date range or cancelling
 * filtering closes the window, and deactivation raises the plugin's declared event.
 */
namespace TableFilterPopupPlugin;

using System;
using System.Drawing;
using StringResources;
using TableFilterPopupPlugin.ViewControllers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController;
// The folder's own number range (the platform has one of that name too).
using NumberRangeViewController = TableFilterPopupPlugin.ViewControllers.NumberRangeViewController;


public sealed class FilterPopupPlugin : Plugin
{
    /// <summary>
    /// String filters with more than this many items get a search box: 10 items show none, 11 items
    /// show one.
    /// </summary>
    private const int SelectionCountToShowSearchFilter = 10;
    private const string FilterManagerButton = "filter_manager";
    private const string SeparatorTemplate = "separator";
    private const string DatetimeTemplate = "datetime";
    private const string CancelFilteringButton = "cancel_filtering";
    private const string LabelFiltering = "label_filtering";
    private const string CustomTemplate = "none";

    /// <summary>
    /// The menu being edited, set by Populate and read by every handler; until a Populate call
    /// supplies one, the handlers' type checks fail and they change nothing.
    /// </summary>
    private TableFilterMenu filterMenu;

    public override Size DefaultSize => new(300, 400);

    public static PluginInfo GetInfo()
    {
        // Declares a modal, non-resizable window centred on its owner and destroyed on close, and
        // lists the single event that OnWindowDeactivated raises.
        var info = new PluginInfo
        {
            Name = StringTable.쒵(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                CachingBehavior = CachingBehavior.DestroyWhenClosed,
                WindowBehavior = NativeWindowBehavior.Modal,
                ResizeMode = NativeResizeMode.NoResize,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterOwner,
                WindowDefaultSizeType = NativeWindowDefaultSizeType.Default,
                ShowInTaskbar = false,
            },
            SupportedEvents = new string[] { StringTable.쓢() },
        };
        return info;
    }

    public override void Initialize()
    {
        base.Initialize();
        // Deactivation is wired once here rather than in Populate, so repopulating does not
        // subscribe it again.
        Window.DeactivatedNative += OnWindowDeactivated;
    }

    public override void Populate(PluginParameters? args = null)
    {
        base.Populate(args);
        // Without a TableFilterMenu argument the window is left as it is, and filterMenu keeps any
        // earlier menu.
        if (args?.GetParam(StringTable.쓀()) is not TableFilterMenu menu)
        {
            return;
        }
        filterMenu = menu;
        // Handlers are detached before the markup is rebuilt, so that AddEventHandlers at the end
        // does not register them a second time.
        RemoveEventHandlers();
        // Empties the container so that controls from an earlier Populate are not stacked under
        // the new ones.
        Window.Browser.UpdateHtml(StringTable.쓴(), HtmlAction.AddInner, string.Empty);
        Window.Browser.InsertTemplate(StringTable.쒇(), StringTable.쒇());
        Window.Browser.InsertTemplate(StringTable.쑻(), StringTable.쑻());
        // The header text is a localized format string with the localized column name as its
        // single argument.
        Window.Browser.UpdateHtml(StringTable.쑻(), HtmlAction.AddInner, string.Format(
            loc._(StringTable.쒁(), null, StringTable.쓺()), loc._(menu.ColumnName, null, StringTable.쓺())));
        Window.Browser.UpdateHtml(StringTable.쓠(), HtmlAction.AddInner,
            loc._(StringTable.쒤(), null, StringTable.쓺()));
        InsertSeparator();
        // Menus of any other type get only the header and separators.
        switch (menu)
        {
            case TableStringFilterMenu sm:
                PopulateStringFilter(sm);
                break;
            case TableNumberFilterMenu nm:
                PopulateNumberFilter(nm);
                break;
            case TableDateFilterMenu dm:
                PopulateDateFilter(dm);
                break;
        }
        // The filter-manager template is inserted under the same flag that AddEventHandlers
        // checks, so its handler is bound only when the element exists.
        if (menu.AllowFiltrerManager)
        {
            InsertSeparator();
            Window.Browser.InsertTemplate(StringTable.쓖(), StringTable.쓖());
        }
        AddEventHandlers();
        // Sets the starting header state from the menu as it was passed in.
        UpdateCancelFilteringVisibility();
    }

    /// <summary>
    /// Raises the event listed in GetInfo's SupportedEvents each time the window loses activation.
    /// </summary>
    private void OnWindowDeactivated(INativeWindow window) => RizeEvent(StringTable.쓢());

    private void AddEventHandlers()
    {
        Window.Browser.AddEventHandler(StringTable.쒇(), StringTable.쓯(), OnCancelFilteringClick, true, StringTable.쒉());
        if (filterMenu.AllowFiltrerManager)
        {
            Window.Browser.AddEventHandler(StringTable.쓖(), StringTable.쓯(), OnFilterManagerClick, true, StringTable.쒉());
        }
    }

    private void RemoveEventHandlers()
    {
        Window.Browser.RemoveEventHandler(StringTable.쒇(), StringTable.쓯(), OnCancelFilteringClick);
        // Both handlers are removed whatever AllowFiltrerManager says now, because the previous
        // menu may have allowed the filter manager.
        Window.Browser.RemoveEventHandler(StringTable.쓖(), StringTable.쓯(), OnFilterManagerClick);
    }

    private void OnCancelFilteringClick(string id, object data)
    {
        // The owner clears its filter through ClearRequested; the visibility refresh after it
        // reads IsFilterApplied once that clearing has run.
        filterMenu?.ClearRequested?.Invoke();
        UpdateCancelFilteringVisibility();
        Window.Close();
    }

    private void OnFilterManagerClick(string id, object data)
    {
    }

    private void PopulateDateFilter(TableDateFilterMenu menu)
    {
        // Start and end pickers share one template and start from the menu's current bounds;
        // changes come back through OnStartDateChanged and OnEndDateChanged.
        var startDateControler = new LabeledDateTimeViewController(Window.Browser, StringTable.쒊());
        startDateControler.Initialize();
        startDateControler.Populate();
        startDateControler.SelectedDate = menu.StartDate;
        startDateControler.ValueChanged += OnStartDateChanged;
        startDateControler.Text = loc._(StringTable.쓏(), null, StringTable.쓺());
        var endDateControler = new LabeledDateTimeViewController(Window.Browser, StringTable.쒊());
        endDateControler.Initialize();
        endDateControler.Populate();
        endDateControler.SelectedDate = menu.EndDate;
        endDateControler.ValueChanged += OnEndDateChanged;
        endDateControler.Text = loc._(StringTable.쒹(), null, StringTable.쓺());
        InsertSeparator();
        // Each preset's start is fixed from DateTime.Now while the popup is built, so the
        // seven-day item made at 10:00 starts at 10:00 seven days earlier, even if it is clicked
        // minutes later.
        AddPredefinedDateRange(loc._(StringTable.쒜(), null, StringTable.쓺()), DateTime.Now.AddDays(-1));
        AddPredefinedDateRange(loc._(StringTable.쒌(), null, StringTable.쓺()), DateTime.Now.AddDays(-7));
        AddPredefinedDateRange(loc._(StringTable.쒿(), null, StringTable.쓺()), DateTime.Now.AddMonths(-1));
    }

    private void AddPredefinedDateRange(string text, DateTime startDate)
    {
        // The label and start date travel in a SelectItem, so the click handler gets the date back
        // as item.Value.
        var item = new PredefinedDateRangeViewController(Window.Browser, new SelectItem(text, startDate),
            StringTable.쓮());
        item.Initialize();
        item.Populate();
        item.ValueSelected += OnPredefinedDateRangeSelected;
    }

    private void OnPredefinedDateRangeSelected(SelectItem item)
    {
        if (filterMenu is not TableDateFilterMenu dateMenu)
        {
            return;
        }
        // The end is set to one day past the moment of the click; a value that is not a DateTime
        // leaves both bounds alone, but the menu is still notified and the window still closes.
        if (item.Value is DateTime date)
        {
            dateMenu.StartDate = date;
            dateMenu.EndDate = DateTime.Now.AddDays(1);
        }
        dateMenu.ValueChanged?.Invoke();
        UpdateCancelFilteringVisibility();
        Window.Close();
    }

    private void PopulateNumberFilter(TableNumberFilterMenu menu)
    {
        // The range editor starts from the menu's MoreEqualThan and LessThan and reports each
        // edited bound separately.
        var controller = new NumberRangeViewController(Window.Browser, menu.MoreEqualThan, menu.LessThan);
        controller.MinValueChanged += OnMinValueChanged;
        controller.MaxValueChanged += OnMaxValueChanged;
        controller.Initialize();
        controller.Populate();
    }

    private void OnMinValueChanged(decimal? value)
    {
        if (filterMenu is not TableNumberFilterMenu numberMenu)
        {
            return;
        }
        // A null value, which comes from an emptied input, clears this bound in the menu.
        numberMenu.MoreEqualThan = value;
        numberMenu.ValueChanged?.Invoke();
        UpdateCancelFilteringVisibility();
    }

    private void OnMaxValueChanged(decimal? value)
    {
        if (filterMenu is not TableNumberFilterMenu numberMenu)
        {
            return;
        }
        numberMenu.LessThan = value;
        numberMenu.ValueChanged?.Invoke();
        UpdateCancelFilteringVisibility();
    }

    private void OnStartDateChanged(ViewController controller)
    {
        if (filterMenu is not TableDateFilterMenu dateMenu)
        {
            return;
        }
        // The labeled picker passes on its inner DateTimeViewController as the sender, which is
        // why the sender is cast to that type.
        if (controller is not DateTimeViewController dateController)
        {
            return;
        }
        dateMenu.StartDate = dateController.SelectedDate;
        dateMenu.ValueChanged?.Invoke();
        UpdateCancelFilteringVisibility();
    }

    private void OnEndDateChanged(ViewController controller)
    {
        if (filterMenu is not TableDateFilterMenu dateMenu)
        {
            return;
        }
        if (controller is not DateTimeViewController dateController)
        {
            return;
        }
        dateMenu.EndDate = dateController.SelectedDate;
        dateMenu.ValueChanged?.Invoke();
        UpdateCancelFilteringVisibility();
    }

    private void PopulateStringFilter(TableStringFilterMenu menu)
    {
        if (menu.Items.Count > SelectionCountToShowSearchFilter)
        {
            var searchController = new SearchFieldTemplateViewController(Window.Browser, StringTable.쑾());
            searchController.Initialize();
            searchController.Populate();
            // Puts the menu's existing FilterString back into the field when it has one.
            if (!string.IsNullOrEmpty(menu.FilterString))
            {
                searchController.viewController.Text = menu.FilterString;
            }
            searchController.ValueChanged += OnSearchTextChanged;
            // A separator sits between the search box and the item list.
            Window.Browser.InsertTemplate(StringTable.쓎(), StringTable.쓎());
        }
        Window.Browser.InsertTemplate(StringTable.쓤(), StringTable.쓤());
        foreach (var item in menu.Items)
        {
            // Each item gets its own controller in the list container; the controller's Changed
            // event hands back the item whose check state flipped.
            var itemController = new global::FilterPopupPlugin.FilterMenuItemViewController(Window.Browser, item, StringTable.쓤());
            itemController.Changed += OnItemCheckedChanged;
            itemController.Initialize();
            itemController.Populate();
            itemController.Tooltip = item.ToolTipText;
        }
    }

    private void OnSearchTextChanged(ViewController controller)
    {
        if (controller is not SearchFieldTemplateViewController searchController)
        {
            return;
        }
        if (filterMenu is not TableStringFilterMenu stringMenu)
        {
            return;
        }
        // Matching is a case-insensitive substring test on each item's Key, and an empty search
        // shows every item. Only the Visible flags change here; no menu callback fires.
        var searchText = searchController.viewController.Text.ToLower();
        foreach (var item in stringMenu.Items)
        {
            item.Visible = item.Key.ToLower().Contains(searchText);
        }
    }

    private void OnItemCheckedChanged(TableStringFilterMenuItem item)
    {
        if (filterMenu is TableStringFilterMenu stringMenu)
        {
            // Forwards the flipped item to the owner before the header state is refreshed.
            stringMenu.ItemCheckedChanged?.Invoke(item);
        }
        UpdateCancelFilteringVisibility();
    }

    private void InsertSeparator()
    {
        Window.Browser.InsertTemplate(StringTable.쓎(), StringTable.쓎());
    }

    private void UpdateCancelFilteringVisibility()
    {
        if (filterMenu == null)
        {
            return;
        }
        // The two elements swap: with a filter applied and the cancel button allowed, the cancel
        // element shows and the header element hides, otherwise the reverse. For example,
        // IsFilterApplied true with AllowCancelFilteringButton false still shows the header.
        var isFilterApplied = filterMenu.IsFilterApplied && filterMenu.AllowCancelFilteringButton;
        Window.Browser.UpdateHtml(StringTable.쒇(), isFilterApplied ? HtmlAction.Visible : HtmlAction.Invisible, StringTable.쒮());
        Window.Browser.UpdateHtml(StringTable.쑻(), isFilterApplied ? HtmlAction.Invisible : HtmlAction.Visible, StringTable.쒮());
    }
}
