/*
 * Turns platform trading activity into notifications. Requests, performed requests, order history
 * and connected trading signals are wrapped as deal tickets and handed to Core.PushDealTicket.
 * Received deal tickets are matched to a notification category, which can queue Telegram and email
 * messages, play a sound, and add an unread entry to the collection shown in the window.
 * Initialize must run first, since it creates the collections and queues and subscribes every
 * handler; Populate positions the window and redraws it, and Dispose unsubscribes. The filtered
 * category ids live in a static field shared by the settings property, the filter view and
 * redrawing, while window visibility toggles whether new tickets are drawn immediately.
 */
namespace NotificationCenterPlugin;

using DealTickets;
using NotificationCenter;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Media.Messengers;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

/// <summary>
/// Notification center plugin class
/// </summary>
public sealed partial class NotificationCenterPlugin : Plugin
{
    private const string PLUGINS_STATE_PARAM_FILTERED_CATEGORIES = "filteredCategories";

    /// <summary>
    /// Every stored notification, shown or hidden by the filter. It feeds the unread count, redraws
    /// and the button state, and Back empties it.
    /// </summary>
    private LimitedCollection<DealTicketNotification> _notificationCollection;
    /// <summary>
    /// Item views currently rendered in the container; each one is disposed either in ClearPopup or
    /// in HandleRequested when its notification is removed.
    /// </summary>
    private List<NotificationItemViewController> _notificationItemViews;
    /// <summary>
    /// Set true by Initialize, then follows native window visibility. While false, new deal tickets
    /// are still stored but get no view until the next Populate redraws through DrawCategories.
    /// </summary>
    private bool _initialized = false;
    private ButtonViewController _muteButton;
    private ButtonViewController _clearButton;
    private ButtonViewController _backButton;
    private NotificationFilterButtonViewController _notificationCenterFilterView;

    private ButtonViewController _settingsButton;

    /// <summary>
    /// The instance of the notifier.
    /// </summary>
    internal static NotificationCenterSettings NotificationsManager { get; } = new NotificationCenterSettings();

    /// <summary>
    /// Plugin visibility. 
    /// </summary>
    internal static bool NotificationCenterPluginVisible { get; private set; } = false;

    /// <summary>
    /// Default plugin size on first run. 
    /// </summary>
    public override Size DefaultSize => new Size(210, 900);

    /// <summary>
    /// This plugin information.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        PluginInfo info = new PluginInfo();

        info.Name = "NotificationCenter";
        info.Title = NotificationCenterPluginName;
        info.WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
        {
            CachingBehavior = CachingBehavior.CURRENT_VERSION_AND_SAVED_STATE_ON_TERMINAL_CLOSING,
            WindowBehavior = NativeWindowBehavior.CurrentVersionWindowOnly,                 //Close this version after this terminal version closing
            WindowDefaultPositionType = NativeWindowDefaultPositionType.UseInternalMethod,  //Use InternalMethodForDefaultPosition function for determination of default position and size
            WindowDefaultSizeType = NativeWindowDefaultSizeType.AlwaysUseDefaultWindowSize, //Always use default size
            ShowInTaskbar = false,                                                          //Hide icon in taskbar
            EnableAntiflickerSystem = false,                                                //Disable anti-flicker system
        };
        // Declares the show event that Window_VisibleChangedNative raises each time the window is
        // hidden.
        info.SupportedEvents = new[] { PLUGINS_EVENT_SHOW };

