// Stand-in for the trading platform's API: a reader of saved XML given the factory of the objects it reads.
using System;
using System.Xml.Linq;

namespace TradingPlatform.BusinessLayer.Serialization
{
    public partial class DeserializationInfo
    {
        public DeserializationInfo()
        {
        }

        public DeserializationInfo(Func<XElement, IXElementSerialization> factory) => this.Factory = factory;

        /// <summary>Creates the object that an element holds.</summary>
        public Func<XElement, IXElementSerialization> Factory { get; }
    }
}
