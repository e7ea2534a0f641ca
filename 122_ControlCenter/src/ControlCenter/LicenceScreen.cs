/*
 * Drives a licence-management screen and its licence rows. On each async timer tick, and only
 * while the window is visible, the screen reads the licence service's connection state to show or
 * hide its panels. It also reconciles one row controller per licence key against the current
 * licence list: stale rows are disposed and new ones are created, initialized and updated. Each
 * row turns its licence's dates into expiry text, a days-left count and percentage-based CSS
 * classes. A separate status-button controller maps a connection state onto indicator classes and
 * opens a connections plugin with a caller-supplied callback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using ControlCenter.Views;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
namespace ControlCenter
{
    public sealed class UserLicencesManagerScreenPlugin : Plugin
    {
        /// <summary>
        /// Registration metadata for the screen: one shared window, cached when closed, kept out of
        /// the taskbar and placed at the bottom right by default.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = LocalStrings.PluginName(),
                Title = global::TradingPlatform.BusinessLayer.loc.key(LocalStrings.PluginTitleKey()),
                FolderName = LocalStrings.PluginFolderName(),
                TemplateName = LocalStrings.PluginTemplateName(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.OnClose,
                    HeaderVisible = true,
                    PluginType = PluginType.Plugin,
                    WindowBehavior = NativeWindowBehavior.SingleWindow,
                    ShowInTaskbar = false,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.RightBottom,
                    WindowDefaultSizeType = NativeWindowDefaultSizeType.PluginRequested
                }
            };
        }
        public override Size DefaultSize
        {
            get
            {
                // The fixed default size, 255 wide by 500 high.
                return new Size(255, 500);
            }
        }
        public UserLicencesManagerScreenPlugin()
        {
            // Holds the row controllers keyed by licence key. It is created here rather than in
            // Initialize, so Dispose and UpdateLicences can always enumerate it.
            this.licenceControllers = new ConcurrentDictionary<string, LicenceItemViewController>();
        }
        public override void Initialize()
        {
            base.Initialize();
            // Each controller binds to an element id in the window's browser. Populate and Dispose
            // dereference these fields, so Initialize must run before either of them.
            this.loginButton = new ButtonViewController(base.Window.Browser, LocalStrings.LoginButtonId());
            this.loginButton.Initialize();
            this.loginButton.Click += this.OnLoginClick;
            this.logoutButton = new ButtonViewController(base.Window.Browser, LocalStrings.LogoutButtonId());
            this.logoutButton.Initialize();
            this.logoutButton.Click += this.OnLogoutClick;
            this.accountButton = new ButtonViewController(base.Window.Browser, LocalStrings.AccountButtonId());
            this.accountButton.Initialize();
            this.accountButton.Click += this.OnAccountClick;
            this.pricingButton = new ButtonViewController(base.Window.Browser, LocalStrings.PricingButtonId());
            this.pricingButton.Initialize();
            this.pricingButton.Click += this.OnPricingClick;
            this.pricingLink = new LinkViewController(base.Window.Browser, LocalStrings.PricingLinkId());
            this.pricingLink.Initialize();
            this.pricingLink.Click += this.OnPricingClick;
            // With no pricing page URL in the branding, both pricing controls are hidden. Their
            // click handlers stay attached.
            if (string.IsNullOrEmpty(global::TradingPlatform.PresentationLayer.Plugins.Application.Instance.BrandingInformation.PricingPageUrl))
            {
                this.pricingButton.Visible = false;
                this.pricingLink.Visible = false;
            }
        }
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            this.loginButton.Populate();
            this.logoutButton.Populate();
            this.accountButton.Populate();
            this.pricingButton.Populate();
            this.pricingLink.Populate();
        }
        public override void Dispose()
        {
            this.loginButton.Click -= this.OnLoginClick;
            this.loginButton.Dispose();
            this.logoutButton.Click -= this.OnLogoutClick;
            this.logoutButton.Dispose();
            this.accountButton.Click -= this.OnAccountClick;
            this.accountButton.Dispose();
            this.pricingButton.Dispose();
            this.pricingButton.Click -= this.OnPricingClick;
            this.pricingLink.Dispose();
            this.pricingLink.Click -= this.OnPricingClick;
            // Disposing a row controller also clears that row's HTML. After this loop the map is
            // emptied, so no stale controller survives.
            foreach (LicenceItemViewController controller in this.licenceControllers.Values)
            {
                controller.Dispose();
            }
            this.licenceControllers.Clear();
            base.Dispose();
        }
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            // Nothing is refreshed while the window is hidden. The next tick after it becomes
            // visible brings the panels and rows up to date.
            if (!base.Window.IsVisibleNative)
            {
                return;
            }
            this.UpdateUserState();
            this.UpdateLicences();
        }
        private void UpdateUserState()
        {
            // Only the Connected state shows the logged-in and licences panels. Every other state,
            // including connecting, falls through to the logged-out layout below.
            if (global::TradingPlatform.BusinessLayer.Core.Instance.Licences.State == global::TradingPlatform.BusinessLayer.ConnectionState.Connected)
            {
                base.Window.Browser.UpdateHtml(LocalStrings.LoggedOutPanelId(), HtmlAction.AddClass, LocalStrings.HiddenClass());
                base.Window.Browser.UpdateHtml(LocalStrings.LoggedInPanelId(), HtmlAction.RemoveClass, LocalStrings.HiddenClass());
                base.Window.Browser.UpdateHtml(LocalStrings.LicencesPanelId(), HtmlAction.RemoveClass, LocalStrings.HiddenClass());
                global::TradingPlatform.BusinessLayer.Licence.UserInfo currentUser = global::TradingPlatform.BusinessLayer.Core.Instance.Licences.CurrentUser;
                // The user name is HTML-encoded before it replaces inner HTML, so any markup in
                // the name is shown as text.
                base.Window.Browser.UpdateHtml(LocalStrings.UserNameElementId(), HtmlAction.ReplaceInner, HttpUtility.HtmlEncode(currentUser.Name));
                return;
            }
            base.Window.Browser.UpdateHtml(LocalStrings.LoggedOutPanelId(), HtmlAction.RemoveClass, LocalStrings.HiddenClass());
            base.Window.Browser.UpdateHtml(LocalStrings.LoggedInPanelId(), HtmlAction.AddClass, LocalStrings.HiddenClass());
            base.Window.Browser.UpdateHtml(LocalStrings.LicencesPanelId(), HtmlAction.AddClass, LocalStrings.HiddenClass());
        }
        private void UpdateLicences()
        {
            IEnumerable<global::TradingPlatform.BusinessLayer.Licence.LicenceItem> licenceItems = global::TradingPlatform.BusinessLayer.Core.Instance.Licences.AllLicenceItems;
            // Removes rows whose key no longer appears in the licence list. For example, rows {A,
            // B} against items {B, C}: A is removed and disposed here, B is updated below and C is
            // created. ConcurrentDictionary.Keys returns a snapshot, so removing entries inside
            // this loop is allowed.
            foreach (string licenceKey in this.licenceControllers.Keys.Where(key => !licenceItems.Any(item => item.LicenceKey == key)))
            {
                LicenceItemViewController removedController;
                // TryRemove succeeds for only one caller, so a controller is disposed at most once
                // here.
                if (this.licenceControllers.TryRemove(licenceKey, out removedController))
                {
                    removedController.Dispose();
                }
            }
            foreach (global::TradingPlatform.BusinessLayer.Licence.LicenceItem licenceItem in licenceItems)
            {
                LicenceItemViewController controller;
                // Rows for keys seen for the first time are created and initialized before being
                // stored. Every item, new or existing, then gets Update on every tick.
                if (!this.licenceControllers.TryGetValue(licenceItem.LicenceKey, out controller))
                {
                    controller = new LicenceItemViewController(base.Window.Browser);
                    controller.Initialize();
                    this.licenceControllers[licenceItem.LicenceKey] = controller;
                }
                controller.Update(licenceItem);
            }
        }
        private void OnLoginClick(object sender, EventArgs e)
        {
            // Connecting runs on a thread-pool task, keeping the click handler from blocking on
            // the licence server. Failures are logged at System level instead of being left in an
            // unobserved task.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    global::TradingPlatform.BusinessLayer.Core.Instance.Licences.ConnectToAuthServer();
                }
                catch (Exception ex)
                {
                    global::TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex, null, global::TradingPlatform.BusinessLayer.LoggingLevel.System, null);
                }
            });
        }
        private void OnLogoutClick(object sender, EventArgs e)
        {
            // Disconnecting follows the same pattern as login: it runs in the background and any
            // exception is logged.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    global::TradingPlatform.BusinessLayer.Core.Instance.Licences.Disconnect();
                }
                catch (Exception ex)
                {
                    global::TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex, null, global::TradingPlatform.BusinessLayer.LoggingLevel.System, null);
                }
            });
        }
        private void OnAccountClick(object sender, EventArgs e)
        {
            // Shell execute hands the dashboard URL to the system's default handler, normally the
            // browser.
            Process.Start(new ProcessStartInfo
            {
                FileName = global::TradingPlatform.PresentationLayer.Plugins.Application.Instance.BrandingInformation.AccountDashboardUrl,
                UseShellExecute = true
            });
        }
        private void OnPricingClick(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = global::TradingPlatform.PresentationLayer.Plugins.Application.Instance.BrandingInformation.PricingPageUrl,
                UseShellExecute = true
            });
        }
        private const string LoggedInPanel = "loggedIn_panel";
        private const string LoggedOutPanel = "loggedOut_panel";
        private const string LicencesPanel = "licences_panel";
        /// <summary>
        /// These controllers are assigned in Initialize and unhooked and disposed in Dispose.
        /// </summary>
        private ButtonViewController loginButton;
        private ButtonViewController logoutButton;
        private ButtonViewController accountButton;
        private ButtonViewController pricingButton;
        private LinkViewController pricingLink;
        private readonly ConcurrentDictionary<string, LicenceItemViewController> licenceControllers;
    }
}
namespace ControlCenter.Views
{
    /// <summary>
    /// One licence row built from a template. Its child element ids are the row's ElementId plus
    /// fixed suffixes, so several rows can share one page.
    /// </summary>
    internal sealed class LicenceItemViewController : TemplateViewController
    {
        public bool Active
        {
            get
            {
                return this.active;
            }
            set
            {
                // A class change is sent to the page only when the value actually changes. Setting
                // the same value twice does nothing.
                if (this.active == value)
                {
                    return;
                }
                this.active = value;
                base.BindedObject.UpdateHtml(base.ElementId, this.active ? HtmlAction.AddClass : HtmlAction.RemoveClass, LocalStrings.ActiveClass());
            }
        }
        protected override string MainElementId
        {
            get
            {
                return base.ElementId;
            }
        }
        public LicenceItemViewController(IHtmlBindable bindable) : base(bindable, LocalStrings.LicenceItemTemplateName(), null)
        {
            this.descriptionElementId = base.ElementId + LocalStrings.RuleDescriptionSuffix();
            this.expirationElementId = base.ElementId + LocalStrings.ExpirationSuffix();
            this.progressBarElementId = base.ElementId + LocalStrings.ProgressBarSuffix();
            this.progressElementId = base.ElementId + LocalStrings.ProgressSuffix();
            this.daysLeftElementId = base.ElementId + LocalStrings.DaysLeftSuffix();
            // Seeds the last-applied classes so the first Update has something to remove. The
            // level class starts as GetLevelClass(95), which is the high-level class.
            this.progressClass = LocalStrings.InitialProgressClass();
            this.levelClass = GetLevelClass(95);
        }
        public override void Dispose()
        {
            // manageButton is created in OnInitialize, so a row must be initialized before it is
            // disposed. The final step clears the row element, so the row disappears from the
            // page.
            this.manageButton.Click -= this.OnManageClick;
            this.manageButton.Dispose();
            base.Dispose();
            base.BindedObject.UpdateHtml(base.ElementId, HtmlAction.Clear, string.Empty);
        }
        internal void Update(global::TradingPlatform.BusinessLayer.Licence.LicenceItem licenceItem)
        {
            // The key is kept for the manage link. OnManageClick uses whatever key the last Update
            // stored.
            this.licenceKey = licenceItem.LicenceKey;
            // Lifetime is decided by the difference in calendar years only. A start year of Y and
            // an end year of Y+11 counts as lifetime, while Y+10 does not, whatever the months.
            this.isLifetime = (licenceItem.EndDate.Year - licenceItem.StartDate.Year > 10);
            base.BindedObject.UpdateHtml(this.descriptionElementId, HtmlAction.ReplaceInner, global::TradingPlatform.BusinessLayer.Licence.CoreLicenceKeys.GetRuleDescription(licenceItem.LicenceKey));
            base.BindedObject.UpdateHtml(this.expirationElementId, HtmlAction.ReplaceInner, this.isLifetime ? LocalStrings.LifetimeText() : (LocalStrings.ExpiresPrefix() + licenceItem.EndDate.ToShortDateString()));
            // Remaining days are rounded up against the platform's UTC clock, so 2.1 days left
            // shows as 3. After the end date the value is zero or negative.
            double daysLeft = Math.Ceiling((licenceItem.EndDate - global::TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow).TotalDays);
            base.BindedObject.UpdateHtml(this.daysLeftElementId, HtmlAction.ReplaceInner, this.isLifetime ? LocalStrings.UnlimitedDaysText() : daysLeft.ToString(LocalStrings.DaysFormat()));
            double totalDays = (licenceItem.EndDate - licenceItem.StartDate).TotalDays;
            // The fraction remaining is rounded to two decimals, then scaled and truncated. For
            // example, 15 days left of 30 gives 0.5, so percent is 50.
            int percent = (int)(Math.Round(daysLeft / totalDays, 2) * 100.0);
            // The previous progress class and the half class are removed first, so classes from
            // earlier ticks do not pile up on the element.
            if (!string.IsNullOrEmpty(this.progressClass))
            {
                base.BindedObject.UpdateHtml(this.progressElementId, HtmlAction.RemoveClass, this.progressClass);
                base.BindedObject.UpdateHtml(this.progressElementId, HtmlAction.RemoveClass, LocalStrings.HalfProgressClass());
            }
            this.progressClass = LocalStrings.ProgressClassPrefix() + percent;
            base.BindedObject.UpdateHtml(this.progressElementId, HtmlAction.AddClass, this.progressClass);
            // The half class is applied only strictly above 50. In the 15-of-30 example, 50 gets
            // no half class.
            if (percent > 50)
            {
                base.BindedObject.UpdateHtml(this.progressElementId, HtmlAction.AddClass, LocalStrings.HalfProgressClass());
            }
            if (!string.IsNullOrEmpty(this.levelClass))
            {
                base.BindedObject.UpdateHtml(this.progressBarElementId, HtmlAction.RemoveClass, this.levelClass);
            }
            // The bar's level class is replaced the same way as the progress class: the old one is
            // removed and the one for the new percent is added. For 50 this is the medium class.
            this.levelClass = GetLevelClass(percent);
            base.BindedObject.UpdateHtml(this.progressBarElementId, HtmlAction.AddClass, this.levelClass);
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The manage button is the row's element id plus a suffix. It needs the row's browser
            // binding, so it is built during initialization.
            this.manageButton = new ButtonViewController(base.BindedObject, base.ElementId + LocalStrings.ManageButtonSuffix());
            this.manageButton.Initialize();
            this.manageButton.Click += this.OnManageClick;
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.manageButton.Populate();
        }
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // The click listener sits on the whole row element and passes a filter string to the
            // browser binding. UnsubscribeEvents removes it with the same element and event name.
            base.BindedObject.AddEventHandler(base.ElementId, LocalStrings.ClickEventName(), new JavaScriptHandler(this.OnItemClick), true, LocalStrings.ClickEventFilter());
        }
        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            base.BindedObject.RemoveEventHandler(base.ElementId, LocalStrings.ClickEventName(), new JavaScriptHandler(this.OnItemClick));
        }
        private void OnItemClick(object sender, object args)
        {
            // A lifetime licence can never become active. A click always forces it back to
            // inactive.
            if (this.isLifetime)
            {
                this.Active = false;
                return;
            }
            // Any other row toggles its active class on each click.
            this.Active = !this.Active;
        }
        private void OnManageClick(object sender, EventArgs e)
        {
            // The manage URL is the dashboard URL, a prefix, this row's licence key and a suffix,
            // joined in that order. It is opened through the shell like the screen's other links.
            Process.Start(new ProcessStartInfo
            {
                FileName = global::TradingPlatform.PresentationLayer.Plugins.Application.Instance.BrandingInformation.AccountDashboardUrl + LocalStrings.LicenceQueryPrefix() + this.licenceKey + LocalStrings.LicenceQuerySuffix(),
                UseShellExecute = true
            });
        }
        private static string GetLevelClass(int percent)
        {
            // Thresholds are strict: above 70 is high, above 40 is medium, and the rest is low. So
            // 71 is high, 70 is medium and 40 is low.
            if (percent > 70)
            {
                return LocalStrings.HighLevelClass();
            }
            if (percent > 40)
            {
                return LocalStrings.MediumLevelClass();
            }
            return LocalStrings.LowLevelClass();
        }
        private bool active;
        private bool isLifetime;
        private string licenceKey;
        private readonly string descriptionElementId;
        private readonly string expirationElementId;
        private readonly string progressBarElementId;
        private readonly string progressElementId;
        private readonly string daysLeftElementId;
        private string progressClass;
        private string levelClass;
        private ButtonViewController manageButton;
    }
}
namespace ControlCenter.Views
{
    /// <summary>
    /// Wraps a button and its status indicator child. The indicator is restyled to match a
    /// connection state, and a click opens the connections plugin.
    /// </summary>
    internal class ConnectionStatusButtonViewController : ViewController
    {
        public override string Tooltip
        {
            get
            {
                // Delegates to the inner button, which exists only after OnInitialize. Reading or
                // writing the tooltip before then dereferences null.
                return this.button.Tooltip;
            }
            set
            {
                this.button.Tooltip = value;
            }
        }
        internal ConnectionStatusButtonViewController(IHtmlBindable bindable, string elementId, Action callback) : base(bindable, elementId)
        {
            // The callback is not invoked here. It is forwarded as a parameter to the connections
            // plugin each time the button is clicked.
            this.callback = callback;
            this.indicatorElementId = base.ElementId + LocalStrings.StatusIndicatorSuffix();
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.button = new ButtonViewController(base.BindedObject, base.ElementId);
            this.button.Initialize();
            this.button.Click += this.OnButtonClick;
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.button.Populate();
        }
        public void UpdateState(global::TradingPlatform.BusinessLayer.ConnectionState state)
        {
            global::TradingPlatform.BusinessLayer.ConnectionState? previousState = this.lastState;
            global::TradingPlatform.BusinessLayer.ConnectionState connectionState = state;
            // The state is redrawn only when it differs from the last one drawn. Because lastState
            // starts as null, the first call always renders.
            if (previousState.GetValueOrDefault() == connectionState && previousState != null)
            {
                return;
            }
            this.lastState = new global::TradingPlatform.BusinessLayer.ConnectionState?(state);
            // All four indicator classes are cleared before the new ones are added, so only the
            // current state's classes remain.
            base.BindedObject.UpdateHtml(this.indicatorElementId, HtmlAction.RemoveClass, LocalStrings.ActiveClass());
            base.BindedObject.UpdateHtml(this.indicatorElementId, HtmlAction.RemoveClass, LocalStrings.ConnectingClass());
            base.BindedObject.UpdateHtml(this.indicatorElementId, HtmlAction.RemoveClass, LocalStrings.DisconnectedClass());
            base.BindedObject.UpdateHtml(this.indicatorElementId, HtmlAction.RemoveClass, LocalStrings.WarningClass());
            switch (state)
            {
                case global::TradingPlatform.BusinessLayer.ConnectionState.Connected:
                    base.BindedObject.UpdateHtml(this.indicatorElementId, HtmlAction.AddClass, LocalStrings.ActiveClass());
                    return;
                // Connecting adds both the connecting and warning classes, while Disconnecting
                // adds only connecting.
                case global::TradingPlatform.BusinessLayer.ConnectionState.Connecting:
                    base.BindedObject.UpdateHtml(this.indicatorElementId, HtmlAction.AddClass, LocalStrings.ConnectingClass());
                    base.BindedObject.UpdateHtml(this.indicatorElementId, HtmlAction.AddClass, LocalStrings.WarningClass());
                    return;
                case global::TradingPlatform.BusinessLayer.ConnectionState.Disconnecting:
                    base.BindedObject.UpdateHtml(this.indicatorElementId, HtmlAction.AddClass, LocalStrings.ConnectingClass());
                    return;
                // Any state not listed above, disconnected or otherwise, is shown with the
                // disconnected class.
                default:
                    base.BindedObject.UpdateHtml(this.indicatorElementId, HtmlAction.AddClass, LocalStrings.DisconnectedClass());
                    return;
            }
        }
        private void OnButtonClick(object sender, EventArgs e)
        {
            this.OpenConnectionsPlugin();
        }
        private void OpenConnectionsPlugin()
        {
            // The stored callback is passed under a named parameter, so the opened plugin can call
            // back into the owner.
            PluginParameters parameters = new PluginParameters().Add(LocalStrings.CallbackParameterName(), this.callback);
            global::TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = LocalStrings.ConnectionsPluginName(),
                Parameters = parameters
            });
        }
        private const string DisconnectedClassName = "disconnected";
        private const string ActiveClassName = "active";
        private const string WarningClassName = "warning";
        private const string ConnectingClassName = "connecting";
        private ButtonViewController button;
        private Action callback;
        private global::TradingPlatform.BusinessLayer.ConnectionState? lastState;
        private readonly string indicatorElementId;
    }
}
