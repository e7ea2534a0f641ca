/*
 * Shows a caller-supplied message in a header-less popup and, when the page raises its
 * confirmation event, runs a caller-supplied callback and closes the window. Populate stores the
 * parameters that OnMessage later reads, and it also writes the message into the page. Initialize
 * registers the browser event handler. If the event arrives before any non-null Populate call, the
 * window closes without running a callback.
 */
using System;
using System.Drawing;
using PluginStrings;
using TradingPlatform.PresentationLayer.Plugins;

namespace ConfirmationPopupPlugin
{
    public class ConfirmationPopupPlugin : Plugin
    {
        private PluginParameters _pluginParameters;

        public override Size DefaultSize => new Size(446, 46);

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.ConfirmationPopupPluginTitle(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    ShowInTaskbar = false,
                    CachingBehavior = CachingBehavior.OnClose,
                    PluginType = PluginType.Indicator, 
                    WindowBehavior = NativeWindowBehavior.NOT_SINGLETON, 
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.Cursor, 
                    WindowDefaultSizeType = NativeWindowDefaultSizeType.Contextual,
                    HeaderVisible = false
                }
            };
        }

        private void OnMessage(string senderWindowName, object message)
        {
            // The callback is looked up only when the event fires, from the parameters kept by
            // Populate. If no parameters were stored, or the value is not an Action, nothing runs.
            var yesClick = _pluginParameters?.GetParam(StringTable.YesClick()) as Action;
            if (yesClick != null)
                yesClick();
            // The window closes whether or not a callback ran.
            Window?.Close();
        }

        public override void Initialize()
        {
            base.Initialize();

            // Add handlers for HTML events
            ((IHtmlBindable)Window.Browser).AddEventHandler(StringTable.SendConfirmationPopup(), StringTable.MessageToPlugin(), OnMessage, true, StringTable.SendConfirmationPopupTitle());
        }

        public override void Populate(PluginParameters args = null)
        {
            PluginParameters parameters;
            // With null args the method returns before base.Populate and before the page update,
            // so any earlier parameters stay in effect.
            if (args != null)
            {
                parameters = args;
                _pluginParameters = parameters;
            }
            else
                return;

            // The message is read with an as-cast, so a missing or non-string value is passed to
            // the page as null.
            base.Populate(args);

            // Bind HTML parameters
            ((IHtmlBindable)Window.Browser).UpdateHtml(StringTable.PopupHtmlDiv(), HtmlAction.SetHtml, parameters.GetParam(StringTable.Message()) as string);
        }
    }
}
