/*
 * Maps a ConnectionInfo to its ConnectionId string and back; the reverse direction searches the
 * platform's current connection list for the first match.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

namespace LocalCopyTradingPanel.Convertors
{
    public class ConnectionInfoToIdConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (value is ConnectionInfo connectionInfo)
            {
                convertedValue = connectionInfo.ConnectionId;
                return true;
            }
            if (value is string id)
            {
                // Ids are matched by exact string equality, and an unknown id gives null and
                // false; unlike the combo converters, a null value also fails.
                convertedValue = Core.Instance.Connections.ConnectionsInfo.FirstOrDefault(e => e.ConnectionId == id);
                return convertedValue != null;
            }
            return false;
        }
    }
}
