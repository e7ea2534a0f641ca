using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using LocalCopyTradingPanel;
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.CopyTrading;
using LocalCopyTradingPanel.Misc;
using LocalCopyTradingPanel.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the local copy trading bot (014): connects a vendor, makes a bot for the lead account with
    /// its followers (kept and restored by its settings, as the panel keeps it) and starts it, places the lead's orders,
    /// then prints what the bot logged and the followers' orders and positions.
    /// </summary>
    public static class CopyTradingCommands
    {
        public const string Usage = "copy <vendor> [data=FILE] [Setting=value ...] lead=ACCOUNT follower=ACCOUNT[,MULTIPLIER] ... [algorithm=RequestCopying|PortfolioCopying] symbol=NAME [map=LEAD-SYMBOL:SYMBOL] order=buy|sell,TYPE,QTY[,PRICE] ... [seconds=N] [open=PLUG-IN [click=ID select=TEXT ...]]   copy the lead account's trading to the followers (by their balances, or times the multiplier); map=: the follower trades that symbol for the lead's, set on the bot's symbols mapping screen; open=: then opens that plug-in (the copy trading panel) and prints it";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            var options = PresentationCommands.ParseKeyValues(args.Skip(1).Where(a => !PresentationCommands.IsUserAction(a)));
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            options.Remove("lead", out string leadName);
            options.Remove("symbol", out string symbolName);
            options.Remove("algorithm", out string algorithm);
            options.Remove("open", out string open);
            options.Remove("map", out string map);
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
                if (map != null)
                    MapSymbols(draft, map.Split(':'));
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
                // the platform restores its bots before it connects, and the connection coming up makes a bot reset the followers
                // that it can't copy to (on the lead's own account); here it connected first
                bot.ResetConflictingDependencies();
                var symbol = symbolName == null ? null : PresentationCommands.FindSymbol(symbolName, connection);
                foreach (string order in orders)
                {
                    var request = ConnectionCommands.ParseOrder(order, symbol);
                    request.Account = lead;
                    Console.WriteLine("place: " + ConnectionCommands.Describe(Core.Instance.PlaceOrder(request)));
                }
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                if (open != null)
                {
                    PresentationCommands.Open(registry, args.Where(PresentationCommands.IsUserAction).Prepend(open).ToArray());
                    // what the user's actions on the panel left: the bot screens they opened (add, edit) and the bots kept
                    foreach (var screen in Application.Instance.OpenedWindows.Where(w => w.Plugin is LocalCopyTradingBotScreen && !w.IsClosed))
                        Console.WriteLine($"bot screen: {screen.Plugin.CustomTitle}");
                    Console.WriteLine($"bots: {string.Join(", ", LocalCopyTradingBotRepository.Instance.Select(b => $"{b.Name} ({(b.IsActive ? "active" : "stopped")})"))}");
                }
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

        /// <summary>
        /// The bot's symbols mapped as the user maps them: the bot screen's view model, loaded with the bot, opens the symbols
        /// mapping screen by its symbols command; there a map is added (its copy exact symbol button), its lead symbol and the
        /// symbol to trade for it picked in the table's lookups, and saved (its extend found button); the bot screen saves the bot.
        /// </summary>
        private static void MapSymbols(LocalCopyTradingBot bot, string[] symbols)
        {
            static void Run(object viewModel, string command) => ((ICommand)Binding.Find(viewModel, command).GetValue(viewModel)).Execute(null);
            Application.Instance.RegisterPlugin(typeof(LocalCopySymbolsMappingScreen));
            var settings = new BotSettingsViewModel(_ => { }) { OnSaveCallback = _ => { } };
            settings.Load(bot);
            Run(settings, "openSymbolsMappingScreenCommand");
            var screen = Application.Instance.OpenedWindows.Last(w => w.Plugin is LocalCopySymbolsMappingScreen && !w.IsClosed);
            DialogCommands.Act(screen, screen.Plugin.GetType(), "click", "CopyExactSymbolButton");
            var table = screen.Browser.ViewControllers.OfType<TableViewController>().Single();
            var map = table.Columns.OfType<SymbolMapModel>().Single();
            bool Loaded() => !map.IsLoading && table.Rows.OfType<DependencySymbolMapsModel>().All(f => f.Maps.All(m => !m.IsLoading));
            SpinWait.SpinUntil(Loaded, TimeSpan.FromSeconds(10));
            foreach (var (row, name) in table.Rows.Take(2).Zip(symbols))
                screen.Browser.RaiseEvent(((ViewController)table.GetCell(row, map)).ElementId + Components.SymbolLookup + "_value", "change", name);
            SpinWait.SpinUntil(Loaded, TimeSpan.FromSeconds(10));
            Console.WriteLine($"map: {map}");
            DialogCommands.Act(screen, screen.Plugin.GetType(), "click", "ExtendFoundItemsButton");
            Run(settings, "command");
        }
    }
}
