// Stand-in for the trading platform's API: a snapshot saves itself as XML (assets, exchanges, symbols, day bars, accounts, asset balances, positions, open orders) and reads itself back; messages keep their plain properties.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer.Serialization
{
    public partial class SnapshotData : IXElementSerialization
    {
        public XElement ToXElement() => new XElement(nameof(SnapshotData),
            new XElement(nameof(this.Assets), this.Assets.Select(a => Write(a, "Asset"))),
            new XElement(nameof(this.Exchanges), this.Exchanges.Select(e => Write(e, "Exchange"))),
            new XElement(nameof(this.SymbolMessages), this.SymbolMessages.Select(s => Write(s, "Symbol"))),
            new XElement(nameof(this.DayBars), this.DayBars.Select(d => Write(d, "DayBar"))),
            new XElement(nameof(this.AccountMessages), this.AccountMessages.Select(a => a.ToXElement())),
            new XElement(nameof(this.AssetBalances), this.AssetBalances.Select(b => b.ToXElement())),
            new XElement(nameof(this.PositionMessages), this.PositionMessages.Select(p => Write(p, "Position"))),
            new XElement(nameof(this.OpenOrdersMessages), this.OpenOrdersMessages.Select(o => Write(o, "Order"))));

        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            IEnumerable<XElement> Items(string name) => element.Element(name)?.Elements() ?? Enumerable.Empty<XElement>();
            this.Assets = Items(nameof(this.Assets)).Select(e => Read(e, new MessageAsset())).ToList();
            this.Exchanges = Items(nameof(this.Exchanges)).Select(e => Read(e, new MessageExchange())).ToList();
            this.SymbolMessages = Items(nameof(this.SymbolMessages)).Select(e => Read(e, new MessageSymbol((string)e.Attribute("Id")))).ToList();
            this.DayBars = Items(nameof(this.DayBars)).Select(e => Read(e, new DayBar((string)e.Attribute("SymbolId"), default))).ToList();
            this.AccountMessages = Items(nameof(this.AccountMessages)).Select(e =>
            {
                var account = (bool?)e.Attribute("Crypto") == true ? new MessageCryptoAccount() : new MessageAccount();
                account.FromXElement(e, deserializationInfo);
                return account;
            }).ToList();
            this.AssetBalances = Items(nameof(this.AssetBalances)).Select(e =>
            {
                var balance = new MessageCryptoAssetBalances();
                balance.FromXElement(e, deserializationInfo);
                return balance;
            }).ToList();
            this.PositionMessages = Items(nameof(this.PositionMessages)).Select(e => Read(e, new MessageOpenPosition((string)e.Attribute("SymbolId")))).ToList();
            this.OpenOrdersMessages = Items(nameof(this.OpenOrdersMessages)).Select(e => Read(e, new MessageOpenOrder((string)e.Attribute("SymbolId")))).ToList();
        }

        private static bool IsPlain(Type type) => type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime);

        private static XElement Write(object message, string name) => new XElement(name, message.GetType().GetProperties()
            .Where(p => p.CanRead && p.CanWrite && IsPlain(p.PropertyType) && p.GetValue(message) != null)
            .Select(p => new XAttribute(p.Name, Convert.ToString(p.GetValue(message) is DateTime time ? time.ToString("o") : p.GetValue(message), CultureInfo.InvariantCulture))));

        private static T Read<T>(XElement element, T message)
        {
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite && IsPlain(p.PropertyType)))
            {
                var text = (string)element.Attribute(property.Name);
                if (text == null)
                    continue;
                object value = property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, text)
                    : property.PropertyType == typeof(DateTime) ? DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                    : Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(message, value);
            }
            return message;
        }
    }
}
