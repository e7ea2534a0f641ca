using System;
using System.IO;
using PlatformHost;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using ConfirmationPopup = global::ConfirmationPopupPlugin.ConfirmationPopupPlugin;
using PluginHover = global::PluginHoverPlugin.PluginHoverPlugin;

namespace Program.Tests
{
    /// <summary>
    /// The dialog screens (issue 21), each opened from its GetInfo() in a stand-in window as its caller opens it, with
    /// the parameter keys and element ids that the module's own string getters give.
    /// </summary>
    public class DialogTests
    {
        private static string Id<T>(string getter) => DialogCommands.Resolve(typeof(T), "@" + getter);

        [Fact]
        public void HoverPopupOpensByItsNameAsATransparentScreen()
        {
            var registry = new ModuleRegistry();
            registry.Register(typeof(PluginHover).Assembly);
            var type = PresentationCommands.FindPlugin(registry, PluginHover.GetInfo().Name);

            var window = NativeWindow.Open(type);

            Assert.IsType<PluginHover>(window.Plugin);
            Assert.True(window.Info.WindowParameters.AllowsTransparency);
            Assert.False(window.IsClosed);
        }

        [Fact]
        public void ConfirmationPopupShowsTheMessageAndRunsTheCallbackOnConfirm()
        {
            int confirmed = 0;
            var window = NativeWindow.Open(typeof(ConfirmationPopup), new PluginParameters()
                .Add(Id<ConfirmationPopup>("Message"), "Delete the list?")
                .Add(Id<ConfirmationPopup>("YesClick"), new Action(() => confirmed++)));
            Assert.Equal("Delete the list?", window.Browser[Id<ConfirmationPopup>("PopupHtmlDiv")].Values["SetHtml"]);

            window.Browser.RaiseEvent(Id<ConfirmationPopup>("SendConfirmationPopup"), Id<ConfirmationPopup>("MessageToPlugin"));

            Assert.Equal(1, confirmed);
            Assert.True(window.IsClosed);
        }
    }
}
