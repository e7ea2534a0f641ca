// Stand-in for the trading platform's API: a strategy's metric saves itself as XML (its name and its value as text).
using System.Xml.Linq;
using TradingPlatform.BusinessLayer.Serialization;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategyMetric : IXElementSerialization
    {
        public XElement ToXElement() => new XElement(nameof(StrategyMetric), new XAttribute(nameof(this.Name), this.Name ?? string.Empty), this.FormattedValue);

        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            this.Name = (string)element.Attribute(nameof(this.Name));
            this.Value = element.Value;
        }
    }
}
