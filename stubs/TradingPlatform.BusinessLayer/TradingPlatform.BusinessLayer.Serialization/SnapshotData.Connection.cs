// Stand-in for the trading platform's API: a snapshot of what a connection holds now (its symbols and their day bars,
// exchanges, assets, accounts, open positions and orders), as a backtest keeps it at its end.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer.Serialization
{
    public partial class SnapshotData
    {
        public static SnapshotData Create(Connection connection)
        {
            var objects = connection.BusinessObjects;
            var symbols = objects.Symbols;
            return new SnapshotData
            {
                SymbolMessages = symbols.Select(s => s.BuildMessage()).ToList(),
                DayBars = symbols.Select(s => ((IMessageBuilder<DayBar>)s).BuildMessage()).ToList(),
                Exchanges = objects.Exchanges.Select(e => e.BuildMessage()).ToList(),
                Assets = objects.Assets.Select(a => a.BuildMessage()).ToList(),
                AccountMessages = objects.Accounts.Select(a => new MessageAccount { AccountId = a.Id, AccountName = a.Name, Balance = a.Balance, AssetId = a.AssetId }).ToList(),
                PositionMessages = Core.Instance.Positions.Where(p => p.Connection == connection).Select(p => new MessageOpenPosition(p.Symbol?.Id)
                {
                    PositionId = p.Id, AccountId = p.Account?.Id, Side = p.Side, Quantity = p.Quantity, OpenPrice = p.OpenPrice, OpenTime = p.OpenTime,
                }).ToList(),
                OpenOrdersMessages = Core.Instance.Orders.Where(o => o.Connection == connection).Select(o => new MessageOpenOrder(o.Symbol?.Id)
                {
                    OrderId = o.Id, AccountId = o.Account?.Id, Side = o.Side, OrderTypeId = o.OrderTypeId, Price = o.Price, TriggerPrice = o.TriggerPrice,
                    TotalQuantity = o.TotalQuantity, FilledQuantity = o.FilledQuantity, Status = o.Status, TimeInForce = o.TimeInForce, LastUpdateTime = o.LastUpdateTime, GroupId = o.GroupId,
                }).ToList(),
            };
        }
    }
}
