using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using LocalCopyTradingPanel;
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.CopyTrading;
using LocalCopyTradingPanel.Misc;
using TradingPlatform.BusinessLayer;
using 쓠;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the local copy trading bot (014): connects a vendor, makes a bot for the lead account with
    /// its followers (kept and restored by its settings, as the panel keeps it) and starts it, places the lead's orders,
    /// then prints what the bot logged and the followers' orders and positions.
    /// </summary>
    public static class CopyTradingCommands
    {
        public const string Usage = "copy <vendor> [data=FILE] [Setting=value ...] lead=ACCOUNT follower=ACCOUNT[,MULTIPLIER] ... [algorithm=RequestCopying|PortfolioCopying] symbol=NAME order=buy|sell,TYPE,QTY[,PRICE] ... [seconds=N] [open=PLUG-IN]   copy the lead account's trading to the followers (by their balances, or times the multiplier); open=: then opens that plug-in (the copy trading panel) and prints it";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            var options = PresentationCommands.ParseKeyValues(args.Skip(1));
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            options.Remove("lead", out string leadName);
            options.Remove("symbol", out string symbolName);
            options.Remove("algorithm", out string algorithm);
            options.Remove("open", out string open);
            int seconds = options.Remove("seconds", out string secondsText) ? int.Parse(secondsText, CultureInfo.InvariantCulture) : 3;
            options.Remove("order");
            options.Remove("follower");
            var followers = args.Where(a => a.StartsWith("follower=")).Select(a => a.Substring(9).Split(',')).ToList();
            var orders = args.Where(a => a.StartsWith("order=")).Select(a => a.Substring(6)).ToList();

            var connection = ConnectionCommands.CreateConnection(registry, args[0], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            try
            {
                Account Find(string name) => Core.Instance.Accounts.FirstOrDefault(a => a.Connection == connection && (a.Name == name || a.Id == name))
                    ?? throw new ArgumentException($"No account named '{name}'");
                var lead = Find(leadName);
                var draft = new LocalCopyTradingBot { Name = "copy", ConnectionId = connection.Id, Account = lead };
                draft.Dependencies = followers.Select(f => new CopyTradersReversePosition(draft)
                {
                    ConnectionId = connection.Id,
                    Account = Find(f[0]),
                    IsActive = true,
                    QuantityMode = f.Length > 1 ? LocalCopyTradingQuantityMode.Multiplier : LocalCopyTradingQuantityMode.Percentage,
                    QuantityMultiplier = f.Length > 1 ? double.Parse(f[1], CultureInfo.InvariantCulture) : 1,
                }).ToArray();
                var settings = draft.Settings;
                settings.OfType<SettingItemSelectorLocalized>().Single().Value = (int)Enum.Parse<CopyTradingAlgorithmType>(algorithm ?? nameof(CopyTradingAlgorithmType.RequestCopying));
                draft.Dispose();
                var bot = new LocalCopyTradingBot { Settings = settings, IsActive = true };
                bot.Event += (_, e) =>
                {
                    if (e.LoggerEvent.Type != LoggingLevel.Debug)
                        Console.WriteLine($"log: {e.LoggerEvent.Type} {e.LoggerEvent.ConnectionName}: {e.LoggerEvent.Event}");
                };
                LocalCopyTradingBotRepository.Instance.Add(bot);
                var symbol = symbolName == null ? null : Core.Instance.Symbols.FirstOrDefault(s => s.Connection == connection && s.Name == symbolName) ?? throw new ArgumentException($"No symbol named '{symbolName}'");
                foreach (string order in orders)
                {
                    var request = ConnectionCommands.ParseOrder(order, symbol);
                    request.Account = lead;
                    Console.WriteLine("place: " + ConnectionCommands.Describe(Core.Instance.PlaceOrder(request)));
                }
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                if (open != null)
                    PresentationCommands.Open(registry, new[] { open });
                foreach (var account in bot.Dependencies.Select(d => d.Account).Prepend(lead))
                {
                    foreach (var order in Core.Instance.Orders.Where(o => o.Account == account))
                        Console.WriteLine($"order: {account.Name} {order.Side} {order.TotalQuantity} {order.Symbol.Name} {order.OrderTypeId} {order.Price} {order.Status}");
                    foreach (var position in Core.Instance.Positions.Where(p => p.Account == account))
                        Console.WriteLine($"position: {account.Name} {position.Side} {position.Quantity} {position.Symbol.Name} {position.OpenPrice}");
                }
                LocalCopyTradingBotRepository.Instance.Remove(bot);
                return 0;
            }
            finally
            {
                connection.Disconnect();
            }
        }
    }
}
