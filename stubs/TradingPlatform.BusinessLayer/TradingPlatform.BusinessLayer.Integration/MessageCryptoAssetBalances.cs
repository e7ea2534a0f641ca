// Stand-in for the trading platform's API: the balance of one asset on a crypto account; it round-trips through XML.
using System.Globalization;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer.Serialization;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageCryptoAssetBalances : Message, IXElementSerialization
    {
        public string AccountId { get; set; }
        public string AssetId { get; set; }
        public double TotalBalance { get; set; }
        public double AvailableBalance { get; set; }
        public double ReservedBalance { get; set; }

        public XElement ToXElement() => new XElement(nameof(MessageCryptoAssetBalances),
            new XAttribute(nameof(this.AccountId), this.AccountId ?? string.Empty),
            new XAttribute(nameof(this.AssetId), this.AssetId ?? string.Empty),
            new XAttribute(nameof(this.TotalBalance), this.TotalBalance),
            new XAttribute(nameof(this.AvailableBalance), this.AvailableBalance),
            new XAttribute(nameof(this.ReservedBalance), this.ReservedBalance));

        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            this.AccountId = (string)element.Attribute(nameof(this.AccountId));
            this.AssetId = (string)element.Attribute(nameof(this.AssetId));
            this.TotalBalance = (double?)element.Attribute(nameof(this.TotalBalance)) ?? 0;
            this.AvailableBalance = (double?)element.Attribute(nameof(this.AvailableBalance)) ?? 0;
            this.ReservedBalance = (double?)element.Attribute(nameof(this.ReservedBalance)) ?? 0;
        }
    }
}
