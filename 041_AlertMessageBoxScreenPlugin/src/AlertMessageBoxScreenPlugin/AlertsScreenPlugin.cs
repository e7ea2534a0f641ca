/*
 * Shows a topmost standalone window that stacks incoming alert messages. Populate adds a template
 * for each message, refreshes a count label and plays the default alert sound. When the window is
 * hidden, both the rendered list and the in-memory list are cleared, so counting restarts with the
 * next message. Initialize must run before Populate, which uses the label it creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using StringTable;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.Sounds;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace AlertMessageBoxScreenPlugin;

public class AlertsScreenPlugin: Plugin, ILocalizable
{
    /// <summary>
    /// Static, so it is shared across instances, and it is only ever incremented. Element ids
    /// therefore stay distinct even after the message list is cleared.
    /// </summary>
    private static int AlertCounter = 0;
    /// <summary>
    /// Holds the messages shown since the window last became visible; only its Count is read.
    /// </summary>
    private readonly List<string> _messageBoxMessages = new List<string>();

    public AlertsScreenPlugin() {}

    public override Size DefaultSize { get { return new Size(400, 240); } }

    public static PluginInfo GetInfo()
    {
        return new PluginInfo
        {
            Name = StringDecoder.PluginName(),
            Title = loc.key(StringDecoder.TitleKey()),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                WindowBehavior = NativeWindowBehavior.Standalone,
                CachingBehavior = CachingBehavior.CacheAfterClose,
                Topmost = true,
                HeaderVisible = true,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.Screen,
                CloseButtonOffsetX = 12,
            }
        };
    }
    private ButtonViewController _closeButton;
    private LabelViewController _totalMessagesLabel;


    public override void Initialize()
    {
        base.Initialize();
        Window.VisibleChangedNative += WindowOnVisibleChangedNative;

        _closeButton = new ButtonViewController(Window.Browser, StringDecoder.CloseButtonId());
        _closeButton.Initialize();
        _closeButton.Click += CloseButtonOnClick;
        _totalMessagesLabel = new LabelViewController(Window.Browser, StringDecoder.TotalMessagesLabelId());
        _totalMessagesLabel.Initialize();
    }

    private void WindowOnVisibleChangedNative(INativeWindow obj)
    {
        // Clearing only on hide means a cached window that is reopened starts with no old alerts.
        if (!obj.IsVisibleNative)
        {
            Window.Browser.UpdateHtml(StringDecoder.MessagesContainerId(), HtmlAction.Clear);
            _messageBoxMessages.Clear();
        }
    }

    private void CloseButtonOnClick(object sender, EventArgs e)
    {
        Window.Close();
    }

    public override void Populate(PluginParameters args = null)
    {
        if (args is MessageBoxParameters parameters) {
            var message = parameters.Message;
            // For example, a counter of 3 builds the prefix followed by "3", and the counter
            // becomes 4.
            var id = $"{StringDecoder.MessageIdPrefix()}{AlertCounter++}";
            Window.Browser.InsertTemplate(StringDecoder.AlertTemplateName(), id);
            Window.Browser.UpdateHtml(id + StringDecoder.MessageSpanSelector(), HtmlAction.InsertAdjacentHtml, message);
            _messageBoxMessages.Add(message);
            // The first message gets fixed text; the second makes Count 2, which gives the prefix,
            // "2", then the suffix.
            if (_messageBoxMessages.Count > 1)
            {
                _totalMessagesLabel.Text = $"{StringDecoder.MessagesCountPrefix()}{_messageBoxMessages.Count}{StringDecoder.MessagesCountSuffix()}";
            } else
            {
                _totalMessagesLabel.Text = StringDecoder.SingleMessageText();
            }
            Application.Instance.SendCommand(new ApplicationCommandPlaySound { SoundName = Sound.DefaultAlert });
        }
    }

    public override void OnKeyDown(NativeKeyEventArgs ev)
    {
        // Return closes the window and is marked handled so the base class does not act on it;
        // other keys pass through.
        if (ev.Key == NativeKey.Return)
        {
            Window.Close();
            ev.Handled = true;
        }
        else
        {
            base.OnKeyDown(ev);
        }
    }

    public override void Localize()
    {
        base.Localize();

        // The null check lets Localize run before Initialize has created the button.
        if (_closeButton != null)
        {
            _closeButton.Text = loc._(StringDecoder.CloseText(), null, StringDecoder.CloseLocalizationKey());
        }
    }
}
