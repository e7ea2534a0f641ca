using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the information panels that ask the platform for its symbol lookup: opens the panel on a
    /// connection as the panel command does, and when the panel opens the lookup, the lookup hands the panel's callback
    /// the user's pick: the symbols named (a callback taking symbols, the "Symbols" lookup) or the futures root named (a
    /// callback taking a root, its exchange and its connection).
    /// </summary>
    public static class InfoCommands
    {
        public const string Usage = "lookup <plug-in> <vendor> [data=FILE] [Setting=value ...] symbols=NAME,NAME...|root=ROOT [click=ID event=ID:EVENT:ARG ...] [seconds=N]   open a panel on a connection; the symbol lookup it opens picks the symbols or the futures root named";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            string names = args.FirstOrDefault(a => a.StartsWith("symbols="))?.Substring("symbols=".Length);
            string root = args.FirstOrDefault(a => a.StartsWith("root="))?.Substring("root=".Length);
            if (args.Length < 2 || string.IsNullOrEmpty(names) && string.IsNullOrEmpty(root))
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            Action<ApplicationCommand> lookup = command =>
            {
                if (command is ApplicationCommandOpenPlugin open && open.Name == "Symbols" && open.Parameters?["Callback"] is Action<IList<Symbol>> callback)
                {
                    var picked = names.Split(',').Select(n => PresentationCommands.FindSymbol(n)).ToList();
                    Console.WriteLine("lookup picks: " + string.Join(", ", picked.Select(s => s.Name)));
                    callback(picked);
                }
                else if (root != null && command is ApplicationCommandOpenPlugin rootLookup && rootLookup.Parameters?.Values.OfType<Action<string, string, string>>().FirstOrDefault() is Action<string, string, string> pickRoot)
                {
                    var contract = Core.Instance.Symbols.FirstOrDefault(s => s.Root == root) ?? throw new ArgumentException($"No futures root named '{root}'");
                    Console.WriteLine($"lookup picks: root {root} ({contract.ExchangeId}, {contract.Connection.Name})");
                    pickRoot(root, contract.ExchangeId, contract.Connection.Id);
                }
            };
            Application.Instance.CommandSent += lookup;
            try
            {
                return OrdersCommands.Run(registry, args.Where(a => !a.StartsWith("symbols=") && !a.StartsWith("root=")).ToArray());
            }
            finally
            {
                Application.Instance.CommandSent -= lookup;
            }
        }
    }
}
