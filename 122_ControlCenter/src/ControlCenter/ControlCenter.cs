/*
 * Runs the platform's control bar: a borderless, non-resizable strip DefaultHeight pixels tall, as
 * wide as the working area of the screen it sits on, whose contents live in an embedded browser.
 * Initialize hooks the JavaScript click handlers, creates the child view controllers and builds
 * the visibility menu. Populate must run after it, because Populate uses those controllers and is
 * where the search controller is created. OnAsyncTimer polls the clock and the active workspace's
 * name and lock state, while platform events push trading status, template list and update state
 * changes. Closing the window goes through a chain of confirmation boxes that ends in an
 * application exit command.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.LocalOrders;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ControlCenter
{
  /// <summary>
  /// Plugin that hosts the control bar; all of its markup is changed through Window.Browser by
  /// element id, so each UI update is an UpdateHtml call rather than a control property.
  /// </summary>
  public sealed class ControlCenter : Plugin
  {
    /// <summary>
    /// Bar height in pixels; DefaultSize uses it, and OpenMainMenu uses it through DefaultSize to
    /// place the main menu just below the bar.
    /// </summary>
    internal const int DefaultHeight = 52;
    /// <summary>
    /// Upper limit on workspaces; at 20 or more, the "new workspace" entry is left out of the
    /// context menu and the workspace manager is told it cannot add one.
    /// </summary>
    private const int MaxWorkspaces = 20;
    private const string FavoritesPluginsId = "favoritesPlugins";
    private const string GeneralSettingsId = "general_settings";
    private const string HelpCenterId = "help_center";
    private const string LogoId = "mitaNo-logo";
    private const string PlatformTimeId = "platform-time";
    private const string SelectedTimeZoneId = "selected-time-zone";
    private const string SyncTimeStateId = "sync-time-state";
    private const string MidBlockId = "midBlock";
    /// <summary>
    /// Static, so every ControlCenter instance shares it; the Settings getter overwrites it each
    /// time it is read, and Populate reads it back into the visibility menu and the ticker tape.
    /// </summary>
    private static IList<SettingItem> generalSettings;
    /// <summary>
    /// Rebuilt from scratch by RefreshFavoritePlugins; each entry is subscribed to
    /// OnFavoritePluginsUpdated and is disposed before the list is cleared.
    /// </summary>
    private IList<PluginIconSmallViewController> favoritePluginControllers;
    private Views.TickerTapeController tickerTapeController;
    private Views.SearchViewController searchController;
    private ButtonViewController tradingStatusButton;
    private ButtonViewController auxiliaryButton;
    private ButtonViewController workspaceButton;
    private Views.ConnectionsViewController connectionController;
    private Views.NotificationCenterViewController infoController;
    private LicenceButtonController notificationController;
    private StatusBarController statusBarController;
    private TimeSyncWarningController panelController;
    private MenuBar visibilityItems;
    /// <summary>
    /// Last workspace name written to the bar; OnAsyncTimer compares it with the active workspace
    /// so the markup is only rewritten when the name changes.
    /// </summary>
    private string activeWorkspaceName = string.Empty;
    private bool isGeneralSettingsButtonVisible = true;
    private bool isTimeZoneButtonVisible = true;
    private bool isHelpCenterButtonVisible = true;
    private bool isFavoritePluginButtonsVisible = true;
    /// <summary>
    /// Lock state last drawn by UpdateWorkspaceLockState, compared on each timer tick in the same
    /// way as activeWorkspaceName.
    /// </summary>
    private bool isWorkspaceLocked;
    /// <summary>
    /// Unlike the other visibility flags this starts false, so the ticker tape stays hidden until a
    /// setting or the menu turns it on.
    /// </summary>
    private bool isTickerTapeVisible;

    /// <summary>
    /// Static plugin metadata: a window with no header, no resizing and no transparency border,
    /// placed at the top left and flagged as the control panel, titled with the branded application
    /// name.
    /// </summary>
    public static PluginInfo GetInfo()
    {
      return new PluginInfo()
      {
        Name = a.n.쓢(),
        Title = Application.Instance.BrandingInformation.ApplicationName,
        HelpURL = a.n.쒙(),
        WindowParameters = new NativeWindowParameters()
        {
          AllowsTransparency = true,
          ResizeMode = NativeResizeMode.NoResize,
          StickingEnabled = StickyWindowBehavior.Windows,
          WindowDefaultPositionType = NativeWindowDefaultPositionType.LeftTop,
          WindowStyle = NativeWindowStyle.None,
          PluginType = PluginType.Window,
          IsControlPanel = true,
          HeaderVisible = false
        }
      };
    }

    /// <summary>
    /// Shared settings cache; see the generalSettings field for who writes and reads it.
    /// </summary>
    public static IList<SettingItem> GeneralSettings
    {
      get
      {
        return ControlCenter.generalSettings;
      }
      set
      {
        ControlCenter.generalSettings = value;
      }
    }

    /// <summary>
    /// Height is fixed at DefaultHeight; width is the working-area width of the screen whose bounds
    /// contain the saved ActiveWindowBound's top-left corner, or of the primary screen if none does
    /// or no bound is saved. Example: a saved bound at (1920, 0) on a second 2560-pixel-wide screen
    /// gives 2560 x 52.
    /// </summary>
    public override Size DefaultSize
    {
      get
      {
        if (Application.Instance.SettingsManager.ActiveWindowBound.IsEmpty)
          return new Size(this.Window.Screen.PrimaryScreen.WorkingArea.Width, DefaultHeight);
        // SingleOrDefault expects at most one screen to contain the point; the null-coalesce falls
        // back to the primary screen when the point lies on no screen.
        return new Size((this.Window.Screen.AllScreens.SingleOrDefault<NativeScreen>(screen => screen.Bounds.Contains(Application.Instance.SettingsManager.ActiveWindowBound.Location)) ?? this.Window.Screen.PrimaryScreen).WorkingArea.Width, DefaultHeight);
      }
    }

    private IList<PluginIconSmallViewController> FavoritePluginControllers
    {
      get
      {
        return this.favoritePluginControllers;
      }
      set
      {
        this.favoritePluginControllers = value;
      }
    }

    /// <summary>
    /// The setters below keep the flag and the element's style in step; the flag is what the
    /// visibility menu reads back as its checked state.
    /// </summary>
    private bool IsGeneralSettingsButtonVisible
    {
      get
      {
        return this.isGeneralSettingsButtonVisible;
      }
      set
      {
        this.isGeneralSettingsButtonVisible = value;
        this.SetElementVisibility(a.n.쓍(), value);
      }
    }

    private bool IsTimeZoneButtonVisible
    {
      get
      {
        return this.isTimeZoneButtonVisible;
      }
      set
      {
        this.isTimeZoneButtonVisible = value;
        this.SetElementVisibility(a.n.쓞(), value);
      }
    }

    /// <summary>
    /// Storing true does not always show the button: it is only shown when branding supplies at
    /// least one help link, so the stored flag can read true while the element stays hidden.
    /// </summary>
    private bool IsHelpCenterButtonVisible
    {
      get
      {
        return this.isHelpCenterButtonVisible;
      }
      set
      {
        this.isHelpCenterButtonVisible = value;
        if (value && Application.Instance.BrandingInformation.HelpLinks != null && Application.Instance.BrandingInformation.HelpLinks.Length != 0)
          this.SetElementVisibility(a.n.쓐(), value);
        else
          this.SetElementVisibility(a.n.쓐(), false);
      }
    }

    private bool IsFavoritePluginButtonsVisible
    {
      get
      {
        return this.isFavoritePluginButtonsVisible;
      }
      set
      {
        this.isFavoritePluginButtonsVisible = value;
        this.SetElementVisibility(a.n.쓄(), value);
      }
    }

    /// <summary>
    /// Needs tickerTapeController to exist, so it can only be set after Initialize; it updates both
    /// the controller and its container element.
    /// </summary>
    private bool IsTickerTapeControllerVisible
    {
      get
      {
        return this.isTickerTapeVisible;
      }
      set
      {
        this.isTickerTapeVisible = value;
        this.tickerTapeController.Visible = value;
        this.SetElementVisibility(a.n.쒲(), value);
      }
    }

    /// <summary>
    /// Order matters: the child controllers must exist before the MenuState entries, whose getters
    /// and setters read them, and before Populate, which populates them. The search controller is
    /// not created here.
    /// </summary>
    public override void Initialize()
    {
      base.Initialize();
      this.FavoritePluginControllers = new List<PluginIconSmallViewController>();
      // Restores the bar to the last saved screen position; OnWindowLocationChanged keeps that
      // saved bound current.
      this.Window.Position = Application.Instance.SettingsManager.ActiveWindowBound.Location;
      this.Window.ClosingNative += new Action<NativeCancelEventArgs>(this.OnWindowClosing);
      this.Window.LocationChangedNative += new Action<INativeWindow>(this.OnWindowLocationChanged);
      this.Window.Browser.AddEventHandler(a.n.쓍(), a.n.쒟(), new JavaScriptHandler(this.OnGeneralSettingsClick), true, a.n.쒫());
      this.Window.Browser.AddEventHandler(a.n.쓐(), a.n.쒟(), new JavaScriptHandler(this.OnHelpCenterClick), true, a.n.쒫());
      this.Window.Browser.AddEventHandler(a.n.쓳(), a.n.쒑(), new JavaScriptHandler(this.OnContextMenuRequested), true, a.n.쒫());
      this.connectionController = new Views.ConnectionsViewController(this.Window.Browser);
      this.connectionController.Initialize();
      this.tickerTapeController = new Views.TickerTapeController(this.Window.Browser);
      this.tickerTapeController.Initialize();
      this.panelController = new TimeSyncWarningController(this.Window.Browser, a.n.쓌());
      this.panelController.Initialize();
      this.infoController = new Views.NotificationCenterViewController(this.Window.Browser);
      this.infoController.Initialize();
      Application.Instance.UpdatesManager.StateChanged += new Action(this.OnUpdatesStateChanged);
      // Builds the trading status and workspace buttons; both call their Update methods right away
      // so the first paint shows the current state.
      this.CreateTradingStatusButton();
      this.CreateAdditionalButtons();
      this.CreateWorkspaceButton();
      this.notificationController = new LicenceButtonController(this.Window.Browser, a.n.쓑());
      this.notificationController.Initialize();
      // Each MenuState pairs a menu label with a getter and setter of this class, so one MenuBar
      // both builds the visibility submenu and saves and restores the visibility settings.
      this.visibilityItems = new MenuBar();
      this.visibilityItems.Add(new MenuState(a.n.쒐(), loc.key(a.n.쓷()))
      {
        GetVisibleState = new Func<bool>(this.GetFavoritePluginsVisibility),
        SetVisibility = new Action<bool>(this.SetFavoritePluginsVisibility)
      });
      this.visibilityItems.Add(new MenuState(a.n.쓵(), loc.key(a.n.쒢()))
      {
        GetVisibleState = new Func<bool>(this.GetTickerTapeVisibility),
        SetVisibility = new Action<bool>(this.SetTickerTapeVisibility)
      });
      this.visibilityItems.Add(new MenuState(a.n.쓡(), loc.key(a.n.쓒()))
      {
        GetVisibleState = new Func<bool>(this.GetTradingStatusButtonVisibility),
        SetVisibility = new Action<bool>(this.SetTradingStatusButtonVisibility)
      });
      this.visibilityItems.Add(new MenuState(a.n.쓹(), loc.key(a.n.쓹()))
      {
        GetVisibleState = new Func<bool>(this.GetWorkspaceButtonVisibility),
        SetVisibility = new Action<bool>(this.SetWorkspaceButtonVisibility)
      });
      this.visibilityItems.Add(new MenuState(a.n.쓪(), loc.key(a.n.쓪()))
      {
        GetVisibleState = new Func<bool>(this.GetConnectionVisibility),
        SetVisibility = new Action<bool>(this.SetConnectionVisibility)
      });
      this.visibilityItems.Add(new MenuState(a.n.쓘(), loc.key(a.n.쓜()))
      {
        GetVisibleState = new Func<bool>(this.GetInfoVisibility),
        SetVisibility = new Action<bool>(this.SetInfoVisibility)
      });
      this.visibilityItems.Add(new MenuState(a.n.쒻(), loc.key(a.n.쒗()))
      {
        GetVisibleState = new Func<bool>(this.GetGeneralSettingsVisibility),
        SetVisibility = new Action<bool>(this.SetGeneralSettingsVisibility)
      });
      this.visibilityItems.Add(new MenuState(a.n.쒳(), loc.key(a.n.쒴()))
      {
        GetVisibleState = new Func<bool>(this.GetTimeZoneVisibility),
        SetVisibility = new Action<bool>(this.SetTimeZoneVisibility)
      });
      this.visibilityItems.Add(new MenuState(a.n.쒸(), loc.key(a.n.쒋()))
      {
        GetVisibleState = new Func<bool>(this.GetHelpCenterVisibility),
        SetVisibility = new Action<bool>(this.SetHelpCenterVisibility)
      });
      this.statusBarController = new StatusBarController(this.Window.Browser);
      this.statusBarController.Initialize();
      Application.Instance.TemplatesManager.OnTemplatesListUpdated += new Action(this.OnTemplatesListUpdated);
      Core.Instance.OnTradingStatusChanged += new Action<TradingStatus>(this.OnTradingStatusChanged);
    }

    /// <summary>
    /// Saves a new ActiveWindowBound only when the window's top-left corner lands exactly on a
    /// screen's working-area corner, then stops looking. Example: a move to (1920, 0) with a screen
    /// whose working area starts at (1920, 0) saves that area. A move to (1900, 5) matches nothing
    /// and the saved bound stays.
    /// </summary>
    private void OnWindowLocationChanged(INativeWindow window)
    {
      Point position = ((IBound) this.Window).Position;
      NativeScreen[] allScreens = this.Window.Screen.AllScreens;
      for (int index = 0; index < allScreens.Length; ++index)
      {
        if (allScreens[index].WorkingArea.Left == position.X && allScreens[index].WorkingArea.Top == position.Y)
        {
          if (Application.Instance.SettingsManager.ActiveWindowBound != allScreens[index].WorkingArea)
          {
            Application.Instance.SettingsManager.ActiveWindowBound = allScreens[index].WorkingArea;
            break;
          }
          break;
        }
      }
    }

    /// <summary>
    /// Marks the main-menu element (adds a class and sets an attribute) only while an update is
    /// ready to install and the user has not yet been told; any other state clears both.
    /// </summary>
    private void OnUpdatesStateChanged()
    {
      if (Application.Instance.UpdatesManager.State == VersionManagerState.ReadyToInstall && !Application.Instance.UpdatesManager.UserInformedAboutUpdate)
      {
        this.Window.Browser.UpdateHtml(a.n.쒆(), HtmlAction.AddClass, a.n.쒱());
        this.Window.Browser.UpdateHtml(a.n.쒆(), HtmlAction.SetAttribute, a.n.쓩());
      }
      else
      {
        this.Window.Browser.UpdateHtml(a.n.쒆(), HtmlAction.RemoveClass, a.n.쒱());
        this.Window.Browser.UpdateHtml(a.n.쒆(), HtmlAction.SetAttribute, string.Empty);
      }
    }

    /// <summary>
    /// Disposes the child controllers created in Initialize; panelController is null-checked, the
    /// others are assumed to exist.
    /// </summary>
    public override void Dispose()
    {
      Application.Instance.UpdatesManager.StateChanged -= new Action(this.OnUpdatesStateChanged);
      this.connectionController.Dispose();
      this.infoController.Dispose();
      this.panelController?.Dispose();
      this.notificationController.Dispose();
      this.tickerTapeController.Dispose();
      this.statusBarController.Dispose();
      base.Dispose();
    }

    /// <summary>
    /// Second setup stage, after Initialize: registers the remaining click handlers, creates the
    /// search controller (hidden at first), draws the time zone and the favorites, and populates
    /// the children. It applies the shared GeneralSettings last, so saved visibility overrides the
    /// defaults.
    /// </summary>
    public override void Populate(PluginParameters args = null)
    {
      this.Window.Browser.AddEventHandler(a.n.쒅(), a.n.쒟(), new JavaScriptHandler(this.OnCloseClick), true, a.n.쒫());
      this.Window.Browser.AddEventHandler(a.n.쓭(), a.n.쒟(), new JavaScriptHandler(this.OnMinimizeClick), true, a.n.쒫());
      this.Window.Browser.AddEventHandler(a.n.쒆(), a.n.쒟(), new JavaScriptHandler(this.OnMainMenuClick), true, a.n.쒫());
      // RefreshFavoritePlugins is passed as a callback so the search controller can rebuild the
      // favorites row.
      this.searchController = new Views.SearchViewController(this.Window.Browser, a.n.쒖(), new Action(this.RefreshFavoritePlugins));
      this.searchController.Initialize();
      this.searchController.Populate();
      this.searchController.KeyPress += new JavaScriptHandler(this.OnSearchKeyEvent);
      this.searchController.Visible = false;
      this.Window.Browser.AddEventHandler(a.n.쓶(), a.n.쒟(), new JavaScriptHandler(this.OnLogoClick), true, a.n.쒫());
      this.UpdateSelectedTimeZone();
      this.Window.Browser.AddEventHandler(a.n.쓞(), a.n.쓂(), new JavaScriptHandler(this.OnTimeZoneClick), true, a.n.쒫());
      this.RefreshFavoritePlugins();
      this.connectionController.Populate();
      this.tickerTapeController.Populate();
      this.panelController.Populate();
      this.infoController.Populate();
      this.notificationController.Populate();
      this.notificationController.Visible = false;
      this.visibilityItems.SetSettings(ControlCenter.GeneralSettings);
      this.tickerTapeController.Settings = ControlCenter.GeneralSettings;
    }

    /// <summary>
    /// Reading has a side effect: it builds a new list from the visibility entries plus the ticker
    /// tape settings and stores it in the static GeneralSettings. The setter passes values to the
    /// base and the visibility menu only; the ticker tape gets its settings in Populate.
    /// </summary>
    public override IList<SettingItem> Settings
    {
      get
      {
        List<SettingItem> source = new List<SettingItem>();
        source.AddRange(this.visibilityItems.Settings);
        if (this.tickerTapeController != null)
          source.AddRange(this.tickerTapeController.Settings);
        ControlCenter.GeneralSettings = (IList<SettingItem>) source;
        return (IList<SettingItem>) source;
      }
      set
      {
        base.Settings = value;
        this.visibilityItems.Settings = value;
      }
    }

    /// <summary>
    /// Full rebuild of the favorites row. It unsubscribes and disposes every current icon
    /// controller and empties the container markup. It then picks the plugins and templates that
    /// have a given custom property, are marked favorite and are not hidden by branding, sorts them
    /// by their own comparison, and creates one populated icon controller per match. It runs from
    /// Populate, the search and main menu callbacks, template list changes and each icon's own
    /// favorite change.
    /// </summary>
    private void RefreshFavoritePlugins()
    {
      foreach (PluginIconSmallViewController smallViewController in this.FavoritePluginControllers)
      {
        // Unsubscribing before Dispose keeps a disposed icon from triggering another rebuild.
        smallViewController.UpdateFavoritePlugins -= new Action(this.OnFavoritePluginsUpdated);
        smallViewController.Dispose();
      }
      this.FavoritePluginControllers.Clear();
      this.Window.Browser.UpdateHtml(a.n.쓄(), HtmlAction.InnerHtml, a.n.쒽());
      List<IPluginInfoBase> list = Application.Instance.PluginsAndTemplates.Where<IPluginInfoBase>(info => info.CustomProperties.ContainsKey(a.n.쓢쒃())).Where<IPluginInfoBase>(info => info.IsFavorite).Where<IPluginInfoBase>(info => !Application.Instance.BrandingInformation.IsItemHidden(a.n.쓢쓅(), info.Name)).ToList<IPluginInfoBase>();
      list.Sort();
      foreach (IPluginInfoBase pluginInfo in list)
      {
        PluginIconSmallViewController smallViewController = new PluginIconSmallViewController(this.Window.Browser, pluginInfo);
        smallViewController.Initialize();
        smallViewController.Populate();
        smallViewController.UpdateFavoritePlugins += new Action(this.OnFavoritePluginsUpdated);
        this.FavoritePluginControllers.Add(smallViewController);
      }
      // The connections controller lays itself out around the favorites row, so it is refreshed
      // after the row has changed.
      this.connectionController.RefreshFavoritesLayout();
    }

    private void OnFavoritePluginsUpdated()
    {
      this.RefreshFavoritePlugins();
    }

    /// <summary>
    /// Called periodically: the clock is redrawn on every tick, the workspace label and lock marker
    /// only when they differ from the cached values. The children are then refreshed if they exist.
    /// </summary>
    public override void OnAsyncTimer()
    {
      base.OnAsyncTimer();
      this.UpdatePlatformTime();
      if (Application.Instance.ActiveWorkspace != null)
      {
        if (Application.Instance.ActiveWorkspace.Locked != this.isWorkspaceLocked)
          this.UpdateWorkspaceLockState();
        if (Application.Instance.ActiveWorkspace.Name != this.activeWorkspaceName)
          this.UpdateWorkspaceName();
      }
      this.infoController?.UpdateNotificationCount();
      this.notificationController?.Refresh();
      this.statusBarController?.Refresh();
      this.panelController?.Refresh();
    }

    /// <summary>
    /// Acts only when the event data is a dictionary whose entry for a given key equals a given
    /// value and the search text equals a given word, ignoring case. It then opens a plugin and
    /// closes the search window. The dictionary indexer throws if that key is absent.
    /// </summary>
    private void OnSearchKeyEvent(string eventName, object data)
    {
      if (data is Dictionary<string, object> dictionary && dictionary[a.n.쓨()].ToString() == a.n.쒎() && (!string.IsNullOrEmpty(this.searchController.Text) && this.searchController.Text.Equals(a.n.쓔(), StringComparison.InvariantCultureIgnoreCase)))
      {
        Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
        {
          Name = a.n.쓓()
        });
        this.searchController?.SearchPlugin?.Window?.Close(PluginClosingContext.PluginCommand);
      }
    }

    /// <summary>
    /// Close chain: open orders and/or positions get their own message, otherwise local orders get
    /// one, otherwise the general close confirmation may be shown. Every box cancels this close;
    /// its OK callback sets AllowCloseApplicationWithoutConfirmation and closes again, so this
    /// method runs a second time, skips every prompt and sends the exit command.
    /// </summary>
    private void OnWindowClosing(NativeCancelEventArgs args)
    {
      string text = string.Empty;
      bool hasOrders = Core.Instance.Orders.Length != 0;
      bool hasPositions = Core.Instance.Positions.Length != 0;
      bool hasLocalOrders = Core.Instance.LocalOrders.Any<LocalOrder>();
      // Non-short-circuit & is enough here because both operands are plain bools; having both
      // orders and positions picks the combined message.
      if (hasOrders & hasPositions)
        text = loc._(a.n.쓫(), (string) null, a.n.쑼());
      else if (hasOrders)
        text = loc._(a.n.쒬(), (string) null, a.n.쑼());
      else if (hasPositions)
        text = loc._(a.n.쒨(), (string) null, a.n.쑼());
      // Local orders are only checked when there are no orders and no positions; with orders or
      // positions open and closing already allowed, control falls through to the final check.
      if (hasOrders || hasPositions)
      {
        if (!Application.Instance.AllowCloseApplicationWithoutConfirmation)
        {
          Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters()
          {
            Message = text,
            Buttons = MessageBoxButton.OKCancel,
            AllowShowNextTime = false,
            Callback = new MessageBoxCallback(this.OnCloseWithOrdersConfirmed)
          }, a.n.쓱());
          args.Cancel = true;
          return;
        }
      }
      else if (hasLocalOrders && !Application.Instance.AllowCloseApplicationWithoutConfirmation)
      {
        Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters()
        {
          Message = a.n.쓃(),
          Buttons = MessageBoxButton.OKCancel,
          AllowShowNextTime = false,
          Callback = new MessageBoxCallback(this.OnCloseWithLocalOrdersConfirmed)
        }, a.n.쓱());
        args.Cancel = true;
        return;
      }
      // Reached only when no confirmation box has already been shown and the close was not
      // cancelled: no open orders or positions (or closing with them is allowed already), and no
      // local orders (or closing with them is allowed already).
      if (Application.Instance.SettingsManager.ConfirmApplicationClose && !Application.Instance.AllowCloseApplicationWithoutConfirmation)
      {
        // NotShowNextTime starts false here, since this branch needs ConfirmApplicationClose to be
        // true; it is what the "don't show again" box shows.
        MessageBoxParameters parameters = new MessageBoxParameters()
        {
          Message = loc._(a.n.쒡(), (string) null, a.n.쑼()),
          Buttons = MessageBoxButton.OKCancel,
          AllowShowNextTime = true,
          NotShowNextTime = !Application.Instance.SettingsManager.ConfirmApplicationClose
        };
        parameters.Callback = new MessageBoxCallback(result =>
        {
          // Runs for OK and Cancel alike, so the user's "don't show again" choice is saved even
          // when the close is cancelled.
          Application.Instance.SettingsManager.SetSettingValue(a.n.쓢쒰(), !parameters.NotShowNextTime);
          if (result != MessageBoxResult.OK)
            return;
          Application.Instance.AllowCloseApplicationWithoutConfirmation = true;
          this.Window.Close(PluginClosingContext.PluginCommand);
        });
        Application.Instance.Notifications.ShowMessageBox(parameters, a.n.쓱());
        args.Cancel = true;
        return;
      }
      // No prompt was needed (or closing is already allowed): the exit is handed to the
      // application as a command.
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandExitApplication());
    }

    /// <summary>
    /// Re-applies every localized string and tooltip. It uses searchController, which only exists
    /// after Populate, so it must not run before Populate; the buttons are null-checked.
    /// </summary>
    public override void Localize()
    {
      base.Localize();
      this.searchController.RefreshPlaceholder();
      foreach (PluginIconSmallViewController smallViewController in this.FavoritePluginControllers)
        smallViewController.Localize();
      if (this.tradingStatusButton != null)
        this.UpdateTradingStatusButton();
      if (this.auxiliaryButton != null)
        this.auxiliaryButton.Tooltip = loc._(a.n.쒪(), (string) null, a.n.쑼());
      if (this.workspaceButton != null)
      {
        this.workspaceButton.Tooltip = loc._(a.n.쓹(), (string) null, a.n.쑼());
        this.UpdateWorkspaceLockState();
      }
      this.connectionController.Tooltip = loc._(a.n.쓟(), (string) null, a.n.쑼());
      this.infoController.Localize();
      this.panelController.UpdateLocalization();
      this.tickerTapeController?.UpdateLocalization();
      this.Window.Browser.UpdateHtml(a.n.쓍(), HtmlAction.SetAttribute, loc._(a.n.쒗(), (string) null, a.n.쑼()));
      this.Window.Browser.UpdateHtml(a.n.쓐(), HtmlAction.SetAttribute, loc._(a.n.쒋(), (string) null, a.n.쑼()));
      this.Window.Browser.UpdateHtml(a.n.쓞(), HtmlAction.SetAttribute, loc._(a.n.쒴(), (string) null, a.n.쑼()));
      this.Window.Browser.UpdateHtml(a.n.쒅(), HtmlAction.SetAttribute, loc._(a.n.쒣(), (string) null, a.n.쑼()));
      this.Window.Browser.UpdateHtml(a.n.쓭(), HtmlAction.SetAttribute, loc._(a.n.쓆(), (string) null, a.n.쑼()));
    }

    /// <summary>
    /// Sends the open-plugin command through the dispatcher asynchronously, not from inside the
    /// browser event callback.
    /// </summary>
    private void OnLogoClick(string eventName, object data)
    {
      Application.Instance.Dispatcher.InvokeAsync<bool>(() =>
      {
        Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
        {
          Name = a.n.쓢쓬()
        });
        return true;
      });
    }

    /// <summary>
    /// Builds the bar's right-click menu. Workspaces are listed by name length, then by name, so
    /// "W2" comes before "W10". Each one is checkable, checked when active, and switches to itself
    /// through a SetWorkspace command. Lock, rename, new (only below MaxWorkspaces) and save-as
    /// follow a separator.
    /// </summary>
    private void OnContextMenuRequested(string eventName, object data = null)
    {
      NativeMenuItemHandler handler = new NativeMenuItemHandler(this.OnNewWorkspaceMenuItem);
      List<NativeMenuItem> list = Application.Instance.Workspaces.OrderBy<Workspace, int>(workspace => workspace.Name.Length).ThenBy<Workspace, string>(workspace => workspace.Name).Select<Workspace, NativeMenuItem>(workspace => new NativeMenuItem()
      {
        Text = workspace.Name,
        Tag = workspace,
        IsCheckable = true,
        Checked = workspace.IsActive,
        Action = (NativeMenuItemHandler) (item => Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandSetWorkspace()
        {
          WorkspaceId = workspace.Id
        }))
      }).ToList<NativeMenuItem>();
      list.Add((NativeMenuItem) new NativeMenuSeparator());
      list.Add(new NativeMenuItem()
      {
        Text = loc._(a.n.쓲(), (string) null, a.n.쑼()),
        Checked = Application.Instance.ActiveWorkspace.Locked,
        Action = (NativeMenuItemHandler) (item => Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandLockWorkspace()))
      });
      list.Add(new NativeMenuItem()
      {
        Text = loc._(a.n.쓥(), (string) null, a.n.쑼()),
        Action = (NativeMenuItemHandler) (item => Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandRenameWorkspace()))
      });
      if (Application.Instance.Workspaces.Length < MaxWorkspaces)
        list.Add(new NativeMenuItem()
        {
          Text = loc._(a.n.쒺(), (string) null, a.n.쑼()),
          Action = handler
        });
      list.Add(new NativeMenuItem()
      {
        Text = loc._(a.n.쒧(), (string) null, a.n.쑼()),
        Action = (NativeMenuItemHandler) (item => Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandSaveAsWorkspace()))
      });
      // Top-level menu: the visibility submenu from MenuBar, then actions for the ticker tape
      // symbol, the trading lock (checked while trading is locked), a plugin opened with the saved
      // window bound, connections, the workspace submenu and general settings.
      NativeContextMenu nativeContextMenu = new NativeContextMenu(Array.Empty<NativeMenuItem>());
      nativeContextMenu.Items.Add(new NativeMenuItem()
      {
        Items = this.visibilityItems.GetMenu(),
        Text = loc._(a.n.쓝(), (string) null, a.n.쑼())
      });
      nativeContextMenu.Items.Add((NativeMenuItem) new NativeMenuSeparator());
      nativeContextMenu.Items.Add(new NativeMenuItem()
      {
        Text = loc._(a.n.쓚(), (string) null, a.n.쑼()),
        Action = new NativeMenuItemHandler(this.OnTickerTapeMenuItem)
      });
      nativeContextMenu.Items.Add(new NativeMenuItem()
      {
        Text = loc._(a.n.쓒(), (string) null, a.n.쑼()),
        IsCheckable = true,
        Checked = Core.Instance.TradingStatus == TradingStatus.Locked,
        Action = new NativeMenuItemHandler(this.OnToggleTradingMenuItem)
      });
      nativeContextMenu.Items.Add(new NativeMenuItem()
      {
        Text = loc._(a.n.쓣(), (string) null, a.n.쑼()),
        Action = (NativeMenuItemHandler) (item => Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
        {
          Name = a.n.쓢쒐(),
          Parameters = new PluginParameters(a.n.쒈(), Application.Instance.SettingsManager.ActiveWindowBound)
        }))
      });
      nativeContextMenu.Items.Add(new NativeMenuItem()
      {
        Text = loc._(a.n.쓪(), (string) null, a.n.쑼()),
        Action = new NativeMenuItemHandler(this.OnConnectionMenuItem)
      });
      nativeContextMenu.Items.Add(new NativeMenuItem()
      {
        Text = loc._(a.n.쓹(), (string) null, a.n.쑼()),
        Items = list
      });
      nativeContextMenu.Items.Add(new NativeMenuItem()
      {
        Text = loc._(a.n.쒗(), (string) null, a.n.쑼()),
        Action = new NativeMenuItemHandler(this.OnGeneralSettingsMenuItem)
      });
      this.ShowContextMenu(nativeContextMenu);
    }

    /// <summary>
    /// Opens the settings plugin under a fixed marker, passing the SettingsManager and the section
    /// to show.
    /// </summary>
    private void OnGeneralSettingsClick(string eventName, object data)
    {
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
      {
        Name = a.n.쒭(),
        Marker = a.n.쒗(),
        Parameters = new PluginParameters(a.n.쓇(), Application.Instance.SettingsManager).Add(a.n.쒚(), a.n.쒗())
      });
    }

    /// <summary>
    /// Turns each branded help link into a menu item that opens its URL in the external browser; a
    /// link flagged Separator gets a separator placed before it. The menu is handed to a plugin
    /// that shows it as a toolbar-style menu at its position.
    /// </summary>
    private void OnHelpCenterClick(string eventName, object data)
    {
      List<NativeMenuItem> nativeMenuItemList = new List<NativeMenuItem>();
      foreach (BrandingInformationHelpLink helpLink in Application.Instance.BrandingInformation.HelpLinks)
      {
        BrandingInformationHelpLink value = helpLink;
        if (value.Separator)
          nativeMenuItemList.Add((NativeMenuItem) new NativeMenuSeparator());
        nativeMenuItemList.Add(new NativeMenuItem()
        {
          Text = value.Text,
          Action = (NativeMenuItemHandler) (item => {
            Application.Instance.Environment.OpenInExternalBrowser(value.URL);
          })
        });
      }
      NativeContextMenu nativeContextMenu = new NativeContextMenu(Array.Empty<NativeMenuItem>());
      nativeContextMenu.MenuType = ContextMenuType.ToolBar;
      nativeContextMenu.Items = nativeMenuItemList;
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
      {
        Name = a.n.쓊(),
        Parameters = new PluginParameters(a.n.쒈(), nativeContextMenu).Add(a.n.쒼(), nativeContextMenu.Position)
      });
    }

    /// <summary>
    /// Defers OpenMainMenu to the dispatcher; its bool result only satisfies
    /// InvokeAsync&lt;bool&gt;.
    /// </summary>
    private void OnMainMenuClick(string eventName, object data)
    {
      Application.Instance.Dispatcher.InvokeAsync<bool>(new Func<bool>(this.OpenMainMenu));
    }

    /// <summary>
    /// Goes through the normal window close, so OnWindowClosing still runs its confirmation chain.
    /// </summary>
    private void OnCloseClick(string eventName, object data = null)
    {
      this.Window.Close(PluginClosingContext.PluginCommand);
    }

    private void OnMinimizeClick(string eventName, object data = null)
    {
      ((INativeDispatcher) this.Window).InvokeAsync<bool>(new Func<bool>(this.Minimize));
    }

    /// <summary>
    /// Enter is marked handled before the base handler runs.
    /// </summary>
    public override void OnKeyDown(NativeKeyEventArgs ev)
    {
      if (ev.Key == NativeKey.VK_RETURN)
        ev.Handled = true;
      base.OnKeyDown(ev);
    }

    /// <summary>
    /// The button's markup state (name and lock marker) is drawn right after creation, so it does
    /// not wait for the first timer tick.
    /// </summary>
    private void CreateWorkspaceButton()
    {
      this.workspaceButton = new ButtonViewController(this.Window.Browser, a.n.쓰());
      this.workspaceButton.Initialize();
      this.workspaceButton.Populate();
      this.workspaceButton.Click += new EventHandler(this.OnWorkspaceButtonClick);
      this.UpdateWorkspaceName();
      this.UpdateWorkspaceLockState();
    }

    /// <summary>
    /// Opens the workspace manager plugin anchored horizontally centered on the button, 4 pixels
    /// above its bottom edge. Example: bounds X=200, Width=100, Bottom=52 give (250, 48). It passes
    /// a snapshot of all workspaces, the lock state and whether another workspace may be added.
    /// </summary>
    private void OnWorkspaceButtonClick(object sender, EventArgs e)
    {
      Rectangle bounds = this.workspaceButton.Bounds;
      List<WorkspaceManagerItem> source = new List<WorkspaceManagerItem>();
      foreach (Workspace workspace in Application.Instance.Workspaces)
        source.Add(new WorkspaceManagerItem(workspace.Id, workspace.Name, workspace.IsActive));
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
      {
        Name = a.n.쒶(),
        Parameters = new PluginParameters().Add(a.n.쒼(), new Point(bounds.X + bounds.Width / 2, bounds.Bottom - 4)).Add(a.n.쒛(), source).Add(a.n.쒚(), a.n.쓹()).Add(a.n.쒕(), Application.Instance.ActiveWorkspace.Locked).Add(a.n.쓙(), (Application.Instance.Workspaces.Length < MaxWorkspaces))
      });
    }

    /// <summary>
    /// Converts the current UTC time to the user's selected time zone and formats it with the
    /// TimeUtils culture before writing it into the clock element.
    /// </summary>
    private void UpdatePlatformTime()
    {
      this.Window.Browser.UpdateHtml(a.n.쒔(), HtmlAction.InnerHtml, Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(Core.Instance.TimeUtils.DateTimeUtcNow).ToString(a.n.쒾(), (IFormatProvider) Core.Instance.TimeUtils.CultureInfo));
    }

    /// <summary>
    /// No active workspace leaves the label and the cached name as they are; otherwise the cache is
    /// updated first so OnAsyncTimer stops seeing a difference.
    /// </summary>
    private void UpdateWorkspaceName()
    {
      if (Application.Instance.ActiveWorkspace == null)
        return;
      this.activeWorkspaceName = Application.Instance.ActiveWorkspace.Name;
      this.Window.Browser.UpdateHtml(a.n.쒃(), HtmlAction.InnerHtml, Application.Instance.ActiveWorkspace.Name);
      this.Window.Browser.UpdateHtml(a.n.쒽(), HtmlAction.ConvertToClickableElement, a.n.쓅());
    }

    /// <summary>
    /// Reads the time zone element's on-screen bounds synchronously through .Result. On failure it
    /// logs a warning and keeps Rectangle.Empty, which puts the popup at (-105, 3). Example: bounds
    /// X=400, Width=60, Bottom=40 put it at (325, 43). The popup gets the favorite time zones and
    /// callbacks to redraw the selection or open the full settings.
    /// </summary>
    private void OnTimeZoneClick(string eventName, object data = null)
    {
      Rectangle empty = Rectangle.Empty;
      try
      {
        object result = this.Window.Browser.GetHtmlValue(a.n.쓞(), HtmlGetValueAction.Bounds, (string) null).Result;
        if (result is Rectangle)
        {
          Rectangle rectangle = (Rectangle) result;
          empty = rectangle;
        }
      }
      catch (Exception ex)
      {
        Core.Instance.Loggers.Log(ex, (string) null, LoggingLevel.Warning, (string) null);
      }
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
      {
        Name = a.n.쓁(),
        Parameters = new PluginParameters().Add(a.n.쒼(), new Point(empty.X + empty.Width / 2 - 105, empty.Bottom + 3)).Add(a.n.쒈(), Application.Instance.FavoriteTimeZones).Add(a.n.쓬(), new Action(this.UpdateSelectedTimeZone)).Add(a.n.쒰(), new Action(this.OpenTimeZoneSettings))
      });
    }

    /// <summary>
    /// Calls OnUpdateSettings before drawing the short name of the selected zone; the time zone
    /// popup also calls this method after a change.
    /// </summary>
    private void UpdateSelectedTimeZone()
    {
      Application.Instance.OnUpdateSettings();
      this.Window.Browser.UpdateHtml(a.n.쒝(), HtmlAction.InnerHtml, TradingPlatform.BusinessLayer.TimeZone.ShortName(Core.Instance.TimeUtils.SelectedTimeZone));
    }

    /// <summary>
    /// Same settings plugin and marker as OnGeneralSettingsClick, but the section and extra
    /// parameter are passed as localized strings.
    /// </summary>
    private void OpenTimeZoneSettings()
    {
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
      {
        Name = a.n.쒭(),
        Marker = a.n.쒗(),
        Parameters = new PluginParameters(a.n.쓇(), Application.Instance.SettingsManager).Add(a.n.쒚(), loc._(a.n.쒗(), (string) null, a.n.쑼())).Add(a.n.쒈(), loc._(a.n.쓦(), (string) null, a.n.쑼()))
      });
    }

    /// <summary>
    /// Visibility is toggled by writing one of two style values to the element, never by removing
    /// it.
    /// </summary>
    private void SetElementVisibility(string elementId, bool visible)
    {
      if (visible)
        this.Window.Browser.UpdateHtml(elementId, HtmlAction.SetStyle, a.n.쒂());
      else
        this.Window.Browser.UpdateHtml(elementId, HtmlAction.SetStyle, a.n.쒩());
    }

    /// <summary>
    /// These Get/Set pairs are the delegates the MenuState entries built in Initialize call, some
    /// through the Is...Visible properties that also update markup, others straight to a child
    /// controller's Visible.
    /// </summary>
    private bool GetFavoritePluginsVisibility()
    {
      return this.IsFavoritePluginButtonsVisible;
    }

    private void SetFavoritePluginsVisibility(bool visible)
    {
      this.IsFavoritePluginButtonsVisible = visible;
    }

    private bool GetTickerTapeVisibility()
    {
      return this.IsTickerTapeControllerVisible;
    }

    private void SetTickerTapeVisibility(bool visible)
    {
      this.IsTickerTapeControllerVisible = visible;
    }

    private bool GetTradingStatusButtonVisibility()
    {
      return this.tradingStatusButton.Visible;
    }

    private void SetTradingStatusButtonVisibility(bool visible)
    {
      this.tradingStatusButton.Visible = visible;
    }

    private bool GetWorkspaceButtonVisibility()
    {
      return this.workspaceButton.Visible;
    }

    private void SetWorkspaceButtonVisibility(bool visible)
    {
      this.workspaceButton.Visible = visible;
    }

    private bool GetConnectionVisibility()
    {
      return this.connectionController.Visible;
    }

    private void SetConnectionVisibility(bool visible)
    {
      this.connectionController.Visible = visible;
    }

    private bool GetInfoVisibility()
    {
      return this.infoController.Visible;
    }

    private void SetInfoVisibility(bool visible)
    {
      this.infoController.Visible = visible;
    }

    private void CreateAdditionalButtons()
    {
    }

    private bool GetGeneralSettingsVisibility()
    {
      return this.IsGeneralSettingsButtonVisible;
    }

    private void SetGeneralSettingsVisibility(bool visible)
    {
      this.IsGeneralSettingsButtonVisible = visible;
    }

    private bool GetTimeZoneVisibility()
    {
      return this.IsTimeZoneButtonVisible;
    }

    private void SetTimeZoneVisibility(bool visible)
    {
      this.IsTimeZoneButtonVisible = visible;
    }

    private bool GetHelpCenterVisibility()
    {
      return this.IsHelpCenterButtonVisible;
    }

    private void SetHelpCenterVisibility(bool visible)
    {
      this.IsHelpCenterButtonVisible = visible;
    }

    private void OnTemplatesListUpdated()
    {
      this.RefreshFavoritePlugins();
    }

    /// <summary>
    /// Opens the same settings plugin as the general settings button, with an extra section
    /// parameter.
    /// </summary>
    private void OnAuxiliaryButtonClick(object sender, EventArgs e)
    {
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
      {
        Name = a.n.쒭(),
        Marker = a.n.쒗(),
        Parameters = new PluginParameters(a.n.쓇(), Application.Instance.SettingsManager).Add(a.n.쒚(), a.n.쒗()).Add(a.n.쒈(), a.n.쒪())
      });
    }

    /// <summary>
    /// Mirrors CreateWorkspaceButton: create, populate, hook Click, then draw the current trading
    /// status.
    /// </summary>
    private void CreateTradingStatusButton()
    {
      this.tradingStatusButton = new ButtonViewController(this.Window.Browser, a.n.쓉());
      this.tradingStatusButton.Initialize();
      this.tradingStatusButton.Populate();
      this.tradingStatusButton.Click += new EventHandler(this.OnTradingStatusButtonClick);
      this.UpdateTradingStatusButton();
    }

    private void OnTradingStatusButtonClick(object sender, EventArgs e)
    {
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandToggleTradingStatus());
    }

    /// <summary>
    /// Allowed removes a marker class and shows one tooltip; any other status adds the class and
    /// shows the other tooltip. It runs on creation, on localization and on each trading status
    /// change.
    /// </summary>
    private void UpdateTradingStatusButton()
    {
      TradingStatus tradingStatus = Core.Instance.TradingStatus;
      this.tradingStatusButton.Tooltip = tradingStatus == TradingStatus.Allowed ? loc._(a.n.쓒(), (string) null, a.n.쑼()) : loc._(a.n.쒘(), (string) null, a.n.쑼());
      this.Window.Browser.UpdateHtml(a.n.쑿(), tradingStatus == TradingStatus.Allowed ? HtmlAction.RemoveClass : HtmlAction.AddClass, a.n.쒠());
    }

    /// <summary>
    /// Adds or removes the same class on two elements to match the lock state, then caches it for
    /// OnAsyncTimer; without an active workspace nothing changes.
    /// </summary>
    private void UpdateWorkspaceLockState()
    {
      if (Application.Instance.ActiveWorkspace == null)
        return;
      this.Window.Browser.UpdateHtml(a.n.쒯(), Application.Instance.ActiveWorkspace.Locked ? HtmlAction.AddClass : HtmlAction.RemoveClass, a.n.쒒());
      this.Window.Browser.UpdateHtml(a.n.쓕(), Application.Instance.ActiveWorkspace.Locked ? HtmlAction.AddClass : HtmlAction.RemoveClass, a.n.쒒());
      this.isWorkspaceLocked = Application.Instance.ActiveWorkspace.Locked;
    }

    private void OnTradingStatusChanged(TradingStatus status)
    {
      this.UpdateTradingStatusButton();
    }

    /// <summary>
    /// OK logs the current order and position counts, sets the flag that lets OnWindowClosing skip
    /// every prompt, and closes again; Cancel leaves the bar open.
    /// </summary>
    private void OnCloseWithOrdersConfirmed(MessageBoxResult result)
    {
      if (result != MessageBoxResult.OK)
        return;
      Core.Instance.Loggers.Log($"{a.n.쓋()}{Core.Instance.Orders.Length}{a.n.쓢쒵()}{Core.Instance.Positions.Length}{a.n.쓢쓢()}", LoggingLevel.System, (string) null);
      Application.Instance.AllowCloseApplicationWithoutConfirmation = true;
      this.Window.Close(PluginClosingContext.PluginCommand);
    }

    private void OnCloseWithLocalOrdersConfirmed(MessageBoxResult result)
    {
      if (result != MessageBoxResult.OK)
        return;
      Application.Instance.AllowCloseApplicationWithoutConfirmation = true;
      this.Window.Close(PluginClosingContext.PluginCommand);
    }

    /// <summary>
    /// Opens the workspace creation plugin with a suggested name that no existing workspace uses.
    /// </summary>
    private void OnNewWorkspaceMenuItem(NativeMenuItem item)
    {
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
      {
        Name = a.n.쓢쓀(),
        Parameters = new PluginParameters().Add(a.n.쒈(), this.GetNewWorkspaceName())
      });
    }

    /// <summary>
    /// Makes one pass per existing workspace and bumps the counter whenever the prefix plus counter
    /// is already taken. Example: names prefix1, prefix2 and Other: pass 1 finds 1 and moves to 2,
    /// pass 2 finds 2 and moves to 3, pass 3 finds no prefix3 and keeps 3, so prefix3 is returned.
    /// With no workspaces it returns prefix1.
    /// </summary>
    private string GetNewWorkspaceName()
    {
      int num = 1;
      foreach (Workspace workspace in Application.Instance.Workspaces)
      {
        if (Application.Instance.Workspaces.Any<Workspace>(existing => existing.Name == $"{a.n.쒞()}{num}"))
          ++num;
      }
      return $"{a.n.쒞()}{num}";
    }

    private void OnTickerTapeMenuItem(NativeMenuItem item)
    {
      this.tickerTapeController?.OpenSymbolSelector();
    }

    private void OnToggleTradingMenuItem(NativeMenuItem item)
    {
      this.OnTradingStatusButtonClick(null, null);
    }

    /// <summary>
    /// Opens the settings of the first known connection, or passes null when none exist.
    /// </summary>
    private void OnConnectionMenuItem(NativeMenuItem item)
    {
      this.connectionController.OpenConnectionSettings(Enumerable.FirstOrDefault<ConnectionInfo>(Core.Instance.Connections.ConnectionsInfo));
    }

    private void OnGeneralSettingsMenuItem(NativeMenuItem item)
    {
      this.OnGeneralSettingsClick(null, null);
    }

    /// <summary>
    /// Creates the main menu plugin just below the bar: the saved bound's top-left shifted down by
    /// the bar height. It passes a copy of the plugin list, a flag that is true when the updates
    /// manager is in one of four settled states (latest version, error, download error, ready to
    /// install) and RefreshFavoritePlugins so favorites changed in the menu redraw the bar.
    /// </summary>
    private bool OpenMainMenu()
    {
      Point location = Application.Instance.SettingsManager.ActiveWindowBound.Location;
      location.Y += this.DefaultSize.Height;
      Application.Instance.CreatePlugin(a.n.쓢쓴(), new PluginParameters(a.n.쒼(), location).Add(a.n.쒛(), new List<IPluginInfoBase>(Application.Instance.PluginsAndTemplates)).Add(a.n.쓢쒇(), (Application.Instance.UpdatesManager.State == VersionManagerState.LatestApplicationVersion || Application.Instance.UpdatesManager.State == VersionManagerState.Error || Application.Instance.UpdatesManager.State == VersionManagerState.DownloadError || Application.Instance.UpdatesManager.State == VersionManagerState.ReadyToInstall)).Add(a.n.쓬(), new Action(this.RefreshFavoritePlugins)), (Action<IPlugin>) null, (CreatePluginInitialInfo) null, (Workspace) null, (IPlugin) null);
      return true;
    }

    /// <summary>
    /// Returns true only to fit the Func&lt;bool&gt; that the window dispatcher runs.
    /// </summary>
    private bool Minimize()
    {
      this.Window.WindowState = NativeWindowState.Minimized;
      return true;
    }
  }
}
