using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for plug-ins: opens one by its GetInfo() name in a stand-in window, gives it its
    /// parameters, runs it for the seconds asked and prints what its window shows.
    /// </summary>
    public static class PresentationCommands
    {
        /// <summary>open &lt;name&gt; [seconds=N] [png=FOLDER] [setting=KEY:VALUE] [file=PATH] [key=value ...]</summary>
        public static int Open(ModuleRegistry registry, string[] args) => Open(registry, args, Console.Out);

        public static int Open(ModuleRegistry registry, string[] args, System.IO.TextWriter output)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("open: the plug-in's name is missing");
                return 2;
            }
            // the user's part, in order, once the plug-in is open (as the dialog command plays it): click= input= event= key= wait=
            var actions = args.Skip(1).Where(IsUserAction).ToList();
            var options = ParseKeyValues(args.Skip(1).Where(a => !IsUserAction(a)));
            foreach (var offer in registry.Offers.Where(o => o.Kind == "plug-in"))
                Application.Instance.RegisterPlugin(offer.Type);
            var type = FindPlugin(registry, args[0]);
            if (type == null)
            {
                Console.Error.WriteLine($"open: no plug-in named '{args[0]}' is registered");
                return 1;
            }

            double seconds = options.Remove("seconds", out string s) ? double.Parse(s, CultureInfo.InvariantCulture) : 1;
            options.Remove("png", out string pngFolder);
            // reopen=1: the workspace keeps the plug-in's settings as it closes, and brings them back to it opened again
            bool reopen = options.Remove("reopen", out _);
            // link=NAME: the connected symbol of that name, handed to the plug-in as the platform's linking does
            options.Remove("link", out string linkedSymbol);
            // setting=KEY:VALUE: a general setting of the platform (as the dialog command sets it)
            if (options.Remove("setting", out string setting))
                Application.Instance.Settings.SetSettingValue(DialogCommands.Resolve(type, setting.Split(':')[0]), DialogCommands.Value(type, setting.Substring(setting.IndexOf(':') + 1), output));
            // file=PATH: the file that the platform's file dialogs give (as the dialog command gives it)
            if (options.Remove("file", out string dialogFile))
                (Application.Instance.OpenFileDialog, Application.Instance.SaveFileDialog) = ((name, filter, folder) => dialogFile, (name, filter) => dialogFile);
            // parameters=TYPE: the platform's typed parameters (e.g. NotificationParameters), whose properties the
            // key=value pairs of the same names set
            var parameters = options.Remove("parameters", out string typeName)
                ? (PluginParameters)Activator.CreateInstance(typeof(PluginParameters).Assembly.GetTypes().First(t => t.Name == typeName))
                : new PluginParameters();
            foreach (var option in options)
            {
                if (parameters.GetType().GetProperty(option.Key) is PropertyInfo property && property.CanWrite)
                    property.SetValue(parameters, Convert.ChangeType(option.Value, property.PropertyType, CultureInfo.InvariantCulture));
                else
                    parameters[option.Key] = option.Value;
            }

            var window = NativeWindow.Open(type, parameters);
            if (linkedSymbol != null)
                window.Plugin.CurrentSymbol = FindSymbol(linkedSymbol);
            int opened = Application.Instance.OpenedWindows.Count;
            foreach (string action in actions)
            {
                window.Pump();
                DialogCommands.Act(window, type, action.Substring(0, action.IndexOf('=')), action.Substring(action.IndexOf('=') + 1));
            }
            window.Run(TimeSpan.FromSeconds(seconds));
            if (reopen)
            {
                var kept = window.Plugin.Settings;
                window.Close(PluginClosingContext.Application);
                window = NativeWindow.Open(type, parameters);
                window.Plugin.Settings = kept;
                window.Plugin.Populate(parameters);
                window.Run(TimeSpan.FromSeconds(seconds));
                output.WriteLine("Reopened with the settings kept:");
            }
            window.Describe(output);
            // the windows that the user's actions opened (a popup that a button opens), as they show
            foreach (var popup in Application.Instance.OpenedWindows.Skip(opened).Where(w => !w.IsClosed).ToList())
                popup.Describe(output);
            if (window.ClipboardManager.Text != null)
                output.WriteLine("clipboard: " + window.ClipboardManager.Text);
            if (dialogFile != null && System.IO.File.Exists(dialogFile))
                output.WriteLine($"file {dialogFile}:{Environment.NewLine}{System.IO.File.ReadAllText(dialogFile)}");
            if (pngFolder != null)
                foreach (string file in window.SaveImages(pngFolder))
                    output.WriteLine("Saved " + file);
            window.Close(PluginClosingContext.Application);
            return 0;
        }

        public static bool IsUserAction(string arg) => arg.Split('=')[0] is "click" or "input" or "event" or "key" or "wait" or "menu"
            or "select" or "expand" or "rightclick" or "choose" or "press" or "move" or "release" or "answer" or "edit" or "bind";

        /// <summary>The plug-in (by its GetInfo name or type) that the user opens from the platform's menu: its window, which
        /// the platform keeps among its opened ones.</summary>
        public static NativeWindow OpenFromMenu(ModuleRegistry registry, string name)
        {
            var window = NativeWindow.Open(FindPlugin(registry, name) ?? throw new ArgumentException($"No plug-in named '{name}'"));
            Application.Instance.OpenedWindows.Add(window);
            return window;
        }

        /// <summary>The symbol of that name (of the connection given, else of any), none: the reason.</summary>
        public static Symbol FindSymbol(string name, Connection connection = null) =>
            Core.Instance.Symbols.FirstOrDefault(x => (connection == null || x.Connection == connection) && x.Name == name) ?? throw new ArgumentException($"No symbol named '{name}'");

        /// <summary>The panel or screen plug-in (a Plugin) whose GetInfo() gives this name (or whose type has it).</summary>
        public static Type FindPlugin(ModuleRegistry registry, string name)
        {
            foreach (var offer in registry.Offers.Where(o => o.Kind == "plug-in"))
            {
                var getInfo = offer.Type.GetMethod("GetInfo", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, Type.EmptyTypes);
                if (getInfo?.Invoke(null, null) is PluginInfo info && info.Name == name || offer.Name == name || offer.Type.FullName == name)
                    return offer.Type;
            }
            return null;
        }

        /// <summary>Reads key=value arguments (a later key wins, but act= actions add up, in order).</summary>
        public static Dictionary<string, string> ParseKeyValues(IEnumerable<string> args)
        {
            var values = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (string arg in args)
            {
                int i = arg.IndexOf('=');
                if (i <= 0)
                    throw new ArgumentException($"'{arg}' is not key=value");
                string key = arg.Substring(0, i);
                values[key] = key == "act" && values.TryGetValue(key, out string earlier) ? earlier + ";" + arg.Substring(i + 1) : arg.Substring(i + 1);
            }
            return values;
        }
    }
}
