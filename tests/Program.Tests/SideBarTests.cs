using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Xunit;
using SideBar = global::SideBarPlugin.SideBarPlugin;
using HidableIcon = global::SideBarPlugin.ViewControllers.HidableIconControler;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The side bar (044), opened as the control center opens it with the platform's plug-in list. Its parameter keys and
    /// custom-property keys are its own `Res` names (the folder lacks their values).
    /// </summary>
    public class SideBarTests
    {
        /// <summary>A tool that the side bar lists (with a creation button; symbol tools also open for a symbol).</summary>
        private static PluginInfo Tool(string title, PluginGroup group, bool forSymbols = false)
        {
            var properties = new Dictionary<string, object> { ["HiddenCreationButton"] = true };
            if (forSymbols)
                properties["SupportSymbols"] = true;
            return new PluginInfo { Name = title + " " + Guid.NewGuid().ToString("N"), Title = title, ShortName = title.Substring(0, 2), Group = group, CustomProperties = properties };
        }

        private static NativeWindow OpenSideBar(List<IPluginInfoBase> tools, string defaultMode = null) =>
            Open<SideBar>(new PluginParameters("AllPluginsParam", tools).Add("PluginWindowFactoryActionParam", new Action(() => { })).Add("DefaultMode", defaultMode));

        private static List<HidableIcon> Icons(NativeWindow window) => window.Browser.ViewControllers.OfType<HidableIcon>().Where(i => !i.IsRemoved).ToList();

        [Fact]
        public void ToolsAreGroupedFilteredHiddenAndShownAndAClickOpensOne()
        {
            var chart = Tool("Chart Alpha", PluginGroup.Trading);
            var dom = Tool("DOM Beta", PluginGroup.Trading);
            var news = Tool("News Gamma", PluginGroup.Information);
            var noButton = new PluginInfo { Name = "No button " + Guid.NewGuid().ToString("N"), Title = "No button", ShortName = "NB", CustomProperties = new Dictionary<string, object>() };
            var window = OpenSideBar(new List<IPluginInfoBase> { chart, dom, news, noButton });
            Assert.Equal(new[] { chart.Name, dom.Name, news.Name }.OrderBy(n => n), Icons(window).Select(i => i.PluginInfo.Name).OrderBy(n => n));

            // The search box filters the tools on the next timer tick.
            PlatformHost.DialogCommands.Act(window, typeof(SideBar), "input", "search: BETA");
            window.Plugin.OnAsyncTimer();
            Assert.Equal(new[] { dom.Name }, Icons(window).Select(i => i.PluginInfo.Name));
            PlatformHost.DialogCommands.Act(window, typeof(SideBar), "input", "search:");
            window.Plugin.OnAsyncTimer();

            // "Hide" in an icon's menu removes it and keeps that in the general settings.
            var chartIcon = Icons(window).Single(i => i.PluginInfo == chart);
            Assert.True(window.Browser.RaiseEvent(chartIcon.ElementId, "contextmenu"));
            var hide = chartIcon.ContextMenu.Items[1];
            Assert.True(hide.Visible);
            hide.Action(hide);
            Assert.DoesNotContain(Icons(window), i => i.PluginInfo == chart);
            var saved = SideBar.GeneralSettings.Single(s => s.Name == "PluginsVisibility");
            Assert.Contains((List<SettingItem>)saved.Value, s => s.Name == chart.Name && Equals(s.Value, false));

            // "Show hidden" lists it again, marked; "show" in its menu brings it back.
            Assert.True(window.Browser.RaiseEvent("showHidden", "click"));
            chartIcon = Icons(window).Single(i => i.PluginInfo == chart);
            Assert.True(chartIcon.IsHidden);
            window.Browser.RaiseEvent(chartIcon.ElementId, "contextmenu");
            var show = chartIcon.ContextMenu.Items[2];
            Assert.True(show.Visible);
            show.Action(show);
            Assert.False(chartIcon.IsHidden);
            Assert.Contains((List<SettingItem>)SideBar.GeneralSettings.Single(s => s.Name == "PluginsVisibility").Value, s => s.Name == chart.Name && Equals(s.Value, true));
            window.Browser.RaiseEvent("showHidden", "click");

            // A click on a tool asks the platform to open it, and the side bar closes.
            ApplicationCommandOpenPlugin opened = null;
            Action<ApplicationCommand> sent = c => opened = c as ApplicationCommandOpenPlugin ?? opened;
            Application.Instance.CommandSent += sent;
            try
            {
                window.Browser.RaiseEvent(Icons(window).Single(i => i.PluginInfo == news).ElementId, "click");
            }
            finally
            {
                Application.Instance.CommandSent -= sent;
            }
            Assert.Equal(news.Name, opened.Name);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void SearchListsAConnectionsSymbolsAndOpensAToolForOne()
        {
            string name = "SB" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
            var symbol = ScreensTests.Symbols(name + "Z6", "OTHER" + name)[0];
            var chart = Tool("Chart", PluginGroup.Trading, forSymbols: true);
            Application.Instance.RegisterPlugin(typeof(SymbolTool));
            // A tool whose GetInfo gives no title (as many modules' do).
            var tool = new PluginInfo { Name = SymbolTool.Name, ShortName = "ST", CustomProperties = new Dictionary<string, object> { ["HiddenCreationButton"] = true, ["SupportSymbols"] = true } };

            // Opened in search mode with the text: each connected connection is searched on a worker thread.
            var window = OpenSideBar(new List<IPluginInfoBase> { chart, tool }, name.ToLowerInvariant() + "z");
            // The rows are added on the search's worker thread: a copy of the list is read (ToArray doesn't refuse a list that changes).
            IList<object> Rows() => window.Browser.ViewControllers.ToArray().Where(c => c?.GetType().Name == "SymbolRowController").Cast<object>().ToList();
            // The row comes before its name is written: both are waited for.
            SyteNoFixture.WaitFor(() => Rows().Count == 1 && window.Browser.Elements.ContainsKey(((ViewController)Rows()[0]).ElementId + "_name"));
            var row = (ViewController)Rows().Single();
            Assert.Contains("<b>" + name + "Z</b>6", window.Browser.Elements[row.ElementId + "_name"].Values.Values);

            // Expanding the symbol shows the tools that open for a symbol; a click opens that tool for it.
            Assert.True(window.Browser.RaiseEvent(row.ElementId, "쒊"));
            var icons = window.Browser.ViewControllers.OfType<PluginIconSmallViewController>().Where(i => i.Symbol == symbol).ToList();
            Assert.Equal(new[] { chart.Name, tool.Name }.OrderBy(n => n), icons.Select(i => i.PluginInfo.Name).OrderBy(n => n));
            window.Browser.RaiseEvent(icons.Single(i => i.PluginInfo == tool).ElementId, "click");
            Assert.Contains(Application.Instance.OpenedWindows.ToList(), w => w.Plugin is SymbolTool opened && opened.CurrentSymbol == symbol);
            window.Close();
        }

        [Fact]
        public void ExitClosesTheControlCenterAndOpensNoWebSite()
        {
            Application.Instance.BrandingInformation.OfficialWebSite = "http://127.0.0.1:9/site";
            var window = OpenSideBar(new List<IPluginInfoBase>());
            var sent = new List<ApplicationCommand>();
            Action<ApplicationCommand> record = sent.Add;
            Application.Instance.CommandSent += record;
            try
            {
                Assert.True(window.Browser.RaiseEvent("exit_button", "click"));
            }
            finally
            {
                Application.Instance.CommandSent -= record;
            }
            Assert.True(window.IsClosed);
            Assert.Contains(sent, c => c is ApplicationCommandCloseControlCenter);
            Assert.DoesNotContain("http://127.0.0.1:9/site", Application.Instance.Environment.OpenedUrls);
        }

        private sealed class SymbolTool : Plugin
        {
            public static readonly string Name = "Symbol tool " + Guid.NewGuid().ToString("N");

            public static PluginInfo GetInfo() => new PluginInfo { Name = Name, Title = "Symbol tool" };
        }
    }
}
