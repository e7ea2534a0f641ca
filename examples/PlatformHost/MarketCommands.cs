using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the market data panels: connects a vendor (its stand-in servers on a data file), opens the
    /// panel, gives it the date range asked for (as the workspace would restore its range setting), runs it and prints
    /// what it shows.
    /// </summary>
    public static class MarketCommands
    {
        public const string Usage = "market <plug-in> <vendor> [data=FILE] [Setting=value ...] [symbol=NAME] [list=NAME:NAME,NAME] [linked=PLUG-IN] [param.KEY=NAME,NAME ...] [panel.SETTING=value ...] [from=UTC to=UTC] [click=ID key=KEYS rightclick=TEXT menu=ITEM ...] [seconds=N] [png=FOLDER]   open a market data panel on a connection";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            var options = PresentationCommands.ParseKeyValues(args.Skip(2).Where(a => !PresentationCommands.IsUserAction(a)));
            // the user's part, in order, once the panel is open on its symbol and range (as the dialog command plays it)
            var actions = args.Skip(2).Where(PresentationCommands.IsUserAction).ToList();
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            double seconds = options.Remove("seconds", out string s) ? double.Parse(s, CultureInfo.InvariantCulture) : 3;
            options.Remove("png", out string pngFolder);
            bool ranged = options.Remove("from", out string from) & options.Remove("to", out string to);
            options.Remove("symbol", out string symbolName);
            options.Remove("list", out string list);
            options.Remove("linked", out string linkedName);
            // param.KEY=NAME,NAME: the connection's symbols of those names, handed to the plug-in under KEY (as the panel
            // that opens it passes them); panel.SETTING=value: the plug-in's setting, changed as the user changes it
            var symbolParameters = Take(options, "param.");
            var panelSettings = Take(options, "panel.");
            foreach (var offer in registry.Offers.Where(o => o.Kind == "plug-in"))
                Application.Instance.RegisterPlugin(offer.Type);
            var type = PresentationCommands.FindPlugin(registry, args[0]);
            if (type == null)
            {
                Console.Error.WriteLine($"market: no plug-in named '{args[0]}' is registered");
                return 1;
            }

            var connection = ConnectionCommands.CreateConnection(registry, args[1], options);
            // each order's last state in the connection's orders history (those that the user's clicks and keys placed)
            var orders = new Dictionary<string, OrderHistory>();
            Core.Instance.OrdersHistoryAdded += history => { lock (orders) if (history.Connection == connection) orders[history.Id] = history; };
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            try
            {
                AddList(list, connection);
                var parameters = new PluginParameters();
                foreach (var (key, names) in symbolParameters)
                    parameters[key] = names.Split(',').Select(n => PresentationCommands.FindSymbol(n, connection)).ToList();
                var window = NativeWindow.Open(type, parameters);
                if (panelSettings.Count > 0)
                {
                    var settings = window.Plugin.Settings;
                    foreach (var (name, text) in panelSettings)
                        SetByUser(settings.GetItemByName(name) ?? throw new ArgumentException($"{args[0]} has no setting {name}"), text);
                    window.Plugin.Settings = settings;
                }
                if (symbolName != null)
                    window.Plugin.CurrentSymbol = PresentationCommands.FindSymbol(symbolName, connection);
                if (ranged)
                {
                    var settings = window.Plugin.Settings;
                    var range = new DateTimeRange(DateTime.Parse(from, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal), DateTime.Parse(to, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal));
                    foreach (var item in settings.Where(i => i.Value is DateTimeRange))
                        item.Value = range;
                    window.Plugin.Settings = settings;
                    window.Plugin.Populate(window.Plugin.Parameters);
                }
                // linked=PLUG-IN: another panel that the user links with this one in one colour (its symbol printed at the end)
                NativeWindow linked = null;
                if (linkedName != null)
                {
                    var color = Application.Instance.Linking.AllColors[0];
                    window.Plugin.GetService<TradingPlatform.PresentationLayer.Plugins.Services.Linking.LinkingPluginService>().SelectedColor = color;
                    linked = NativeWindow.Open(PresentationCommands.FindPlugin(registry, linkedName) ?? throw new ArgumentException($"No plug-in named '{linkedName}'"), new PluginParameters());
                    (linked.Plugin.GetService<TradingPlatform.PresentationLayer.Plugins.Services.Linking.LinkingPluginService>() ?? throw new ArgumentException($"{linkedName} can't be linked")).SelectedColor = color;
                }
                foreach (string action in actions)
                {
                    window.Pump();
                    DialogCommands.Act(window, type, action.Substring(0, action.IndexOf('=')), action.Substring(action.IndexOf('=') + 1));
                }
                window.Run(TimeSpan.FromSeconds(seconds));
                window.Describe(Console.Out);
                // the panels that it set into its window and shows (the ladder's order table and time and sales column)
                foreach (var embedded in Application.Instance.OpenedWindows.Where(w => w.ParentWindow == window && w.Layout.Visible && !w.IsClosed))
                    embedded.Describe(Console.Out);
                // the platform's settings screen, where the panel showed it: its group and the settings' values
                if (window.Plugin.ShownPanelSettings.Settings is ICustomizable shown)
                    Console.WriteLine($"settings screen ({window.Plugin.ShownPanelSettings.Group}): {string.Join(", ", shown.Settings.Select(Describe))}");
                if (linked != null)
                    Console.WriteLine($"linked {linked.Title}: {linked.Plugin.CurrentSymbol?.Name}");
                lock (orders)
                    foreach (var order in orders.Values)
                        Console.WriteLine($"order: {order.Side} {order.OrderTypeId} {order.TotalQuantity} at {order.Price} {order.Status}");
                if (pngFolder != null)
                    foreach (string file in window.SaveImages(pngFolder))
                        Console.WriteLine("Saved " + file);
                window.Close(PluginClosingContext.Application);
                return 0;
            }
            finally
            {
                connection.Disconnect();
            }
        }

        private static string Describe(SettingItem item) =>
            item is SettingItemGroup group ? $"{group.Name} [{string.Join(", ", group.Items.Select(Describe))}]" : $"{item.Name}={(item.Value is SelectItem selected ? selected.Value : item.Value)}";

        private static Dictionary<string, string> Take(Dictionary<string, string> options, string prefix)
        {
            var taken = options.Where(o => o.Key.StartsWith(prefix)).ToDictionary(o => o.Key.Substring(prefix.Length), o => o.Value);
            foreach (string key in taken.Keys)
                options.Remove(prefix + key);
            return taken;
        }

        /// <summary>The value typed in the setting's editor: a selector's item by its value, a date, or the text in the setting's own type.</summary>
        private static void SetByUser(SettingItem item, string text)
        {
            item.ValueChangingReason = SettingItemValueChangingReason.UserInput;
            item.Value = item switch
            {
                SettingItemSelectorLocalized selector => selector.Items.FirstOrDefault(i => Convert.ToString(i.Value, CultureInfo.InvariantCulture) == text) ?? throw new ArgumentException($"{item.Name} has no item '{text}'"),
                SettingItemDateTime => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal),
                _ when item.Value is IConvertible current => Convert.ChangeType(text, current.GetType(), CultureInfo.InvariantCulture),
                _ => text,
            };
        }

        /// <summary>list=NAME:NAME,NAME: a symbol list that the user keeps in the platform (of the connection's symbols).</summary>
        public static void AddList(string list, Connection connection)
        {
            if (list != null && list.Split(':') is [string name, string symbols])
                Core.Instance.AddSymbolList(name, symbols.Split(',').Select(n => PresentationCommands.FindSymbol(n, connection)));
            else if (list != null)
                throw new ArgumentException($"list={list}: NAME:SYMBOLS");
        }
    }
}
