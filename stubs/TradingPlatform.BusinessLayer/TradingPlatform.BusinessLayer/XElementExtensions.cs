// Stand-in for the trading platform's API: reading the value of an XML element as a number or a date (XML's invariant form).
using System;
using System.Xml;
using System.Xml.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class XElementExtensions
    {
        public static DateTime ToDateTime(this XElement element, bool utc) =>
            XmlConvert.ToDateTime(element.Value, utc ? XmlDateTimeSerializationMode.Utc : XmlDateTimeSerializationMode.RoundtripKind);

        public static double ToDouble(this XElement element) => XmlConvert.ToDouble(element.Value);

        public static int ToInt(this XElement element) => XmlConvert.ToInt32(element.Value);
    }
}
