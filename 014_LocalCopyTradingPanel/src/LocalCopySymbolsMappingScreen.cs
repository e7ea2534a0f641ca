/*
 * Opens the symbols-mapping editor for one copy-trading bot as a resizable tab window. Initialize
 * builds the view model with a save handler and binds the view to it, so it must run before
 * Populate or Dispose touch either field. Populate then reads the bot view model passed under the
 * mode key, shows its symbol map in the view and hands the same bot to the view model. A save
 * action from the view model closes the window. Nothing is cached, so each opening builds these
 * objects again.
 */
using LocalCopyTradingPanel.ViewModels;
using LocalCopyTradingPanel.Views;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace LocalCopyTradingPanel
{
    /// <summary>
    /// Tab window that hosts the symbols-mapping view for a single bot.
    /// </summary>
    public class LocalCopySymbolsMappingScreen : Plugin
    {
        private LocalCopySymbolsMappingViewModel _viewModel;
        private LocalCopySymbolsMappingView _view;

        /// <summary>
        /// Registers the screen in the copy-trading panel's folder; CachingBehavior.None means a
        /// closed window is not kept for reuse.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = Constants.LocalCopySymbolsMappingScreenGuid,
                TemplateName = Constants.LocalCopySymbolsMappingScreenTemplateName,
                FolderName = Constants.LocalCopyTradingPanelGuid,
                WindowParameters = new TradingPlatform.PresentationLayer.Plugins.NativeWindowParameters(TradingPlatform.PresentationLayer.Plugins.NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.None,
                    PluginType = PluginType.Tab,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterParent,
                    ResizeMode = NativeResizeMode.CanResize,
                    ShowInTaskbar = true,
                    AllowCloseButton = true,
                    AllowMaximizeButton = true,
                    AllowsTransparency = false
                }
            };
        }

        public override Size DefaultSize
        {
            get
            {
                // Twice the unit size in each direction, e.g. a 100x100 unit gives 200x200.
                return new Size(this.UnitSize.Width * 2, this.UnitSize.Height * 2);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // The view model receives OnSaveClick as its save action, so saving ends by closing
            // this window.
            _viewModel = new LocalCopySymbolsMappingViewModel(OnSaveClick);
            _view = new LocalCopySymbolsMappingView(Window.Browser)
            {
                BindingContext = _viewModel
            };
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // Without parameters, or without a bot view model under the mode key, the screen stays
            // empty and keeps its default title.
            if (args == null || !args.TryGetValue(Constants.ModeParam, out LocalCopyTradingBotViewModel screenMode))
            {
                return;
            }

            // The title is the localized screen title, then the separator, then the bot's name.
            this.CustomTitle = loc._(Resources.LocalCopySymbolsMappingScreenTitle, null, Resources.LocalCopySymbolsMappingScreenTitleContext) + Constants.TitleSeparator + screenMode.Name;

            // The view gets the bot's symbol map before the view model is switched to that bot.
            _view.Populate(screenMode.SymbolsMap);
            _viewModel.ApplyPluginMode(screenMode);
        }

        public override void Dispose()
        {
            // The view is disposed before its binding context.
            _view.Dispose();
            _viewModel.Dispose();
            base.Dispose();
        }

        private void OnSaveClick(object state)
        {
            Window.Close(PluginClosingContext.None);
        }
    }
}
