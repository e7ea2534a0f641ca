using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using App.Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SymbolListRenamePlugin
{
    /// <summary>
    /// An implementation of <see cref="T:TradingPlatform.PresentationLayer.Plugins.Plugin" /> used to handle the main window-related functionality, such as
    /// the initial values of the title and size. This overriding control also supplies static plugin information necessary for plugin loading.
    /// </summary>
    public class RenamePlugin : Plugin
    {
        private readonly string new_name_label = loc.key(StringDecoder.NewNameLabel());

        private TextBoxViewController tbx_new_name;

        private ButtonViewController button_start;

        private ButtonViewController button_cancel;

        private IRenamable renamable;

        private Action<IRenamable> on_start;

        private string label;

        private const string error_occurred = "error";

        /// <summary>
        /// Provides initialization information about the plugin.
        /// </summary>
        /// <returns>Plugin initialization information as a <see cref="T:TradingPlatform.PresentationLayer.Plugins.PluginInfo" /> object.</returns>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringDecoder.PluginName(),
                Title = loc.key(StringDecoder.WindowTitle()),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.CacheInstance,
                    PluginType = PluginType.Window,
                    WindowBehavior = NativeWindowBehavior.Modal,
                    AllowsTransparency = true,
                    ResizeMode = NativeResizeMode.NoResize,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterParent
                }
            };
        }

        /// <summary>
        /// This property is used to pass the initial size of the plugin window.
        /// </summary>
        public override Size DefaultSize => new Size(255, 169);

        /// <summary>
        /// Called in the beginning after the plugin has been mounted.
        /// You can use the method to initialize your <see cref="T:TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController" /> implementations.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            tbx_new_name = new TextBoxViewController(base.Window.Browser, StringDecoder.NewNameTextBoxId(), true);
            tbx_new_name.Initialize();
            tbx_new_name.ValueChanged += delegate
            {
                ValidateNameInput();
            };
            button_start = new ButtonViewController(base.Window.Browser, StringDecoder.StartButtonId());
            button_start.Initialize();
            button_start.Click += delegate
            {
                StartButton_OnClick(this, EventArgs.Empty);
            };
            button_cancel = new ButtonViewController(base.Window.Browser, StringDecoder.CancelButtonId());
            button_cancel.Initialize();
            button_cancel.Click += delegate
            {
                CancelButton_OnClick(this, EventArgs.Empty);
            };
        }

        /// <summary>Populates configured plugin</summary>
        /// <param name="args">Arguments used to configure this plugin.</param>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // A missing or wrongly typed parameter leaves renamable null. The method then returns
            // before touching anything else, because ValidateNameInput reads renamable without a
            // null check.
            renamable = args?.GetParam(StringDecoder.RenamableKey()) as IRenamable;
            if (renamable == null)
            {
                return;
            }
            base.CustomTitle = (args?.GetParam(StringDecoder.CustomTitleKey()) as string);
            on_start = (args?.GetParam(StringDecoder.OnStartKey()) as Action<IRenamable>);
            label = (args?.GetParam(StringDecoder.LabelKey()) as string);
            LocalizeNewNameLabel(label);
            // Start is enabled or disabled from whatever text the box holds before the item's
            // current name is put in.
            ValidateNameInput();
            tbx_new_name.Text = renamable.Name;
            tbx_new_name.Focus();
        }

        /// <summary>Called when the plugin is initialized or when the user changes language.</summary>
        public override void Localize()
        {
            base.Localize();
            LocalizeNewNameLabel(label);
            // Button captions are localized and then upper-cased. They are refreshed on every
            // language change.
            button_start.Text = loc._(StringDecoder.StartText(), null, StringDecoder.LocalizationScope()).ToUpper();
            button_cancel.Text = loc._(StringDecoder.CancelText(), null, StringDecoder.LocalizationScope()).ToUpper();
        }

        /// <summary>
        ///             Sets specified <paramref name="label" /> to label text box. If <paramref name="label" /> is null or empty, will be used default one
        ///         </summary>
        /// <param name="label">Specified label. Default: null.</param>
        public void LocalizeNewNameLabel(string label = null)
        {
            // A caller-supplied label is localized in the same scope as the default. Null or empty
            // falls back to the default label.
            tbx_new_name.Label = ((!string.IsNullOrEmpty(label)) ? loc._(label, null, StringDecoder.LocalizationScope()) : loc._(new_name_label, null, StringDecoder.LocalizationScope()));
        }

        /// <summary>
        /// Needs renamable to be set. IsNameAllowed gives the error text shown both as the field
        /// error and as its tooltip, and its result decides whether Start can be pressed.
        /// </summary>
        private void ValidateNameInput()
        {
            string text = string.Empty;
            if (renamable.IsNameAllowed(tbx_new_name.Text, ref text))
            {
                button_start.Enabled = true;
            }
            else
            {
                button_start.Enabled = false;
            }
            tbx_new_name.SetError(loc._(text, null, StringDecoder.LocalizationScope()));
            tbx_new_name.Tooltip = loc._(text, null, StringDecoder.LocalizationScope());
        }

        /// <summary>
        ///             Dispose all resources by using method. The method is the entry point for the disposal of the resources.
        ///         </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Null-conditional because the controllers exist only after Initialize has run.
            tbx_new_name?.Dispose();
            button_start?.Dispose();
            button_cancel?.Dispose();
        }

        private void CancelButton_OnClick(object h, EventArgs i)
        {
            // Closing here leaves the item's name unchanged and skips the follow-up action.
            base.Window.Close(default(PluginClosingContext));
        }

        private void StartButton_OnClick(object h, EventArgs i)
        {
            // The name is assigned before the window closes. The follow-up action runs after the
            // close and receives the already renamed item.
            renamable.Name = tbx_new_name.Text;
            base.Window.Close(default(PluginClosingContext));
            on_start?.Invoke(renamable);
        }

        /// <summary>
        ///             Allows to react to keyboard input when window is active.
        ///         </summary>
        /// <param name="ev">Describes arguments with key data.  Key data include key, control, shift, alt.</param>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // Enter goes through the same path as Start, but only while Start is enabled. A name
            // that fails validation therefore cannot be applied from the keyboard either.
            if (ev.Key == NativeKey.Return && button_start != null && button_start.Enabled)
            {
                StartButton_OnClick(this, EventArgs.Empty);
                // Handled is set before the base call, so the base handler sees the key as already
                // consumed.
                ev.Handled = true;
            }
            base.OnKeyDown(ev);
        }
    }
}
