/*
 * Drives a connection login screen bound to an HTML view. It shows login, connecting, connected or
 * error panels for one selected connection, plus its logo, links and live statistics. Setting
 * ConnectionInfo finds the matching live Connection, fills the static content and calls
 * UpdateState. The core's connection-wide events are filtered by connection id and drive
 * UpdateState, the connecting text and the statistics labels. The connect button creates the
 * connection, may show a vendor notice fetched over HTTP, and runs Connect on a background task;
 * abort and cancel disconnect it. OnInitialize must run before OnPopulate, Localize or Dispose,
 * because those use the child controllers it creates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.LocalOrders;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using PlatformApplication = TradingPlatform.PresentationLayer.Plugins.Application;

namespace ConnectionScreenPlugin
{
    internal partial class ConnectionScreenViewController : ViewController, ICustomizable
    {
        private const string LogoImageElement = "logo_image";
        private const string VendorDescriptionElement = "vendor_description";
        private const string ErrorTextElement = "error_text";
        private const string LoginForm = "form_login";
        private const string ConnectingForm = "form_connecting";
        private const string ErrorForm = "form_error";
        private const string ConnectedForm = "form_connected";
        private const string ConnectCommand = "connect";
        /// <summary>
        /// Descriptor of the connection being shown; null means nothing is selected, and most
        /// handlers return early in that case.
        /// </summary>
        private ConnectionInfo connectionInfo;
        /// <summary>
        /// Live connection with the same id as connectionInfo, or null. UpdateConnectionInfo,
        /// OnConnectClick and OnConnectionAdded set it; OnConnectionRemoved and Dispose clear it.
        /// </summary>
        private Connection connection;
        /// <summary>
        /// Lock object, used only by RemoveConnection.
        /// </summary>
        private readonly object syncRoot;
        private SettingItemContainerViewController settingsContainer;
        private ButtonViewController cancelButton;
        private ButtonViewController abortButton;
        private ButtonViewController retryButton;
        private ButtonViewController connectButton;
        private LinkViewController readMoreLink;
        private LinkViewController firstLink;
        private LinkViewController secondLink;
        private LabelViewController pingLabel;
        private LabelViewController roundTripLabel;
        private LabelViewController queueLengthLabel;
        private LabelViewController uptimeLabel;
        private LabelViewController instrumentsCountLabel;
        /// <summary>
        /// Set by DisconnectConnection, so that the next Disconnected state event removes the
        /// connection from the core collection; it is cleared once that happens.
        /// </summary>
        private bool userDisconnected;

        public ConnectionInfo ConnectionInfo
        {
            get
            {
                return this.connectionInfo;
            }
            set
            {
                // Every assignment re-renders the whole screen, including assigning null, which
                // empties it.
                this.connectionInfo = value;
                this.UpdateConnectionInfo();
            }
        }

        /// <summary>
        /// Raised after Connect has been queued on a background task, so handlers run before the
        /// connection result is known.
        /// </summary>
        public event Action<ConnectionScreenViewController> ConnectClicked;

        public event Action<ConnectionScreenViewController> CancelClicked;

        public ConnectionScreenViewController(IHtmlBindable obj)
            : base(obj, string.Empty)
        {
            this.syncRoot = new object();
        }

        /// <summary>
        /// Each child controller wraps the HTML element whose id is passed to it. The core event
        /// subscriptions at the end must be matched by the unsubscriptions in Dispose.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.settingsContainer = new SettingItemContainerViewController(base.BindedObject, "setting_items");
            this.settingsContainer.Initialize();
            this.cancelButton = new ButtonViewController(base.BindedObject, "setting_button_cancel");
            this.cancelButton.Initialize();
            this.cancelButton.Click += this.OnCancelClick;
            this.abortButton = new ButtonViewController(base.BindedObject, "setting_button_abort");
            this.abortButton.Initialize();
            this.abortButton.Click += this.OnAbortClick;
            this.retryButton = new ButtonViewController(base.BindedObject, "setting_button_retry");
            this.retryButton.Initialize();
            this.retryButton.Click += this.OnRetryClick;
            this.connectButton = new ButtonViewController(base.BindedObject, "setting_button_connect");
            this.connectButton.Initialize();
            this.connectButton.Click += this.OnConnectClick;
            this.readMoreLink = new LinkViewController(base.BindedObject, "link_readmore");
            this.readMoreLink.Initialize();
            this.readMoreLink.Click += this.OnReadMoreClick;
            this.firstLink = new LinkViewController(base.BindedObject, "link1");
            this.firstLink.Initialize();
            this.firstLink.Click += this.OnLinkClick;
            this.secondLink = new LinkViewController(base.BindedObject, "link2");
            this.secondLink.Initialize();
            this.secondLink.Click += this.OnLinkClick;
            this.pingLabel = new LabelViewController(base.BindedObject, "ping");
            this.pingLabel.Initialize();
            this.roundTripLabel = new LabelViewController(base.BindedObject, "round_trip");
            this.roundTripLabel.Initialize();
            this.queueLengthLabel = new LabelViewController(base.BindedObject, "queue_length");
            this.queueLengthLabel.Initialize();
            this.uptimeLabel = new LabelViewController(base.BindedObject, "uptime");
            this.uptimeLabel.Initialize();
            this.instrumentsCountLabel = new LabelViewController(base.BindedObject, "instruments_count");
            this.instrumentsCountLabel.Initialize();
            // These events fire for every connection in the core, so each handler filters by
            // ConnectionInfo.ConnectionId.
            Core.Instance.Connections.ConnectionStateChanged += this.OnConnectionStateChanged;
            Core.Instance.Connections.ConnectionConnectingProgressChanged += this.OnConnectingProgressChanged;
            Core.Instance.Connections.ConnectionAdded += this.OnConnectionAdded;
            Core.Instance.Connections.ConnectionRemoved += this.OnConnectionRemoved;
            Core.Instance.Connections.PingUpdated += this.OnPingUpdated;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            // Resets the screen through the property setter. With ConnectionInfo null,
            // UpdateConnectionInfo clears the settings and description and returns before it
            // touches any connection.
            this.ConnectionInfo = null!;
            this.settingsContainer.Populate();
            this.cancelButton.Populate();
            this.abortButton.Populate();
            this.retryButton.Populate();
            this.readMoreLink.Populate();
            this.firstLink.Populate();
            this.secondLink.Populate();
            this.pingLabel.Populate();
            this.roundTripLabel.Populate();
            this.queueLengthLabel.Populate();
            this.uptimeLabel.Populate();
            this.instrumentsCountLabel.Populate();
        }

        public void Localize()
        {
            this.cancelButton.Text = loc._("Cancel");
            this.retryButton.Text = loc._("Try again");
            this.abortButton.Text = loc._("Abort connection");
            this.readMoreLink.Text = loc._("Read more");
            this.connectButton.Text = loc._("Connect");
            // Overwrites the description element with the localized placeholder text; a later
            // UpdateState may replace it with the vendor description.
            base.BindedObject.UpdateHtml("vendor_description", HtmlAction.InnerHtml, loc._("Description"));
            base.BindedObject.UpdateHtml("queue_length_label", HtmlAction.InnerHtml, loc._("Queue length") + ":");
            base.BindedObject.UpdateHtml("ping_label", HtmlAction.InnerHtml, loc._("Ping") + ":");
            base.BindedObject.UpdateHtml("round_trip_label", HtmlAction.InnerHtml, loc._("Round-trip time") + ":");
            base.BindedObject.UpdateHtml("text_connecting", HtmlAction.InnerHtml, loc._("Connecting"));
        }

        public override void Dispose()
        {
            // Unsubscribes from the core events first, so no handler can run against child
            // controllers that are already disposed.
            Core.Instance.Connections.ConnectionStateChanged -= this.OnConnectionStateChanged;
            Core.Instance.Connections.ConnectionConnectingProgressChanged -= this.OnConnectingProgressChanged;
            Core.Instance.Connections.ConnectionAdded -= this.OnConnectionAdded;
            Core.Instance.Connections.ConnectionRemoved -= this.OnConnectionRemoved;
            Core.Instance.Connections.PingUpdated -= this.OnPingUpdated;
            this.connection = null!;
            this.settingsContainer.Dispose();
            this.cancelButton.Click -= this.OnCancelClick;
            this.cancelButton.Dispose();
            this.abortButton.Click -= this.OnAbortClick;
            this.abortButton.Dispose();
            this.retryButton.Click -= this.OnRetryClick;
            this.retryButton.Dispose();
            this.connectButton.Click -= this.OnConnectClick;
            this.connectButton.Dispose();
            this.readMoreLink.Click -= this.OnReadMoreClick;
            this.readMoreLink.Dispose();
            this.firstLink.Click -= this.OnLinkClick;
            this.firstLink.Dispose();
            this.secondLink.Click -= this.OnLinkClick;
            this.secondLink.Dispose();
            this.pingLabel.Dispose();
            this.roundTripLabel.Dispose();
            this.queueLengthLabel.Dispose();
            this.uptimeLabel.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Rebuilds the static parts of the screen from ConnectionInfo, then sets the panel state.
        /// Settings and description are cleared first so that stale vendor content never stays on
        /// screen.
        /// </summary>
        private void UpdateConnectionInfo()
        {
            this.settingsContainer.Settings = null!;
            this.SetDescription(null!);
            if (this.ConnectionInfo == null)
            {
                return;
            }
            // The result is stored without a check; later code null-checks connection before using
            // it.
            this.connection = Core.Instance.Connections[this.ConnectionInfo.ConnectionId];
            string text = null!;
            // A logo path is taken relative to the vendors folder. If there is no path, or the
            // combined file is not on disk, a transparent SVG from the assemblies folder is used
            // instead.
            if (!string.IsNullOrEmpty(this.ConnectionInfo.ConnectionLogoPath))
            {
                text = Path.Combine(FilesHelper.VendorsFolder, this.ConnectionInfo.ConnectionLogoPath);
            }
            if (text == null || !File.Exists(text))
            {
                text = "file://" + FilesHelper.Assemblies + "/images/connection_vendors/transparent.svg";
            }
            // The path is HTML-encoded and backslashes become forward slashes, so a Windows path
            // works as the object's data URL; the element is inserted before logo_image.
            base.BindedObject.UpdateHtml("logo_image", HtmlAction.AddHtmlBefore, string.Concat(new string[]
            {
                "<object id=\"logo_image_placeholder\" type=\"image/svg+xml\" data=\"",
                System.Web.HttpUtility.HtmlEncode(text).Replace("\\", "/"),
                "\"></object>"
            }));
            base.BindedObject.UpdateHtml("copyrights", HtmlAction.InnerHtml, this.ConnectionInfo.Copyrights);
            object advancedSetting = PlatformApplication.Instance.Settings.GetSettingValue("connection_settings_advanced");
            // Ping and round-trip rows are shown only when the setting is a boxed true; a missing
            // value or a value of any other type hides them.
            if (advancedSetting is bool && (bool)advancedSetting)
            {
                base.BindedObject.UpdateHtml("ping_label", HtmlAction.StyleDisplay, "block");
                this.pingLabel.Visible = true;
                base.BindedObject.UpdateHtml("round_trip_placeholder", HtmlAction.StyleDisplay, "block");
                this.roundTripLabel.Visible = true;
            }
            else
            {
                base.BindedObject.UpdateHtml("ping_label", HtmlAction.StyleDisplay, "none");
                this.pingLabel.Visible = false;
                base.BindedObject.UpdateHtml("round_trip_placeholder", HtmlAction.StyleDisplay, "none");
                this.roundTripLabel.Visible = false;
            }
            // Only the first two links are used: Count 1 fills firstLink only, and Count 3 or more
            // ignores the rest. Link visibility is set later in SetPlaceholderVisible.
            if (this.connectionInfo.Links != null)
            {
                if (this.connectionInfo.Links.Count > 0)
                {
                    this.firstLink.Text = this.connectionInfo.Links[0].Text;
                    this.firstLink.Tag = this.connectionInfo.Links[0].URL;
                }
                if (this.connectionInfo.Links.Count > 1)
                {
                    this.secondLink.Text = this.connectionInfo.Links[1].Text;
                    this.secondLink.Tag = this.connectionInfo.Links[1].URL;
                }
            }
            // Passing no event arguments makes UpdateState treat an old Fail state as
            // Disconnected.
            this.UpdateState(null!);
        }

        /// <summary>
        /// Chooses which of the four placeholders is visible. The argument is null when the call
        /// comes from UI code rather than from a state-change event.
        /// </summary>
        private void UpdateState(ConnectionStateChangedEventArgs e = null)
        {
            if (this.ConnectionInfo == null)
            {
                return;
            }
            ConnectionState connectionState = this.ConnectionInfo.ConnectionState;
            // A Fail state with no event, for example when the screen is reopened, goes to the
            // login path below instead of straight to the error panel. The error can still appear
            // there if the connection's last result failed.
            if (connectionState == ConnectionState.Fail && e == null)
            {
                connectionState = ConnectionState.Disconnected;
            }
            // Disconnected, and any state without a case here, falls through to the block after
            // the switch.
            switch (connectionState)
            {
                case ConnectionState.Connecting:
                    {
                        string text = this.connection?.ConnectingProgress;
                        if (string.IsNullOrEmpty(text))
                        {
                            text = loc._("Connecting");
                        }
                        base.BindedObject.UpdateHtml("text_connecting", HtmlAction.InnerHtml, text);
                        this.abortButton.Visible = true;
                        this.SetPlaceholderVisible("loginPlaceholder", false);
                        this.SetPlaceholderVisible("connectingPlaceholder", true);
                        this.SetPlaceholderVisible("connectedPlaceholder", false);
                        this.SetPlaceholderVisible("errorPlaceholder", false);
                        return;
                    }
                // While disconnecting, the connected panel stays visible with the "Connected"
                // text, and abort is hidden so it cannot be clicked twice.
                case ConnectionState.Disconnecting:
                    base.BindedObject.UpdateHtml("text_connecting", HtmlAction.InnerHtml, loc._("Connected"));
                    this.abortButton.Visible = false;
                    this.SetPlaceholderVisible("loginPlaceholder", false);
                    this.SetPlaceholderVisible("connectingPlaceholder", false);
                    this.SetPlaceholderVisible("connectedPlaceholder", true);
                    this.SetPlaceholderVisible("errorPlaceholder", false);
                    return;
                case ConnectionState.Connected:
                    this.SetPlaceholderVisible("loginPlaceholder", false);
                    this.SetPlaceholderVisible("connectingPlaceholder", false);
                    this.SetPlaceholderVisible("connectedPlaceholder", true);
                    this.SetPlaceholderVisible("errorPlaceholder", false);
                    this.UpdateStatistics();
                    return;
                case ConnectionState.Fail:
                    {
                        // The result carried by the event is preferred; otherwise the connection's
                        // stored last result is used, and a null message is passed on when neither
                        // exists.
                        ConnectionResult lastConnectionResult = e?.LastConnectionResult ?? this.connection?.LastConnectionResult;
                        string message;
                        if (lastConnectionResult == null)
                        {
                            message = null;
                        }
                        else
                        {
                            message = lastConnectionResult.Message;
                        }
                        this.ShowError(message);
                        return;
                    }
            }
            // When an event reports leaving Fail (for example Fail to Disconnected), nothing
            // changes, so the error panel stays until the user presses retry.
            if (e == null || e.PreviousState != ConnectionState.Fail)
            {
                Connection connection = this.connection;
                if (connection != null && connection.LastConnectionResult?.State == ConnectionState.Fail)
                {
                    this.ShowError(this.connection.LastConnectionResult.Message);
                }
                else
                {
                    // Only a Disconnected event that follows a user-initiated disconnect removes
                    // the connection, so the next connect creates a new one.
                    if (this.userDisconnected && e != null && e.NewState == ConnectionState.Disconnected)
                    {
                        this.RemoveConnection();
                        this.userDisconnected = false;
                    }
                    // Showing the login placeholder also recomputes which links are visible,
                    // through SetPlaceholderVisible.
                    this.SetPlaceholderVisible("loginPlaceholder", true);
                    this.SetPlaceholderVisible("connectingPlaceholder", false);
                    this.SetPlaceholderVisible("connectedPlaceholder", false);
                    this.SetPlaceholderVisible("errorPlaceholder", false);
                    // If the vendor supplies login settings, they fill the settings container and
                    // the description stays hidden. Otherwise the vendor description from the
                    // metadata is shown.
                    IList<SettingItem> list = this.ConnectionInfo.VendorSettings.GetItemByPath("login_placeholder")?.Value as IList<SettingItem>;
                    if (list != null)
                    {
                        this.settingsContainer.Settings = list;
                        return;
                    }
                    this.SetDescription(loc._(this.ConnectionInfo.VendorInfo.MetaData.VendorDescription));
                }
            }
        }

        /// <summary>
        /// Refreshes the statistics labels on each ping update and on entering Connected. It does
        /// nothing unless the held connection is currently Connected.
        /// </summary>
        private void UpdateStatistics()
        {
            Connection connection = this.connection;
            if (connection == null || connection.State != ConnectionState.Connected)
            {
                return;
            }
            this.pingLabel.Text = FormatMilliseconds(this.connection?.PingTime);
            this.roundTripLabel.Text = FormatMilliseconds(this.connection?.RoundTripTime);
            LabelViewController labelViewController = this.queueLengthLabel;
            // Counts fall back to 0 when there is no connection. A null
            // DefaultThreadCurrentUICulture makes ToString use the current culture.
            int count = this.connection?.MessagesQueueDepth ?? 0;
            labelViewController.Text = count.ToString((IFormatProvider)CultureInfo.DefaultThreadCurrentUICulture);
            LabelViewController labelViewController2 = this.uptimeLabel;
            Connection connection2 = this.connection;
            string uptime;
            if (connection2 == null)
            {
                uptime = null;
            }
            else
            {
                uptime = connection2.Uptime.ToReadableLong();
            }
            // Uptime is left empty when there is no connection.
            labelViewController2.Text = uptime ?? string.Empty;
            LabelViewController labelViewController3 = this.instrumentsCountLabel;
            count = this.connection?.TotalSubscriptionsCount ?? 0;
            labelViewController3.Text = count.ToString((IFormatProvider)CultureInfo.DefaultThreadCurrentUICulture);
        }

        /// <summary>
        /// Adopts a connection created elsewhere, such as by another view, when its id matches the
        /// selected ConnectionInfo.
        /// </summary>
        private void OnConnectionAdded(Connection connection)
        {
            if (this.ConnectionInfo == null)
            {
                return;
            }
            if (this.ConnectionInfo.ConnectionId == connection.Id)
            {
                this.connection = connection;
            }
        }

        private void OnConnectionRemoved(Connection connection)
        {
            Connection connection2 = this.connection;
            if (connection2 == null)
            {
                return;
            }
            // Compared by reference, so only the exact instance held here is cleared, not another
            // object with the same id.
            if (ReferenceEquals(connection2, connection))
            {
                this.connection = null!;
            }
        }

        private void OnPingUpdated()
        {
            this.UpdateStatistics();
        }

        /// <summary>
        /// Runs in this order: create the connection, optionally show a vendor notice, queue
        /// Connect on a background task, then raise ConnectClicked. The state events that follow
        /// drive the panels.
        /// </summary>
        private void OnConnectClick(object sender, EventArgs e)
        {
            if (this.ConnectionInfo == null)
            {
                return;
            }
            // Replaces any connection held before; the result may be null, which skips the notice
            // fetch.
            this.connection = Core.Instance.Connections.CreateConnection(this.connectionInfo);
            try
            {
                if (this.connection != null)
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        // The notice URL is VendorsSite followed by the vendor name and
                        // "_info.xml". The UI thread waits synchronously for the response.
                        using (HttpResponseMessage result = httpClient.GetAsync(VendorsSite + this.connection.VendorName + "_info.xml").Result)
                        {
                            if (result != null && result.StatusCode == HttpStatusCode.OK)
                            {
                                using (Stream stream = result.Content.ReadAsStream())
                                {
                                    // Only a vendor_desc element with a non-null value produces a
                                    // warning message box; any other response is ignored.
                                    string value = XElement.Load(stream).Element("vendor_desc")?.Value;
                                    if (value != null)
                                    {
                                        PlatformApplication.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
                                        {
                                            Buttons = MessageBoxButton.OK,
                                            IconType = MessageBoxIconType.Warning,
                                            Message = value
                                        }, "주의");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while fetching or parsing the notice is logged, and connecting still
                // goes ahead.
                Core.Instance.Loggers.Log(ex, null!, LoggingLevel.Error, null!);
            }
            // The returned task is not awaited, so the connect result arrives only through
            // ConnectionStateChanged.
            Task.Factory.StartNew<ConnectionResult>(this.ConnectInternal);

            Action<ConnectionScreenViewController> action = this.ConnectClicked;
            if (action == null)
            {
                return;
            }
            action.InvokeSafely(new object[] { this });
        }

        private void OnAbortClick(object sender, EventArgs e)
        {
            this.DisconnectConnection();
        }

        private void OnRetryClick(object sender, EventArgs e)
        {
            // Retry removes the failed connection and re-renders with no event arguments, which
            // leads to the login path once the connection is gone.
            this.RemoveConnection();
            this.UpdateState(null!);
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            // With no connection, the null name concatenates as empty text.
            Core.Instance.Loggers.Log("Cancel " + this.connection?.Name + " connection request.", LoggingLevel.System, null!);
            this.DisconnectConnection();
            Action<ConnectionScreenViewController> action = this.CancelClicked;
            if (action == null)
            {
                return;
            }
            action.InvokeSafely(new object[]
            {
                this
            });
        }

        private void OnReadMoreClick(object sender, EventArgs e)
        {
            // Opens the web_browser plugin with this controller as owner and the connection name
            // in the title.
            PlatformApplication.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = "web_browser",
                Marker = "readmore",
                Parameters = new PluginParameters("owner", this)
                    .Add("name", this.ConnectionInfo.Name + " connection info")
                    .Add("content_url", "https://vendors.example/products/premium/")
            });
        }

        private void OnLinkClick(object sender, EventArgs e)
        {
            LinkViewController linkViewController = sender as LinkViewController;
            if (linkViewController != null)
            {
                // The Tag holds the link URL set by UpdateConnectionInfo; a link with no string
                // Tag does nothing.
                string text = linkViewController.Tag as string;
                if (text != null)
                {
                    PlatformApplication.Instance.Environment.OpenInExternalBrowser(text);
                }
            }
        }

        /// <summary>
        /// Ignores events when nothing is selected, when the sender is not a Connection, or when
        /// the sender is a different connection.
        /// </summary>
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (this.ConnectionInfo == null)
            {
                return;
            }
            Connection connection = sender as Connection;
            if (connection == null)
            {
                return;
            }
            if (connection.Id != this.ConnectionInfo.ConnectionId)
            {
                return;
            }
            this.UpdateState(e);
        }

        private void OnConnectingProgressChanged(object sender, ConnectionConnectingProgressChangedEventArgs e)
        {
            if (this.ConnectionInfo == null)
            {
                return;
            }
            Connection connection = sender as Connection;
            if (connection == null)
            {
                return;
            }
            if (connection.Id != this.ConnectionInfo.ConnectionId)
            {
                return;
            }
            // An empty progress string falls back to the generic connecting text.
            base.BindedObject.UpdateHtml("text_connecting", HtmlAction.InnerHtml, string.IsNullOrEmpty(e.Progress) ? loc._("Connecting") : e.Progress);
        }

        /// <summary>
        /// Exposes the vendor_settings items as a new list, never null: it is empty when there is
        /// no ConnectionInfo or no such item. Items are marked disabled unless the connection state
        /// is Disconnected, so settings cannot be edited while connected or connecting.
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
#pragma warning disable CS8600, CS8603, CS8604
                List<SettingItem> list = new List<SettingItem>();
                if (this.ConnectionInfo == null)
                {
                    return list;
                }
                SettingItem item = this.ConnectionInfo.Settings.GetItemByPath("vendor_settings");
                IList<SettingItem> value = item == null ? null : item.Value as IList<SettingItem>;
                if (value == null)
                {
                    return list;
                }
                list.AddRange(value);
                if (this.ConnectionInfo.ConnectionState != ConnectionState.Disconnected)
                {
                    list.ForEach(delegate (SettingItem x)
                    {
                        x.Enabled = false;
                    });
                }
                return list;
#pragma warning restore CS8600, CS8603, CS8604
            }
            set
            {
                if (this.ConnectionInfo == null)
                {
                    return;
                }
                // Replaces the whole settings collection on ConnectionInfo; with nothing selected
                // the value is dropped.
                this.ConnectionInfo.Settings = value;
            }
        }

        public void ApplySettings(IList<SettingItem> settings)
        {
        }

        public void UpdateSettingsTitle()
        {
            // Writes the fixed "Settings" title as plain text into the text_settings element.
            base.BindedObject.UpdateHtml("text_settings", HtmlAction.InnerText, "Settings");
        }

        /// <summary>
        /// A null or empty description hides the element with the is-hidden class; the content is
        /// written either way, so the old text is cleared too.
        /// </summary>
        private void SetDescription(string description)
        {
            if (string.IsNullOrEmpty(description))
            {
                base.BindedObject.UpdateHtml("vendor_description", HtmlAction.AddCssClass, "is-hidden");
            }
            else
            {
                base.BindedObject.UpdateHtml("vendor_description", HtmlAction.RemoveCssClass, "is-hidden");
            }
            base.BindedObject.UpdateHtml("vendor_description", HtmlAction.InnerHtml, description);
        }

        /// <summary>
        /// An empty style value shows the placeholder and "hidden" hides it. For the login
        /// placeholder, it also sets link visibility: read more needs at least one setting with
        /// VisibilityMode.Both, link1 needs one link and link2 needs two. This dereferences
        /// connectionInfo, so it is only called on paths where ConnectionInfo is already known to
        /// be non-null.
        /// </summary>
        private void SetPlaceholderVisible(string placeholder, bool visible)
        {
            base.BindedObject.UpdateHtml(placeholder, HtmlAction.StyleVisibility, visible ? string.Empty : "hidden");
            if (placeholder == "loginPlaceholder")
            {
                IList<SettingItem> settings = this.Settings;
                this.readMoreLink.Visible = (settings.Count > 0 && settings.IsAny((SettingItem item) => item.VisibilityMode == VisibilityMode.Both));
                this.firstLink.Visible = (this.connectionInfo.Links != null && this.connectionInfo.Links.Count > 0);
                this.secondLink.Visible = (this.connectionInfo.Links != null && this.connectionInfo.Links.Count > 1);
            }
        }

        /// <summary>
        /// A message containing "private" is kept whole; any other is cut to its first 250
        /// characters, so a 300-character message shows characters 0 to 249. The result is
        /// HTML-encoded; null is passed through as is.
        /// </summary>
        private void SetErrorText(string message)
        {
            string errorText = message;
            if (message != null)
            {
                errorText = System.Web.HttpUtility.HtmlEncode(message.Contains("private") ? message : message.Substring(0, Math.Min(message.Length, 250)));
            }
            base.BindedObject.UpdateHtml("error_text", HtmlAction.InnerHtml, errorText);
        }

        /// <summary>
        /// The flag is set before disconnecting, so the resulting Disconnected event removes the
        /// connection. If any local order has this connection's id, the user is asked to confirm;
        /// otherwise Disconnect runs on a background task.
        /// </summary>
        private void DisconnectConnection()
        {
            if (this.connection == null)
            {
                return;
            }
            this.userDisconnected = true;
            if (Core.Instance.LocalOrders.Any(new Func<LocalOrder, bool>(this.BelongsToConnection)))
            {
                this.connection.DisconnectWithConfirmation("The " + this.connection.Name + " has active orders. Disconnect?");
                return;
            }
            Task.Run(new Action(this.connection.Disconnect));
        }

        /// <summary>
        /// The lock serializes removal between retry clicks and state-event handling.
        /// </summary>
        private void RemoveConnection()
        {
            lock (this.syncRoot)
            {
                if (this.connection == null)
                {
                    return;
                }
                Core.Instance.Connections.RemoveConnection(this.connection);
            }
        }

        /// <summary>
        /// Shows only the error panel and then fills in its text.
        /// </summary>
        private void ShowError(string message)
        {
            this.SetPlaceholderVisible("loginPlaceholder", false);
            this.SetPlaceholderVisible("connectingPlaceholder", false);
            this.SetPlaceholderVisible("connectedPlaceholder", false);
            this.SetPlaceholderVisible("errorPlaceholder", true);
            this.SetErrorText(message);
        }

        /// <summary>
        /// Returns "n/a" for null. Otherwise the cast truncates the milliseconds, so 12.7 ms gives
        /// "12" followed by the localized unit.
        /// </summary>
        internal static string FormatMilliseconds(TimeSpan? timeSpan)
        {
            if (timeSpan == null)
            {
                return "n/a";
            }
            return (int)timeSpan.Value.TotalMilliseconds + " " + loc._("ms");
        }

        /// <summary>
        /// Reads the connection field when the task runs, not when it was queued.
        /// </summary>
        private ConnectionResult ConnectInternal()
        {
            return this.connection.Connect();
        }

        private bool BelongsToConnection(LocalOrder lo)
        {
            // Matches a local order to the held connection by id; it is used only after
            // DisconnectConnection has checked that the connection is not null.
            return lo.ConnectionId == this.connection.Id;
        }
    }
}
