/*
 * Hosts the alerts manager as a table panel. Initialize splits the window into two rows, builds an
 * AlertsManagerViewModel, binds an AlertsManagerView to it over the window and table, and installs
 * a name provider for plugins opened from it. Populate refreshes the view model before the base
 * table populates, and layout and localization changes are forwarded to the view. Dispose releases
 * the view, then the view model. A static settings property exposes and stores the auto-open
 * alerts log option.
 */
using AlertsManagerPanel.Misc;
using AlertsManagerPanel.ViewModel;
using AlertsManagerPanel.Views;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.EqualityComparers;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.Services;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace AlertsManagerPanel
{
    public class AlertsManagerPanel : TablePlugin
    {
        private AlertsManagerViewModel _viewModel;
        private AlertsManagerView _view;

        public static PluginInfo GetInfo() => new()
        {
            Name = nameof(AlertsManagerPanel),
            Group = PluginGroup.Alerts,
            Title = loc.key(LocalizationKeys.ALERTS_MANAGER),
            ShortName = LocalizationKeys.ALERTS,
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
            {
                BrowserUsageType = BrowserUsageType.WhenLoaded,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterScreen
            },
            CustomProperties = new Dictionary<string, object>
            {
                { CommonCustomPropertiesKeys.ALERTS_CONTAINER_PANEL, true }
            }
        };

        /// <summary>
        /// Equality comparer for lists of alert monitors, with elements compared by
        /// UniqueIdEqualityComparer. It is static and internal, so other types in the assembly
        /// share one instance.
        /// </summary>
        internal static readonly ListEqualityComparer<IAlertMonitor> AlertListEqualityComparer = new(new UniqueIdEqualityComparer());

        public override Size DefaultSize
        {
            // Keeps the unit height and triples the width, so a unit 200 wide gives a panel 600
            // wide.
            get => UnitSize with { Width = UnitSize.Width * 3 };
        }

        public static IList<SettingItem> GeneralSettings
        {
            get
            {
                // Builds a fresh list on each read. It holds one boolean item named after
                // AutoOpenAlertsLog and seeded with the current value.
                var items = new List<SettingItem>();

                var autoOpenCloseAlertsLog = new SettingItemBoolean(
                    nameof(Application.Instance.Alerts.AutoOpenAlertsLog),
                    Application.Instance.Alerts.AutoOpenAlertsLog)
                {
                    Text = loc._(LocalizationKeys.AUTO_OPEN_ALERTS_LOG)
                };

                items.Add(autoOpenCloseAlertsLog);

                return items;
            }
            set
            {
                // Reads the item back by the same name the getter uses, falling back to the
                // current value.
                Application.Instance.Alerts.AutoOpenAlertsLog = value.GetValueOrDefault(Application.Instance.Alerts.AutoOpenAlertsLog,
                    nameof(Application.Instance.Alerts.AutoOpenAlertsLog));
            }
        }

        protected override TableItem AssociatedTableItem => new AlertsManagerTableItem();

        public override void Initialize()
        {
            base.Initialize();

            // Replaces the default grid with two rows and one column before the view is created
            // over the window.
            Window.ReinitializeGridStructure(new NativeGridDefinition
            {
                Rows = new List<NativeGridItemDefinitionDefinition>(2)
                {
                    new(true, 100),
                    new(false, 100)
                },
                Columns = new List<NativeGridItemDefinitionDefinition>
                {
                    new(false, 100),
                }
            });

            _viewModel = new AlertsManagerViewModel();
            _view = new AlertsManagerView(Window, Table)
            {
                BindingContext = _viewModel
            };

            // The provider casts each item to IAlertMonitor, so every item passed to it must be
            // one. The name comes from AlertsManagerViewModel.ToCaption.
            RegisterService<OpenPluginService>(static (service) =>
            {
                service.PluginNameProvider = static (t) => AlertsManagerViewModel.ToCaption((IAlertMonitor)t);
            });
        }

        public override void Populate(PluginParameters args = null)
        {
            _viewModel.Populate();
            base.Populate(args);
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            // _view is null until Initialize runs, so layout updates that arrive earlier are
            // skipped.
            _view?.OnLayoutUpdated(NonClientMargin);
        }

        public override void Localize()
        {
            base.Localize();
            _view.Localize();
        }

        public override void Dispose()
        {
            _view.Dispose();
            _viewModel.Dispose();
            base.Dispose();
        }
    }
}
