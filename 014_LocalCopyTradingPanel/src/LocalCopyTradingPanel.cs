/*
 * Builds the copy-trading table panel, which lists bots through a view model and a table view.
 * Initialize creates the view model with hooks for opening bot screens and panel settings, then
 * builds the view over the main table and a second table for logs. Per-panel settings join the
 * base settings with the view model's. Static general settings are shared by all panels and
 * include the agreements flag. Layout, theme, localization and context-menu events are forwarded
 * to the view after or before the base handler, as each method shows.
 */
using LocalCopyTradingPanel.ViewModels;
using LocalCopyTradingPanel.Views;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.EqualityComparers;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace LocalCopyTradingPanel
{
    public class LocalCopyTradingPanel : TablePlugin
    {
        /// <summary>
        /// Compares lists of bot parameters element by element using UniqueIdEqualityComparer,
        /// shared by the whole assembly.
        /// </summary>
        internal static readonly ListEqualityComparer<LocalCopyTradingBotServiceParam> EqualityComparer = new ListEqualityComparer<LocalCopyTradingBotServiceParam>(new UniqueIdEqualityComparer());

        private LocalCopyTradingViewModel _viewModel;
        private LocalCopyTradingView _view;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = Constants.LocalCopyTradingPanelGuid,
                Group = PluginGroup.Trading,
                Title = loc.key(Resources.PanelTitle),
                ShortName = Resources.PanelShortName,
                WindowParameters = new TradingPlatform.PresentationLayer.Plugins.NativeWindowParameters(TradingPlatform.PresentationLayer.Plugins.NativeWindowParameters.Panel)
                {
                    BrowserUsageType = BrowserUsageType.LeakFreeVersion,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterParent,
                },
                CustomProperties = new Dictionary<string, object> { { Constants.IsDuplicateAllowedKey, true } }
            };
        }

        public override System.Drawing.Size DefaultSize
        {
            get
            {
                // Three units wide and two high, e.g. a 100x100 unit gives 300x200.
                return new System.Drawing.Size(UnitSize.Width * 3, UnitSize.Height * 2);
            }
        }

        /// <summary>
        /// The table's associated item is a new TraderGroup on every read.
        /// </summary>
        protected override TableItem AssociatedTableItem => new TraderGroup();

        public override IList<SettingItem> Settings
        {
            get
            {
                IList<SettingItem> settings = base.Settings;
                // The view model's settings are appended to the list returned by the base getter.
                settings.AddRange(_viewModel.Settings);
                return settings;
            }
            set
            {
                base.Settings = value;
                // The same incoming list goes to the base and to the view model, and each takes
                // the keys it needs.
                _viewModel.Settings = value;
            }
        }

        public static IList<SettingItem> GeneralSettings
        {
            get
            {
                var settings = LocalCopyTradingPanelSettings.Instance.Settings;
                // The static agreements flag is added as a content-only boolean under
                // IsAgreementsAgreedSettingKey.
                settings.Add(new SettingItemBoolean(Constants.IsAgreementsAgreedSettingKey, LocalCopyTradingViewModel.IsAgreementsApplied) { VisibilityMode = VisibilityMode.Content });
                return settings;
            }
            set
            {
                // If the list has no agreements key, the static flag keeps its current value; the
                // list is still passed on to the shared settings.
                if (value.TryGetValue(Constants.IsAgreementsAgreedSettingKey, out bool isAgreementApplied))
                {
                    LocalCopyTradingViewModel.IsAgreementsApplied = isAgreementApplied;
                }

                LocalCopyTradingPanelSettings.Instance.Settings = value;
            }
        }

        public override void Localize()
        {
            base.Localize();

            _view.Localize();
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();

            _view.OnThemeChanged();
        }

        public override void Dispose()
        {
            _viewModel.Dispose();
            _view.Dispose();
            base.Dispose();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            _view.OnLayoutUpdated(this.NonClientMargin);
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // The create-panel entry is hidden whenever it exists.
            if (CreatePanelItem != null)
            {
                CreatePanelItem.Visible = false;
            }

            // The view is told about the selected bot before the base builds and shows the menu.
            _view.OnBotItemSelected();
            base.ShowContextMenu(contextMenu);
        }

        public override void Initialize()
        {
            base.Initialize();

            // Table is copied into a local, so the settings action always opens settings for this
            // table.
            var table = Table;

            void ShowPanelSettingsAction()
            {
                ShowPanelSettings(null, table);
            }

            _viewModel = new LocalCopyTradingViewModel((OpenPluginService openPluginService) =>
            {
                // Every bot opened through this service uses the bot screen, whatever the state.
                openPluginService.PluginNameProvider = (_) => Constants.LocalCopyTradingBotScreenGuid;
                // _viewModel is read when parameters are requested, not when this lambda is
                // created, so by then it holds the assigned view model.
                openPluginService.PluginParametersProvider = (state) => _viewModel.GetBotParameters(state);
            }, ShowPanelSettingsAction, Window.IsDocked);

            // A second table on a rendering control named "logs" is passed to the view alongside
            // the main table.
            _view = new LocalCopyTradingView(Window, Table, new Table(Window.CreateRenderingControl("logs"), Window.ClipboardManager))
            {
                BindingContext = _viewModel
            };
        }
    }
}
