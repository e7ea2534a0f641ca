/*
 * Connects the vendor given first, handing data= to ConnectionCommands before the connection is
 * made, and stops with 1 if the connection fails. Each panel=PLUG-IN:SYMBOL argument opens its
 * plug-in through the platform's open command and gets that symbol of this connection; the
 * rollover screen then opens the same way. The screen's window receives the connection pick and
 * the user's actions. After a successful connect, the connection is disconnected on every path.
 */
using System;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// The futures rollover screen (011) over the platform's workspace: connects a vendor, opens the panels asked for
    /// through the platform on their symbols, opens the screen, checks the connection in its connections menu, plays the
    /// user's part (e.g. the method, then Rollover) and prints the screen, the result message and the panels' symbols.
    /// </summary>
    public static class RolloverCommands
    {
        public const string Usage = "rollover <vendor> [data=FILE] [Setting=value ...] panel=PLUG-IN:SYMBOL ... [event=ID:change:VALUE click=ID ...]   roll the futures of the open panels over";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            var actions = args.Skip(1).Where(PresentationCommands.IsUserAction).ToList();
            // Split with a limit of 2 keeps any colons in the symbol: panel=Chart:ES:Z gives Chart
            // and ES:Z.
            var panels = args.Where(a => a.StartsWith("panel=")).Select(a => a.Substring(6).Split(':', 2)).ToList();
            // Panel arguments stay out of the options, since a repeated key there keeps only its
            // last value.
            var options = PresentationCommands.ParseKeyValues(args.Skip(1).Where(a => !PresentationCommands.IsUserAction(a) && !a.StartsWith("panel=")));
            // Null when data= is absent; declared for the whole method, it is disposed after the
            // finally's Disconnect.
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            var connection = ConnectionCommands.CreateConnection(registry, args[0], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            // A failed connect returns before the try, so no Disconnect runs.
            if (!result.Success)
                return 1;
            try
            {
                foreach (var offer in registry.Offers.Where(o => o.Kind == "plug-in"))
                    Application.Instance.RegisterPlugin(offer.Type);
                // ToList opens every panel before any symbol is set.
                var opened = panels.Select(p => (Plugin: Open(p[0]), Symbol: p[1])).ToList();
                foreach (var (plugin, symbol) in opened)
                    plugin.CurrentSymbol = PresentationCommands.FindSymbol(symbol, connection);
                var screen = Open("FuturesRolloverScreen");
                var window = (NativeWindow)screen.Window;
                window.Browser.RaiseEvent("selectedConnections", "click");
                // Clicking selectedConnections opens a context menu whose item tagged with this
                // connection is clicked; with no menu or no such item nothing is picked.
                window.ContextMenu?.Items.FirstOrDefault(i => i.Tag == connection)?.Click();
                foreach (string action in actions)
                    DialogCommands.Act(window, screen.GetType(), action.Substring(0, action.IndexOf('=')), action.Substring(action.IndexOf('=') + 1));
                window.Pump();
                window.Describe(Console.Out);
                foreach (var box in Application.Instance.Notifications.MessageBoxes)
                    Console.WriteLine("message box: " + box.Message);
                foreach (var (plugin, _) in opened)
                    Console.WriteLine($"{plugin.Info?.Name}: {plugin.CurrentSymbol?.Name}");
                return 0;
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>Opens the plug-in as the platform does (in its workspace); returns it.</summary>
        private static Plugin Open(string name)
        {
            Plugin opened = null;
            // opened stays null unless the platform runs the callback before SendCommand returns,
            // and a null then ends in the exception.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = name, CommandCallback = plugin => opened = (Plugin)plugin });
            return opened ?? throw new ArgumentException($"No plug-in named '{name}' is registered");
        }
    }
}
