// Stand-in for the trading platform's API: an account message round-trips through XML (id, name, asset, balance and its additional info values).
using System.Linq;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageAccount : IXElementSerialization
    {
        public XElement ToXElement() => new XElement(nameof(MessageAccount),
            new XAttribute(nameof(this.AccountId), this.AccountId ?? string.Empty),
            new XAttribute(nameof(this.AccountName), this.AccountName ?? string.Empty),
            new XAttribute(nameof(this.AssetId), this.AssetId ?? string.Empty),
            new XAttribute(nameof(this.Balance), this.Balance),
            new XAttribute("Crypto", this is MessageCryptoAccount),
            (this.AccountAdditionalInfo ?? new()).OfType<AdditionalInfoItemBasic>().Select(i => new XElement("Info", new XAttribute("Id", i.Id ?? string.Empty), new XAttribute("Value", i.Value?.ToString() ?? string.Empty))));

        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            this.AccountId = (string)element.Attribute(nameof(this.AccountId));
            this.AccountName = (string)element.Attribute(nameof(this.AccountName));
            this.AssetId = (string)element.Attribute(nameof(this.AssetId));
            this.Balance = (double?)element.Attribute(nameof(this.Balance)) ?? 0;
            this.AccountAdditionalInfo = element.Elements("Info").Select(i => (AdditionalInfoItem)new AdditionalInfoItemBasic { Id = (string)i.Attribute("Id"), Value = (string)i.Attribute("Value") }).ToList();
        }
    }
}
