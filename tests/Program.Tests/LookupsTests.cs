using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Xunit;
using DatePickerPopup = global::DatePickerPopupPlugin.DatePickerPopupPlugin;
using SymbolListCreator = global::SymbolListCreatorPlugin.SymbolListCreatorPlugin;
using SymbolListManager = global::InstrumentListManagerPlugin.SymbolListManagerPlugin;
using TimeZoneFavorite = global::TimeZoneFavoritePlugin.TimeZoneFavoritePlugin;

namespace Program.Tests
{
    /// <summary>
    /// The lookups and pickers (issue 20), each opened from its GetInfo() in a stand-in window as its caller opens it, with
    /// the parameter keys and element ids that the module's own string getters give.
    /// </summary>
    public class LookupsTests
    {
        /// <summary>What the string getter of that name in the plug-in's module returns.</summary>
        private static string S<T>(string getter)
        {
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            return typeof(T).Assembly.GetTypes().Select(t => t.GetMethod(getter, statics, Type.EmptyTypes))
                .First(m => m != null && m.ReturnType == typeof(string)).Invoke(null, null) as string;
        }

        private static NativeWindow Open<T>(PluginParameters parameters) => NativeWindow.Open(Application.Instance.FindPlugin(Application.Instance.RegisterPlugin(typeof(T))), parameters);

        private static void Click(NativeWindow window, ButtonViewController button) => window.Browser.RaiseEvent(button.ElementId, "click");

        [Fact]
        public void DatePickerSendsTheClickedDayToTheCallbackAndCloses()
        {
            DateTime picked = default;
            var window = Open<DatePickerPopup>(new PluginParameters()
                .Add(S<DatePickerPopup>("SelectedDateParameter"), new DateTime(2024, 3, 1))
                .Add(S<DatePickerPopup>("DateSetterParameter"), new Action<DateTime>(d => picked = d)));

            window.Browser.RaiseEvent(S<DatePickerPopup>("SelectEventName"), S<DatePickerPopup>("SelectEventToken"), "not a date");
            Assert.False(window.IsClosed);

            var day = new DateTime(2024, 3, 15);
            window.Browser.RaiseEvent(S<DatePickerPopup>("SelectEventName"), S<DatePickerPopup>("SelectEventToken"), day.ToString(S<DatePickerPopup>("SelectedDateFormat"), CultureInfo.InvariantCulture));

            Assert.Equal(day, picked);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void SymbolListCreatorCreatesTheListUnderItsDefaultNameOrReportsATakenName()
        {
            var symbols = new List<Symbol>();
            var window = Open<SymbolListCreator>(new PluginParameters(S<SymbolListCreator>("SymbolsParamKey"), symbols));
            var nameBox = window.Browser.ViewControllers.OfType<TextBoxViewController>().Single();
            string name = nameBox.Text;
            Assert.StartsWith(S<SymbolListCreator>("DefaultListName"), name);

            Click(window, window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.ElementId == S<SymbolListCreator>("CreateButtonId")));

            Assert.Contains(Core.Instance.SymbolList, l => l.Name == name);
            Assert.True(window.IsClosed);

            var again = Open<SymbolListCreator>(new PluginParameters(S<SymbolListCreator>("SymbolsParamKey"), symbols));
            again.Browser.RaiseEvent(S<SymbolListCreator>("NameTextBoxId") + "_value", "input", name);
            again.Plugin.OnKeyDown(new TradingPlatform.BusinessLayer.Native.NativeKeyEventArgs(TradingPlatform.BusinessLayer.Native.NativeKey.Enter));
            Assert.Contains(Application.Instance.Notifications.MessageBoxes, m => m.Message.Contains(name));
        }

        [Fact]
        public void SymbolListManagerReturnsTheClickedListToItsCaller()
        {
            string name = "manager " + Guid.NewGuid().ToString("N");
            var list = Core.Instance.AddSymbolList(name, new List<Symbol>());
            SymbolList chosen = null;
            var window = Open<SymbolListManager>(new PluginParameters(S<SymbolListManager>("CallbackParameterKey"), new Action<SymbolList>(l => chosen = l)));

            Click(window, window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.Text == name));

            Assert.Same(list, chosen);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void FavoriteTimeZonesSetTheClickedZoneAsTheTerminalsAndClose()
        {
            var zones = new List<TradingPlatform.BusinessLayer.TimeZone>
            {
                new TradingPlatform.BusinessLayer.TimeZone(TimeZoneType.UTC, TimeZoneInfo.Utc),
                new TradingPlatform.BusinessLayer.TimeZone(TimeZoneType.TimeZoneInfo, TimeZoneInfo.CreateCustomTimeZone("Plus3", TimeSpan.FromHours(3), "(UTC+03:00) Plus Three", "Plus Three")),
            };
            int selected = 0;
            var previous = Core.Instance.TimeUtils.SelectedTimeZone;
            var window = Open<TimeZoneFavorite>(new PluginParameters()
                .Add(S<TimeZoneFavorite>("TimeZonesKey"), zones)
                .Add(S<TimeZoneFavorite>("SelectedActionKey"), new Action(() => selected++)));
            var items = window.Browser.ViewControllers.OfType<TemplateViewController>().ToList();
            Assert.Equal("Plus Three", window.Browser[items[1].ElementId + S<TimeZoneFavorite>("CitiesSuffix")].Values["InnerHtml"]);

            try
            {
                window.Browser.RaiseEvent(items[1].ElementId, S<TimeZoneFavorite>("ClickEventName"), S<TimeZoneFavorite>("ClickEventValue"));
                Assert.Same(zones[1], Core.Instance.TimeUtils.SelectedTimeZone);
            }
            finally
            {
                Core.Instance.TimeUtils.SelectedTimeZone = previous;
            }
            Assert.Equal(1, selected);
            Assert.True(window.IsClosed);
        }
    }
}
