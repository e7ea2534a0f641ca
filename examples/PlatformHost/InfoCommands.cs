using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the information panels that ask the platform for its symbol lookup by name ("Symbols"):
    /// opens the panel on a connection as the panel command does, and when the panel opens the lookup, the lookup hands
    /// the panel's callback the symbols named (the user's pick).
    /// </summary>
    public static class InfoCommands
    {
        public const string Usage = "lookup <plug-in> <vendor> [data=FILE] [Setting=value ...] symbols=NAME,NAME... [click=ID event=ID:EVENT:ARG ...] [seconds=N]   open a panel on a connection; the symbol lookup it opens picks the symbols named";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            string names = args.FirstOrDefault(a => a.StartsWith("symbols="))?.Substring("symbols=".Length);
            if (args.Length < 2 || string.IsNullOrEmpty(names))
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            Action<ApplicationCommand> lookup = command =>
            {
                if (command is ApplicationCommandOpenPlugin open && open.Name == "Symbols" && open.Parameters?["Callback"] is Action<IList<Symbol>> callback)
                {
                    var picked = names.Split(',').Select(n => Core.Instance.Symbols.FirstOrDefault(s => s.Name == n) ?? throw new ArgumentException($"No symbol named '{n}'")).ToList();
                    Console.WriteLine("lookup picks: " + string.Join(", ", picked.Select(s => s.Name)));
                    callback(picked);
                }
            };
            Application.Instance.CommandSent += lookup;
            try
            {
                return OrdersCommands.Run(registry, args.Where(a => !a.StartsWith("symbols=")).ToArray());
            }
            finally
            {
                Application.Instance.CommandSent -= lookup;
            }
        }
    }
}
