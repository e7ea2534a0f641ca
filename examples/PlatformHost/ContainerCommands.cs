using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace PlatformHost
{
    /// <summary>
    /// The container panels (009): opens the panels named through the platform side by side, then the container (the bind
    /// panel "inBind" or "Group Panel") with them as the platform does when they are dropped together, plays the user's
    /// part (resize=WIDTHxHEIGHT resizes the container, tab=N presses a tab) and prints the container and where each panel is.
    /// </summary>
    public static class ContainerCommands
    {
        public const string Usage = "container <inBind|Group Panel> panel=PLUG-IN ... [resize=WxH] [tab=N ...] [click=ID ...]   glue panels into a container window";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            var panels = new List<IPlugin>();
            foreach (string name in args.Where(a => a.StartsWith("panel=")).Select(a => a.Substring(6)))
            {
                var panel = Open(registry, name, null);
                panel.Window.Bounds = new Rectangle(100 + 320 * panels.Count, 100, 300, 200);
                panels.Add(panel);
            }
            var container = (NativeWindow)Open(registry, args[0], new PluginParameters().Add("Plugins", panels)).Window;
            foreach (string arg in args.Skip(1))
            {
                if (arg.StartsWith("resize="))
                {
                    var size = arg.Substring(7).Split('x').Select(int.Parse).ToArray();
                    container.Bounds = new Rectangle(container.Bounds.Location, new Size(size[0], size[1]));
                }
                else if (arg.StartsWith("tab=") && container.RenderingControls.Select(c => c.Renderer).OfType<GroupPanelTabsRenderer>().FirstOrDefault() is GroupPanelTabsRenderer tabs)
                    ((ToolBarRendererGroupPanelItem)tabs.Items[int.Parse(arg.Substring(4))]).MouseDown();
                else if (PresentationCommands.IsUserAction(arg))
                    DialogCommands.Act(container, container.Plugin.GetType(), arg.Substring(0, arg.IndexOf('=')), arg.Substring(arg.IndexOf('=') + 1));
                container.Pump();
            }
            container.Describe(Console.Out);
            Console.WriteLine($"container bounds {container.Bounds}");
            foreach (var panel in panels)
                Console.WriteLine($"{panel.Name}: {panel.Window.Bounds}{(panel.Window.Layout.Visible ? string.Empty : " hidden")}, in {panel.ParentPlugin?.Name ?? "no container"}");
            return 0;
        }

        /// <summary>Opens the plug-in (by its GetInfo or type name) as the platform does (in its workspace); returns it.</summary>
        private static IPlugin Open(ModuleRegistry registry, string name, PluginParameters parameters)
        {
            IPlugin opened = null;
            var type = PresentationCommands.FindPlugin(registry, name) ?? throw new ArgumentException($"No plug-in named '{name}' is registered");
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = Application.Instance.RegisterPlugin(type), Parameters = parameters, CommandCallback = plugin => opened = plugin });
            return opened ?? throw new ArgumentException($"No plug-in named '{name}' is registered");
        }
    }
}
