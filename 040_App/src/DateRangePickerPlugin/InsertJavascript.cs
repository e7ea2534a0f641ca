/*
 * Builds text fragments by joining fixed resource strings with dates, names and format strings.
 * JavascriptBuilder holds a single from/to pair and a selected format; callers chain its With
 * methods, each of which returns the same instance, and then call Build, which reads whatever
 * state is current. JavascriptDateRangeBuilder gathers any number of named ranges, each rendered
 * at once with a DateFormat the caller supplies, and Build wraps them all. Both builders convert
 * UTC input to the platform's selected time zone and format with the platform's culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using App;
using TradingPlatform.BusinessLayer;

namespace DateRangePickerPlugin
{
    /// <summary>
    /// Pairs a .NET format string with the string ConvertDateFormat derives from it; both are used
    /// together wherever a date is written out.
    /// </summary>
    internal sealed class DateFormat
    {
        public string? DotNetFormat { get; set; }
        public string? JSFormat { get; set; }
    }


    internal sealed class JavascriptBuilder
    {
        /// <summary>
        /// Starts as the date-only default and changes only through WithFormat.
        /// </summary>
        public DateFormat DateFormat { get; private set; }

        readonly DateFormat DefaultDateFormat;
        readonly DateFormat DefaultDateTimeFormat;

        /// <summary>
        /// Until WithFrom or WithTo is called, these hold the UTC time taken at construction,
        /// unconverted; the setters store values already converted to the selected time zone.
        /// </summary>
        DateTime From;
        DateTime To;

        string currentCodeLine;

        string Name;

        public JavascriptBuilder()
        {
            From = DateTime.UtcNow;
            To = DateTime.UtcNow;

            // The culture patterns are read once here, so later changes to the platform culture do
            // not affect an existing builder.
            DefaultDateFormat = new DateFormat
            {
                DotNetFormat = Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortDatePattern,
                JSFormat = ConvertDateFormat(Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortDatePattern)
            };

            DefaultDateTimeFormat = new DateFormat
            {
                DotNetFormat = GetDotnetDateTimeFormat(),
                JSFormat = ConvertDateFormat(GetDotnetDateTimeFormat())
            };

            DateFormat = DefaultDateFormat;

            Name = string.Empty;

            // This starts with the same value that WithFormat picks for DateTime.
            currentCodeLine = StringResources.Text16();
        }

        /// <summary>
        /// Returns Text18 when the combined date-time pattern contains Text17, and Text16
        /// otherwise; the date-only choice made in WithFormat does not affect it.
        /// </summary>
        private string timeFormat
        {
            get
            {
                if (DefaultDateTimeFormat.DotNetFormat.Contains(StringResources.Text17()))
                    return StringResources.Text18();
                else
                    return StringResources.Text16();
            }
        }

        /// <summary>
        /// The replacements run in sequence, each on the result of the one before, so a later
        /// pattern can also match text that an earlier replacement produced. Reordering them can
        /// change the output.
        /// </summary>
        private static string ConvertDateFormat(string format)
        {
            return format.Replace(StringResources.Text19(), StringResources.Text05())
                         .Replace(StringResources.Text20(), StringResources.Text21())
                         .Replace(StringResources.Text22(), StringResources.Text23())
                         .Replace(StringResources.Text24(), StringResources.Text25())
                         .Replace(StringResources.Text26(), StringResources.Text27())
                         .Replace(StringResources.Text17(), StringResources.Text28());
        }

        /// <summary>
        /// Joins the short date pattern, the Text29 separator and the short time pattern.
        /// </summary>
        private string GetDotnetDateTimeFormat()
        {
            return Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortDatePattern + StringResources.Text29() + Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortTimePattern;
        }

        /// <summary>
        /// Expects a UTC value; the conversion to the selected time zone happens here rather than
        /// in Build.
        /// </summary>
        public JavascriptBuilder WithFrom(DateTime from)
        {
            From = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(from);

            return this;
        }

        public JavascriptBuilder WithTo(DateTime to)
        {
            To = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(to);

            return this;
        }

        /// <summary>
        /// Any enum value other than Date or DateTime leaves both the format and currentCodeLine
        /// unchanged.
        /// </summary>
        public JavascriptBuilder WithFormat(TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters.DatePickerPluginFormat format)
        {
            switch (format)
            {
                case TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters.DatePickerPluginFormat.Date:
                    DateFormat = DefaultDateFormat;
                    currentCodeLine = StringResources.Text18();
                    break;
                case TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters.DatePickerPluginFormat.DateTime:
                    DateFormat = DefaultDateTimeFormat;
                    currentCodeLine = StringResources.Text16();
                    break;
            }

            return this;
        }

        public JavascriptBuilder WithName(string name)
        {
            Name = name;
            return this;
        }

        /// <summary>
        /// Build does not modify state, so it can be called repeatedly. string.Concat treats null
        /// elements as empty, so a null Name or JSFormat is simply left out of the result.
        /// </summary>
        public string Build()
        {
            return string.Concat(new[]
            {
                StringResources.Text30(),
                currentCodeLine,
                StringResources.Text31(),
                timeFormat,
                StringResources.Text32(),
                Name,
                StringResources.Text33(),
                From.ToString(DateFormat.DotNetFormat, Core.Instance.TimeUtils.CultureInfo),
                StringResources.Text34(),
                To.ToString(DateFormat.DotNetFormat, Core.Instance.TimeUtils.CultureInfo),
                StringResources.Text35(),
                DateFormat.JSFormat,
                StringResources.Text36(),
                StringResources.Text37(),
                DateFormat.JSFormat,
                StringResources.Text38(),
                DateFormat.JSFormat,
                StringResources.Text39(),
                StringResources.Text40(),
                StringResources.Text41(),
                DateFormat.JSFormat,
                StringResources.Text42(),
                DateFormat.JSFormat,
                StringResources.Text43(),
                StringResources.Text44()
            });
        }
    }

    /// <summary>
    /// Collects named ranges, each stored as ready-made text, then wraps them between a fixed
    /// prefix and suffix.
    /// </summary>
    internal class JavascriptDateRangeBuilder
    {
        readonly Dictionary<string, string> Dates;

        public JavascriptDateRangeBuilder()
        {
            Dates = new Dictionary<string, string>();
        }

        /// <summary>
        /// Adds every entry through WithDate. A key that is already present from an earlier call
        /// makes Add throw, and any entries added before that remain.
        /// </summary>
        public JavascriptDateRangeBuilder WithDates(Dictionary<string, TradingPlatform.BusinessLayer.Utils.DateTimeRange> dates, DateFormat DateTimeFormat)
        {
            foreach (var date in dates)
            {
                WithDate(date.Key, date.Value, DateTimeFormat);
            }

            return this;
        }

        public JavascriptDateRangeBuilder WithDate(string Name, TradingPlatform.BusinessLayer.Utils.DateTimeRange range, DateFormat DateTimeFormat)
        {
            DateTime From = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(range.From);
            DateTime To = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(range.To);
            // Both ends are converted from UTC and formatted with the caller's format.
            // Dictionary.Add throws on a duplicate or null Name.
            Dates.Add(Name, $"{StringResources.Text45()}{From.ToString(DateTimeFormat.DotNetFormat, Core.Instance.TimeUtils.CultureInfo)}{StringResources.Text46()}{DateTimeFormat.JSFormat}{StringResources.Text47()}{StringResources.Text48()}{To.ToString(DateTimeFormat.DotNetFormat, Core.Instance.TimeUtils.CultureInfo)}{StringResources.Text46()}{DateTimeFormat.JSFormat}{StringResources.Text49()}");
            return this;
        }

        /// <summary>
        /// Writes Text50, then each entry as Text19, the key, Text51, the value and Text32, then
        /// Text52. With no entries, the result is only the prefix and the suffix.
        /// </summary>
        public string Build()
        {
            StringBuilder stb = new StringBuilder();
            stb.Append(StringResources.Text50());

            foreach (var date in Dates)
            {
                stb.Append($"{StringResources.Text19()}{date.Key}{StringResources.Text51()}{date.Value}{StringResources.Text32()}");
            }

            stb.Append(StringResources.Text52());

            return stb.ToString();
        }
    }
}
