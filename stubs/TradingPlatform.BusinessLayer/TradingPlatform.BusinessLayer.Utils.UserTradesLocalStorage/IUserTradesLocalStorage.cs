// Stand-in for the trading platform's API: the local storage that the platform keeps a connection's trades in.
using System;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage
{
    public partial interface IUserTradesLocalStorage
    {
        void Connect(string filePath);
        void Disconnect();
        void Save(UserTradesInterval interval);
        UserTradesInterval Load(Interval<DateTime> interval);
        void Delete(Interval<DateTime> interval);
        UsersTradesStorageInfo GetInfo();
    }
}
