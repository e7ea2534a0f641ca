/*
 * Wraps a set of strategy metrics so they can be written to XML and read back, with each metric's
 * own format left to StrategyMetric.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;

namespace BacktestOptimizePanel
{
    /// <summary>
    /// Класс для сериализации и десериализации метрик
    /// </summary>
    public sealed class MetricsHolder : IXElementSerialization
    {
        /// <summary>
        /// Метрики(результаты)
        /// </summary>
        public IEnumerable<StrategyMetric> Metrics { get; private set; }

        /// <summary>
        /// Leaves Metrics null until FromXElement assigns it; ToXElement needs Metrics to be set.
        /// </summary>
        public MetricsHolder()
        {
        }

        /// <summary>
        /// Конструктор нового элемента
        /// </summary>
        /// <param name="metrics">Метрики стратегии</param>
        public MetricsHolder(IEnumerable<StrategyMetric> metrics)
        {
            Metrics = metrics;
        }

        /// <summary>
        /// Сериализация объекта в xml
        /// </summary>
        public XElement ToXElement()
        {
            // The root is named after the runtime type name, with a child carrying the same name
            // under Constants.TypeName; FromXElement does not read that child.
            XElement res = new XElement(GetType().Name);
            res.Add(new XElement(Constants.TypeName, GetType().Name));

            XElement metricsElement = new XElement(Constants.MetricsName);
            res.Add(metricsElement);

            foreach (StrategyMetric metric in Metrics)
            {
                metricsElement.Add(metric.ToXElement());
            }
            return res;
        }

        /// <summary>
        /// Десериализация объекта из xml
        /// </summary>
        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            // If the metrics element is absent, Metrics keeps its previous value.
            XElement metricsElement = element.Element(Constants.MetricsName);
            if (metricsElement != null)
            {
                List<StrategyMetric> metrics = new List<StrategyMetric>();
                // Each child element becomes one StrategyMetric, in document order.
                foreach (XElement metricElement in metricsElement.Elements())
                {
                    StrategyMetric metric = new StrategyMetric();
                    metric.FromXElement(metricElement, deserializationInfo);
                    metrics.Add(metric);
                }

                // A fresh list replaces Metrics, so an empty metrics element yields an empty set
                // rather than null.
                Metrics = metrics;
            }
        }
    }
}
