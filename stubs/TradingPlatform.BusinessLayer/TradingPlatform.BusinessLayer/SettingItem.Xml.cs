// Stand-in for the trading platform's API: a setting item saves itself as XML (its kind, name and value: plain values as
// invariant text, a group's items nested, a symbol by its id and connection, a selected item by its value) and is
// made again from such an element (DesserrializationFabric).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer.Serialization;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem : IXElementSerialization
    {
        public static readonly Func<XElement, IXElementSerialization> DesserrializationFabric = element =>
        {
            var type = typeof(SettingItem).Assembly.GetType(typeof(SettingItem).Namespace + "." + element.Name.LocalName);
            if (type == null || !typeof(SettingItem).IsAssignableFrom(type) || type.IsAbstract)
                return null;
            var constructor = type.GetConstructors().Where(c => c.GetParameters().FirstOrDefault()?.ParameterType == typeof(string)).OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
                return null;
            var arguments = constructor.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            arguments[0] = (string)element.Attribute(nameof(Name));
            return (SettingItem)constructor.Invoke(arguments);
        };

        public XElement ToXElement() => new XElement(this.GetType().Name, new XAttribute(nameof(this.Name), this.Name ?? string.Empty), ValueToXml(this.Value));

        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            this.Name = (string)element.Attribute(nameof(this.Name));
            var value = element.Elements().FirstOrDefault();
            if (value != null)
                this.Value = ValueFromXml(value, deserializationInfo);
        }

        private static XElement ValueToXml(object value) => value switch
        {
            null => null,
            IEnumerable<SettingItem> items => new XElement("Items", items.Select(i => i.ToXElement())),
            Symbol symbol => new XElement(nameof(Symbol), new XAttribute("Id", symbol.Id ?? string.Empty), new XAttribute("ConnectionId", symbol.ConnectionId ?? string.Empty)),
            SelectItem item => new XElement(nameof(SelectItem), new XAttribute("Text", item.Text ?? string.Empty), ValueToXml(item.Value)),
            DateTime date => new XElement("Value", new XAttribute("Type", typeof(DateTime).FullName), date.ToString("o", CultureInfo.InvariantCulture)),
            Enum or IConvertible => new XElement("Value", new XAttribute("Type", value.GetType().AssemblyQualifiedName), Convert.ToString(value, CultureInfo.InvariantCulture)),
            _ => null,
        };

        private static object ValueFromXml(XElement element, DeserializationInfo info)
        {
            switch (element.Name.LocalName)
            {
                case "Items":
                    var items = new List<SettingItem>();
                    foreach (var child in element.Elements())
                    {
                        if (DesserrializationFabric(child) is SettingItem item)
                        {
                            item.FromXElement(child, info);
                            items.Add(item);
                        }
                    }
                    return items;
                case nameof(Symbol):
                    return Core.Instance.GetSymbol(new GetSymbolRequestParameters { SymbolId = (string)element.Attribute("Id") }, (string)element.Attribute("ConnectionId"));
                case nameof(SelectItem):
                    var value = element.Elements().FirstOrDefault();
                    return new SelectItem((string)element.Attribute("Text"), value == null ? null : ValueFromXml(value, info));
                default:
                    var type = System.Type.GetType((string)element.Attribute("Type"));
                    if (type == typeof(DateTime))
                        return DateTime.Parse(element.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    if (type == null)
                        return element.Value;
                    return type.IsEnum ? Enum.Parse(type, element.Value) : Convert.ChangeType(element.Value, type, CultureInfo.InvariantCulture);
            }
        }
    }
}
