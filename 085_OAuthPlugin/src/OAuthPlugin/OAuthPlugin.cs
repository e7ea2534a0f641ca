/*
 * Hosts an embedded browser in a fixed-size, non-resizable window centred on screen, which the
 * platform uses for OAuth sign-in. Initialize creates the browser control, and Populate or
 * ShowBrowser then gives it a URL and loads that URL on a background task. Once the page loads,
 * the control is re-laid out and focused on the window's thread, and Navigated reports the loaded
 * URL. CloseBrowser deletes that URL's cookies and closes the window, and the window's native
 * close raises BrowserClosed. Dispose detaches and releases the control.
 */
using System.Drawing;
using System.Threading.Tasks;
using StringResources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Licence;
using TradingPlatform.PresentationLayer.Plugins;

namespace OAuthPlugin
{
    public class OAuthPlugin : Plugin, IOAuthBrowserControl, IHotkeyBlocker
    {
        /// <summary>
        /// Created in Initialize and set to null in Dispose, so every later use checks for null or
        /// needs Initialize to have run.
        /// </summary>
        private IHTMLNativeControl browserControl;
        /// <summary>
        /// The last accepted URL, which CloseBrowser uses to scope cookie deletion; it stays null
        /// if no valid URL was ever given.
        /// </summary>
        private string baseUrl;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.oauth_plugin_name(),
                Title = StringTable.oauth_plugin_title(),
                AllowSettings = false,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.DisableCaching,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterOfScreen,
                    AllowsTransparency = false,
                    ResizeMode = NativeResizeMode.NoResize,
                    HeaderVisible = true
                }
            };
        }

        public override Size DefaultSize => new Size(576, 696);

        public override void Initialize()
        {
            base.Initialize();
            Window.ClosedNative += OnClosedNative;
            this.browserControl = Window.CreateHTMLControl(StringTable.browser_control_name());
            this.browserControl.BrowserLoaded += OnBrowserLoaded;
        }

        /// <summary>
        /// Keeps the browser inside the window's non-client margin each time the layout changes.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            if (this.browserControl != null)
                this.browserControl.Layout.Margin = NonClientMargin;
        }

        /// <summary>
        /// Needs Initialize to have run first, because the browser control is used directly here;
        /// with null args nothing changes.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            if (args?.GetParam(StringTable.param_allow_new_window_opening()) is bool allowNewWindowOpening)
                this.browserControl.AllowOpenNewWindow = allowNewWindowOpening;

            // Only a non-empty, well-formed absolute URL is stored and loaded; anything else
            // leaves the previous page and baseUrl as they were.
            if (args?.GetParam(StringTable.param_url()) is string url && !string.IsNullOrEmpty(url) && System.Uri.IsWellFormedUriString(url, System.UriKind.Absolute))
            {
                this.baseUrl = url;
                // Loading runs off the calling thread, and any failure is only logged, so the
                // caller never sees it.
                Task.Run(() =>
                {
                    try
                    {
                        this.browserControl.LoadHTML(url);
                    }
                    catch (System.Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex);
                    }
                });
            }
        }

        public override void Dispose()
        {
            if (this.browserControl != null)
            {
                this.browserControl.BrowserLoaded -= OnBrowserLoaded;
                this.browserControl.Dispose();
                // Nulling the field makes queued load callbacks and later layout updates skip the
                // disposed control.
                this.browserControl = null;
            }

            base.Dispose();
        }

        private void OnBrowserLoaded(NativeWebBrowserEventArgs e)
        {
            // The load event is handled on the window's thread.
            Window.InvokeAsync(() =>
            {
                if (this.browserControl != null)
                {
                    // Setting a fixed width and then NaN (automatic width) changes the size, which
                    // forces the layout to be recomputed before focus is given.
                    this.browserControl.Layout.Width = 2;
                    this.browserControl.Layout.Width = double.NaN;
                    this.browserControl.Focus();
                }
                // Navigated is raised even when the control has already been disposed.
                this.Navigated?.Invoke(e.Url);
                return true;
            });
        }

        public event System.Action BrowserClosed;

        public event System.Action<string> Navigated;

        void OnClosedNative()
        {
            this.BrowserClosed?.Invoke();
        }

        public void CloseBrowser()
        {
            // If cookie deletion fails, the error is logged and the window still closes.
            try
            {
                this.browserControl?.DeleteCookies(this.baseUrl, string.Empty);
            }
            catch (System.Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            Window?.Close();
        }

        public void ShowBrowser(string url, bool allowOpenNewWindow)
        {
            var args = new PluginParameters()
                .Add(StringTable.param_url(), url)
                .Add(StringTable.param_allow_new_window_opening(), allowOpenNewWindow);

            Populate(args);
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // Hides the layout and duplicate-panel entries before the base class shows the menu.
            if (this.LayoutItem != null)
                this.LayoutItem.Visible = false;
            if (this.DuplicatePanelItem != null)
                this.DuplicatePanelItem.Visible = false;

            base.ShowContextMenu(contextMenu);
        }
        
        /// <summary>
        /// Always blocks hotkeys while this plugin is active.
        /// </summary>
        public bool IsHotkeysBlocked => true;
    }
}
