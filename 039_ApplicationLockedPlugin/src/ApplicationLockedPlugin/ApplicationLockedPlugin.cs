/*
 * Shows a fixed-size lock window with a text box and unlock and exit buttons, and keeps it open
 * until the typed text matches a stored setting. Initialize builds the three browser-backed
 * controllers and hooks their clicks and the native closing event. Populate then fills the
 * controllers and reads an optional unlock callback and initial text from the parameters. Localize
 * writes the header, subheader, description and upper-cased button captions. A correct entry runs
 * the callback and closes the window with the Application context, the one context the closing
 * handler lets through, while exit asks the whole application to quit.
 */
using System;
using System.Drawing;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ApplicationLockedPlugin
{
    public class ApplicationLockedPlugin : Plugin
    {
        /// <summary>
        /// Identifiers passed with Window.Browser to the controllers in Initialize to select the
        /// text box and the two buttons.
        /// </summary>
        private const string textBox = "textBox";

        TextBoxViewController _textBox;
        
        ButtonViewController _exitButton;

        ButtonViewController _unlockButton;
        
        /// <summary>
        /// Set in Populate; stays null when no callback parameter is given, and then a successful
        /// unlock only closes the window.
        /// </summary>
        Action _onSuccessUnlock;

        private const string unlock = "unlock";
        private const string exit = "exit";

        public override Size DefaultSize => new Size(341, 198);

        /// <summary>
        /// The close button is hidden and resizing is off; the closing handler below also cancels
        /// other close requests.
        /// </summary>
        public static PluginInfo GetInfo() => new PluginInfo
        {
            Name = nameof(ApplicationLockedPlugin),
            Title = loc.key(StringTable.TitleKey()),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                CachingBehavior = CachingBehavior.NONE,
                PluginType = PluginType.Main,
                AllowsTransparency = true,
                ResizeMode = NativeResizeMode.NoResize,
                HeaderVisible = true,
                ShowInTaskbar = true,
                AllowCloseButton = false
            }
        };

        public override void Initialize()
        {
            base.Initialize();

            // Populate and Localize use these controllers, so Initialize must run before them or
            // they hit null fields.
            _textBox = new TextBoxViewController(Window.Browser, textBox, false);

            _textBox.Initialize();

            _unlockButton = new ButtonViewController(Window.Browser, unlock);

            _unlockButton.Initialize();

            _unlockButton.Click += OnClickUnlockButton;

            _exitButton = new ButtonViewController(Window.Browser, exit);

            _exitButton.Initialize();

            _exitButton.Click += OnClickExitButton;

            Window.ClosingNative += OnClosingNative;
        }

        private void OnClosingNative(NativeCancelEventArgs e)
        {
            // Any close request not raised with the Application context is cancelled, so a close
            // issued by the unlock path goes through but other close attempts keep the lock up.
            if (e.Context != PluginClosingContext.Application)
            {
                e.Cancel = true;
            }
        }

        private void OnClickExitButton(object sender, EventArgs e)
        {
            Window.InvokeAsync(() => 
            {
                Application.Instance.SendCommand(new ApplicationCommandExitApplication());

                return true;
            });
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // A missing parameter or one that is not an Action gives null through the `as` cast.
            _onSuccessUnlock = args?.GetParam(StringTable.UnlockCallbackKey()) as Action;
            
            _textBox.Populate();

            // With null args or no text parameter, the text box is set to null.
            _textBox.Text = args?.GetParam(StringTable.TextParamKey())?.ToString();

            _textBox.Focus();

            _unlockButton.Populate();

            _exitButton.Populate();
        }

        public override void Localize()
        {
            base.Localize();

            Window.Browser.UpdateHtml(StringTable.HeaderSelector(), HtmlAction.Inner, loc._(StringTable.HeaderText(), null, StringTable.LocalizationContext()));
            Window.Browser.UpdateHtml(StringTable.SubheaderSelector(), HtmlAction.Inner, loc._(StringTable.SubheaderText(), null, StringTable.LocalizationContext()));
            Window.Browser.UpdateHtml(StringTable.DescriptionSelector(), HtmlAction.Inner, loc._(StringTable.DescriptionText(), null, StringTable.LocalizationContext()));
            _unlockButton.Text = loc._(StringTable.UnlockText(), null, StringTable.LocalizationContext()).ToUpper();
            _exitButton.Text = loc._(StringTable.ExitText(), null, StringTable.LocalizationContext()).ToUpper();
        }

        private void OnClickUnlockButton(object sender, EventArgs e)
        {
            try
            {
                // Input is trimmed before checks and comparison, so "  abc " compares as "abc" and
                // whitespace-only input counts as empty.
                var inputPassword = _textBox.Text?.Trim();

                if (string.IsNullOrEmpty(inputPassword))
                {
                    Application.Instance.Notifications.ShowError(StringTable.EmptyPasswordMessage(), null);

                    return;
                }

                var password = Application.Instance.Settings.GetSettingValue(StringTable.PasswordSettingKey()) as string;

                // When the setting is missing, not a string, or empty, any non-empty input
                // unlocks.
                if (string.IsNullOrEmpty(password) || inputPassword == password)
                {
                    // The callback runs before the window closes.
                    _onSuccessUnlock?.InvokeSafely();

                    Window.Close(PluginClosingContext.Application);
                }
                else
                {
                    Application.Instance.Notifications.ShowError(StringTable.WrongPasswordMessage(), null);
                }
            }
            catch (Exception ex)
            {
                // Failures from settings, the callback or the close are logged and swallowed; if
                // one happens before the close, the window stays open.
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Key presses delivered to the plugin are ignored here.
        /// </summary>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {            
        }
    }
}
