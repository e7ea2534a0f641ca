// Stand-in for the trading platform's API: an asset's message saved to XML and read back.
using System.Xml.Linq;
using TradingPlatform.BusinessLayer.Serialization;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageAsset : IXElementSerialization
    {
        public XElement ToXElement() => new XElement(nameof(MessageAsset),
            new XAttribute(nameof(this.Id), this.Id ?? string.Empty),
            new XAttribute(nameof(this.Name), this.Name ?? string.Empty),
            new XAttribute(nameof(this.MinimumChange), this.MinimumChange));

        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            this.Id = (string)element.Attribute(nameof(this.Id));
            this.Name = (string)element.Attribute(nameof(this.Name));
            this.MinimumChange = (double)element.Attribute(nameof(this.MinimumChange));
        }
    }
}