        return info;

    }

    /// <summary>
    /// Unread notification count.
    /// </summary>
    [SharedMember]
    public int UnreadNotificationCount => _notificationCollection.Count(x => x.State == DealTicketState.Unread);

    /// <summary>
    /// General settings for use in the settings dialog.
    /// </summary>
    public static IList<SettingItem> GeneralSettings
    {
        get
        {
            // Returns the manager's settings plus one group holding a hidden string item per
            // filtered category id, so the filter can be saved alongside the other settings.
            List<SettingItem> result = new List<SettingItem>();
            try
            {
                result.AddRange(NotificationsManager.Settings);

                List<SettingItem> categoriesItems = new();
                // Items are named by the category text plus the running count, so ids [a, b]
                // become items "<text> 0" = a and "<text> 1" = b.
                foreach (string categoryId in _filteredCategoriesSetting)
                    categoriesItems.Add(new SettingItemString($"{NotificationCenterCategory_Text} {categoriesItems.Count}", categoryId) { VisibilityMode = VisibilityMode.Hidden });

                // The group name is the key the setter uses to find these items again.
                result.Add(new SettingItemGroup(NotificationCenterCategory_Text, categoriesItems));
            } catch (Exception error)
            {
                // On failure the partly filled list is still returned, and the error is only
                // logged.
                Core.Instance.Loggers.Log(error);
            }

            return result;
        }
        set
        {
            try
            {
                // The manager's settings are assigned before the stored ids are checked against
                // its CustomCategories.
                NotificationsManager.Settings = value;

                if (value.GetItemByName(NotificationCenterCategory_Text) is SettingItemGroup group)
                    if (group.Value is List<SettingItem> items) // Check for the validity of the ID
                    {
                        HashSet<string> ids = NotificationsManager.CustomCategories.Select(x => x.Id).ToHashSet();
                        var idList = new List<string>();

                        foreach (SettingItem item in items)
                        {
                            // An item whose value is not a string yields null here and is treated
                            // like an empty id.
                            string id = item.Value as string;

                            // Null or empty ids are kept as null, which is the CategoryId given to
                            // notifications from the default category, so the default category can
                            // stay filtered.
                            if (string.IsNullOrEmpty(id))
                            {
                                idList.Add(null);
                                continue;
                            }

                            // Ids that no current custom category has are dropped silently; for
                            // items [a, "", x] with custom ids {a}, the result is [a, null].
                            if (ids.Contains(id))
                            {
                                idList.Add(id);
                            }
                        }

                        // Replaces the static filter list only when the group is present;
                        // otherwise the previous filter is left unchanged.
                        _filteredCategoriesSetting = idList;
                    }

            }
            catch (Exception error)
            {
                Core.Instance.Loggers.Log(error);
            }
        }
    }

    /// <summary>
    /// Filtered categories.
    /// </summary>
    private static IEnumerable<string> _filteredCategoriesSetting = Array.Empty<string>();

    /// <summary>
    /// A category that is not a NotificationRule is handled as the default category and maps to a
    /// null id, matching notifications created from the default settings, whose accent colour is
    /// then updated in the stored items.
    /// </summary>
    private void _notificationsManager_OnChangeCustomCategory(object sender, NotificationCategorySettings e)
    {
        string categoryId = null;

        if (((object)e) is NotificationRule customCategory)
            categoryId = customCategory.Id;

        foreach (var dealTicketNotification in _notificationCollection)
        {
            if (dealTicketNotification.CategoryId == categoryId)
                dealTicketNotification.AccentColour = e.AccentColor;
        }
    }
    /// <summary>
    /// Outgoing messages are queued when tickets arrive and drained in OnAsyncTimer;
    /// ConcurrentQueue allows enqueueing and dequeueing from different threads without extra
    /// locking.
    /// </summary>
    private ConcurrentQueue<MessengerMessage> _telegramMessageQueue;
    private ConcurrentQueue<MessengerMessage> _mailMessageQueue;
    /// <summary>
    /// Time the window last became visible, used to skip the automatic mark-as-read when it is
    /// hidden again within a second.
    /// </summary>
    private DateTime _lastPluginVisible;

    /// <summary>
    /// This method is calling by platform for plugin initialization.
    /// </summary>
    public override void Initialize()
    {
        // Call base Initialize method.
        base.Initialize();

        // Create collections for the views

        _notificationItemViews = new List<NotificationItemViewController>();
        // Collection is created with a limit of 100 notifications.
        _notificationCollection = new LimitedCollection<DealTicketNotification>(100);

        _telegramMessageQueue = new ConcurrentQueue<MessengerMessage>();
        _mailMessageQueue = new ConcurrentQueue<MessengerMessage>();

        // Visibility changes later overwrite _initialized, so after this the flag reflects whether
        // the window is shown.
        Window.VisibleChangedNative += Window_VisibleChangedNative;

        _initialized = true;

        // Each of these subscriptions is removed in Dispose; a missing removal would keep this
        // plugin referenced by Core.
        Core.Instance.DealTicketReceived += Core_DealTicketReceived;
        Core.Instance.NewPerformedRequest += Core_PerformedRequested;
        Core.Instance.NewRequest += Core_NewRequest;
        Core.Instance.OrdersHistoryAdded += Core_OrdersHistoryAdded;
        Core.Instance.TradingSignalUpdate += Core_TradingSignalUpdate;

        NotificationsManager.CategorySettingsChanged += _notificationsManager_OnChangeCustomCategory;

        //create UI components
        _muteButton = new ButtonViewController(Window.Browser, "mute");
        // Each controller is initialized before its behavior and handlers are set, and is
        // populated later in Populate.
        _muteButton.Initialize();
        _muteButton.Behavior = ButtonViewControllerBehavior.Toggle;
        _muteButton.Click += MuteButton_Click;

        _clearButton = new ButtonViewController(Window.Browser, "clear");
        _clearButton.Initialize();
        _clearButton.Click += ClearButton_Click;

        _backButton = new ButtonViewController(Window.Browser, "back");
        _backButton.Initialize();
        _backButton.Click += BackButton_Click;

        _notificationCenterFilterView = new NotificationFilterButtonViewController(Window.Browser, "notificationCenterFilters");
        _notificationCenterFilterView.Initialize();
        _notificationCenterFilterView.AplyFiltration += _notificationCenterFilterView_AplyFiltration;
        _notificationCenterFilterView.OwnerPlugin = this;
        // The filter view is seeded with the saved ids before DrawCategories first reads its
        // FilteredCategories.
        _notificationCenterFilterView.SetCategories(_filteredCategoriesSetting);

        _settingsButton = new ButtonViewController(Window.Browser, "settings");
        _settingsButton.Initialize();
        _settingsButton.Click += SettingsButton_Click;

        Application.Instance.UpdatesManager.CheckUpdates();
    } 
    /// <summary>
    /// This method is calling by platform before plugin showing. New action must use it in relation to population of the plugin.
    /// </summary>
    /// <param name="args">Plugin parameters. May be null.</param>
    public override void Populate(PluginParameters args = null)
    {
        // Without parameters or a size rectangle the method returns early, so the base Populate,
        // the button population and the redraw are all skipped.
        if (args is null)
            return;

        if (!(args.GetParam(Localization_Size) is System.Drawing.Rectangle parentWindowRectangle))
            return;

        var width = 238;
        // The window is docked to the right edge of the parent below a 51-pixel strip; a parent at
        // (0,0) sized 1920x1080 gives a 238x1029 window at (1682,51).
        var height = parentWindowRectangle.Height - 51;

        var size = new Size(width, height);
        var location = new Point(parentWindowRectangle.Right - width, parentWindowRectangle.Y + 51);

        Window.Bounds = new Rectangle(location, size);

        base.Populate(args);
        _muteButton.Populate();
        // A checked mute button means popups are off, so it shows the inverse of ShowPopup.
        _muteButton.Checked = !NotificationsManager.ShowPopup;

        _clearButton.Populate();
        _backButton.Populate();
        _notificationCenterFilterView.Populate();
        _settingsButton.Populate();

        // Existing views are removed first so that redrawing the collection does not duplicate
        // items.
        ClearPopup();
        DrawCategories();
        UpdateNotificationCenter();
    }

    /// <summary>
    /// This method is calling by platform before plugin closing. All resources must dispose in here.
    /// </summary>
    public override void Dispose()
    {
        Core.Instance.DealTicketReceived -= Core_DealTicketReceived;
        Core.Instance.NewPerformedRequest -= Core_PerformedRequested;
        Core.Instance.NewRequest -= Core_NewRequest;
        Core.Instance.OrdersHistoryAdded -= Core_OrdersHistoryAdded;
        Core.Instance.TradingSignalUpdate -= Core_TradingSignalUpdate;

        NotificationsManager.CategorySettingsChanged -= _notificationsManager_OnChangeCustomCategory;

        // Buttons are null if Initialize never ran, so each one is unhooked and disposed only when
        // present.
        if (_muteButton is not null)
        {
            _muteButton.Click -= MuteButton_Click;
            _muteButton.Dispose();
        }

        if (_clearButton is not null)
        {
            _clearButton.Click -= ClearButton_Click;
            _clearButton.Dispose();
        }

        if (_backButton is not null)
        {
            _backButton.Click -= BackButton_Click;
            _backButton.Dispose();
        }

        if (_notificationCenterFilterView is not null)
        {
            _notificationCenterFilterView.AplyFiltration -= _notificationCenterFilterView_AplyFiltration;
            _notificationCenterFilterView.Dispose();
        }

        if (_settingsButton is not null)
        {
            _settingsButton.Click -= SettingsButton_Click;
            _settingsButton.Dispose();
        }

        //cleanup ui components
        ClearPopup();

        base.Dispose();

    }

    #region Methods
    /// <summary>
    /// Sends the queued messenger messages on the plugin's async timer.
    /// </summary>
    public override void OnAsyncTimer()
    {
        base.OnAsyncTimer();

        // Both queues are drained completely on each tick; the null checks cover a tick that
        // arrives before Initialize created them.
        while (_telegramMessageQueue != null && _telegramMessageQueue.TryDequeue(out var message))
        {
            try
            {
                // A failing send is logged and that message is dropped, and the loop goes on with
                // the rest; when no Telegram messenger exists, dequeued messages are discarded.
                Core.Instance.Messengers.Telegram?.SendMessage(message);
            } catch (Exception error)
            {
                Core.Instance.Loggers.Log(error, LoggingLevel.System);
            }
        }

        while (_mailMessageQueue != null && _mailMessageQueue.TryDequeue(out var message))
        {
            try
            {
                Core.Instance.Messengers.Email?.SendMessage(message);
            } catch (Exception error)
            {
                Core.Instance.Loggers.Log(error, LoggingLevel.System);
            }
        }
    }

    /// <summary>
    /// Clean up the notification area
    /// </summary>
    private void ClearPopup()
    {
        foreach (var view in _notificationItemViews)
        {
            view.Dispose();
        }
        _notificationItemViews.Clear();

        // Empties the container markup as well, so items removed from the list leave no stale HTML
        // behind.
        Window.Browser.UpdateHtml(NotificationCenter_Container, HtmlAction.SetInnerHtml, string.Empty);
    }

    /// <summary>
    /// Update the available actions for notification collection view.
    /// </summary>
    private void UpdateNotificationCenter()
    {
        // Three states: unread items show Clear; only read items show an enabled Back; an empty
        // collection shows a disabled Back and drops the unread marker class.
        if (_notificationCollection.Any(e => e.State == DealTicketState.Unread))
        {
            Window.Browser.UpdateHtml("notificationTypeMarker", HtmlAction.SetClass, "unread");
            _clearButton.Visible = true;
            _backButton.Visible = false;
        }
        else if (_notificationCollection.Any())
        {
            Window.Browser.UpdateHtml("notificationTypeMarker", HtmlAction.SetClass, "unread");
            _clearButton.Visible = false;
            _backButton.Visible = true;
            _backButton.Enabled = true;
        }
        else
        {
            Window.Browser.UpdateHtml("notificationTypeMarker", HtmlAction.RemoveClass, "unread");
            _clearButton.Visible = false;
            _backButton.Visible = true;
            _backButton.Enabled = false;
        }
    }

    /// <summary>
    /// Draw all notifications for filtered categoreis.
    /// </summary>
    private void DrawCategories()
    {
        // An empty filter means no restriction, so every stored notification is drawn.
        var filteredCategories = _notificationCenterFilterView.FilteredCategories;

        foreach (var notification in _notificationCollection)
        {
            if (!filteredCategories.Any() || filteredCategories.Contains(notification.CategoryId))
            {
                // HandleRequested is passed so the view can ask for its own removal.
                var view = new NotificationItemViewController(Window.Browser, notification, HandleRequested);
                view.Initialize();
                view.Populate();

                _notificationItemViews.Add(view);
            }
        }
    }

    /// <summary>
    /// Item was deleted from the collection, update UI to remove it.
    /// </summary>
    private void HandleRequested(DealTicketNotification notification, NotificationItemViewController view)
    {
        // Removes the notification, its markup and its view, then refreshes the buttons so Clear
        // or Back reflects what remains.
        _notificationCollection.Remove(notification);
        Window.Browser.UpdateHtml(view.ElementId, HtmlAction.Remove, string.Empty);
        _notificationItemViews.Remove(view);
        view.Dispose();
        UpdateNotificationCenter();
    }

    #endregion Methods

    #region Core events

    private void Core_DealTicketReceived(DealTicket dealTicket)
    {
        // With notifications disabled, a ticket produces no message, sound or entry.
        if (!NotificationsManager.EnableNotifications)
        {
            return;
        }

        // Among enabled custom categories, the one with the lowest SortIndex that matches the
        // ticket wins; with none, the default category applies.
        var category = NotificationsManager.CustomCategories
            .Where(_ => _.Enable)
            .OrderBy(_ => _.SortIndex)
            .FirstOrDefault(_ => _.Matches(dealTicket));

        var settings = category ?? NotificationsManager.DefaultCategory;

        if (settings is null)
            return;

        // A category hidden from the center also suppresses the Telegram, email and sound actions
        // below.
        if (!settings.ShowInNotificationCenter)
            return;

        if (settings.SendToTelegram)
        {
            _telegramMessageQueue.Enqueue(new MessengerMessage()
            {
                Title = dealTicket.Header,
                Text = dealTicket.Description
            });
        }
        if (settings.SendToEmail)
        {
            _mailMessageQueue.Enqueue(new MessengerMessage()
            {
                Title = dealTicket.Header,
                Text = dealTicket.Description
            });
        }

        // Sound plays only while not muted; a relative path such as alert.wav is resolved inside
        // FilesHelper.SoundsFolder, while a rooted path is used as is.
        if (settings.PlaySound && NotificationsManager.ShowPopup)
        {
            Application.Instance.SendCommand(new ApplicationCommandPlaySound()
            {
                SoundPath = Path.IsPathRooted(settings.SoundPath) ? settings.SoundPath
                    : Path.Combine(FilesHelper.SoundsFolder, settings.SoundPath)
            });
        }

        // CategoryId is null when the default category applied, which the filter and the
        // recolouring handler rely on.
        var notification = new DealTicketNotification()
        {
            Title = dealTicket.Header,
            Message = dealTicket.Description,
            Time = dealTicket.CreationTime,
            AccentColour = settings.AccentColor,
            CategoryName = settings.Name,
            State = DealTicketState.Unread,
            CategoryId = category?.Id,
            DealTicket = dealTicket
        };

        _notificationCollection.Add(notification);
        // While the window is hidden, the notification is only stored, and it is drawn on the next
        // Populate.
        if (!_initialized)
            return;

        var view = new NotificationItemViewController(Window.Browser, notification, HandleRequested);
        view.Initialize();
        view.Populate();
        _notificationItemViews.Add(view);
        UpdateNotificationCenter();
    }

    private void Core_PerformedRequested(object sender, PerformedRequestEventArgs e)
    {
        // Only trading requests that carry a trading operation result become deal tickets; other
        // performed requests are ignored.
        if (!(e.RequestParameters is TradingRequestParameters requestParameters))
            return;

        if (!(e.RequestResult is TradingOperationResult result))
            return;

        Core.Instance.PushDealTicket(new TradingOperationDealTicket(requestParameters, result));
    }

    private void Core_NewRequest(object sender, RequestEventArgs e)
    {
        if (!(e.RequestParameters is TradingRequestParameters requestParameters))
            return;

        Core.Instance.PushDealTicket(new TradingRequestDealTicket(requestParameters));
    }

    private void Core_OrdersHistoryAdded(OrderHistory obj)
    {
        Core.Instance.PushDealTicket(new OrderHistoryDealTicket(obj));
    }

    private void Core_TradingSignalUpdate(object sender, TradingSignalEventArgs e)
    {
        // Signals whose connection is missing or not connected are ignored.
        if (e.TradingSignal.Connection?.State != ConnectionState.Connected)
            return;

        Core.Instance.PushDealTicket(new TradingSignalDealTicket(e.TradingSignal));
    }

    #endregion Core events

    #region UI events

    private void MuteButton_Click(object sender, EventArgs e)
    {
        // Muting turns off popups, and because the sound check reads ShowPopup, it also silences
        // sounds.
        NotificationsManager.ShowPopup = !_muteButton.Checked;
    }

    private void ClearButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Each shown item is marked read; the items stay until Back discards them.
            foreach (var itemView in _notificationItemViews)
            {
                // Marking is done through the views, so notifications hidden by the filter keep
                // their unread state.
                itemView.SetAsRead();
            }
            UpdateNotificationCenter();
        }
        catch (Exception error)
        {
            Core.Instance.Loggers.Log(error, LoggingLevel.System);
        }
    }

    private void BackButton_Click(object sender, EventArgs e)
    {
        // Back discards every stored notification, including those hidden by the filter, then
        // empties the view.
        _notificationCollection.Clear();

        ClearPopup();
        UpdateNotificationCenter();
    }

    private void _notificationCenterFilterView_AplyFiltration()
    {
        // The chosen filter is kept in the static field so the settings getter saves it.
        _filteredCategoriesSetting = _notificationCenterFilterView.FilteredCategories;

        ClearPopup();
        // Views are rebuilt from the full collection using the new filter.
        DrawCategories();
    }

    private void SettingsButton_Click(object sender, EventArgs e)
    {
        // Opens the plugin manager with the shared NotificationsManager as state, so changes made
        // there reach the GeneralSettings setter logic through the manager.
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
        {
            Name = PLUGINS_MANAGER,
            Marker = this.ID,
            Owner = this,
            Parameters = new PluginParameters(Localization_State, NotificationsManager)
                .Add(PluginDialog_Caption, PluginInfo.LocalizedTitle + PluginDialog_Caption_Settings)
                .Add(Localization_Size, PluginDialog_Size_Default)
        });
    }

    #endregion UI events

    #region Window events

    private void Window_VisibleChangedNative(INativeWindow nativeWindow)
    {
        // The static flag lets other code see whether the center is open.
        NotificationCenterPluginVisible = Window.IsVisibleNative;

        _initialized = Window.IsVisibleNative;

        if (_initialized)
        {
            _lastPluginVisible = DateTime.UtcNow;
        }
        else
        {
            // Hiding more than a second after being shown marks the shown items read through the
            // Clear handler; a quicker hide leaves them unread.
            if ((DateTime.UtcNow - _lastPluginVisible).TotalSeconds > 1)
            {
                ClearButton_Click(null, null);
            }

            // The show event is raised on every hide, after the optional mark-as-read.
            RizeEvent(PLUGINS_EVENT_SHOW);
        }
    }

    #endregion Window events
}
