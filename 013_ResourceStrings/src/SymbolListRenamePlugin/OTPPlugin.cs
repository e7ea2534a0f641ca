/*
 * Runs a small dialog in which the user edits a value held by an OTP holder object supplied by the
 * caller. Initialize binds a text box and two buttons to page elements by the ids from
 * StringTable, so it must run before Populate, Localize or any click. Populate takes the holder,
 * an optional window title and an optional label key from the parameters, then fills the text box.
 * Submit writes the edited text back to the holder, while Cancel sets it to null. Both run the
 * holder's callback and close the window, and pressing Enter takes the Submit path.
 */
namespace SymbolListRenamePlugin
{
    using System;
    using ResourceStrings;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    /// <seealso cref="TradingPlatform.PresentationLayer.Plugins.Plugin" />
    public class OTPPlugin : Plugin
    {
        /// <summary>
        /// Marked as a localization key at construction. It serves as the fallback label whenever
        /// no rename key was supplied.
        /// </summary>
        private readonly string _headerRenameTitle = loc.key(StringTable.DefaultHeaderKey());
        private TextBoxViewController _renameBox;
        private ButtonViewController _submitBtn;
        private ButtonViewController _cancelBtn;
        /// <summary>
        /// Set only in Populate. While it is null, Populate stops early and the button handlers
        /// only close the window.
        /// </summary>
        private TradingPlatform.BusinessLayer.Settings.OTP.OTPHolder _otpHolder;
        /// <summary>
        /// Kept so that Localize can re-translate the same caller-supplied label after a language
        /// change.
        /// </summary>
        private string _renameKey;
        /// <summary>
        /// Gets default plugin information.
        /// </summary>
        /// <returns>Plugin information.</returns>
        public static PluginInfo GetInfo()
        {
            // Describes a single cached, fixed-size dialog without resizing. It is owned by and
            // centred on its owner window, with its header shown.
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                Title = loc.key(StringTable.PluginTitle()),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.Single,
                    PluginType = PluginType.Dialog,
                    WindowBehavior = NativeWindowBehavior.OwnerWindow,
                    AllowsTransparency = true,
                    ResizeMode = NativeResizeMode.Disabled,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterOwnerWindow,
                    ShowInTaskbar = true
                }
            };
        }

        /// <summary>
        /// Gets default plugin size.
        /// </summary>
        /// <value>The default size.</value>
        public override System.Drawing.Size DefaultSize => new System.Drawing.Size(255, 169);

        /// <summary>
        /// Called by the platform when the instance is ready to initialize.
        /// </summary>
        public override void Initialize()
        {
            // always call the base class
            base.Initialize();

            // Each controller is created against the window's browser using an element id, then
            // initialised. The buttons get their click handlers wired at this point.
            _renameBox = new TextBoxViewController(Window.Browser, StringTable.RenameBoxId(), true);
            _renameBox.Initialize();

            _submitBtn = new ButtonViewController(Window.Browser, StringTable.SubmitButtonId());
            _submitBtn.Initialize();
            _submitBtn.Click += BtnSubmit_OnClick;

            _cancelBtn = new ButtonViewController(Window.Browser, StringTable.CancelButtonId());
            _cancelBtn.Initialize();
            _cancelBtn.Click += BtnCancel_OnClick;

            Window.TopMostNative = true;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // The `as` cast gives null when the parameter is missing or of another type. In that
            // case the method returns before setting the title, the label or the text.
            _otpHolder = (args?.GetParam(StringTable.OtpHolderParam())) as TradingPlatform.BusinessLayer.Settings.OTP.OTPHolder;

            if (_otpHolder is null)
                return;

            _renameBox.Text = _otpHolder.OTPValue;

            // A missing or non-string title parameter makes CustomTitle null.
            CustomTitle = args?.GetParam(StringTable.TitleParam()) as string;
            _renameKey = args?.GetParam(StringTable.RenameKeyParam()) as string ;
            // A null or empty key leaves the default header label in place.
            LocalizeNewNameLabel(_renameKey);

            _renameBox.Text = _otpHolder.OTPValue;
            _renameBox.Focus();
        }
        /// <summary>
        /// Called by the platform to update displayed text in current language.
        /// </summary>
        public override void Localize()
        {
            // always call the base class
            base.Localize();

            // Before Populate, _renameKey is null, so this shows the default header label.
            LocalizeNewNameLabel(_renameKey);
            // The shared context is passed with the translation, and the result is upper-cased.
            _submitBtn.Text = loc._(StringTable.SubmitText(), null, StringTable.LocalizationContext()).ToUpper();
            _cancelBtn.Text = loc._(StringTable.CancelText(), null, StringTable.LocalizationContext()).ToUpper();
        }

        public void LocalizeNewNameLabel(string label = null)
        {
            // For example, a key "Code" is translated with the shared context. A null or "" key
            // translates _headerRenameTitle instead.
            _renameBox.Label = !string.IsNullOrEmpty(label) ? loc._(label, null, StringTable.LocalizationContext()) : loc._(_headerRenameTitle, null, StringTable.LocalizationContext());
        }
        /// <summary>
        /// Releases the resources allocated by this plugin's instance.
        /// </summary>
        public override void Dispose()
        {
            // always call the base class
            base.Dispose();

            // The null-conditional calls cover disposal when Initialize never created the
            // controllers.
            _renameBox?.Dispose();
            _submitBtn?.Dispose();
            _cancelBtn?.Dispose();
        }

        #region User Interface Logic

        // Cancel button Click event handler
        private void BtnCancel_OnClick(object sender, EventArgs e)
        {
            // The window closes first. The value is then cleared so that the callback reads null
            // rather than the previously filled value.
            this.Window.Close();
            if (_otpHolder != null)
                _otpHolder.OTPValue = null;
            _otpHolder?.Callback.Invoke();
        }

        // Submit button Click event handler
        private void BtnSubmit_OnClick(object sender, EventArgs e)
        {
            // The edited text is stored before the callback runs, so the callback sees the new
            // value. The window closes afterwards.
            if (_otpHolder != null)
                _otpHolder.OTPValue = _renameBox.Text;
            _otpHolder?.Callback.Invoke();
            this.Window.Close();
        }

        // Perform button Click after hitting Enter.
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // Enter triggers submit only when the button exists and is enabled. The key is then
            // marked handled, but the base class still receives it.
            if (ev.Key == NativeKey.KEY_ENTER && _submitBtn != null && _submitBtn.Enabled)
            {
                BtnSubmit_OnClick(this, EventArgs.Empty);
                ev.Handled = true;
            }
            base.OnKeyDown(ev);
        }
        #endregion
    }
}
