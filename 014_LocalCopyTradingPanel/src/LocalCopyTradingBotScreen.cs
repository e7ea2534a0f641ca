/*
 * Shows the settings screen for one copy-trading bot as a tab that the platform caches and reuses.
 * Initialize creates the view model and a bound view once and subscribes to native visibility
 * changes. Each Populate takes the title, the bot parameters and an optional save callback from
 * the plugin arguments. It wraps that callback so saving always closes the window, then loads the
 * parameters into the view model. Because the window is cached, hiding it rather than disposing it
 * detaches the bot, so the next Populate starts from a clean view model.
 */
using LocalCopyTradingPanel.ViewModels;
using LocalCopyTradingPanel.Views;
using System;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;

namespace LocalCopyTradingPanel
{
    public class LocalCopyTradingBotScreen : Plugin
    {
        private LocalCopyTradingBotViewModel _viewModel;
        private LocalCopyTradingBotView _view;

        /// <summary>
        /// CachingBehavior.Cache keeps the window after closing, so later openings reuse these
        /// objects and only call Populate again.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = Constants.LocalCopyTradingBotScreenGuid,
                TemplateName = Constants.LocalCopyTradingBotScreenTemplateName,
                FolderName = Constants.LocalCopyTradingPanelGuid,
                WindowParameters = new TradingPlatform.PresentationLayer.Plugins.NativeWindowParameters(TradingPlatform.PresentationLayer.Plugins.NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.Cache,
                    PluginType = PluginType.Tab,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterParent
                }
            };
        }

        public override Size DefaultSize
        {
            get
            {
                // Fixed pixel size, not a multiple of the unit size.
                return new Size(572, 615);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            _viewModel = new LocalCopyTradingBotViewModel(OnSaveClick);
            _view = new LocalCopyTradingBotView(Window.Browser)
            {
                BindingContext = _viewModel
            };
            // Subscribed once here; a hidden cached window must release its bot before it is
            // reused.
            Window.VisibleChangedNative += Window_VisibleChangedNative;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // Every value is read with null propagation, so null arguments give a null title, null
            // parameters and no callback.
            this.CustomTitle = args?.GetValue<string>(Constants.InformationKey);
            var modeParam = args?.GetValue<LocalCopyTradingBotServiceParam>(Constants.ModeParam);
            var onSaveCallback = args?.GetValue<Action<LocalCopyTradingBotServiceParam>>(Constants.OnSaveCallback);

            // Local wrapper: the caller's callback runs first, if one was given, and the window
            // closes even when none was.
            void OnSaveCallback(LocalCopyTradingBotServiceParam param)
            {
                onSaveCallback?.Invoke(param);

                Window.Close(PluginClosingContext.None);
            }

            // The callback is replaced on every Populate, so a reused window never invokes the
            // previous caller's callback.
            _viewModel.OnSaveCallback = OnSaveCallback;
            _viewModel.Load(modeParam);
        }

        public override void Dispose()
        {
            _view.Dispose();
            _viewModel.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// The view is localized before the base plugin.
        /// </summary>
        public override void Localize()
        {
            _view.Localize();

            base.Localize();
        }

        private void OnSaveClick(object state)
        {
            Window.Close(PluginClosingContext.None);
        }

        private void Window_VisibleChangedNative(INativeWindow sender)
        {
            // When the window is hidden, the view model lets the bot go (changed flag cleared,
            // its handler removed), resetting it for the next opening.
            if (!sender.IsVisibleNative)
            {
                _viewModel?.Detach();
            }
        }
    }
}
