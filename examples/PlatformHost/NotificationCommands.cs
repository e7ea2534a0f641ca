using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the notification center (058): it opens the center beside the main window (window=X,Y,W,H:
    /// the main window's bounds, which the platform hands it), then connects as connect does (its order= etc.), so that
    /// the connection's trading requests and order events come in as notifications, and prints what the center shows.
    /// With popup, the platform keeps the center hidden (as the control center does) and shows the pop-up window instead.
    /// With settings, the user first edits the center's general settings (its categories and their rules) in the platform's
    /// settings screen, as generalsettingsof: hands them: the user's actions act there, before the connection.
    /// </summary>
    public static class NotificationCommands
    {
        public const string Usage = "notifications <vendor> window=X,Y,W,H [popup] [settings] [connect's options ...] [click=ID ...]   open the notification center beside the main window (or its pop-up window), connect as connect does, print the notifications";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            string window = args.FirstOrDefault(a => a.StartsWith("window="));
            if (args.Length < 1 || window == null)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            int[] b = window.Substring(7).Split(',').Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            var bounds = new Rectangle(b[0], b[1], b[2], b[3]);
            Application.Instance.SettingsManager.ActiveWindowBound = bounds;

            foreach (var offer in registry.Offers.Where(o => o.Kind == "plug-in"))
                Application.Instance.RegisterPlugin(offer.Type);
            var type = PresentationCommands.FindPlugin(registry, "NotificationCenter");
            // the key under which the platform hands the main window's bounds is the module's own (a hidden name)
            string boundsKey = (string)type.GetField("Localization_Size", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var center = NativeWindow.Open(type, new PluginParameters(boundsKey, bounds));
            NativeWindow popup = null;
            if (args.Contains("popup"))
            {
                center.Hide();
                popup = NativeWindow.Open(PresentationCommands.FindPlugin(registry, "NotificationCenterPlugin.NotificationPopupPlugin"));
            }
            var actions = args.Where(PresentationCommands.IsUserAction).ToList();
            if (args.Contains("settings"))
            {
                var screenType = PresentationCommands.FindPlugin(registry, "SettingsScreenPlugin");
                var screen = NativeWindow.Open(screenType, new PluginParameters(DialogCommands.Resolve(screenType, "@CustomizableParam"), DialogCommands.Value(screenType, "generalsettingsof:NotificationCenter", Console.Out)));
                foreach (string action in actions)
                {
                    screen.Pump();
                    DialogCommands.Act(screen, screenType, action.Substring(0, action.IndexOf('=')), action.Substring(action.IndexOf('=') + 1));
                }
                screen.Pump();
                actions.Clear();
            }
            try
            {
                int code = ConnectionCommands.Connect(registry, args.Where(a => a != window && a != "popup" && a != "settings" && !PresentationCommands.IsUserAction(a)).ToArray());
                var shown = popup ?? center;
                shown.Pump();
                foreach (string action in actions)
                {
                    DialogCommands.Act(shown, shown.Plugin.GetType(), action.Substring(0, action.IndexOf('=')), action.Substring(action.IndexOf('=') + 1));
                    shown.Pump();
                }
                shown.Plugin.OnAsyncTimer();
                shown.Describe(Console.Out);
                return code;
            }
            finally
            {
                popup?.Close(PluginClosingContext.Application);
                center.Close(PluginClosingContext.Application);
            }
        }
    }
}
