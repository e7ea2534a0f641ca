/*
 * Shows a date-range picker in a browser-based, fixed-size screen window and reports the chosen
 * range back to its caller. Populate reads DatePickerParams from the arguments and injects a
 * script built from the format, the preset ranges and the current selection. When the page raises
 * the event registered in Initialize, OnDatesSelected parses the two dates, matches them to a
 * preset where it can, stores the result in RangeSelector, runs the callback and closes the
 * window. The same scriptBuilder DateFormat writes dates into the page and parses them back, and
 * Populate must run before a selection arrives.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Dynamic;
using DateRangePickerPlugin;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters;

namespace DateRangePicker
{
    public sealed class DateRangePickerPlugin : Plugin
    {
        /// <summary>
        /// Recreated in Initialize and UpdateSettings, and its DateFormat keeps outgoing and
        /// incoming date strings in one format.
        /// </summary>
        private JavascriptBuilder scriptBuilder;
        /// <summary>
        /// Null until Populate runs, and OnDatesSelected both reads it and writes its
        /// RangeSelector.
        /// </summary>
        private TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters.DatePickerParams datePickerParams;

        public static PluginInfo GetInfo()
        {
            PluginInfo result = new PluginInfo();
            result.Name = App.StringResources.쒵();
            result.WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen);
            result.WindowParameters.CachingBehavior = CachingBehavior.InMemory;
            result.WindowParameters.WindowBehavior = NativeWindowBehavior.UniquePerSymbol;
            result.WindowParameters.ResizeMode = NativeResizeMode.NoResize;
            result.WindowParameters.WindowDefaultPositionType = NativeWindowDefaultPositionType.Screen;

            return result;
        }

        /// <summary>
        /// A fixed size, since the window parameters disallow resizing.
        /// </summary>
        public override Size DefaultSize { get { return new Size(808, 508); } }


        public override void Initialize()
        {
            base.Initialize();

            // Routes the page's selection event to OnDatesSelected.
            this.Window.Browser.AddEventHandler(App.StringResources.쓢(), App.StringResources.쓀(), OnDatesSelected, true, App.StringResources.쓴());
            scriptBuilder = new JavascriptBuilder();
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // args defaults to null but GetParam is called on it, so callers must pass parameters
            // holding a DatePickerParams.
            datePickerParams = (TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters.DatePickerParams)args.GetParam(App.StringResources.쒇());

            // Preset ranges are serialized with the builder's DateFormat, the same one
            // OnDatesSelected uses with ParseExact.
            string initScript = scriptBuilder.WithFormat(datePickerParams.Format).WithName(new JavascriptDateRangeBuilder().WithDates(datePickerParams.Ranges, scriptBuilder.DateFormat).Build()).WithFrom(datePickerParams.RangeSelector.From).WithTo(datePickerParams.RangeSelector.To).Build();

            this.Window.Browser.UpdateHtml(App.StringResources.쑻(), HtmlAction.Add, initScript);
            this.Window.Browser.UpdateHtml(App.StringResources.쑻(), HtmlAction.Add, App.StringResources.쒁());
        }
        public override void UpdateSettings()
        {
            base.UpdateSettings();
            // Later parsing in OnDatesSelected uses this new builder's DateFormat.
            scriptBuilder = new JavascriptBuilder();
        }
        private void OnDatesSelected(string eventName, object data)
        {
            dynamic values = data as ExpandoObject;
            // Data of any other shape is ignored, and the window stays open.
            if (!(values is ExpandoObject))
                return;

            // ParseExact throws if the text does not match DotNetFormat exactly, and the result
            // has an unspecified Kind.
            dynamic from = DateTime.ParseExact(values.쒡.ToString(), scriptBuilder.DateFormat.DotNetFormat, Core.Instance.TimeUtils.CultureInfo.DateTimeFormat);
            dynamic to = DateTime.ParseExact(values.쓭.ToString(), scriptBuilder.DateFormat.DotNetFormat, Core.Instance.TimeUtils.CultureInfo.DateTimeFormat);

            // Holds the raw picked values unless a preset matches below.
            DateTimeRange range = new DateTimeRange(from, to);

            switch (datePickerParams.Format)
            {
                case DatePickerPluginFormat.Connection:
                    // Both ends are converted before being compared with presets and stored.
                    from = Core.Instance.TimeUtils.ConvertTime(from);
                    to = Core.Instance.TimeUtils.ConvertTime(to);
                    foreach (DateTimeRange predefinedRange in datePickerParams.Ranges.Values)
                    {
                        // Matching allows less than one hour of difference at each end, so a
                        // preset From of 09:00 matches 09:30 (0.5 h) but not 10:00 (1 h).
                        if ((Math.Abs((predefinedRange.From - from).TotalHours) < 1) &&
                            (Math.Abs((predefinedRange.To - to).TotalHours) < 1))
                        {
                            range = predefinedRange;
                            break;
                        }
                    }
                    break;
                case DatePickerPluginFormat.Date:
                    foreach (DateTimeRange predefinedRange in datePickerParams.Ranges.Values)
                    {
                        // In Date mode only the calendar day in the selected time zone counts, so
                        // any time of day on the same From and To days selects the preset.
                        if (Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(predefinedRange.From).Date == from.Date && Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(predefinedRange.To).Date == to.Date)
                        {
                            range = predefinedRange;
                            break;
                        }
                    }
                    // A custom range is stored in UTC, as the presets are.
                    from = Core.Instance.TimeUtils.ConvertTime(from);
                    to = Core.Instance.TimeUtils.ConvertTime(to);
                    break;
            }
            // A matched preset is copied into a new DateTimeRange, and otherwise the existing
            // selector takes the converted bounds.
            if (range.RangeType != DateTimeRangeType.Custom)
                datePickerParams.RangeSelector = new DateTimeRange(range);
            else
                datePickerParams.RangeSelector.Set(from, to);
            // The callback sees the updated RangeSelector before the window closes.
            datePickerParams.Callback(datePickerParams);
            this.Window.Close(PluginClosingContext.ClosedByUser);
        }
    }
}
