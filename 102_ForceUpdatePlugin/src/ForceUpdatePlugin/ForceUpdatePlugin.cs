/*
 * Shows a small window that forces an application update, with two labels for the update state and
 * two buttons to start the update or quit. Initialize binds the controllers to the window's
 * browser and wires the handlers, and Populate fills them and runs UpdateFields, which reads the
 * updates manager and picks the text and next step. After the update button is clicked, every
 * state change re-runs UpdateFields. The downloading state adds a progress handler, and the
 * downloaded or failed states apply the updates.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ForceUpdatePlugin
{
    public sealed class ForceUpdatePlugin : Plugin
    {
        private LabelViewController label1;
        private LabelViewController label2;

        private ButtonViewController updateButton;
        private ButtonViewController closeButton;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = LocalizedStrings.PluginName(),
                Title = loc.key(LocalizedStrings.PluginTitle()),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.Movable,
                    CachingBehavior = CachingBehavior.NotCached,
                    HeaderVisible = true,
                    CloseButtonOffsetX = 12
                }
            };
        }

        public override Size DefaultSize => new(251, 341);
        
        public override void Initialize()
        {
            base.Initialize();

            // Each controller is built on the window's browser with an element id and must be
            // initialized before Populate calls its own Populate.
            label1 = new LabelViewController(Window.Browser, LocalizedStrings.FirstLabelId());
            label1.Initialize();
            label2 = new LabelViewController(Window.Browser, LocalizedStrings.SecondLabelId());
            label2.Initialize();

            updateButton = new ButtonViewController(Window.Browser, LocalizedStrings.UpdateButtonId());
            updateButton.Initialize();
            updateButton.Click += OnUpdateClick;

            closeButton = new ButtonViewController(Window.Browser, LocalizedStrings.CloseButtonId());
            closeButton.Initialize();
            closeButton.Click += OnCloseClick;

            // Any visibility change, hiding included, ends the process through OnVisibleChanged,
            // so the window can't be dismissed while the application keeps running.
            Window.VisibleChangedNative += OnVisibleChanged;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            label1.Populate();
            label2.Populate();
            updateButton.Populate();
            closeButton.Populate();

            // UpdateFields runs once here for the current state, and later runs come only from
            // StateChanged after a click.
            UpdateFields();
        }

        public override void Dispose()
        {
            closeButton.Dispose();
            updateButton.Dispose();
            label1.Dispose();

            // Removing a handler that was never added is a no-op for C# events, so these lines
            // hold whether or not an update was started.
            Window.VisibleChangedNative -= OnVisibleChanged;
            Application.Instance.UpdatesManager.StateChanged -= UpdateFields;
            Application.Instance.UpdatesManager.DownloadProgressChanged -= OnProgressChanged;

            base.Dispose();
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            // Environment.Exit ends the whole process with exit code 0, not just this window.
            Environment.Exit(0);
        }

        private void OnUpdateClick(object sender, EventArgs e)
        {
            // Both buttons and the control box are turned off first so nothing can close the
            // window or start a second update during the download.
            updateButton.Enabled = false;
            closeButton.Enabled = false;
            ControlBoxVisible = false;

            // UpdateFields is subscribed before the task starts, so the first state change the
            // update raises is not missed.
            Application.Instance.UpdatesManager.StateChanged += UpdateFields;

            Task.Factory.StartNew(() => Application.Instance.UpdatesManager.UpdateToSpecificVersion(null));
        }

        private void OnVisibleChanged(INativeWindow _)
        {
            Environment.Exit(0);
        }

        private void UpdateFields()
        {
            // A non-empty out-of-support caption outranks every update state, and with the update
            // button disabled only closing remains.
            if (!string.IsNullOrEmpty(Application.Instance.UpdatesManager.OutOfSupportCaption))
            {
                label1.Text = loc._(LocalizedStrings.OutOfSupportTitle(), caption: LocalizedStrings.LocalizationCaption());
                label2.Text = Application.Instance.UpdatesManager.OutOfSupportCaption;
                
                updateButton.Enabled = false;
            }
            else
            {
                switch (Application.Instance.UpdatesManager.State)
                {
                    // For example, after a click the DownloadingUpdates state shows the
                    // downloading texts and starts progress reporting. UpdatesDownloaded then sets
                    // label1 and jumps to the FailedToInstallUpdates case.
                    case VersionManagerState.DownloadingUpdates:
                        label1.Text = loc._(LocalizedStrings.DownloadingTitle(), caption: LocalizedStrings.LocalizationCaption());
                        label2.Text = loc._(LocalizedStrings.DownloadingMessage(), caption: LocalizedStrings.LocalizationCaption());

                        Application.Instance.UpdatesManager.DownloadProgressChanged += OnProgressChanged;
                        break;
                    case VersionManagerState.UpdatesDownloaded:
                        label1.Text = loc._(LocalizedStrings.DownloadedTitle(), caption: LocalizedStrings.LocalizationCaption());
                        goto case VersionManagerState.FailedToInstallUpdates;
                    case VersionManagerState.FailedToInstallUpdates:
                        // The task detaches both handlers before ApplyUpdates, so later state
                        // changes no longer touch these controllers.
                        Task.Factory.StartNew(() =>
                        {
                            Application.Instance.UpdatesManager.StateChanged -= UpdateFields;
                            Application.Instance.UpdatesManager.DownloadProgressChanged -= OnProgressChanged;

                            Application.Instance.UpdatesManager.ApplyUpdates();
                        });
                        break;
                    default:
                        // Any other state, including the one before any click, shows the
                        // update-required texts and enables the update button.
                        label1.Text = loc._(LocalizedStrings.UpdateRequiredTitle(), caption: LocalizedStrings.LocalizationCaption());
                        label2.Text = loc._(LocalizedStrings.UpdateRequiredMessage(), caption: LocalizedStrings.LocalizationCaption());

                        updateButton.Enabled = true;
                        break;
                }
            }
        }

        private void OnProgressChanged(float progress)
        {
            // Only the first label changes, to the prefix plus the progress formatted with the
            // stored format string.
            label1.Text = LocalizedStrings.ProgressPrefix() + progress.ToString(LocalizedStrings.ProgressFormat());
        }
    }
}
