using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Xunit;
using ConnectionScreen = global::ConnectionScreenPlugin.ConnectionScreenPlugin;
using RecentConnections = global::ConnectionScreenPlugin.RecentConnectionsCache;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The connections screen (125), opened from its GetInfo() in a stand-in window with the connection to show, on a vendor
    /// of the test's own; its parameter keys and element ids of the table that the folder lacks are their getters' names.
    /// </summary>
    public class ConnectionScreenTests
    {
        private sealed class PlainVendor : Vendor
        {
        }

        /// <summary>Registers a vendor with the connections given (one group); returns their descriptions.</summary>
        internal static List<ConnectionInfo> Vendor(params string[] names)
        {
            string vendorName = "screen vendor " + Guid.NewGuid().ToString("N");
            var infos = names.Select(n => new ConnectionInfo { Name = n, VendorName = vendorName, Group = vendorName }).ToList();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendorName, GetDefaultConnections = () => infos, GetConnectionParameters = () => new List<SettingItem>() }, () => new PlainVendor());
            return infos;
        }

        private static List<ViewController> Controllers(NativeWindow window, string typeName)
        {
            lock (window.Browser.ViewControllers)
                return window.Browser.ViewControllers.Where(c => c.GetType().Name == typeName).ToList();
        }

        /// <summary>Serves one vendor notice (&lt;vendor&gt;_info.xml) on 127.0.0.1 to the first request; returns the site's address.</summary>
        private static string ServeNotice(string vendorDescription)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (listener.Server)
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var buffer = new byte[4096];
                    stream.Read(buffer, 0, buffer.Length);
                    byte[] body = Encoding.UTF8.GetBytes($"<vendor><vendor_desc>{vendorDescription}</vendor_desc></vendor>");
                    byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
                    stream.Write(head);
                    stream.Write(body);
                }
            }) { IsBackground = true }.Start();
            return $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        }

        [Fact]
        public void ConnectingFromTheScreenShowsTheVendorsNoticeAndRemembersTheGroup()
        {
            var infos = Vendor("Screen demo");
            var info = infos[0];
            global::ConnectionScreenPlugin.ConnectionScreenViewController.VendorsSite = ServeNotice("Read this first");
            var window = Open<ConnectionScreen>(new PluginParameters("ConnectionInfoParam", info));

            // Cancel before any connection exists is taken quietly.
            Assert.True(window.Browser.RaiseEvent("setting_button_cancel", "click"));

            // The connection's group is listed, holding the connection (selected: the one the screen was opened for).
            var group = Controllers(window, "ConnectionMenu").Single(c => ((global::ConnectionScreenPlugin.ConnectionMenu)c).GetConnectionInfos().Contains(info));
            Assert.Contains("쓏", window.Browser.Elements[group.ElementId + "쓅"].Classes);

            // Connect: the vendor's notice is shown first, then the connection connects on a worker thread.
            string[] connecting = null;
            EventHandler<ConnectionStateChangedEventArgs> seen = (s, e) => { if (e.NewState == ConnectionState.Connecting && ((Connection)s).Info == info) lock (window.Browser.Elements) connecting = new[] { "connectingPlaceholder", "connectedPlaceholder" }.Select(id => window.Browser[id].Values["StyleVisibility"]).ToArray(); };
            Core.Instance.Connections.ConnectionStateChanged += seen;
            Assert.True(window.Browser.RaiseEvent("setting_button_connect", "click"));
            var notice = Application.Instance.Notifications.MessageBoxes.Single(b => b.Message == "Read this first");
            Assert.Equal(MessageBoxIconType.Warning, notice.IconType);
            Application.Instance.Notifications.Answer(notice, MessageBoxResult.OK);
            var connection = Core.Instance.Connections.All.Single(c => c.Info == info);
            SyteNoFixture.WaitFor(() => connection.State == ConnectionState.Connected);
            SyteNoFixture.WaitFor(() => { lock (window.Browser.ViewControllers) return window.Browser.ViewControllers.OfType<LabelViewController>().Any(l => l.ElementId == "ping" && l.Text?.EndsWith("ms") == true); });
            // Connecting, the connecting panel showed, not the statistics one.
            Core.Instance.Connections.ConnectionStateChanged -= seen;
            Assert.Equal(new[] { "", "hidden" }, connecting);
            // Connected: the statistics panel shows; the login, connecting and error panels are hidden (CSS visibility "hidden").
            Assert.Equal("", window.Browser["connectedPlaceholder"].Values["StyleVisibility"]);
            Assert.Equal("hidden", window.Browser["connectingPlaceholder"].Values["StyleVisibility"]);
            Assert.Equal("hidden", window.Browser["loginPlaceholder"].Values["StyleVisibility"]);
            Assert.Equal("hidden", window.Browser["errorPlaceholder"].Values["StyleVisibility"]);

            // The group is remembered among the recent ones and listed first, as a cached group; the empty-list notice goes.
            SyteNoFixture.WaitFor(() => Controllers(window, "GroupConnectionMenu").Any(c => ((global::ConnectionScreenPlugin.ConnectionMenu)c).GetConnectionInfos().Contains(info)));
            Assert.Contains(info.Group, RecentConnections.Instance.Cache);
            SyteNoFixture.WaitFor(() => { lock (window.Browser.ViewControllers) return !window.Browser.ViewControllers.OfType<LabelViewController>().Single(l => l.ElementId == "EmptyListLabelId").Visible; });

            // Cancel disconnects it.
            Assert.True(window.Browser.RaiseEvent("setting_button_cancel", "click"));
            SyteNoFixture.WaitFor(() => connection.State == ConnectionState.Disconnected);
            window.Close();
        }

        [Fact]
        public void ClosingOneOfTwoScreensLeavesTheOtherItsRecentGroups()
        {
            var first = Vendor("First screen")[0];
            var second = Vendor("Second screen")[0];
            var window = Open<ConnectionScreen>(new PluginParameters("ConnectionInfoParam", first));
            Application.Instance.Settings.SetSettingValue("connection_settings_advanced", true);
            var other = Open<ConnectionScreen>(new PluginParameters("ConnectionInfoParam", first));
            Application.Instance.Settings.SetSettingValue("connection_settings_advanced", null);

            // Ping and round-trip times show only with the advanced connection settings on (the second screen).
            Assert.Equal(new[] { false, false, true, true }, new[] { window, other }.SelectMany(w => Controllers(w, "LabelViewController").Cast<LabelViewController>().Where(l => l.ElementId is "ping" or "round_trip")).Select(l => l.Visible));
            Core.Instance.Connections.CreateConnection(first).Connect();
            SyteNoFixture.WaitFor(() => RecentConnections.Instance.Cache.Contains(first.Group));

            // One screen closed: the one still open keeps the group remembered and remembers the next one connected.
            window.Close();
            Assert.Contains(first.Group, RecentConnections.Instance.Cache);
            Core.Instance.Connections.CreateConnection(second).Connect();
            SyteNoFixture.WaitFor(() => Controllers(other, "GroupConnectionMenu").Any(c => ((global::ConnectionScreenPlugin.ConnectionMenu)c).GetConnectionInfos().Contains(second)));

            // The last screen closed lets the cache go: it forgets the groups.
            other.Close();
            Assert.Empty(RecentConnections.Instance.Cache);
        }

        [Fact]
        public void RecentGroupsKeepTheNewestTenAndTheirOrderThroughTheSettings()
        {
            var infos = Enumerable.Range(0, 11).Select(i => Vendor("Recent " + i)[0]).ToList();
            var cache = new RecentConnections();
            var removed = new List<string>();
            var updated = new List<string>();
            cache.GroupRemoved += removed.Add;
            cache.GroupUpdated += updated.Add;
            foreach (var info in infos)
                cache.AddGroup(info.Group);

            // The eleventh pushes the oldest out; using one again moves it to the newest place.
            Assert.Equal(new[] { infos[0].Group }, removed);
            cache.AddGroup(infos[1].Group);
            Assert.Equal(new[] { infos[1].Group }, updated);
            Assert.Equal(infos.Skip(2).Select(i => i.Group).Append(infos[1].Group), cache.Cache);

            // Saved and restored in that order; a group that no connection has any more is dropped.
            var settings = cache.Settings;
            settings.Add(new SettingItemString(settings[0].Name + "x", "no such group " + Guid.NewGuid()));
            var restored = new RecentConnections { Settings = settings };
            Assert.Equal(cache.Cache, restored.Cache);
        }
    }
}
