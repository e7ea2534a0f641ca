using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the orders, trades and DOM panels: connects a vendor (its stand-in servers on a data file),
    /// places the orders asked for, then opens the panel on what the connection pushes and prints what it shows.
    /// </summary>
    public static class OrdersCommands
    {
        public const string Usage = "panel <plug-in> <vendor> [data=FILE] [Setting=value ...] [symbol=NAME order=buy|sell,TYPE,QTY[,PRICE] ... [placing=STRATEGY placing.Setting=value ...]] [link=SYMBOL] [setting=KEY:VALUE] [file=PATH] [reopen=1] [click=ID input=ID:TEXT ...] [seconds=N] [png=FOLDER]   open a panel on a connection's orders, trades and quotes";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            // User actions are kept out of the options so they go to the panel rather than to the
            // connection settings.
            var options = PresentationCommands.ParseKeyValues(args.Skip(2).Where(a => !PresentationCommands.IsUserAction(a)));
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            var panelOptions = args.Skip(2).Where(PresentationCommands.IsUserAction).ToList();
            // These keys belong to the panel, so they are moved back into its arguments as
            // key=value.
            foreach (string key in new[] { "seconds", "png", "link", "setting", "file", "reopen" })
                if (options.Remove(key, out string value))
                    panelOptions.Add(key + "=" + value);
            options.Remove("symbol", out string symbolName);
            // Orders are read from the raw arguments in the order given, so several can be placed.
            // The "order" key is then removed so it cannot reach the connection.
            var orders = args.Where(a => a.StartsWith("order=")).Select(a => a.Substring(6)).ToList();
            options.Remove("order");
            options.Remove("placing", out string placing);
            // Each placing.X=v becomes setting X of the strategy. For example, placing.Step=2
            // gives Step with the value 2.
            var placingSettings = options.Where(o => o.Key.StartsWith("placing.")).ToDictionary(o => o.Key.Substring(8), o => o.Value);
            foreach (string key in placingSettings.Keys)
                options.Remove("placing." + key);

            var connection = ConnectionCommands.CreateConnection(registry, args[1], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            try
            {
                // Without symbol=, ParseOrder receives a null symbol.
                var symbol = symbolName == null ? null : PresentationCommands.FindSymbol(symbolName, connection);
                foreach (string order in orders)
                {
                    var request = ConnectionCommands.ParseOrder(order, symbol);
                    var placed = placing == null ? Core.Instance.PlaceOrder(request) : ConnectionCommands.CreatePlacingStrategy(registry, placing, placingSettings).PlaceOrder(request);
                    Console.WriteLine("place: " + ConnectionCommands.Describe(placed));
                }
                // The half-second pause lets the connection push the placed orders before the
                // panel opens.
                Thread.Sleep(500);
                return PresentationCommands.Open(registry, new[] { args[0] }.Concat(panelOptions).ToArray());
            }
            finally
            {
                connection.Disconnect();
            }
        }
    }
}
