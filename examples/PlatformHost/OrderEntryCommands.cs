using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the trading screens opened on a connection (e.g. the order entry's position screens):
    /// after connect, open=PLUG-IN opens the plug-in with its parameters (open.Key=value; "position" is the traded
    /// symbol's position, "symbol" the traded symbol, "trades:IDS" the trades of those orders, other values as for dialog), with general settings
    /// (setting=Key:value) set first, plays the user's actions (act=input:Id:text;click:Id as for dialog; reopen:1, open:PLUG-IN, window:PLUG-IN), answers the
    /// message boxes that they open (answer=Yes), and prints what its window (and the windows that they open) shows.
    /// </summary>
    public static class OrderEntryCommands
    {
        public static Dictionary<string, string> TakeOptions(IDictionary<string, string> options)
        {
            var taken = options.Where(o => o.Key is "open" or "setting" or "act" or "answer" || o.Key.StartsWith("open.")).ToDictionary(o => o.Key, o => o.Value);
            foreach (string key in taken.Keys)
                options.Remove(key);
            return taken;
        }

        public static void Open(ModuleRegistry registry, IDictionary<string, string> options, Symbol symbol)
        {
            if (!options.TryGetValue("open", out string name))
                return;
            foreach (var offer in registry.Offers.Where(o => o.Kind == "plug-in"))
                Application.Instance.RegisterPlugin(offer.Type);
            var type = PresentationCommands.FindPlugin(registry, name) ?? throw new ArgumentException($"No plug-in named '{name}'");
            if (options.TryGetValue("setting", out string setting))
            {
                int i = setting.IndexOf(':');
                Application.Instance.Settings.SetSettingValue(setting.Substring(0, i), DialogCommands.Value(type, setting.Substring(i + 1), Console.Out));
            }
            var parameters = new PluginParameters();
            foreach (var (key, value) in options.Where(o => o.Key.StartsWith("open.")))
                parameters[DialogCommands.Resolve(type, key.Substring(5))] = value switch
                {
                    "position" => Core.Instance.Positions.FirstOrDefault(p => p.Symbol == symbol) ?? throw new ArgumentException("No position on the symbol"),
                    "symbol" => symbol,
                    "order" => Core.Instance.Orders.FirstOrDefault(o => o.Symbol == symbol) ?? throw new ArgumentException("No order on the symbol"),
                    // trades:ORDER_ID,...: the connection's trades of those orders, as a caller hands its list of trades
                    _ when value.StartsWith("trades:") => Core.Instance.Trades.Where(t => value.Substring(7).Split(',').Contains(t.OrderId)).ToList(),
                    _ => DialogCommands.Value(type, value, Console.Out),
                };
            var window = NativeWindow.Open(type, parameters);
            var first = window;
            window.Pump();
            if (options.TryGetValue("act", out string actions))
            {
                foreach (string action in actions.Split(';'))
                {
                    string step = action.Substring(0, action.IndexOf(':')), value = action.Substring(action.IndexOf(':') + 1);
                    // reopen:1: the plug-in opened again with its parameters (what it keeps shows); open:PLUG-IN: the user opens
                    // another from the platform's menu; the steps after either act on it
                    if (step == "reopen")
                        Application.Instance.OpenedWindows.Add(window = NativeWindow.Open(type, parameters));
                    else if (step == "open")
                        type = (window = PresentationCommands.OpenFromMenu(registry, value)).Plugin.GetType();
                    // window:PLUG-IN: the user turns to a window that the platform opened (as the dialog command's window=)
                    else if (step == "window")
                        type = (window = DialogCommands.OpenedWindow(value)).Plugin.GetType();
                    else
                        DialogCommands.Act(window, type, step, value);
                }
                foreach (var box in Application.Instance.Notifications.MessageBoxes.ToList())
                {
                    Console.WriteLine($"message box: {box.Message}");
                    if (options.TryGetValue("answer", out string answer))
                        Application.Instance.Notifications.Answer(box, Enum.Parse<MessageBoxResult>(answer, true));
                }
            }
            // the UI loop of the plug-in opened first (of its reopened window once the user's pick closed it): what it
            // loads in the background comes in
            (first.IsClosed ? window : first).Run(TimeSpan.FromSeconds(1));
            first.Describe(Console.Out);
            // the windows that the user's actions opened (e.g. a screen that a button opens), as they show
            foreach (var opened in Application.Instance.OpenedWindows.Where(w => w != first && !w.IsClosed).ToList())
                opened.Describe(Console.Out);
            first.Close(PluginClosingContext.Application);
        }
    }
}
