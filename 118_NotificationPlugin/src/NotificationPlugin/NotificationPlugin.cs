/*
 * Shows a short-lived, always-on-top notification window. Populate writes the title, text and
 * optional image into the page and adds a style to the container. Timer ticks then hide the
 * message and later close the window. animationCount counts ticks while the message is shown.
 * HideMessage removes the style and arms autoClosingCount, and when that counter reaches zero the
 * window's thread runs Close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using Resources;

namespace NotificationPlugin
{
    public class NotificationPlugin : Plugin
    {
        private const String NOTIFICATION_HTML = "notification_base";
        private const String BUTTON_CLOSE = "close";

        private const int ANIMATION_COUNT_DEFAULT = 4;

        private int animationCount;
        private bool messageShown;
        private int autoClosingCount;

        public override Size DefaultSize => new Size(260, 160);

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.AlwaysOnTop,
                    CachingBehavior = CachingBehavior.InMemory,
                    ShowInTaskbar = false,
                    AllowsTransparency = true
                },
                CustomProperties = new Dictionary<String, Object>
                {
                    { StringTable.CustomPropertyKey(), true }
                }
            };
        }

        public override void Initialize()
        {
            base.Initialize();

            // A click on the container calls HideMessage, so it starts the same countdown to
            // closing that a timeout does.
            Window.Browser.AddEventHandler(StringTable.ContainerId(), StringTable.ClickEvent(), HandleWindowClick, true, StringTable.HandlerKey());
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // Resetting the counters cancels any pending auto-close: at 0 the countdown stops, and
            // with messageShown true, a Close that is already queued does nothing.
            messageShown = true;
            animationCount = 0;
            autoClosingCount = 0;
            Window.BringToFront();

            NotificationParameters p = args as NotificationParameters;
            // Without NotificationParameters the old content stays and the show style is not
            // added, but the counters still run, so the window hides and closes on schedule.
            if (p == null)
            {
                return;
            }

            Window.Browser.UpdateHtml(StringTable.TitleId(), HtmlAction.InnerHtml, p.Title);
            Window.Browser.UpdateHtml(StringTable.TextId(), HtmlAction.InnerHtml, p.Text);

            if (!String.IsNullOrEmpty(p.Image))
            {
                Window.Browser.UpdateHtml(StringTable.ImageId(), HtmlAction.Source, p.Image);
            }

            Window.Browser.UpdateHtml(StringTable.ContainerId(), HtmlAction.AddStyle, StringTable.ShowStyle());
        }

        private void HandleWindowClick(String action, Object data)
        {
            HideMessage();
        }

        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();

            if (autoClosingCount > 0)
            {
                autoClosingCount--;
                if (autoClosingCount == 0)
                {
                    // Close the window from its UI thread
                    Window.InvokeAsync(Close);
                }
            }

            // With the pre-increment, ticks 1 to 4 are not above 4, so the fifth tick after
            // Populate hides the message. It also arms the countdown, which reaches 0 on the
            // eighth tick.
            if (messageShown && ++animationCount > ANIMATION_COUNT_DEFAULT)
            {
                HideMessage();
            }
        }

        private void HideMessage()
        {
            Window.Browser.UpdateHtml(StringTable.ContainerId(), HtmlAction.RemoveStyle, StringTable.ShowStyle());
            animationCount = 0;
            messageShown = false;
            autoClosingCount = 3;
        }

        private Boolean Close()
        {
            // This guard skips the close when Populate has shown a new message after this call was
            // queued.
            if (!messageShown)
            {
                Window.Close(default(PluginClosingContext));
            }

            return false;
        }
    }
}
