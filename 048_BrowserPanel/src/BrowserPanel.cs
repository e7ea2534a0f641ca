/*
 * Hosts web pages inside platform panels. BrowserPanel creates an HTML control in Initialize and
 * wires the url box and navigation buttons in Populate. It turns typed text into an address: an
 * absolute URI is kept as is, otherwise https and then http are probed with HEAD requests, and
 * failing both a search address is built. After each load it writes the control's address back
 * into the url box, with a flag that stops that write from starting another load.
 * TechnicalBrowserPanel reuses this path without a url box or buttons and exposes it through
 * IBrowser events, HelloRussiansPanel counts down and closes itself after 30 seconds, and
 * StringTable supplies every text constant, decoded once and cached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using TextResources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;


namespace BrowserPanel
{    
    /// <summary>
    /// A duplicable panel with a url box, back, forward and refresh buttons above an embedded
    /// browser control; the setup hooks are virtual so subclasses can drop parts of the chrome.
    /// </summary>
    public class BrowserPanel : Plugin
    {
        private const string DEFAULT_URL = "https://google.com";

        /// <summary>
        /// Two unit cells wide and two unit cells high.
        /// </summary>
        public override Size DefaultSize => new Size(UnitSize.Width * 2, UnitSize.Height * 2);

        /// <summary>
        /// Protected so TechnicalBrowserPanel can load addresses and set browser options on the
        /// same control; it stays null until Initialize runs.
        /// </summary>
        protected IHTMLNativeControl contentBrowser;
        private TextBoxViewController urlBox;
        private string StartUrl;
        /// <summary>
        /// Set while code writes into the url box so that UrlBox_ValueChanged ignores the change
        /// instead of loading the text again.
        /// </summary>
        private bool noRefresh;

        /// <summary>
        /// Static and marked new, so each panel class declares its own descriptor; the custom
        /// property marks this panel as allowed to be duplicated.
        /// </summary>
        public static new PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                Title = loc.key(StringTable.PluginTitleKey()),
                Group = PluginGroup.Additional,
                ShortName = StringTable.PluginShortName(),
                SortIndex = 60,
                AllowSettings = false,
                CustomProperties = new Dictionary<string, object>()
                {
                    { StringTable.AllowDuplicateKey(), true },
                },
            };
        }

        /// <summary>
        /// Creates the control from the HTML template before the url box is set up, since the later
        /// steps use it. Subscribing to BrowserLoaded here lets every finished load update the url
        /// box and layout.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            contentBrowser = Window.CreateHTMLControl(StringTable.HtmlTemplate());
            contentBrowser.BrowserLoaded += ContentBrowser_BrowserLoaded;
            contentBrowser.SupressHistoryForwarding = false;
            InitializeUrlTextBox();
        }

        /// <summary>
        /// Chooses the start address in order of priority: a well-formed absolute url parameter,
        /// then a StartUrl already restored from Settings, then the default constant. The address
        /// is resolved synchronously here, so a non-absolute StartUrl can block this call on HEAD
        /// requests.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            PopulateButtons();

            string url = args?.GetParam(StringTable.UrlParam()) as string;
            if (!string.IsNullOrEmpty(url) && Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                StartUrl = url;
            }
            else if (string.IsNullOrEmpty(StartUrl))
            {
                StartUrl = DEFAULT_URL;
            }

            string navigationAddress = GetNavigationAddress(StartUrl);
            PopulateUrlTextBox(navigationAddress);
            
            string customTitle = args?.GetParam(StringTable.TitleParam()) as string;
            if (customTitle != null)
                CustomTitle = customTitle;

            // The load is started from a new task and then marshalled back through Window.Invoke,
            // so it runs on the window thread after Populate has returned; if the window is gone
            // by then, nothing is loaded.
            Task.Factory.StartNew(() =>
            {
                Window?.Invoke(() =>
                {
                    contentBrowser.LoadHTML(navigationAddress);
                });
            });
        }

        /// <summary>
        /// Unhooks BrowserLoaded before disposing the control, so a late load event cannot reach a
        /// disposed panel.
        /// </summary>
        public override void Dispose()
        {
            if (contentBrowser != null)
            {
                contentBrowser.BrowserLoaded -= ContentBrowser_BrowserLoaded;
                contentBrowser.Dispose();
            }
            base.Dispose();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            UpdateMargin();
        }

        /// <summary>
        /// The url box binds to an element in the panel's own page, looked up by id; edits raise
        /// ValueChanged, which leads to navigation.
        /// </summary>
        protected virtual void InitializeUrlTextBox()
        {
            urlBox = new TextBoxViewController(Window.Browser, StringTable.UrlBoxId(), false);
            urlBox.Initialize();
            urlBox.ValueChanged += UrlBox_ValueChanged; 
        }
        /// <summary>
        /// Keeps the non-client margin and adds 30 units at the top, leaving room for the url bar
        /// above the page; TechnicalBrowserPanel drops the extra space.
        /// </summary>
        protected virtual void UpdateMargin()
        {
            if (contentBrowser != null)
                contentBrowser.Layout.Margin = NonClientMargin.AddTop(30d);
        }

        /// <summary>
        /// Runs on the control's own thread, so the UI work is posted with InvokeAsync; an
        /// exception thrown while posting is logged rather than passed back to the control.
        /// </summary>
        protected virtual void ContentBrowser_BrowserLoaded(NativeWebBrowserEventArgs e)
        {
            try
            {
                Window?.InvokeAsync(() =>
                {
                    contentBrowser.Layout.Width = 2; //Вернули первоначальный размер контрола из-за бага. Если ширину не установить, контрол не перерисовывается.
                    contentBrowser.Layout.Width = double.NaN;

                    // The flag is cleared in finally so that an exception from the setter cannot
                    // leave later user edits ignored for good.
                    noRefresh = true;
                    try
                    {
                        urlBox.Text = contentBrowser.Address;
                    }
                    finally
                    {
                        noRefresh = false;
                    }
                    
                    return true;
                });
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
        /// <summary>
        /// Registers click handlers for the three navigation elements and starts with back and
        /// forward disabled.
        /// </summary>
        protected virtual void PopulateButtons()
        {
            Window.Browser.AddEventHandler(StringTable.ForwardButtonId(), StringTable.ClickEvent(), ForwardButton_Click, true, StringTable.SelfCondition());
            Window.Browser.AddEventHandler(StringTable.BackButtonId(), StringTable.ClickEvent(), BackButton_Click, true, StringTable.SelfCondition());
            Window.Browser.AddEventHandler(StringTable.RefreshButtonId(), StringTable.ClickEvent(), RefreshButton_Click, true, StringTable.SelfCondition());

            Window.Browser.UpdateHtml(StringTable.BackButtonId(), HtmlAction.Disabled, StringTable.TrueValue());
            Window.Browser.UpdateHtml(StringTable.ForwardButtonId(), HtmlAction.Disabled, StringTable.TrueValue());
        }
        protected virtual void PopulateUrlTextBox(string url)
        {
            urlBox.Text = url;
            urlBox.Focus();
        }
        /// <summary>
        /// The getter appends the current StartUrl as a user-visible string item to the base
        /// settings. The setter passes all items to the base, then copies the value of any item
        /// with that name into StartUrl, which Populate uses when no url parameter is given.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get 
            {
                IList<SettingItem> result = base.Settings;
                result.Add(new SettingItemString(StringTable.StartupUrlSetting(), StartUrl) { VisibilityMode = VisibilityMode.User });
                return result;
            }
            set 
            {
                base.Settings = value;
                foreach (var item in value)
                {
                    if (item.Name == StringTable.StartupUrlSetting())
                    {
                        StartUrl = (string)item.Value;
                    }
                }
            }
        }
        /// <summary>
        /// Hides LayoutItem before the base builds the menu.
        /// </summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            if (LayoutItem != null)
                LayoutItem.Visible = false;
            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Rejects changes made by code while noRefresh is set; otherwise it resolves the typed
        /// text and loads it. StartUrl is overwritten with the resolved address, so Settings will
        /// save the last address typed in.
        /// </summary>
        private void UrlBox_ValueChanged(TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController sender)
        {
            if (noRefresh)
                return;

            noRefresh = true;
            try
            {
                string url = ((TextBoxViewController)sender).Text;                
                // GetNavigationAddress can block on up to two HEAD requests, so it runs on a
                // background task together with the load.
                Task.Run(() =>
                {
                    string addr = GetNavigationAddress(url);
                    StartUrl = addr;
                    contentBrowser.LoadHTML(addr);
                });

            }
            finally
            {
                noRefresh = false;
            }
        }
        /// <summary>
        /// Back, forward and refresh act on the control's own history; refresh is called with true.
        /// </summary>
        private void BackButton_Click(string elementId, object value)
        {
            contentBrowser.GoBack();
        }
        private void ForwardButton_Click(string elementId, object value)
        {
            contentBrowser.GoForward();
        }
        private void RefreshButton_Click(string elementId, object value)
        {
            contentBrowser.Refresh(true);
        }

        private static string GetNavigationAddress(string url)
        {
            if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return url;
            }

            string address;
            try
            {
                address = new UriBuilder(StringTable.HttpsScheme(), url).Uri.ToString();
                if (!CheckIfExists(address))
                {
                    address = new UriBuilder(StringTable.HttpScheme(), url).Uri.ToString();
                    if (!CheckIfExists(address))
                        address = GenerateSearchAddress(url);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, StringTable.LogSection(), LoggingLevel.Error);
                address = GenerateSearchAddress(url);
            }
            
            return address;
        }
        /// <summary>
        /// Only spaces are replaced, so "two words" becomes "two+words" appended to the search
        /// prefix; other characters are left unencoded.
        /// </summary>
        private static string GenerateSearchAddress(string url)
        {
            string query = url.Replace(' ', '+');
            return StringTable.SearchUrlPrefix() + query;
        }
        /// <summary>
        /// Sends a blocking HEAD request with a fresh HttpClient and reports true only for a
        /// success status; any exception, such as an unknown host, counts as not existing.
        /// </summary>
        private static bool CheckIfExists(string address)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, address);
                    HttpResponseMessage result = httpClient.Send(request);
                    return result.IsSuccessStatusCode;
                }
            }
            catch
            {
                return false;
            }
        }
    }
    /// <summary>
    /// A fixed-size notice panel that counts down and then closes itself; user attempts to close it
    /// are cancelled until then.
    /// </summary>
    public class HelloRussiansPanel : Plugin
    {
        public override Size DefaultSize => new Size(530, 600);

        /// <summary>
        /// Stays at default until Initialize runs, and OnAsyncTimer skips its work in that state.
        /// </summary>
        private DateTime LastUpdate;
        /// <summary>
        /// Set only by the timer just before it closes the window, letting that one close pass
        /// Window_ClosingNative.
        /// </summary>
        private bool CorrectClosing;

        public static new PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.HelloPanelName(),
                Title = string.Empty,
                FolderName = StringTable.PluginName(),
                TemplateName = StringTable.HelloPanelTemplate(),
                AllowSettings = false,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    AllowsTransparency = false,
                    ResizeMode = NativeResizeMode.CanResize,
                    HeaderVisible = true,
                    AllowMaximizeButton = false,
                    BrowserUsageType = BrowserUsageType.Ecb
                },
            };
        }
        /// <summary>
        /// The window is made to refuse closing and is given a 600 by 300 minimum, and the
        /// countdown starts from now.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Window.ClosingNative += Window_ClosingNative;
            Window.MinHeight = 300;
            Window.MinWidth = 600;

            LastUpdate = DateTime.Now;
        }

        /// <summary>
        /// With 12.4 seconds elapsed the timer element shows 30 - 12.4 = 17.6 seconds, formatted by
        /// TimerFormat between the prefix and suffix texts. From 30 seconds on it marks the close
        /// as expected and closes the window.
        /// </summary>
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();

            if (LastUpdate == default)
                return;
            if (Window == null)
                return;

            if (( DateTime.Now - LastUpdate ).TotalSeconds < 30)
            {
                Window.Browser.UpdateHtml(StringTable.TimerElementId(), HtmlAction.InnerHtml, StringTable.TimerTextPrefix() + (30.0 - ( DateTime.Now - LastUpdate ).TotalSeconds).ToString(StringTable.TimerFormat()) + StringTable.TimerTextSuffix());
                return;
            }

            CorrectClosing = true;
            Window.Close();
        }
        /// <summary>
        /// Gives the active browser a uniform 2-unit margin on every layout pass.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            var browser = GetActiveBrowser();
            browser.Layout.Margin = new NativeThickness(2);
        }

        /// <summary>
        /// Cancels every close the timer did not start, including the user's.
        /// </summary>
        private void Window_ClosingNative(NativeCancelEventArgs e)
        {
            if (!CorrectClosing)
                e.Cancel = true;
        }
    }
    /// <summary>
    /// A bare browser window for other code to drive through IBrowser: the url box, buttons and
    /// extra top margin are turned off by empty overrides, and each finished load is reported
    /// through Navigated.
    /// </summary>
    public class TechnicalBrowserPanel : BrowserPanel, IBrowser
    {
        public string BrowserTitle { get => CustomTitle; set => CustomTitle = value; }
        /// <summary>
        /// Both properties pass straight through to the panel's title and window size.
        /// </summary>
        public Size BrowerSize { get => Window.Size; set => Window.Size = value; }

        public event BrowserEventHandler Navigated;
        public event BrowserEventHandler Closed;

        /// <summary>
        /// This field hides BrowserPanel.StartUrl. Navigate, Initialize and this Populate use this copy,
        /// while the inherited Populate and Settings keep using the base field.
        /// </summary>
        private string StartUrl;

        /// <summary>
        /// Opens as a main screen-type window with a maximize button, unlike the parent panel.
        /// </summary>
        public static new PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.TechnicalPanelName(),
                Title = string.Empty,
                FolderName = StringTable.PluginName(),
                TemplateName = StringTable.TechnicalPanelTemplate(),
                AllowSettings = false,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    PluginType = PluginType.Main,
                    AllowsTransparency = false,
                    ResizeMode = NativeResizeMode.CanResize,
                    HeaderVisible = true,
                    AllowMaximizeButton = true,
                },
            };
        }

        /// <summary>
        /// Repeats the parent's layout step but does not write into a url box, since none exists
        /// here; Navigated is raised on the control's thread after the layout work is posted, with
        /// the address from the event.
        /// </summary>
        protected override void ContentBrowser_BrowserLoaded(NativeWebBrowserEventArgs e)
        {
            try
            {
                Window?.InvokeAsync(() =>
                {
                    contentBrowser.Layout.Width = 2; //Вернули первоначальный размер контрола из-за бага. Если ширину не установить, контрол не перерисовывается.
                    contentBrowser.Layout.Width = double.NaN;
                    return true;
                });
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            OnNavigate(e.Url);
        }

        /// <summary>
        /// Raises Closed with a null address before the base closes the window.
        /// </summary>
        protected override void OnWindowClose()
        {
            OnClose();
            base.OnWindowClose();
        }

        protected override void InitializeUrlTextBox()
        {
        }
        protected override void PopulateButtons()
        {
        }
        protected override void PopulateUrlTextBox(string url)
        {
        }
        protected override void UpdateMargin()
        {
            if (contentBrowser != null)
                contentBrowser.Layout.Margin = NonClientMargin;
        }
        /// <summary>
        /// Hides the duplicate item in the context menu, then the parent hides LayoutItem.
        /// </summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            if (DuplicatePanelItem != null)
                DuplicatePanelItem.Visible = false;
            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// A true external-browser parameter makes the control send links to the external browser.
        /// A queued address takes effect only if it is a well-formed absolute URI, because
        /// base.Populate ignores any other url parameter.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            if (args?.GetParam(StringTable.ExternalBrowserParam()) is bool isExternal && isExternal)
                contentBrowser.ProcessLinkByExternalBrowser = true;

            // An address queued by an early Navigate is handed on as the url, so the first load that base.Populate
            // posts opens it again rather than the start page; then it is cleared.
            if (!string.IsNullOrEmpty(StartUrl))
            {
                args = (args ?? new PluginParameters()).Add(StringTable.UrlParam(), StartUrl);
                StartUrl = null;
            }

            base.Populate(args);
        }

        /// <summary>
        /// Shows the window without blocking the caller.
        /// </summary>
        public void Show()
        {
            Window.Show(showModal: false);
        }
        /// <summary>
        /// Does nothing when the window no longer exists.
        /// </summary>
        public void Close()
        {
            Window?.Close();
        }
        /// <summary>
        /// Before Initialize has created the control, the address is only stored. Initialize then
        /// loads it, and Populate hands it on to its own first load and clears it.
        /// </summary>
        public void Navigate(string address)
        {
            if (contentBrowser != null)
                contentBrowser.LoadHTML(address);
            else
                StartUrl = address;
        }
        /// <summary>
        /// Lets the control open new windows, which the parent panel does not set.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            contentBrowser.AllowOpenNewWindow = true;

            // Loads an address queued by an early Navigate; it is kept for Populate, whose first load
            // would otherwise open the start page over it.
            if (!string.IsNullOrEmpty(StartUrl))
            {
                contentBrowser.LoadHTML(StartUrl);
            }
        }

        /// <summary>
        /// Handlers get the loaded address; OnClose sends null instead.
        /// </summary>
        private void OnNavigate(string address)
        {
            Navigated?.Invoke(this, new BrowserEventArgs(address));
        }
        private void OnClose()
        {
            Closed?.Invoke(this, new BrowserEventArgs(null));
        }
    }
}
namespace TextResources
{
    /// <summary>
    /// Holds the text constants as one byte table; each accessor reads a fixed slice and caches the
    /// result.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Decoded in place by the static constructor, so every accessor reads plain UTF-8 bytes.
        /// </summary>
        internal static byte[] EncodedData;
        /// <summary>
        /// One slot per accessor, 29 in all; a null slot means that text has not been decoded yet.
        /// </summary>
        internal static string[] CachedStrings;
        /// <summary>
        /// Decodes length bytes starting at offset as UTF-8 and stores the text in its slot, so
        /// later calls skip decoding.
        /// </summary>
        private static string GetString(int index, int offset, int length)
        {
            string value = global::System.Text.Encoding.UTF8.GetString(EncodedData, offset, length);
            CachedStrings[index] = value;
            return value;
        }
        /// <summary>
        /// Each accessor returns the cached text if present; the slices lie end to end, e.g. 0 + 12
        /// = 12 where the next one starts, and 12 + 7 = 19.
        /// </summary>
        public static string PluginName()
        {
            return CachedStrings[0] ?? GetString(0, 0, 12);
        }
        public static string PluginTitleKey()
        {
            return CachedStrings[1] ?? GetString(1, 12, 7);
        }
        public static string PluginShortName()
        {
            return CachedStrings[2] ?? GetString(2, 19, 3);
        }
        public static string AllowDuplicateKey()
        {
            return CachedStrings[3] ?? GetString(3, 22, 21);
        }
        public static string HtmlTemplate()
        {
            return CachedStrings[4] ?? GetString(4, 43, 14);
        }
        public static string UrlParam()
        {
            return CachedStrings[5] ?? GetString(5, 57, 9);
        }
        public static string DefaultUrl()
        {
            return CachedStrings[6] ?? GetString(6, 66, 18);
        }
        public static string TitleParam()
        {
            return CachedStrings[7] ?? GetString(7, 84, 5);
        }
        public static string UrlBoxId()
        {
            return CachedStrings[8] ?? GetString(8, 89, 7);
        }
        public static string ForwardButtonId()
        {
            return CachedStrings[9] ?? GetString(9, 96, 10);
        }
        public static string ClickEvent()
        {
            return CachedStrings[10] ?? GetString(10, 106, 7);
        }
        public static string SelfCondition()
        {
            return CachedStrings[11] ?? GetString(11, 113, 5);
        }
        public static string BackButtonId()
        {
            return CachedStrings[12] ?? GetString(12, 118, 10);
        }
        public static string RefreshButtonId()
        {
            return CachedStrings[13] ?? GetString(13, 128, 13);
        }
        public static string TrueValue()
        {
            return CachedStrings[14] ?? GetString(14, 141, 4);
        }
        public static string StartupUrlSetting()
        {
            return CachedStrings[15] ?? GetString(15, 145, 3);
        }
        public static string HttpsScheme()
        {
            return CachedStrings[16] ?? GetString(16, 148, 5);
        }
        public static string HttpScheme()
        {
            return CachedStrings[17] ?? GetString(17, 153, 4);
        }
        public static string LogSection()
        {
            return CachedStrings[18] ?? GetString(18, 157, 19);
        }
        public static string SearchUrlPrefix()
        {
            return CachedStrings[19] ?? GetString(19, 176, 35);
        }
        public static string HelloPanelName()
        {
            return CachedStrings[20] ?? GetString(20, 211, 18);
        }
        public static string HelloPanelTemplate()
        {
            return CachedStrings[21] ?? GetString(21, 229, 18);
        }
        public static string TimerElementId()
        {
            return CachedStrings[22] ?? GetString(22, 247, 9);
        }
        public static string TimerTextPrefix()
        {
            return CachedStrings[23] ?? GetString(23, 256, 50);
        }
        public static string TimerFormat()
        {
            return CachedStrings[24] ?? GetString(24, 306, 2);
        }
        public static string TimerTextSuffix()
        {
            return CachedStrings[25] ?? GetString(25, 308, 14);
        }
        public static string TechnicalPanelName()
        {
            return CachedStrings[26] ?? GetString(26, 322, 21);
        }
        public static string TechnicalPanelTemplate()
        {
            return CachedStrings[27] ?? GetString(27, 343, 20);
        }
        public static string ExternalBrowserParam()
        {
            return CachedStrings[28] ?? GetString(28, 363, 28);
        }
        /// <summary>
        /// Runs before any accessor. It sizes the cache to match the 29 accessors and decodes each
        /// byte b at position i as b ^ i ^ 170, so the bytes are only readable after this loop.
        /// </summary>
        static StringTable()
        {
            CachedStrings = new string[29];
            EncodedData = new byte[] { 232, 217, 199, 222, 221, 202, 222, 253, 195, 205, 197, 205, 228, 213, 203, 210, 201, 222, 202, 238, 233, 232, 253, 241, 254, 252, 231, 238, 251, 246, 250, 224, 203, 199, 215, 202, 220, 202, 205, 217, 203, 204, 206, 226, 233, 233, 240, 224, 244, 239, 218, 235, 241, 232, 239, 248, 224, 195, 209, 195, 215, 218, 209, 193, 175, 185, 128, 157, 154, 159, 159, 215, 205, 204, 135, 142, 137, 128, 136, 128, 212, 152, 151, 148, 170, 182, 168, 177, 183, 135, 149, 137, 130, 181, 155, 141, 164, 174, 176, 189, 140, 186, 184, 185, 173, 173, 175, 175, 165, 171, 173, 166, 177, 173, 185, 181, 171, 186, 172, 175, 183, 165, 146, 164, 162, 163, 187, 187, 88, 78, 78, 91, 75, 92, 68, 111, 87, 87, 84, 78, 72, 83, 86, 80, 95, 78, 74, 80, 86, 75, 72, 77, 65, 91, 68, 69, 70, 113, 85, 92, 102, 43, 124, 102, 46, 109, 121, 100, 110, 103, 32, 84, 116, 110, 42, 37, 114, 111, 108, 105, 109, 37, 51, 50, 101, 100, 103, 63, 113, 120, 123, 114, 6, 14, 70, 10, 1, 2, 66, 24, 3, 76, 19, 4, 7, 21, 7, 13, 69, 10, 69, 49, 27, 19, 16, 18, 32, 6, 3, 2, 31, 22, 26, 6, 26, 42, 38, 44, 34, 39, 41, 33, 46, 44, 18, 52, 53, 52, 45, 36, 52, 40, 118, 49, 42, 50, 48, 41, 59, 62, 53, 29, 55, 53, 49, 57, 122, 57, 136, 120, 35, 126, 46, 125, 28, 131, 113, 35, 119, 39, 117, 38, 106, 15, 104, 4, 110, 1, 156, 109, 13, 99, 14, 97, 4, 103, 1, 100, 10, 91, 48, 88, 12, 94, 0, 161, 162, 83, 61, 81, 56, 169, 170, 171, 186, 179, 214, 169, 190, 78, 29, 77, 39, 67, 42, 64, 21, 71, 41, 69, 94, 194, 188, 140, 141, 135, 130, 132, 129, 130, 140, 163, 148, 136, 147, 150, 159, 137, 168, 152, 144, 154, 144, 145, 147, 138, 159, 132, 130, 163, 145, 150, 162, 165, 161, 170, 175, 163, 226, 165, 182, 174, 172, 145, 180, 168, 167, 160, 169, 168, 148, 176, 176, 180, 158, 164, 151, 171, 164, 180, 164, 185, 181, 185, 104, 89, 71, 94, 93, 74, 94 };
            for (int index = 0; index < EncodedData.Length; index++)
            {
                EncodedData[index] = (byte)(EncodedData[index] ^ index ^ 170);
            }
        }
    }
}
