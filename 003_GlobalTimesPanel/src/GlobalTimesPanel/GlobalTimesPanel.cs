/*
 * Hosts a panel of clocks in a browser view. A ClocksModel holds the Clock data and a
 * ClocksPresenter turns model changes into ClockView objects, which this panel serializes to JSON
 * and pushes into the page through UpdateHtml. Toolbar buttons and right-click menus create, copy,
 * delete or bulk-edit clocks through the model. Per-clock edits come back through ClockController
 * commit callbacks that update the model, and PanelSettings changes restyle the container and push
 * new style and time formats to the model. Initialize must run before other members because it
 * creates the model, presenter, settings and buttons.
 */
namespace GlobalTimesPanel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.Json;
using Controllers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
/// <summary>
/// A global working hours panel.
/// </summary>
public sealed class GlobalTimesPanel : Plugin
{
    /// <summary>
    /// Clocks content element identifier.
    /// </summary>
    private const string ClocksContentId = "clockscont";
    /// <summary>
    /// Toolbar wrapper element identifier.
    /// </summary>
    private const string ToolbarWrapperId = "toolbarwrapper";
    /// <summary>
    /// Element identifier shown when there are no clocks.
    /// </summary>
    private const string NotFoundId = "notfound";
    /// <summary>
    /// Panel clocks container element identifier.
    /// </summary>
    private const string ClocksContainerId = "clocksContainer";
    /// <summary>
    /// Defines separate mode to view clocks.
    /// </summary>
    private const string SeparateClass = "separate";
    /// <summary>
    /// Defines default clocks style class.
    /// </summary>
    private const string DefaultClass = "";
    /// <summary>
    /// Defines digital inline mode to view clocks.
    /// </summary>
    private const string DigitalInlineClass = "digitalInline";
    /// <summary>
    /// Defines mode where label is under clock to view clocks.
    /// </summary>
    private const string LabelBelowClass = "labelBelow";
    /// <summary>
    /// Defines default visual line break CSS class.
    /// </summary>
    private const string BreakLineClass = "breakline";
    /// <summary>
    /// Defines default visual line break length when used.
    /// </summary>
    private const string BreakLineLength = "";
    /// <summary>
    /// Defines align center clocks style.
    /// </summary>
    private const string AlignCenterClass = "alignCenter";
    /// <summary>
    /// Defines align right clocks style.
    /// </summary>
    private const string AlignRightClass = "alignRight";
    /// <summary>
    /// Starts true and is flipped only by ToggleToolbar, so it has to stay in step with what the
    /// page currently shows.
    /// </summary>
    private bool isToolbarVisible = true;
    /// <summary>
    /// Last clock style and time format pushed to the model. OnSettingsChanged compares
    /// PanelSettings against these so it calls SetFormat only on a real change, and new clocks take
    /// them as defaults.
    /// </summary>
    private ClockStyleType clockStyleType;
    private TimeFormat timeFormat;
    /// <summary>
    /// Created in Initialize and null before it, which is why OnAsyncTimer guards the model with a
    /// null-conditional call.
    /// </summary>
    private ClocksModel clocksModel;
    private ClocksPresenter clocksPresenter;
    private PanelSettings panelSettings;
    private ButtonViewController addClockButton;
    private ButtonViewController settingsButton;
    private ButtonViewController editClocksButton;
    /// <summary>
    /// Shown in the empty-panel state and wired to the same handler as the toolbar add button.
    /// </summary>
    private ButtonViewController placeholderAddClockButton;
    /// <inheritdoc/>
    public override bool UseCloseConfirmation
    {
        get
        {
            // The flag is read from and written to ShowConfirmationOnClosePanel on PanelSettings;
            // no separate field holds it here.
            return PanelSettings.ShowConfirmationOnClosePanel;
        }
        set
        {
            PanelSettings.ShowConfirmationOnClosePanel = value;
        }
    }
    /// <inheritdoc/>
    public override IList<SettingItem> Settings
    {
        get
        {
            var settings = base.Settings;
            var clocksSettings = new List<SettingItem>();

            foreach (var clock in clocksModel.Clocks)
            {
                // A throwaway ClockController is built per clock only to read its settings; each
                // clock becomes one group inside the clocks group.
                var clockSettings = new ClockController(clock).Settings;
                clocksSettings.Add(new SettingItemGroup(a.k.쒳(), clockSettings));
            }
            // These three entries are hidden, so toolbar state, clocks and panel settings are
            // stored with the panel without showing in the settings UI. The setter reads them back
            // by the same keys.
            settings.Add(new SettingItemBoolean(a.k.쒴(), isToolbarVisible) { VisibilityMode = VisibilityMode.Hidden });
            settings.Add(new SettingItemGroup(a.k.쒸(), clocksSettings) { VisibilityMode = VisibilityMode.Hidden });
            settings.Add(new SettingItemGroup(a.k.쒋(), panelSettings.Settings) { VisibilityMode = VisibilityMode.Hidden });

            return settings;
        }
        set
        {
            // Wraps the incoming list for lookup by the same keys the getter writes.
            var settingsDictionary = new SettingsHolder(value);

            // The close-confirmation flag is applied only when the change reason is user input;
            // values arriving for any other reason leave the current flag as it is.
            if (settingsDictionary.TryGetValue(a.k.쒮(), out var useCloseConfirmation) && useCloseConfirmation.ValueChangingReason == SettingItemValueChangingReason.UserInput)
            {
                UseCloseConfirmation = (bool)useCloseConfirmation.Value;
            }

            if (settingsDictionary.TryGetValue(a.k.쒋(), out var itemSettings))
            {
                // A value that is not a List<SettingItem> is ignored and leaves the current panel
                // settings in place.
                if (itemSettings.Value is List<SettingItem> itemsSettings)
                {
                    panelSettings.Settings = itemsSettings;
                }
            }

            if (settingsDictionary.TryGetValue(a.k.쒸(), out var clocksSettings))
            {
                if (clocksSettings.Value is List<SettingItem> clocksSettingsList)
                {
                    // Each stored clock group is replayed into a fresh Clock through a
                    // ClockController and saved to the model. An empty or missing list leaves the
                    // model unchanged and the placeholder shown.
                    foreach (var clockSettings in clocksSettingsList)
                    {
                        var clockSettingsController = new ClockController(new Clock());
                        clockSettingsController.Settings = (List<SettingItem>)clockSettings.Value;
                        clocksModel.SaveClock(clockSettingsController.Clock);
                        HideNoClocksPlaceholder();
                    }
                }
            }

            if (settingsDictionary.TryGetValue(a.k.쒴(), out var toolbarVisibility))
            {
                // ToggleToolbar flips the current state, so it is called only when the saved
                // value differs from what is currently shown.
                if ((bool)toolbarVisibility.Value != isToolbarVisible)
                {
                    ToggleToolbar();
                }
            }

            // Base settings are applied after the panel-specific entries have been consumed.
            base.Settings = value;
        }
    }
    #region Methods
    /// <summary>
    /// Gets plugin info.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        // Describes the panel to the host: Misc group, settings allowed, and a panel window
        // without a full-screen button.
        return new PluginInfo
        {
            Name = a.k.쒆(),
            Title = loc.key(a.k.쒱()),
            Group = PluginGroup.Misc,
            ShortName = a.k.쓩(),
            AllowSettings = true,
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
            {
                AllowFullScreenButton = false
            },
            CustomProperties = new Dictionary<string, object>() { { a.k.쒅(), true } },
        };
    }
    /// <inheritdoc/>
    protected override void ShowPanelSettings(string group = "View", ICustomizable customizable = null)
    {
        // Ignores the passed group and customizable and opens the settings with this panel's own
        // panelSettings object.
        base.ShowPanelSettings(a.k.쓭(), panelSettings);
    }
    #endregion
    #region Overrides
    /// <inheritdoc/>
    public override Size DefaultSize => new(UnitSize.Width * 2, Convert.ToInt32(UnitSize.Height * 1.5));
    /// <inheritdoc/>
    public override void Initialize()
    {
        base.Initialize();

        // Model, presenter and settings are created here rather than at construction, so members
        // that use them assume Initialize has already run.
        clocksModel = new();
        clocksPresenter = new();
        panelSettings = new();

        // Snapshots the starting formats that OnSettingsChanged later compares against.
        clockStyleType = panelSettings.ClockStyleType;
        timeFormat = panelSettings.TimeFormat;

        Window.Browser.AddEventHandler(a.k.쒖(), a.k.쓶(), OnContainerRightClick, true, a.k.쓂()); // Add right click event handler for clocks container.
        Window.Browser.AddEventHandler(a.k.쒽(), a.k.쓨(), OnClockRightClick, true, a.k.쓂()); // Add right click event handler for clock item.

        Window.Browser.UpdateHtml(a.k.쒁(), HtmlAction.Replace, a.k.쒎());

        addClockButton = new(Window.Browser, a.k.쓔());
        addClockButton.Initialize();
        addClockButton.Click += OnAddClockClick;
        addClockButton.Populate();

        editClocksButton = new(Window.Browser, a.k.쓓());
        editClocksButton.Initialize();
        editClocksButton.Click += OnEditClocksClick;

        settingsButton = new(Window.Browser, a.k.쓫());
        settingsButton.Initialize();
        settingsButton.Click += OnSettingsClick;

        placeholderAddClockButton = new(Window.Browser, a.k.쑼());
        placeholderAddClockButton.Initialize();
        placeholderAddClockButton.Click += OnAddClockClick;

        // Events flow from model to presenter to this panel. Model add, update and remove feed the
        // presenter, whose view events update the page, and OnClockRemoved also listens to the
        // model so the placeholder returns when the last clock goes.
        panelSettings.SubscribeChanged(OnSettingsChanged);
        clocksPresenter.SubscribeViewAdded(OnClockViewAdded);
        clocksPresenter.SubscribeViewUpdated(OnClockViewUpdated);
        clocksPresenter.SubscribeViewRemoved(OnClockViewRemoved);
        clocksModel.SubscribeClockAdded(clocksPresenter.AddClock);
        clocksModel.SubscribeClockUpdated(clocksPresenter.UpdateClock);
        clocksModel.SubscribeClockRemoved(clocksPresenter.RemoveClock);
        clocksModel.SubscribeClockRemoved(OnClockRemoved);

        // The panel starts in the empty state; the first clock view added hides the placeholder
        // again.
        ShowNoClocksPlaceholder();
    }
    private void OnSettingsChanged(PanelSettings settings)
    {
        // Example: changing only the clock style gives one SetFormat call with the new
        // ClockStyleType and none for the unchanged time format.
        if (panelSettings.ClockStyleType != clockStyleType)
        {
            clockStyleType = panelSettings.ClockStyleType;
            clocksModel.SetFormat(clockStyleType);
        }

        if (panelSettings.TimeFormat != timeFormat)
        {
            timeFormat = panelSettings.TimeFormat;
            clocksModel.SetFormat(timeFormat);
        }

        // Class fragments are appended in a fixed order (containment, overflow, alignment, label
        // placement) and applied in one Class update at the end.
        var styleClass = a.k.쒬();

        // Separated mode also styles with the selected theme's internal border color; both
        // branches push the container color to the page.
        if (settings.IsItemsContainmentSeparated)
        {
            styleClass += a.k.쒨();

            Window.Browser.UpdateHtml(a.k.쒽(), HtmlAction.Style, settings.ContainerColor.ColorToRGBAForCSS());
            Window.Browser.UpdateHtml(a.k.쒽(), HtmlAction.Style, Application.Instance.Themes.SelectedTheme.WindowInternalBorderColor.ColorToRGBAForCSS());
            Window.Browser.UpdateHtml(a.k.쒁(), HtmlAction.Replace, a.k.쓱() + settings.ContainerColor.ColorToRGBAForCSS() + a.k.쓃());
        }
        else
        {
            Window.Browser.UpdateHtml(a.k.쒽(), HtmlAction.Style, settings.ContainerColor.ColorToRGBAForCSS());
            Window.Browser.UpdateHtml(a.k.쒁(), HtmlAction.Replace, a.k.쓱() + settings.ContainerColor.ColorToRGBAForCSS() + a.k.쓃());
        }

        if (settings.IsItemsOverflowAutoNewLine)
        {
            styleClass += a.k.쒡();
        }

        // An alignment other than Left, Center or Right adds no fragment.
        switch (settings.NativeAlignment)
        {
            case NativeAlignment.Left:
                styleClass += a.k.쒪();
                break;
            case NativeAlignment.Center:
                styleClass += a.k.쓟();
                break;
            case NativeAlignment.Right:
                styleClass += a.k.쒣();
                break;
        }

        switch (settings.ItemLabelPlacment)
        {
            case ItemLabelPlacement.Digital:
                styleClass = styleClass ?? a.k.쒁();
                break;
            case ItemLabelPlacement.Compact:
                styleClass += a.k.쓆();
                break;
            case ItemLabelPlacement.Stacked:
                styleClass += a.k.쓲();
                break;
        }

        Window.Browser.UpdateHtml(a.k.쒽(), HtmlAction.Class, styleClass);
    }
    private void OnClockRemoved(string clockID)
    {
        // Restores the empty-state placeholder only when this removal leaves the model with no
        // clocks.
        if (clocksModel.IsEmpty())
        {
            ShowNoClocksPlaceholder();
        }
    }
    private void OnAddClockClick(object sender, EventArgs e)
    {
        // The clock is created with the current panel defaults and saved before its settings open,
        // so a later commit only has to update an existing clock.
        var clock = new Clock(clockStyleType, timeFormat);
        clocksModel.SaveClock(clock);
        var clockSettings = CreateClockController(clock);
        OpenClockSettings(clockSettings);
    }
    private void OnEditClocksClick(object sender, EventArgs e)
    {
        OpenClocksEditor();
    }
    private void OnSettingsClick(object sender, EventArgs e)
    {
        ShowPanelSettings(a.k.쓭(), null);
    }
    private void OnContainerRightClick(string domElementID, object rightClickInfo)
    {
        // The menu is shown by sending an open-plugin command that carries the menu object as a
        // parameter, not by drawing it here.
        var contextMenu = new NativeContextMenu()
        {
            Items = new List<NativeMenuItem>()
            {
                new()
                {
                    Text = loc._(a.k.쓥(), null, a.k.쒺()),
                    Action = OnAddClockMenuItemClick
                },
                new()
                {
                    Text = loc._(a.k.쒧(), null, a.k.쒺()),
                    Action = OnEditClocksMenuItemClick
                },
                new()
                {
                    Text = loc._(a.k.쓚(), null, a.k.쒺()),
                    Action = OnToggleToolbarMenuItemClick
                },
                new()
                {
                    Text = loc._(a.k.쓣(), null, a.k.쒺()),
                    Action = OnSettingsMenuItemClick
                }
            }
        };

        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = a.k.쒭(),
            Parameters = new PluginParameters(a.k.쓇(), contextMenu)
        });
    }
    private void OnClockRightClick(string domElementID, object rightClickInfo)
    {
        var info = rightClickInfo as System.Dynamic.ExpandoObject;

        // Right-click data that is not an ExpandoObject opens no menu.
        if (info == null)
        {
            return;
        }

        // The clock ID comes from the domElementID member of the click info, not from the
        // handler's domElementID argument.
        string clockID = ((dynamic)info).domElementID;
        var contextMenu = new NativeContextMenu()
        {
            Items = new List<NativeMenuItem>()
            {
                new()
                {
                    Text = loc._(a.k.쓊(), null, a.k.쒺()),
                    Action = (menuItem) =>
                    {
                        var clockSettings = CreateClockController(clocksModel.LoadClock(clockID));
                        OpenClockSettings(clockSettings);
                    }
                },
                new()
                {
                    Text = loc._(a.k.쒈(), null, a.k.쒺()),
                    Action = (menuItem) =>
                    {
                        // Copies the clicked clock, saves the copy as a new clock, then opens
                        // settings for the copy.
                        var clock = clocksModel.CopyClock(clockID);
                        clocksModel.SaveClock(clock);
                        var clockSettings = CreateClockController(clock);
                        OpenClockSettings(clockSettings);
                    }
                },
                new()
                {
                    Text = loc._(a.k.쒼(), null, a.k.쒺()),
                    Action = (menuItem) =>
                    {
                        clocksModel.DeleteClock(clockID);
                    }
                }
            }
        };

        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = a.k.쒭(),
            Parameters = new PluginParameters(a.k.쓇(), contextMenu)
        });
    }
    private void OnClockViewAdded(ClockView clock)
    {        
        // Hides the placeholder before pushing the view, so the first clock appears in place of
        // the empty state.
        HideNoClocksPlaceholder();

        // The ClockView is serialized with System.Text.Json, so its public properties form the
        // JSON passed to the page.
        Window.Browser.UpdateHtml(a.k.쒁(), HtmlAction.Replace, a.k.쓰() + JsonSerializer.Serialize(clock) + a.k.쓃());
    }
    private void OnClockViewUpdated(ClockView clock)
    {
        Window.Browser.UpdateHtml(a.k.쒁(), HtmlAction.Replace, a.k.쒶() + JsonSerializer.Serialize(clock) + a.k.쓃());
    }
    private void OnClockViewRemoved(string clockID)
    {
        Window.Browser.UpdateHtml(a.k.쒁(), HtmlAction.Replace, a.k.쒛() + clockID.ToString() + a.k.쓃());
    }
    private void OpenClockSettings(ClockController clockSettings)
    {
        // The clock's Id is used as the window marker, tying each settings window to the clock it
        // edits.
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = a.k.쒕(),
            Marker = clockSettings.Clock.Id,
            Parameters = new PluginParameters(a.k.쓙(), clockSettings).Add(a.k.쒔(), loc._(clockSettings.Title, null, a.k.쒺()))
        });
    }
    private void OpenClocksEditor()
    {
        // The editor's result replaces all clocks: the model is emptied, then each returned clock
        // is saved in the order received. Null data leaves the model untouched.
        Action<IEnumerable<IVisualPriority>> getClocksAction = (data) =>
        {
            if (data == null)
            {
                return;
            }

            var editedClocks = data.Cast<Clock>().ToList();
            clocksModel.DeleteClocks();
            editedClocks.ForEach(clocksModel.SaveClock);
        };

        // The editor receives clones, so edits do not touch the live clocks until the callback
        // applies them.
        var clocks = new List<Clock>(clocksModel.Clocks.Count);
        clocksModel.Clocks.ForEach(clock => clocks.Add((Clock)clock.Clone()));

        var parameters = new PluginParameters()
                    .Add(a.k.쒾(), getClocksAction)
                    .Add(a.k.쓇(), clocks);


        // Marker is this panel's ID and Owner is this panel, linking the editor window to this
        // instance.
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = a.k.쒃(),
            Marker = ID,
            Owner = this,
            Parameters = parameters
        });
    }
    /// <summary>
    /// Creates a settings controller for the clock that saves the clock when its settings are committed.
    /// </summary>
    /// <param name="clock">Clock model to edit.</param>
    /// <returns>Clock settings controller.</returns>
    private ClockController CreateClockController(Clock clock)
    {
        var clockSettingsPanel = new ClockController(clock);
        clockSettingsPanel.SubscribeCommitAction(OnClockCommitted);

        return clockSettingsPanel;
    }
    /// <summary>
    /// UpdateClock is used rather than SaveClock because every clock reaching a controller was
    /// saved to the model or loaded from it first.
    /// </summary>
    private void OnClockCommitted(ClockController clockController)
    {
        var clock = clockController.Clock;
        clocksModel.UpdateClock(clock);
    }
    private void ToggleToolbar()
    {
        // The flag flips first and then chooses the HTML action, so the page matches the new
        // value.
        isToolbarVisible = !isToolbarVisible;

        var action = isToolbarVisible ?
            HtmlAction.Display :
            HtmlAction.Hide;

        Window.Browser.UpdateHtml(a.k.쓅(), action, a.k.쓬());
    }
    /// <summary>
    /// Enables the add clock placeholder button shown when there are no clocks.
    /// </summary>
    private void ShowNoClocksPlaceholder()
    {
        placeholderAddClockButton.Enabled = true;
        Window.Browser.UpdateHtml(a.k.쒰(), HtmlAction.Hide, a.k.쓁());
    }
    /// <summary>
    /// Disables the add clock placeholder button and updates panel content for showing clocks.
    /// </summary>
    private void HideNoClocksPlaceholder()
    {
        placeholderAddClockButton.Enabled = false;
        Window.Browser.UpdateHtml(a.k.쒰(), HtmlAction.Display, a.k.쓁());
        Window.Browser.UpdateHtml(a.k.쒝(), HtmlAction.Remove, a.k.쓦());
    }
    /// <inheritdoc/>
    public override void OnAsyncTimer()
    {
        base.OnAsyncTimer();
        // The timer refreshes every clock; the null check covers ticks before Initialize has
        // created the model.
        clocksModel?.UpdateClocks();
    }
    /// <inheritdoc/>
    public override void Dispose()
    {
        // Handlers are removed with the same methods used in Initialize before the buttons are
        // disposed.
        addClockButton.Click -= OnAddClockClick;
        editClocksButton.Click -= OnEditClocksClick;
        settingsButton.Click -= OnSettingsClick;
        placeholderAddClockButton.Click -= OnAddClockClick;

        addClockButton.Dispose();
        editClocksButton.Dispose();
        settingsButton.Dispose();
        placeholderAddClockButton.Dispose();

        panelSettings.UnsubscribeChanged(OnSettingsChanged);
        clocksPresenter.UnsubscribeViewAdded(OnClockViewAdded);
        clocksPresenter.UnsubscribeViewUpdated(OnClockViewUpdated);
        clocksPresenter.UnsubscribeViewRemoved(OnClockViewRemoved);
        // Method groups with the same target and method as in Initialize produce matching
        // delegates.
        clocksModel.UnsubscribeClockAdded(clocksPresenter.AddClock);
        clocksModel.UnsubscribeClockUpdated(clocksPresenter.UpdateClock);
        clocksModel.UnsubscribeClockRemoved(clocksPresenter.RemoveClock);
        clocksModel.UnsubscribeClockRemoved(OnClockRemoved);

        base.Dispose();
    }
    private void OnAddClockMenuItemClick(NativeMenuItem menuItem)
    {
        // Same steps as OnAddClockClick: create with panel defaults, save, then open settings.
        var clock = new Clock(clockStyleType, timeFormat);
        clocksModel.SaveClock(clock);
        var clockSettings = CreateClockController(clock);
        OpenClockSettings(clockSettings);
    }
    private void OnEditClocksMenuItemClick(NativeMenuItem menuItem)
    {
        OpenClocksEditor();
    }
    private void OnToggleToolbarMenuItemClick(NativeMenuItem menuItem)
    {
        ToggleToolbar();
    }
    private void OnSettingsMenuItemClick(NativeMenuItem menuItem)
    {
        // The group and null arguments are ignored by the ShowPanelSettings override, which always
        // uses panelSettings.
        ShowPanelSettings(a.k.쓭(), null);
    }
    #endregion
}
