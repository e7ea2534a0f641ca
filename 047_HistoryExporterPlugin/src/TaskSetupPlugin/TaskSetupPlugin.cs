/*
 * Runs a small settings window that builds a history data request from a symbol, an aggregation
 * with its settings, and a from/to date range. Initialize creates and wires the controls; Populate
 * then reads the shared HistoryRequestParameters object and the optional callbacks from the plugin
 * arguments and fills the controls. Each change handler writes its control's value back into that
 * same parameters object. OK runs Validate, which calls the fire callback only when every check
 * passes; the OK callback then runs and the window closes. Dispose unhooks every handler before
 * disposing its control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController;

namespace HistoryExporterPlugin.TaskSetupPlugin
{
    public sealed class TaskSetupPlugin : Plugin, ILocalizable
    {
        /// <summary>
        /// Describes the plugin: its name, localized title, template, folder, icon, and a native
        /// window that opens centred on the active parent window with its header shown.
        /// </summary>
        public static PluginInfo GetInfo()
        => new PluginInfo
        {
            Name = Resources.ResourceKeys.쓞(),
            Title = loc.key(Resources.ResourceKeys.쑼()),
            TemplateName = Resources.ResourceKeys.쒬(),
            FolderName = Resources.ResourceKeys.쓠(),
            IconName = Resources.ResourceKeys.쒨(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                WindowDefaultPositionType = NativeWindowDefaultPositionType.ParentWindowCenterActive,
                HeaderVisible = true,
            },
        };

        /// <summary>
        /// Initial window size, width 340 and height 360.
        /// </summary>
        public override Size DefaultSize => new Size(340, 360);

        /// <summary>
        /// Defaults to true, so the symbol can be changed unless Populate receives false for this
        /// option.
        /// </summary>
        private bool symbolLookupEnabled = true;

        private SymbolLookupViewController symbolLookup;
        private DropDownViewController aggregationDropDown;
        private SettingItemContainerViewController aggregationSettings;
        private DateTimeViewController fromDatePicker;
        private DateTimeViewController toDatePicker;
        private ButtonViewController okButton;
        private ButtonViewController cancelButton;

        /// <summary>
        /// One instance shared by every handler: the controls edit it in place, and the callbacks
        /// receive the same object.
        /// </summary>
        private HistoryRequestParameters requestParameters;
        private Action<HistoryRequestParameters> okCallback;
        private Action<HistoryRequestParameters> fireCallback;

        private bool enabled;

        public TaskSetupPlugin()
        {
        }

        /// <summary>
        /// Creates each control on the window's browser and subscribes its handler; Populate relies
        /// on these objects existing.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            symbolLookup = new SymbolLookupViewController(Window.Browser, Resources.ResourceKeys.쓱());
            symbolLookup.Initialize();
            symbolLookup.AddHistoricaSymbols = true;
            symbolLookup.ValueChanged += OnSymbolChanged;

            aggregationDropDown = new DropDownViewController(Window.Browser, Resources.ResourceKeys.쓃());
            aggregationDropDown.Initialize();
            aggregationDropDown.ValueChanged += OnAggregationChanged;

            aggregationSettings = new SettingItemContainerViewController(Window.Browser, Resources.ResourceKeys.쒡());
            aggregationSettings.ValueChanged += OnSettingsChanged;

            fromDatePicker = new DateTimeViewController(Window.Browser, Resources.ResourceKeys.쒪());
            fromDatePicker.Initialize();
            fromDatePicker.ValueChanged += OnFromDateChanged;

            toDatePicker = new DateTimeViewController(Window.Browser, Resources.ResourceKeys.쓟());
            toDatePicker.Initialize();
            toDatePicker.ValueChanged += OnToDateChanged;

            okButton = new ButtonViewController(Window.Browser, Resources.ResourceKeys.쒣());
            okButton.Initialize();
            okButton.Click += OnOkClick;

            cancelButton = new ButtonViewController(Window.Browser, Resources.ResourceKeys.쓆());
            cancelButton.Initialize();
            cancelButton.Click += OnCancelClick;
        }

        public override void Populate(
            PluginParameters args = null)
        {
            base.Populate(args);

            // Each optional argument is applied only when present with the expected type, so a
            // missing or mistyped value keeps the current field.
            if (args.GetParam(Resources.ResourceKeys.쓐()) is HistoryRequestParameters parameters)
                requestParameters = parameters;

            if (args.GetParam(Resources.ResourceKeys.쓳()) is Action<HistoryRequestParameters> okHandler)
                okCallback = okHandler;

            if (args.GetParam(Resources.ResourceKeys.쓲()) is Action<HistoryRequestParameters> fireHandler)
                fireCallback = fireHandler;

            if (args.GetParam(Resources.ResourceKeys.쒫()) is bool isEnabled)
                enabled = isEnabled;

            if (args.GetParam(Resources.ResourceKeys.쓥()) is bool symbolFilterEnabled)
                symbolLookupEnabled = symbolFilterEnabled;

            // The 'as string' cast yields null when the argument is absent, so every Populate call
            // replaces any earlier custom title.
            CustomTitle = args?.GetParam(Resources.ResourceKeys.쒺()) as string;

            if (args.GetParam(Resources.ResourceKeys.쒧()) is bool addHistoricalSymbols)
                symbolLookup.AddHistoricaSymbols = addHistoricalSymbols;

            // The lookup is populated before a symbol is selected. The selection falls back to the
            // first known symbol, or null when none exist.
            symbolLookup.Populate();
            symbolLookup.SelectedSymbol = requestParameters?.Symbol
                ?? Core.Instance.Symbols.FirstOrDefault();

            var supportedAggregations = Core.Instance.HistoryAggregations.All;
            // When a list of names is passed, only aggregations whose Name appears in it are
            // offered; otherwise all are offered.
            var aggregations = args.GetParam(Resources.ResourceKeys.쓄()) as IEnumerable<string>;
            if (aggregations != null)
                supportedAggregations = supportedAggregations.Where(x => aggregations.Contains(x.Name));

            aggregationDropDown.Populate();
            aggregationDropDown.Items = supportedAggregations
                .Select(x => new ComboItem(x.Title, x.Name))
                .ToList();
            // Selects the item whose value matches the current aggregation name and falls back to
            // the first item; an empty list makes First throw InvalidOperationException.
            aggregationDropDown.SelectedItem = aggregationDropDown.Items.FirstOrDefault(x => (string)x.Value == requestParameters.Aggregation.Name) ?? aggregationDropDown.Items.First();

            toDatePicker.Populate();
            // An unset end time (DateTime.MinValue) becomes the current UTC time shown in the
            // selected time zone.
            toDatePicker.SelectedDate = requestParameters.ToTime == DateTime.MinValue ? Core.Instance.TimeUtils.DateTimeUtcNow.ToSelectedTimeZone() : requestParameters.ToTime.ToSelectedTimeZone();

            fromDatePicker.Populate();
            // An unset start time defaults to one day before the end picker's value; for example,
            // an end of 10:30 gives a start of 10:30 on the previous day.
            fromDatePicker.SelectedDate = requestParameters.FromTime != DateTime.MinValue ? requestParameters.FromTime.ToSelectedTimeZone() : toDatePicker.SelectedDate.Value.AddDays(-1);

            okButton.Populate();
            cancelButton.Populate();

            // Applied after the lookup is filled, so a preset symbol can be shown and locked.
            symbolLookup.Enabled = symbolLookupEnabled;
        }
        public override void Localize()
        {
            base.Localize();

            symbolLookup.Label = loc._(Resources.ResourceKeys.쓚(), null, Resources.ResourceKeys.쓣());
            // This caption belongs to no controller, so its translated text is written straight
            // into the page element.
            Window.Browser.UpdateHtml(Resources.ResourceKeys.쒭(), HtmlAction.SetText, loc._(Resources.ResourceKeys.쓇(), null, Resources.ResourceKeys.쓣()));
            fromDatePicker.Label = loc._(Resources.ResourceKeys.쒚(), null, Resources.ResourceKeys.쓣());
            toDatePicker.Label = loc._(Resources.ResourceKeys.쓊(), null, Resources.ResourceKeys.쓣());
            okButton.Text = loc._(Resources.ResourceKeys.쒈(), null, Resources.ResourceKeys.쓣());
            cancelButton.Text = loc._(Resources.ResourceKeys.쒼(), null, Resources.ResourceKeys.쓣());

            UpdateTitle();
        }

        public override void Dispose()
        {
            // Each handler is removed before its control is disposed; base.Dispose runs last.
            symbolLookup.ValueChanged -= OnSymbolChanged;
            symbolLookup.Dispose();

            aggregationDropDown.ValueChanged -= OnAggregationChanged;
            aggregationDropDown.Dispose();

            aggregationSettings.ValueChanged -= OnSettingsChanged;
            aggregationSettings.Dispose();

            fromDatePicker.ValueChanged -= OnFromDateChanged;
            fromDatePicker.Dispose();

            toDatePicker.ValueChanged -= OnToDateChanged;
            toDatePicker.Dispose();

            okButton.Click -= OnOkClick;
            okButton.Dispose();

            cancelButton.Click -= OnCancelClick;
            cancelButton.Dispose();

            base.Dispose();
        }
        private void OnSymbolChanged(ViewController viewController)
        {
            requestParameters.Symbol = symbolLookup.SelectedSymbol;
        }

        private void OnSettingsChanged(ViewController viewController)
        {
            if (requestParameters == null)
                return;
            if (requestParameters.Aggregation == null)
                return;
            if (!(viewController is SettingItemViewController settingItemViewController))
                return;

            // Replaces the whole settings list with a one-item list holding only the setting that
            // just changed, so any other items in the previous list are dropped.
            requestParameters.Aggregation.Settings =
            new List<SettingItem>
            {
                settingItemViewController.SettingItem
            };
        }

        private void OnFromDateChanged(ViewController viewController)
        {
            // Seconds and fractions are removed and the local value is converted to UTC before it
            // is stored.
            requestParameters.FromTime = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(TruncateSeconds(fromDatePicker.SelectedDate.Value));
        }

        private void OnToDateChanged(ViewController viewController)
        {
            requestParameters.ToTime = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(TruncateSeconds(toDatePicker.SelectedDate.Value));
        }

        /// <summary>
        /// Any exception from Validate, including one thrown by the fire callback, is shown as a
        /// translated message box. The window then stays open and the OK callback does not run.
        /// </summary>
        private void OnOkClick(object sender, EventArgs eventArgs)
        {
            try
            {
                Validate();
            }
            catch (Exception ex)
            {
                Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters()
                {
                    Buttons = MessageBoxButton.OK,
                    Message = loc._(ex.Message, null, Resources.ResourceKeys.쓣()),
                }, ID);

                return;
            }

            // Reached only after validation succeeds, so the fire callback has already run with
            // the same parameters object.
            okCallback?.Invoke(requestParameters);
            Window.Close();
        }

        private void OnCancelClick(object sender, EventArgs eventArgs)
        {
            Window.Close();
        }
        private void OnAggregationChanged(ViewController viewController)
        {
            if (requestParameters == null)
                return;

            // Finds the aggregation by the selected item's name, stores it on the request, and
            // shows that aggregation's settings in the settings container.
            var aggregationValueName = aggregationDropDown.SelectedItem.Value as string;
            var aggregation = Core.Instance.HistoryAggregations[aggregationValueName];
            requestParameters.Aggregation = aggregation;
            aggregationSettings.Settings = requestParameters.Aggregation.Settings;
        }

        /// <summary>
        /// Runs its checks in order and throws at the first failure: a missing symbol, a removed
        /// symbol, a symbol the rules manager does not allow, and an empty or reversed range.
        /// </summary>
        private void Validate()
        {
            if (requestParameters.Symbol == null)
                throw new Exception(Resources.ResourceKeys.쓰());

            if (requestParameters.Symbol.State == BusinessObjectState.Removed)
                throw new Exception(Resources.ResourceKeys.쒶());

            var availabilityStatus = Core.Instance.RulesManager.IsAllowed(
            Resources.ResourceKeys.쒛(), requestParameters.Symbol);
            if (availabilityStatus.Status != TradingOperationStatus.OK)
                throw new Exception(Resources.ResourceKeys.쒕());

            // Equal times are rejected, so the range must span at least one minute after
            // truncation; for example, from 10:00 to 10:00 fails.
            if (requestParameters.FromTime >= requestParameters.ToTime)
                throw new Exception(Resources.ResourceKeys.쓙());

            fireCallback?.Invoke(requestParameters);
        }

        /// <summary>
        /// Keeps the date, hour and minute and zeroes seconds and milliseconds; for example,
        /// 14:05:37.250 becomes 14:05:00. The result's Kind is Unspecified.
        /// </summary>
        private static DateTime TruncateSeconds(DateTime value)
            => new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0);
    }
}
