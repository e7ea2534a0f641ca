using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the strategy manager (061): connects a vendor, opens the panel by its GetInfo() name and
    /// plays the user's part in it in order (DialogCommands.Act: the context menu's items, a row's selection, the toolbar,
    /// the check boxes of the popup it opens, each done in the window in front), printing what the windows show at each
    /// "show" and at the end. The inputs (strategy.Input=value) are what the user gives the first strategy created in the
    /// platform's settings screen of a strategy.
    /// </summary>
    public static class StrategyManagerCommands
    {
        public const string Usage = "strategies <vendor> [data=FILE] [Setting=value ...] [strategy.Input=value ...] ACTION ...   the strategy manager panel; ACTIONs in order: the user's (rightclick=, menu=, select=, click=, input=, wait=) and show (prints the windows)";

        private static bool IsAction(string arg) => arg == "show" || PresentationCommands.IsUserAction(arg) || arg.Split('=')[0] is "select" or "rightclick";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            var options = PresentationCommands.ParseKeyValues(args.Skip(1).Where(a => !IsAction(a)));
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            var inputs = options.Where(o => o.Key.StartsWith("strategy.")).ToDictionary(o => o.Key.Substring(9), o => o.Value);
            foreach (string key in inputs.Keys)
                options.Remove("strategy." + key);

            var connection = ConnectionCommands.CreateConnection(registry, args[0], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            foreach (var offer in registry.Offers.Where(o => o.Kind == "plug-in"))
                Application.Instance.RegisterPlugin(offer.Type);
            Action<Strategy> giveInputs = null;
            giveInputs = strategy =>
            {
                Core.Instance.Strategies.StrategyCreated -= giveInputs;
                ConnectionCommands.SetInputs(strategy, inputs, connection);
            };
            Core.Instance.Strategies.StrategyCreated += giveInputs;
            var window = NativeWindow.Open(PresentationCommands.FindPlugin(registry, "StrategyManagerPanel"));
            try
            {
                foreach (string action in args.Skip(1).Where(IsAction))
                {
                    window.Run(TimeSpan.FromSeconds(0.2));
                    if (action == "show")
                        Show(window);
                    else
                    {
                        // the user acts in the window in front (a popup the panel opened), and waits on the panel
                        var front = action.StartsWith("wait=") ? window : Application.Instance.OpenedWindows.LastOrDefault(w => !w.IsClosed) ?? window;
                        DialogCommands.Act(front, front.Plugin.GetType(), action.Substring(0, action.IndexOf('=')), action.Substring(action.IndexOf('=') + 1));
                    }
                }
                window.Run(TimeSpan.FromSeconds(1));
                Show(window);
                return 0;
            }
            finally
            {
                Core.Instance.Strategies.StrategyCreated -= giveInputs;
                foreach (var strategy in Core.Instance.Strategies.Created)
                    strategy.Stop();
                window.Close(PluginClosingContext.Application);
                connection.Disconnect();
            }
        }

        private static void Show(NativeWindow window)
        {
            window.Describe(Console.Out);
            foreach (var opened in Application.Instance.OpenedWindows.Where(w => !w.IsClosed))
                opened.Describe(Console.Out);
        }
    }
}
