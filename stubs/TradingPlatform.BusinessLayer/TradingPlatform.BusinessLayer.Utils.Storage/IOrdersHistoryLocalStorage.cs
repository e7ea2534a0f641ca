// Stand-in for the trading platform's API: the local storage that the platform keeps a connection's order history in.
using System;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.Utils.Storage
{
    public partial interface IOrdersHistoryLocalStorage
    {
        void Connect(string filePath);
        void Disconnect();
        void Save(OrdersHistoryInterval interval);
        OrdersHistoryInterval Load(Interval<DateTime> interval);
        void Delete(Interval<DateTime> interval);
        OrdersHistoryStorageInfo GetInfo();
    }
}
