// Stand-in for the trading platform's API: an object that saves itself to an XML element and reads itself back.
using System.Xml.Linq;

namespace TradingPlatform.BusinessLayer.Serialization
{
    public partial interface IXElementSerialization
    {
        XElement ToXElement();

        void FromXElement(XElement element, DeserializationInfo deserializationInfo);
    }
}
