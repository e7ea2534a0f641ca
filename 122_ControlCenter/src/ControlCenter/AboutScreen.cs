using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ControlCenter
{
    public sealed class AboutScreen : Plugin
    {
        #region Fields

        /// <summary>
        /// True only when branding gives a non-empty release notes URL. It decides whether
        /// openReleaseNotesButton is shown in the UpdateAvailable, Downloading, Updating and
        /// Downloaded states. It also guards the button's click handler.
        /// </summary>
        private bool IsReleaseNotesAvailable => !string.IsNullOrEmpty(Application.Instance.BrandingInformation.ReleaseNotesURL);

        /// <summary>
        /// Each button is created and wired in Initialize, and detached and set to null in Dispose.
        /// </summary>
        private ButtonViewController downloadButton;
        private ButtonViewController buyNowButton;
        private ButtonViewController privacyPolicyButton;
        private ButtonViewController openReleaseNotesButton;
        private ButtonViewController copyrightButton;
        private ButtonViewController releaseNotesButton;

        #endregion Fields

        #region Names


        private const string state = "state";
        private const string copyright = "copyright";
        private const string stateText = "state:text";
        private const string versionLatestText = "versionLatestText";
        private const string none = "none";
        private const string currentVersion = "currentVersion";
        private const string rollback = "rollback";
        private const string processStatus = "processStatus";
        #endregion Names

        #region Methods

        /// <summary>
        /// Returns the main info of your plugin
        /// </summary>
        public static PluginInfo GetInfo()
        {
            // The window is a native screen with a visible header and a close button offset of 12.
            return new PluginInfo
            {
                Name = (a.n.쒵()),
                FolderName = a.n.쓢(),
                Title = loc.key(a.n.쓀()),
                TemplateName = a.n.쓴(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.None,
                    CachingBehavior = CachingBehavior.Required,
                    HeaderVisible = true,
                    CloseButtonOffsetX = 12
                }
            };
        }

        /// <summary>
        /// Initializes all variables which are needed by plugin
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Each button is bound by id to an element in Window.Browser and initialized before
            // its Click handler is attached.
            downloadButton = new ButtonViewController(Window.Browser, a.n.쑾());
            downloadButton.Initialize();
            downloadButton.Click += DownloadButtonClicked;
            downloadButton.Text = loc._(a.n.쓎(), null, a.n.쓺());
            buyNowButton = new ButtonViewController(Window.Browser, a.n.쓤());
            buyNowButton.Initialize();
            // A click on buyNowButton opens the branding privacy policy URL.
            buyNowButton.Click += PrivacyPolicyClicked;
            openReleaseNotesButton = new ButtonViewController(Window.Browser, a.n.쒮());
            openReleaseNotesButton.Initialize();
            openReleaseNotesButton.Click += openReleaseNotesClicked;
            openReleaseNotesButton.Text = loc._(a.n.쒏(), null, a.n.쓺());
            copyrightButton = new ButtonViewController(Window.Browser, a.n.쒥());
            copyrightButton.Initialize();
            copyrightButton.Click += CopyrightButtonClick;
            copyrightButton.Visible = Application.Instance.BrandingInformation.IsGrayLabel;
            privacyPolicyButton = new ButtonViewController(Window.Browser, a.n.쒀());
            privacyPolicyButton.Initialize();
            // This button's click runs UpdateProcessButtonClicked. UpdateStatusView shows and
            // relabels it only in the UpdateAvailable and Downloaded states.
            privacyPolicyButton.Click += UpdateProcessButtonClicked;
            releaseNotesButton = new ButtonViewController(Window.Browser, a.n.쒍());
            releaseNotesButton.Initialize();
            // Clicking this opens another plugin through an application command.
            releaseNotesButton.Click += openControlCenterButtonClick;

            // These subscriptions outlive the window contents; Dispose removes them.
            Application.Instance.UpdatesManager.StateChanged += UpdateStatusView;
            Application.Instance.UpdatesManager.DownloadProgressChanged += DownloadProgressChanged;

            // If the window becomes visible while an update state is pending, the user is marked
            // as informed.
            Window.VisibleChangedNative += OnVisibilityChanged;
        }

        /// <summary>
        /// Populates controls of main form.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // Only these two buttons are populated here.
            privacyPolicyButton.Populate();
            releaseNotesButton.Populate();

            SetHtml(a.n.쑽(), Application.Instance.BrandingInformation.CopyrightDetails);
            // Renders the current update state at once, without waiting for the next StateChanged
            // event.
            UpdateStatusView();

            if (Application.Instance.UpdatesManager.State == VersionManagerState.Unknown)
            {
                // The check runs on a background task so Populate returns at once. It starts only
                // while the state is still Unknown, so repeated Populate calls don't re-check.
                // Results arrive later through StateChanged.
                Task.Factory.StartNew(Application.Instance.UpdatesManager.CheckUpdates);
            }
        }

        /// <summary>
        /// Maps the manager's state onto the page. SetText(id, true) removes a fixed CSS class and
        /// false adds it. In each case one of two message elements gets text and the other is
        /// emptied. The progress element that DownloadProgressChanged fills is cleared in every
        /// listed case, so no old value stays after a state change.
        /// </summary>
        private void UpdateStatusView()
        {
            // Exceptions are logged and not rethrown, so a rendering failure doesn't escape into
            // the updates manager's event raise or into Populate.
            try
            {
                switch (Application.Instance.UpdatesManager.State)
                {
                    // Unknown: the action button and release notes link are hidden, and only the
                    // second message element shows localized text.
                    case VersionManagerState.Unknown:
                        privacyPolicyButton.Visible = false;

                        SetText(a.n.쒇(), false);
                        SetHtml(a.n.쒇(), string.Empty);
                        SetText(a.n.쑻(), true);
                        SetHtml(a.n.쑻(), loc.@_(a.n.쒁(), null, a.n.쓺()));
                        SetText(a.n.쓠(), false);
                        SetHtml(a.n.쒤(), string.Empty);
                        openReleaseNotesButton.Visible = false;

                        break;

                    // The checking, downloading and updating cases hide the action button, so a
                    // second start can't be requested. OnKeyDown is limited to the same two
                    // states.
                    case VersionManagerState.CheckingForUpdates:
                        privacyPolicyButton.Visible = false;

                        SetText(a.n.쒇(), true);
                        SetHtml(a.n.쒇(), loc.@_(a.n.쓖(), null, a.n.쓺()));
                        SetText(a.n.쑻(), false);
                        SetHtml(a.n.쑻(), string.Empty);
                        SetText(a.n.쓠(), true);
                        SetHtml(a.n.쒤(), string.Empty);
                        openReleaseNotesButton.Visible = false;

                        break;

                    // The action button is shown with its localized label. The latest available
                    // version is placed between two fixed fragments in the message element.
                    case VersionManagerState.UpdateAvailable:
                        privacyPolicyButton.Visible = true;
                        privacyPolicyButton.Text = loc.@_(a.n.쓯(), null, a.n.쓺());
                        SetText(a.n.쒇(), false);
                        SetHtml(a.n.쒇(), string.Empty);
                        SetText(a.n.쑻(), true);
                        SetHtml(a.n.쑻(), a.n.쒉() + Application.Instance.UpdatesManager.LatestAvailableVersion + a.n.쒊());
                        SetText(a.n.쓠(), false);
                        SetHtml(a.n.쒤(), string.Empty);
                        openReleaseNotesButton.Visible = IsReleaseNotesAvailable;
                        break;

                    case VersionManagerState.Downloading:
                        privacyPolicyButton.Visible = false;

                        SetText(a.n.쒇(), true);
                        SetHtml(a.n.쒇(), loc.@_(a.n.쓏(), null, a.n.쓺()));
                        SetText(a.n.쑻(), false);
                        SetHtml(a.n.쑻(), string.Empty);
                        SetText(a.n.쓠(), true);
                        SetHtml(a.n.쒤(), string.Empty);
                        openReleaseNotesButton.Visible = IsReleaseNotesAvailable;
                        break;

                    case VersionManagerState.Updating:
                        privacyPolicyButton.Visible = false;

                        SetText(a.n.쒇(), true);
                        SetHtml(a.n.쒇(), loc.@_(a.n.쒹(), null, a.n.쓺()));
                        SetText(a.n.쑻(), false);
                        SetHtml(a.n.쑻(), string.Empty);
                        SetText(a.n.쓠(), true);
                        SetHtml(a.n.쒤(), string.Empty);
                        openReleaseNotesButton.Visible = IsReleaseNotesAvailable;
                        break;

                    // This uses CurrentUpdateProcessVersion, the version that was downloaded, not
                    // LatestAvailableVersion.
                    case VersionManagerState.Downloaded:
                        privacyPolicyButton.Visible = true;
                        privacyPolicyButton.Text = loc.@_(a.n.쒜(), null, a.n.쓺());
                        SetText(a.n.쒇(), false);
                        SetHtml(a.n.쒇(), string.Empty);
                        SetText(a.n.쑻(), true);
                        SetHtml(a.n.쑻(), a.n.쒌() + Application.Instance.UpdatesManager.CurrentUpdateProcessVersion + a.n.쒿());
                        SetText(a.n.쓠(), false);
                        SetHtml(a.n.쒤(), string.Empty);
                        openReleaseNotesButton.Visible = IsReleaseNotesAvailable;
                        break;
                }

                // Runs after the switch, so the current version is written for every state,
                // including any state not listed above, which leaves the other elements unchanged.
                SetHtml(a.n.쓮(), "" + Core.Instance.CurrentVersion);

                // The user is marked as informed only when the window is actually visible;
                // OnVisibilityChanged covers the case where the state changed while it was hidden.
                if (Window.IsVisibleNative)
                {
                    Application.Instance.UpdatesManager.UserInformedAboutUpdate = true;
                }
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }
        }

        /// <summary>
        /// Called by the updates manager with the progress value, formatted with a fixed format
        /// string into the progress element.
        /// </summary>
        private void DownloadProgressChanged(float val)
        {
            SetHtml(a.n.쒤(), val.ToString(a.n.쒦()));
        }

        private void OnVisibilityChanged(INativeWindow window)
        {
            if (Window.IsVisibleNative)
            {
                Application.Instance.UpdatesManager.UserInformedAboutUpdate = true;
            }
        }

        /// <summary>
        /// Updates controls of the user interface.
        /// </summary>
        private void SetText(string name, bool typedText)
        {
            // The same CSS class is toggled for every element; typedText true removes it and false
            // adds it.
            Window.Browser.UpdateHtml(name, typedText ? HtmlAction.RemoveCssClass : HtmlAction.AddCssClass, a.n.쓧());
        }

        private void SetHtml(string name, string html)
        {
            // Replaces the element's whole inner HTML, so the caller's string must be valid HTML.
            Window.Browser.UpdateHtml(name, HtmlAction.ReplaceHtml, html);
        }

        #endregion Methods

        #region Events

        #region Dispose

        /// <summary>
        /// Could be used for turning off resources used by plugin.
        /// </summary>
        public override void Dispose()
        {
            // The long-lived manager and window subscriptions are removed first, so no callback
            // can reach a button after it is disposed below.
            Application.Instance.UpdatesManager.StateChanged -= UpdateStatusView;
            Application.Instance.UpdatesManager.DownloadProgressChanged -= DownloadProgressChanged;
            Window.VisibleChangedNative -= OnVisibilityChanged;

            // Each null check lets Dispose run if a button was never created, or a second time,
            // without throwing.
            if (downloadButton is not null)
            {
                downloadButton.Click -= DownloadButtonClicked;
                downloadButton.Dispose();
                downloadButton = null;
            }

            if (buyNowButton is not null)
            {
                buyNowButton.Click -= PrivacyPolicyClicked;
                buyNowButton.Dispose();
                buyNowButton = null;
            }

            if (openReleaseNotesButton is not null)
            {
                openReleaseNotesButton.Click -= openReleaseNotesClicked;
                openReleaseNotesButton.Dispose();
                openReleaseNotesButton = null;
            }

            if (copyrightButton is not null)
            {
                copyrightButton.Click -= CopyrightButtonClick;
                copyrightButton.Dispose();
                copyrightButton = null;
            }

            if (privacyPolicyButton is not null)
            {
                privacyPolicyButton.Click -= UpdateProcessButtonClicked;
                privacyPolicyButton.Dispose();
                privacyPolicyButton = null;
            }

            if (releaseNotesButton is not null)
            {
                releaseNotesButton.Click -= openControlCenterButtonClick;
                releaseNotesButton.Dispose();
                releaseNotesButton = null;
            }

            // Base disposal runs last, after all handlers that use Window have been removed.
            base.Dispose();
        }

        #endregion Dispose

        #region Key events

        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            base.OnKeyDown(ev);
            // Only Enter is handled; every key still reaches the base handler first.
            if (ev.Key != NativeKey.Enter)
                return;

            // Enter acts only in the two states where the action button is visible, and behaves
            // exactly like clicking it.
            if (Application.Instance.UpdatesManager.State == VersionManagerState.UpdateAvailable ||
                Application.Instance.UpdatesManager.State == VersionManagerState.Downloaded)
            {
                UpdateProcessButtonClicked(privacyPolicyButton, EventArgs.Empty);
            }
        }

        #endregion Key events

        #region Buttons

        private void UpdateProcessButtonClicked(object sender, EventArgs e)
        {
            // UpdateAvailable starts the download on a background task; Downloaded asks for
            // confirmation first. Any other state does nothing.
            switch (Application.Instance.UpdatesManager.State)
            {
                case VersionManagerState.UpdateAvailable:
                    // Null is passed as the version argument.
                    Task.Factory.StartNew(() => Application.Instance.UpdatesManager.UpdateToSpecificVersion(null));
                    break;

                case VersionManagerState.Downloaded:
                    MessageBoxParameters paramMsgBx = new MessageBoxParameters
                    {
                        Message = loc.@_(a.n.쓈(), null, a.n.쓺()),
                        Buttons = MessageBoxButton.YesNo,
                        Callback = (result) =>
                        {
                            if (result == MessageBoxResult.Yes)
                            {
                                // Updates are applied only when the user answers Yes; No or
                                // closing the box leaves the download in place.
                                Application.Instance.UpdatesManager.ApplyUpdates();
                            }
                        }
                    };

                    Application.Instance.Notifications.ShowMessageBox(paramMsgBx, a.n.쓛());
                    break;
            }
        }

        private static void openControlCenterButtonClick(object sender, EventArgs e)
        {
            var cmdOpenPlugin = new ApplicationCommandOpenPlugin
            {
                Name = a.n.쓸(),
                Marker = a.n.쒄()
            };
            Application.Instance.SendCommand(cmdOpenPlugin);
        }

        private void DownloadButtonClicked(object sender, EventArgs e)
        {
            // UseShellExecute is needed on .NET Core to open a URL in the default browser; the URL
            // is the branding official website.
            Process.Start(new ProcessStartInfo
            {
                FileName = Application.Instance.BrandingInformation.OfficialWebSite,
                UseShellExecute = true
            });
        }

        private void PrivacyPolicyClicked(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = Application.Instance.BrandingInformation.PrivacePolicyUrl,
                UseShellExecute = true
            });
        }

        /// <summary>
        /// Static because it needs no instance state; the target is a fixed value.
        /// </summary>
        private static void CopyrightButtonClick(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = a.n.쒓(),
                UseShellExecute = true
            });
        }

        private void openReleaseNotesClicked(object sender, EventArgs e)
        {
            // Re-checks the URL so a click can't start a process with an empty file name.
            if (!IsReleaseNotesAvailable)
            {
                return;
            }

            Process.Start(new ProcessStartInfo
            {
                FileName = Application.Instance.BrandingInformation.ReleaseNotesURL,
                UseShellExecute = true
            });
        }

        #endregion Buttons

        /// <summary>
        /// The default size is 341 by 461 pixels.
        /// </summary>
        public override Size DefaultSize => new Size(341, 446 + 15);

        #endregion Events
    }
}
