// Stand-in for the trading platform's API: reads a file back into the platform's own serializable types, each element as the type of its name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TradingPlatform.BusinessLayer.Serialization
{
    public static partial class Serializer
    {
        public static IEnumerable<IXElementSerialization> DeserializeXML(string path, out double version) => DeserializeXML(path, out version, CreateByName);

        private static IXElementSerialization CreateByName(XElement element)
        {
            var type = typeof(Serializer).Assembly.GetTypes().FirstOrDefault(t => t.Name == element.Name.LocalName && typeof(IXElementSerialization).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
            return type == null ? null : (IXElementSerialization)Activator.CreateInstance(type);
        }
    }
}
