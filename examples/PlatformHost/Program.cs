using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// Starts the program: loads and registers the modules, then runs the command asked for.
    /// With no arguments it prints what the modules offer.
    /// </summary>
    public static class Program
    {
        /// <summary>Commands: name, usage, handler. Each part adds its own when it joins the start.</summary>
        public static readonly List<(string Name, string Usage, Func<ModuleRegistry, string[], int> Run)> Commands = new()
        {
            ("list", "list                      print what the modules offer", (registry, _) => { registry.Print(Console.Out); return 0; }),
            ("storage", "storage <storage> <database file> <interval.json>   save the interval in a local storage, print what it reads back", StorageCommands.Run),
            ("open", "open <plug-in> [seconds=N] [png=FOLDER] [link=SYMBOL] [setting=KEY:VALUE] [key=value ...] [click=ID input=ID:TEXT ...] [reopen=1]   open a plug-in by its GetInfo name in a window (reopen: again, with the settings it kept)", PresentationCommands.Open),
            ("rtd", RtdCommands.Usage, RtdCommands.Run),
            ("log", LoggerCommands.Usage, LoggerCommands.Log),
            ("dialog", DialogCommands.Usage, DialogCommands.Dialog),
            ("connect", ConnectionCommands.Usage, ConnectionCommands.Connect),
            ("panel", OrdersCommands.Usage, OrdersCommands.Run),
            ("market", MarketCommands.Usage, MarketCommands.Run),
            ("history", HistoryCommands.Usage, HistoryCommands.Run),
            ("replay", EmulatorCommands.Usage, EmulatorCommands.Replay),
            ("chart", ChartCommands.Usage, ChartCommands.Run),
            ("rollover", RolloverCommands.Usage, RolloverCommands.Run),
            ("sessions", SessionsCommands.Usage, SessionsCommands.Run),
            ("container", ContainerCommands.Usage, ContainerCommands.Run),
            ("lookup", InfoCommands.Usage, InfoCommands.Run),
            ("notifications", NotificationCommands.Usage, NotificationCommands.Run),
            ("copy", CopyTradingCommands.Usage, CopyTradingCommands.Run),
            ("strategies", StrategyManagerCommands.Usage, StrategyManagerCommands.Run),
        };

        public static int Main(string[] args)
        {
            var registry = ModuleRegistry.Load(AppContext.BaseDirectory);
            registry.SetUpLoggers();
            return Run(registry, args);
        }

        /// <summary>Runs the command asked for; a mistake in its arguments (a name that nothing holds, a missing file, a value that
        /// is no number, time or value of its setting's type) gets the reason.</summary>
        public static int Run(ModuleRegistry registry, string[] args)
        {
            string name = args.Length == 0 ? "list" : args[0];
            var command = Commands.FirstOrDefault(c => c.Name == name);
            if (command.Run == null)
            {
                Console.Error.WriteLine("Usage: PlatformHost <command> [arguments]");
                foreach (var c in Commands)
                    Console.Error.WriteLine("  " + c.Usage);
                return 2;
            }
            try
            {
                int code = command.Run(registry, args.Skip(1).ToArray());
                PrintWhatIsLeft(Console.Out);
                return code;
            }
            catch (Exception e) when (e is ArgumentException or FileNotFoundException or DirectoryNotFoundException or FormatException or OverflowException or InvalidCastException)
            {
                Console.Error.WriteLine($"{name}: {e.Message}");
                return 2;
            }
        }

        /// <summary>What a job leaves in the platform: the alerts manager's monitors (and its auto open setting), the user's symbol lists, symbol maps and historical symbols.</summary>
        private static void PrintWhatIsLeft(TextWriter output)
        {
            foreach (var monitor in Application.Instance.Alerts)
                output.WriteLine($"alert monitor: {monitor.Type} {monitor.Status} {monitor.Description}");
            if (Application.Instance.Alerts.AutoOpenAlertsLog)
                output.WriteLine("alerts manager: auto open alerts log");
            foreach (var list in Core.Instance.SymbolList)
                output.WriteLine($"symbol list: {list.Name}: {string.Join(", ", list.Symbols.Select(x => x.Name))}");
            foreach (var map in Core.Instance.SymbolsMapping.AllMaps)
                output.WriteLine($"symbol map: {map.TradableSymbol?.Name} quotes={map.QuotesSymbol?.Name} ticks={map.TickHistorySymbol?.Name} minutes={map.MinuteHistorySymbol?.Name} days={map.DayHistorySymbol?.Name} volume analysis={map.VolumeAnalysisSymbol?.Name} active={map.IsActive}");
            lock (Core.Instance.HistoricalSymbols)
                foreach (var symbol in Core.Instance.HistoricalSymbols)
                    output.WriteLine($"historical symbol: {symbol.Name} {symbol.Description}");
        }
    }
}
