// Stand-in for the trading platform's API: a symbol's message saved to XML and read back (the values a user edits of a
// historical symbol: names, type, tick, quoting, lots and currencies).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer.Serialization;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbol : IXElementSerialization
    {
        public XElement ToXElement() => new XElement(nameof(MessageSymbol),
            new XAttribute(nameof(this.Id), this.Id ?? string.Empty),
            new XAttribute(nameof(this.Name), this.Name ?? string.Empty),
            new XAttribute(nameof(this.Description), this.Description ?? string.Empty),
            new XAttribute(nameof(this.SymbolType), this.SymbolType),
            new XAttribute(nameof(this.QuotingType), this.QuotingType),
            new XAttribute(nameof(this.LotSize), this.LotSize),
            new XAttribute(nameof(this.LotStep), this.LotStep),
            new XAttribute(nameof(this.MinLot), this.MinLot),
            new XAttribute(nameof(this.MaxLot), this.MaxLot),
            new XAttribute(nameof(this.QuotingCurrencyAssetID), this.QuotingCurrencyAssetID ?? string.Empty),
            new XAttribute(nameof(this.ProductAssetId), this.ProductAssetId ?? string.Empty),
            (this.VariableTickList ?? new List<VariableTick>()).Select(t => new XElement(nameof(VariableTick),
                new XAttribute(nameof(t.TickSize), t.TickSize), new XAttribute(nameof(t.TickCost), t.TickCost))));

        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            string Text(string name) => (string)element.Attribute(name);
            double Number(string name) => double.Parse(Text(name), CultureInfo.InvariantCulture);
            this.Id = Text(nameof(this.Id));
            this.Name = Text(nameof(this.Name));
            this.Description = Text(nameof(this.Description));
            this.SymbolType = System.Enum.Parse<SymbolType>(Text(nameof(this.SymbolType)));
            this.QuotingType = System.Enum.Parse<SymbolQuotingType>(Text(nameof(this.QuotingType)));
            this.LotSize = Number(nameof(this.LotSize));
            this.LotStep = Number(nameof(this.LotStep));
            this.MinLot = Number(nameof(this.MinLot));
            this.MaxLot = Number(nameof(this.MaxLot));
            this.QuotingCurrencyAssetID = Text(nameof(this.QuotingCurrencyAssetID));
            this.ProductAssetId = Text(nameof(this.ProductAssetId));
            this.VariableTickList = element.Elements(nameof(VariableTick)).Select(t => new VariableTick(
                (double)t.Attribute(nameof(VariableTick.TickSize)), (double)t.Attribute(nameof(VariableTick.TickCost)))).ToList();
        }
    }
}
