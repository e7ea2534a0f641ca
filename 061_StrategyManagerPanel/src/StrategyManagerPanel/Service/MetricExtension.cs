/*
 * Turns an OpenTelemetry metric into one display string, taken from its first point that yields a
 * non-empty value. Sums and gauges of double or long type are written with invariant culture, so
 * 1.5 becomes "1.5". Histograms give an empty string, and any other type gives null.
 */
namespace StrategyManagerPanel.Service
{
    using System.Globalization;
    using OpenTelemetry.Metrics;

    public static class MetricExtension
    {
        /// <summary>
        /// Points that yield null or empty are skipped, and an empty string comes back when none
        /// has a value.
        /// </summary>
        public static string FormatMetricValue(this Metric metric)
        {
            foreach (var metricPoint in metric.GetMetricPoints())
            {
                var metricValue = metricPoint.FormatValueToString(metric.MetricType);
                if (string.IsNullOrEmpty(metricValue) is false)
                {
                    return metricValue;
                }
            }

            return string.Empty;
        }
        
        /// <summary>
        /// The type tests run in order: histogram first, then double, then long. Within each
        /// numeric type, a sum reads the running total and any other kind reads the last gauge
        /// value.
        /// </summary>
        public static string FormatValueToString(this MetricPoint metricPoint, MetricType metricType)
        {
            if (metricType.IsHistogram())
            {
                return string.Empty;
            }

            if (metricType.IsDouble())
            {
                if (metricType.IsSum())
                {
                    return metricPoint.GetSumDouble().ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return metricPoint.GetGaugeLastValueDouble().ToString(CultureInfo.InvariantCulture);
                }
            }
            
            if (metricType.IsLong())
            {
                if (metricType.IsSum())
                {
                    return metricPoint.GetSumLong().ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return metricPoint.GetGaugeLastValueLong().ToString(CultureInfo.InvariantCulture);
                }
            }
                
            return null;
        }
    }
}
