// Stand-in for the trading platform's API: saves objects as one XML file of elements and reads them back through a factory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TradingPlatform.BusinessLayer.Serialization
{
    public static partial class Serializer
    {
        private const string RootName = "Items";
        private const string VersionName = "Version";
        private const double CurrentVersion = 1;

        public static void SerializeXML(string path, IEnumerable<IXElementSerialization> items)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            new XElement(RootName, new XAttribute(VersionName, CurrentVersion), items.Select(i => i.ToXElement())).Save(path);
        }

        public static List<IXElementSerialization> DeserializeXML(string path, out double version, Func<XElement, IXElementSerialization> create)
        {
            using var stream = File.OpenRead(path);
            version = 0;
            return DeserializeXML(stream, ref version, create);
        }

        /// <summary>
        /// Each element of the file becomes the object that create gives for it, read back by that object.
        /// </summary>
        public static List<IXElementSerialization> DeserializeXML(Stream stream, ref double version, Func<XElement, IXElementSerialization> create)
        {
            var root = XElement.Load(stream);
            version = (double?)root.Attribute(VersionName) ?? 0;
            var info = new DeserializationInfo { Version = version };
            var items = new List<IXElementSerialization>();
            foreach (var element in root.Elements())
            {
                var item = create(element);
                item?.FromXElement(element, info);
                if (item != null)
                    items.Add(item);
            }
            return items;
        }
    }
}
