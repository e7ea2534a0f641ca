/*
 * Runs the connect command: it splits the command-line options into those the command uses itself
 * and those left as vendor settings, then registers and connects the vendor's connection and
 * prints what the platform loads and pushes while orders, placing strategies and a strategy act on
 * it. CreateConnection, ParseOrder, CreateStrategy, SetInputs and CreatePlacingStrategy turn
 * name=value text into platform objects by name, and EmulatorCommands reuses CreateConnection and
 * StandIns. All shared state lives in Core.Instance, where Connect attaches its print handlers
 * before connecting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace PlatformHost
{
    /// <summary>The platform's part for connections: register a module's vendor, connect it, trade on it.</summary>
    public static class ConnectionCommands
    {
        public const string Usage = "connect <vendor> [data=FILE] [Setting=value ...] [symbol=NAME] [list=NAME:NAME,NAME] [order=buy|sell,TYPE,QTY[,PRICE][,sl=TICKS][,tp=TICKS] [placing=STRATEGY placing.Setting=value ...]] [strategy=STRATEGY strategy.Input parameter=value ...] [seconds=N] [open=PLUG-IN open.Key=position|value ... setting=Key:value]   connect a vendor (data=FILE: its stand-in servers on that file), print what it loads and pushes";

        /// <summary>
        /// Returns 2 when no vendor is named, 1 when the connection fails and 0 after a run;
        /// malformed option values surface as exceptions rather than exit codes.
        /// </summary>
        public static int Connect(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            // Every key the command understands is removed below, so that only vendor setting
            // names remain when options reaches CreateConnection, which throws on a name it can't
            // find.
            var options = PresentationCommands.ParseKeyValues(args.Skip(1));
            // Created before CreateConnection because it writes ServerAddress and AuditAddress
            // into options; the using declaration stops the servers at the end of the method,
            // after the finally block has disconnected.
            using var standIns = options.Remove("data", out string data) ? new StandIns(data, options) : null;
            // seconds=1.5 gives 1.5 s for each wait below; without it every wait lasts 3 s.
            double seconds = options.Remove("seconds", out string s) ? double.Parse(s, CultureInfo.InvariantCulture) : 3;
            options.Remove("symbol", out string symbolName);
            options.Remove("list", out string list);
            // order=...: each order placed in turn (several add up)
            var orders = args.Where(a => a.StartsWith("order=")).Select(a => a.Substring(6)).ToList();
            // Orders are read from args rather than from options so that every repeated order=
            // survives, with Substring(6) dropping the "order=" prefix; the key is then discarded
            // here.
            options.Remove("order");
            options.Remove("placing", out string placing);
            // Substring(8) drops "placing.", so placing.Interval=5 becomes setting Interval with
            // text 5; the dictionary is complete before the loop below removes those keys from
            // options.
            var placingSettings = options.Where(o => o.Key.StartsWith("placing.")).ToDictionary(o => o.Key.Substring(8), o => o.Value);
            foreach (string key in placingSettings.Keys)
                options.Remove("placing." + key);
            options.Remove("strategy", out string strategyName);
            var opening = OrderEntryCommands.TakeOptions(options);
            // Likewise strategy.Period=MIN1 becomes input Period with text MIN1 once Substring(9)
            // drops "strategy.".
            var strategyInputs = options.Where(o => o.Key.StartsWith("strategy.")).ToDictionary(o => o.Key.Substring(9), o => o.Value);
            foreach (string key in strategyInputs.Keys)
                options.Remove("strategy." + key);

            // Attached before Connect, so nothing the platform adds from then on goes unprinted.
            Core.Instance.OrderAdded += o => Console.WriteLine($"order added: {o.Id} {o.Side} {o.TotalQuantity} {o.Symbol} {o.OrderTypeId} price={o.Price} trigger={o.TriggerPrice} {o.Status}");
            Core.Instance.OrderRemoved += o => Console.WriteLine($"order removed: {o.Id}");
            Core.Instance.PositionAdded += p => Console.WriteLine($"position: {p.Id} {p.Side} {p.Quantity} {p.Symbol} @ {p.OpenPrice}");
            Core.Instance.PositionRemoved += p => Console.WriteLine($"position closed: {p.Id}");
            Core.Instance.TradeAdded += t => Console.WriteLine($"trade: {t.Id} {t.Side} {t.Quantity} {t.Symbol} @ {t.Price} pnl={t.GrossPnl?.Value}");

            var connection = CreateConnection(registry, args[0], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            // A failed Connect returns here, before the try, so the finally's Disconnect covers
            // only a connection that succeeded.
            if (!result.Success)
                return 1;
            try
            {
                MarketCommands.AddList(list, connection);
                foreach (var account in Core.Instance.Accounts)
                    Console.WriteLine($"account: {account.Id} {account.Name} balance={account.Balance}");
                foreach (var symbol in Core.Instance.Symbols)
                    Console.WriteLine($"symbol: {symbol.Id} {symbol.Name} tick={symbol.TickSize} expires={symbol.ExpirationDate:yyyy-MM-dd}");
                // Without symbol=, traded stays null and any order= then fails in ParseOrder with
                // "order= needs symbol=".
                var traded = symbolName == null ? null : PresentationCommands.FindSymbol(symbolName, connection);
                if (traded != null)
                    traded.NewQuote += (x, q) => Console.WriteLine($"quote: {x.Name} bid={q.Bid} ask={q.Ask}");
                // Both filters ignore the order and test only placing, so either every order goes
                // straight to Core.Instance.PlaceOrder or every one goes through a placing
                // strategy, never a mix.
                foreach (string order in orders.Where(_ => placing == null))
                    Console.WriteLine("place: " + Describe(Core.Instance.PlaceOrder(ParseOrder(order, traded))));
                foreach (string order in orders.Where(_ => placing != null))
                {
                    // Each order gets a new strategy instance with the same settings, and the loop
                    // waits up to seconds for its Completion before the next order, printing the
                    // state whether or not it completed.
                    var placingStrategy = CreatePlacingStrategy(registry, placing, placingSettings);
                    placingStrategy.NewLog += l => Console.WriteLine($"{placingStrategy.Name}: {l.Level} {l.Message}");
                    Console.WriteLine($"place with {placingStrategy.Name} ({placingStrategy.FormatParameters()}): " + Describe(placingStrategy.PlaceOrder(ParseOrder(order, traded))));
                    placingStrategy.Completion.Wait(TimeSpan.FromSeconds(seconds));
                    Console.WriteLine($"{placingStrategy.Name}: {placingStrategy.State}");
                }
                var strategy = strategyName == null ? null : CreateStrategy(registry, strategyName, strategyInputs, connection);
                if (strategy != null)
                {
                    strategy.NewLog += (s, e) => Console.WriteLine($"{strategy.Name}: {((StrategyLog)e.LoggerEvent).Level} {e.LoggerEvent.Event}");
                    strategy.Run();
                    Console.WriteLine($"{strategy.Name}: {strategy.State}");
                }
                // This single wait covers the quotes, pushes and strategy run together;
                // OrderEntryCommands.Open comes after it, and the strategy's metrics are read
                // before Stop.
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                OrderEntryCommands.Open(registry, opening, traded);
                if (strategy != null)
                {
                    foreach (var metric in strategy.GetMetrics())
                        Console.WriteLine($"{strategy.Name}: {metric.Name} = {metric.FormattedValue}");
                    strategy.Stop();
                }
                return 0;
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Joins status, order id and message into one line, with no separator between the id and
        /// the message.
        /// </summary>
        public static string Describe(TradingOperationResult result) => $"{result.Status} {result.OrderId}{result.Message}";

        /// <summary>buy|sell,TYPE,QTY[,PRICE][,sl=TICKS][,tp=TICKS] on the symbol, for the connection's first account (price: the limit
        /// or the stop price; sl/tp: a stop loss and a take profit that many ticks from the open price).</summary>
        public static PlaceOrderRequestParameters ParseOrder(string order, Symbol symbol)
        {
            // Example: "buy,limit,2,101.5,sl=10,tp=20" splits into six parts; the first three give
            // side, order type and quantity 2, and the rest are read in the loop below.
            string[] parts = order.Split(',');
            if (parts.Length < 3)
                throw new ArgumentException($"order={order}: buy|sell,TYPE,QTY[,PRICE]");
            // Initializer assignments run in order, so a null symbol throws at Symbol before
            // Account reads symbol.Connection; First throws when that connection has no account.
            // Side is parsed ignoring case, and the type matches an id with its spaces removed,
            // ignoring case, so "stoplimit" finds "Stop Limit".
            var parameters = new PlaceOrderRequestParameters
            {
                Symbol = symbol ?? throw new ArgumentException("order= needs symbol="),
                Account = Core.Instance.Accounts.First(a => a.Connection == symbol.Connection),
                Side = Enum.Parse<Side>(parts[0], true),
                OrderTypeId = symbol.Connection.OrderTypes.FirstOrDefault(t => string.Equals(t.Id.Replace(" ", ""), parts[1], StringComparison.OrdinalIgnoreCase))?.Id ?? throw new ArgumentException($"No order type '{parts[1]}'"),
                Quantity = double.Parse(parts[2], CultureInfo.InvariantCulture),
            };
            foreach (string part in parts.Skip(3))
            {
                // IndexOf gives -1 for a part without '=', so +1 makes the whole part the number,
                // e.g. "101.5"; for "sl=10" the text after '=' gives 10.
                double value = double.Parse(part.Substring(part.IndexOf('=') + 1), CultureInfo.InvariantCulture);
                // A second sl= adds another stop-loss item while StopLoss keeps the last one, and
                // tp= works the same way; any other part sets Price and TriggerPrice to the same
                // value, a later one replacing an earlier one.
                if (part.StartsWith("sl="))
                    parameters.StopLossItems.Add(parameters.StopLoss = SlTpHolder.CreateSL(value, PriceMeasurement.Offset));
                else if (part.StartsWith("tp="))
                    parameters.TakeProfitItems.Add(parameters.TakeProfit = SlTpHolder.CreateTP(value, PriceMeasurement.Offset));
                else
                    parameters.Price = parameters.TriggerPrice = value;
            }
            return parameters;
        }

        /// <summary>Creates a registered strategy with its input parameters (by their names) set: symbols and accounts by name (on the connection), periods by field name (MIN1).</summary>
        public static Strategy CreateStrategy(ModuleRegistry registry, string name, IDictionary<string, string> inputs, Connection connection)
        {
            // Find gives the type registered under that name, and Activator needs a public
            // parameterless constructor on it.
            var strategy = (Strategy)Activator.CreateInstance(registry.Find("strategy", name));
            SetInputs(strategy, inputs, connection);
            return strategy;
        }

        /// <summary>Sets a strategy's input parameters by their names (as CreateStrategy does).</summary>
        public static void SetInputs(Strategy strategy, IDictionary<string, string> inputs, Connection connection)
        {
            var type = strategy.GetType();
            // Non-public instance members count too, so a private field marked as an input
            // parameter can be set by name.
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            var members = type.GetFields(all).Cast<MemberInfo>().Concat(type.GetProperties(all)).Where(m => m.GetCustomAttribute<InputParameterAttribute>() != null).ToList();
            foreach (var (key, value) in inputs)
            {
                // Fields come before properties in the list and a member matches by its
                // attribute's Name or its own name, so the first match wins; an unknown key throws
                // ArgumentException.
                var member = members.FirstOrDefault(m => m.GetCustomAttribute<InputParameterAttribute>().Name == key || m.Name == key) ?? throw new ArgumentException($"No input parameter named '{key}'");
                var memberType = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                // Symbol goes through FindSymbol; Account is found by name or id among the
                // connection's accounts; Period reads the static field of that name, so MIN1 gives
                // Period.MIN1; DateTime text without an offset is taken as UTC; enums need the
                // exact, case-sensitive name; anything else uses Convert.ChangeType with the
                // invariant culture, so "0.25" gives 0.25 for a double.
                object converted =
                    memberType == typeof(Symbol) ? PresentationCommands.FindSymbol(value, connection) :
                    memberType == typeof(Account) ? Core.Instance.Accounts.FirstOrDefault(a => a.Connection == connection && (a.Name == value || a.Id == value)) ?? throw new ArgumentException($"No account named '{value}'") :
                    memberType == typeof(Period) ? typeof(Period).GetField(value)?.GetValue(null) ?? throw new ArgumentException($"No period '{value}'") :
                    memberType == typeof(DateTime) ? DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal) :
                    memberType.IsEnum ? Enum.Parse(memberType, value) :
                    Convert.ChangeType(value, memberType, CultureInfo.InvariantCulture);
                if (member is FieldInfo field)
                    field.SetValue(strategy, converted);
                else
                    ((PropertyInfo)member).SetValue(strategy, converted);
            }
        }

        /// <summary>Creates a registered order placing strategy with its settings set by name.</summary>
        public static OrderPlacingStrategy CreatePlacingStrategy(ModuleRegistry registry, string name, IDictionary<string, string> settings)
        {
            var strategy = (OrderPlacingStrategy)Activator.CreateInstance(registry.Find("placing strategy", name));
            // The items are edited on this list and then assigned back through the Settings setter
            // below, which is how the new values reach the strategy.
            var items = strategy.Settings;
            foreach (var (key, value) in settings)
            {
                // Flatten searches inside groups as well, and the first item with the name wins;
                // an unknown name throws ArgumentException.
                var item = Flatten(items).FirstOrDefault(i => i.Name == key) ?? throw new ArgumentException($"No setting named '{key}'");
                // A selector takes the item whose text or value text equals the given text; an
                // item whose current value is IConvertible gets the text converted to that value's
                // type, so current 3 (an int) and "5" give 5; an item with a null or other value
                // gets the text itself.
                item.Value = item switch
                {
                    SettingItemSelectorLocalized selector => selector.Items.FirstOrDefault(i => i.Text == value || Equals(i.Value?.ToString(), value)) ?? throw new ArgumentException($"{key} has no item '{value}'"),
                    _ when item.Value is IConvertible current => Convert.ChangeType(value, current.GetType(), CultureInfo.InvariantCulture),
                    _ => value,
                };
            }
            strategy.Settings = items;
            return strategy;
        }

        /// <summary>Registers the vendor (by its static GetVendorMetaData) and creates its connection with the settings given by name.</summary>
        public static Connection CreateConnection(ModuleRegistry registry, string vendorName, IDictionary<string, string> settings)
        {
            var type = registry.Find("vendor", vendorName);
            // GetVendorMetaData must be a static method with no parameters, of any visibility; if
            // it is missing, GetMethod gives null and the call throws.
            var metaData = (VendorMetaData)type.GetMethod("GetVendorMetaData", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, Type.EmptyTypes).Invoke(null, null);
            Core.Instance.Connections.RegisterVendor(metaData, () => (Vendor)Activator.CreateInstance(type));
            // First throws when registration lists no connection info for the vendor name.
            var info = Core.Instance.Connections.ConnectionsInfo.First(i => i.VendorName == metaData.VendorName);
            // The platform connects the connection that it lists; another of the vendor (a second server) is a copy of it.
            var connection = Core.Instance.Connections.CreateConnection(Core.Instance.Connections.All.Any(c => c.Info == info)
                ? new ConnectionInfo { Name = info.Name, VendorName = info.VendorName, IconPath = info.IconPath } : info);
            foreach (var (key, value) in settings)
            {
                // Group items match as well, since Flatten lists them; an unknown name throws
                // ArgumentException.
                var item = Flatten(connection.Info.Settings).FirstOrDefault(i => i.Name == key) ?? throw new ArgumentException($"No setting named '{key}'");
                // Passwords are wrapped in a PasswordHolder, selectors take the item with that
                // text or value text, and every other item receives the raw text whatever its
                // type.
                item.Value = item switch
                {
                    SettingItemPassword => new PasswordHolder(value, false, key),
                    SettingItemSelectorLocalized selector => selector.Items.FirstOrDefault(i => i.Text == value || Equals(i.Value?.ToString(), value)) ?? throw new ArgumentException($"{key} has no item '{value}'"),
                    _ => value,
                };
            }
            return connection;
        }

        /// <summary>
        /// Lists items depth first with each group before its members: a group G holding A and B,
        /// followed by C, gives G, A, B, C.
        /// </summary>
        private static IEnumerable<SettingItem> Flatten(IEnumerable<SettingItem> items) =>
            items.SelectMany(i => i is SettingItemGroup g ? Flatten(g.Items).Prepend(i) : new[] { i });

        /// <summary>The 103 connection's stand-in servers (its server on the data file, the audit gateway), with their addresses set in the settings.</summary>
        public sealed class StandIns : IDisposable
        {
            private readonly Microsoft.AspNetCore.Builder.WebApplication server;
            private readonly Microsoft.AspNetCore.Builder.WebApplication audit;

            /// <summary>
            /// Loads the data file and starts the server on it, starts the audit gateway, then
            /// writes their addresses into settings under ServerAddress and AuditAddress, replacing
            /// any values given for those names on the command line.
            /// </summary>
            public StandIns(string dataFile, IDictionary<string, string> settings)
            {
                this.server = SyteNoServer.StandInServer.Start(SyteNoServer.MarketData.Load(dataFile));
                this.audit = UsersAuditGateway.AuditGateway.Start().App;
                settings["ServerAddress"] = SyteNoServer.StandInServer.Address(this.server);
                settings["AuditAddress"] = this.audit.Urls.First();
            }

            public void Dispose()
            {
                // Stops the server, then the audit gateway, blocking until each stop completes.
                this.server.StopAsync().GetAwaiter().GetResult();
                this.audit.StopAsync().GetAwaiter().GetResult();
            }
        }
    }
}
