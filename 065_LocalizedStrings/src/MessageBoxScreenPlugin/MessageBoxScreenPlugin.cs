/*
 * Shows a message box in a single-instance, topmost plugin window rendered through an embedded
 * browser page, and reports the user's choice through the callback carried in
 * MessageBoxParameters. Initialize hooks the load sound and applies the show-image setting.
 * Populate then fills in the message, any additional lines, an optional "next time" checkbox, the
 * buttons and the icon; buildDialog picks the buttons and records label keys in localeMapping,
 * which Localize then translates. Every button click and the Escape and Enter keys go through
 * OnDialogCanceledByUserButtonClicked, which removes the click handlers, invokes the callback,
 * clears it and closes the window. Window_ClosedNative reports Cancel when the window closes while
 * a callback is still set.
 */
namespace MessageBoxScreenPlugin
{
    using System;
    using System.Collections.Generic;

    using LocalizedStrings;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;


    /// <summary>
    /// Implements the Message Box Screen plugin.
    /// </summary>
    public sealed class MessageBoxScreenPlugin : Plugin, ILocalizable
    {
        /// <summary>
        /// Parameters from the last Populate call. It stays null until then, which makes the button
        /// handler return early. It carries the result callback and also receives the checkbox
        /// state.
        /// </summary>
        private MessageBoxParameters MessageBoxData;
        /// <summary>
        /// Created only when AllowShowNextTime is set, and Localize skips it while null. A later
        /// Populate does not reset it.
        /// </summary>
        private CheckBoxViewController chbxDoNotShowNextTime;
        /// <summary>
        /// Maps a label id, without its element prefix, to the localization key for that label.
        /// buildDialog replaces it with a new dictionary each time, so labels from an earlier
        /// button set are not reapplied.
        /// </summary>
        private Dictionary<string, string> localeMapping;

        /// <summary>
        /// Returns information about the plugin.
        /// </summary>
        /// <returns></returns>
        public static PluginInfo GetInfo()
        {
            // The name comes straight from the string table, while the title is wrapped with
            // loc.key. The window opens centred on the primary screen and stays on top.
            return new PluginInfo
            {
                Name = StringTable.NAME(),
                Title = loc.key(StringTable.TITLE_KEY()),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.SingleInstance,
                    CachingBehavior = CachingBehavior.NotCachable,
                    Topmost = true,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterOfThePrimaryScreen,
                    CloseButtonOffsetX = 12,
                },
            };
        }

        /// <summary>
        /// Default window size.
        /// </summary>
        public override System.Drawing.Size DefaultSize => new(400, 800);

        /// <summary>
        /// Initializes plugin
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Subscribed before any Populate call, so the alert sound plays when the window
            // finishes loading.
            Window.WindowLoadedNative += Window_WindowLoadedNative;

            setImage();
        }

        private void setImage()
        {
            // Stays false when the setting is missing or is not a bool, which makes the code below
            // remove the images class.
            bool showImage = false;
            object imageSettings = Application.Instance.Settings.GetSettingValue(StringTable.SHOW_IMAGE());
            if (imageSettings is bool isBool)
            {
                showImage = isBool;
            }

            if (showImage)
            {
                // Both branches act on the same element and class, so the call can repeat whenever
                // settings change and the class always ends up matching the current value.
                Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_CONTAINER_ELEMENT_ID(), HtmlAction.AddClass, StringTable.MESSAGE_BOX_CONTAINER_CLASS_IMAGES());
            }
            else
            {
                Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_CONTAINER_ELEMENT_ID(), HtmlAction.RemoveClass, StringTable.MESSAGE_BOX_CONTAINER_CLASS_IMAGES());
            }
        }

        /// <summary>
        /// Message Box Screen data exchange
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            // Any other parameter type, including null, leaves the window unchanged and keeps the
            // previous MessageBoxData.
            if (!(args is MessageBoxParameters messageBox))
            {
                return;
            }

            MessageBoxData = messageBox;
            // Replaces each NEW_LINE occurrence with the template's line-break text, because the
            // message is inserted with SetHtml. A null or empty message becomes an empty string.
            string message = !string.IsNullOrEmpty(MessageBoxData.Message) ? MessageBoxData.Message.Replace(StringTable.NEW_LINE(), StringTable.MESSAGE_BOX_TEMPLATE_NEW_LINE()) : string.Empty;

            // Clearing the content before inserting the template keeps a repeated Populate from
            // stacking a second copy of the message.
            Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_CONTENT_ID(), HtmlAction.SetHtml, string.Empty);
            Window.Browser.InsertTemplate(StringTable.MESSAGE_BOX_TEMPLATE_ID(), StringTable.MESSAGE_BOX_TEMPLATE_TEXT());
            Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_MESSAGE_ID(), HtmlAction.SetHtml, message);

            // Any earlier subscription is removed first, so repeated calls fire
            // Window_ClosedNative only once.
            Window.ClosedNative -= this.Window_ClosedNative;
            Window.ClosedNative += this.Window_ClosedNative;
            if (MessageBoxData.AdditionalErrorStrings != null)
            {
                for (int index = 0; index < MessageBoxData.AdditionalErrorStrings.Count; ++index)
                {
                    // Each extra line gets its own element id: the prefix plus the zero-based
                    // index. For example, the third line uses the prefix followed by 2, and its
                    // text element id adds the text suffix.
                    string messageId = $"{StringTable.MESSAGE_BOX_ADDITIONAL_MESSAGE_PREFIX()}{index}";

                    Window.Browser.InsertTemplate(StringTable.MESSAGE_BOX_TEMPLATE_MESSAGE_ID(), messageId);

                    this.Window.Browser.UpdateHtml(messageId, HtmlAction.RemoveClass, StringTable.MESSAGE_BOX_CONTAINER_ROW());
                    this.Window.Browser.UpdateHtml(messageId + StringTable.MESSAGE_BOX_TEXT_SUFFIX_ID(), HtmlAction.SetHtml, MessageBoxData.AdditionalErrorStrings[index]);
                }
            }

            // The buttons area is emptied here because buildDialog appends the button template
            // rather than replacing it.
            Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_BUTTONS_ID(), HtmlAction.SetHtml, string.Empty);

            if (MessageBoxData.AllowShowNextTime)
            {
                addDontAskNextTimeCheckbox();
            }

            // The switch has only a default branch, so every button value goes through
            // buildDialog.
            switch (MessageBoxData.Buttons)
            {
                default:
                    // Localize runs after buildDialog refills localeMapping, so it labels the
                    // checkbox and the current buttons.
                    buildDialog(messageBox);
                    this.Localize();

                    // The icon element first loses the generic icon class, then gets one class for
                    // its type. None leaves the icon untouched, and a type not listed only has the
                    // class removed.
                    if (messageBox.IconType != MessageBoxIconType.None)
                    {
                        Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_ICON_ID(), HtmlAction.RemoveClass, StringTable.MESSAGE_BOX_ICON_CLASS());
                        switch (messageBox.IconType)
                        {
                            default:
                                break;
                            case MessageBoxIconType.Information:
                                this.Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_ICON_ID(), HtmlAction.AddClass, StringTable.MESSAGE_BOX_ICON_INFO());
                                break;
                            case MessageBoxIconType.Warning:
                                this.Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_ICON_ID(), HtmlAction.AddClass, StringTable.MESSAGE_BOX_TEMPLATE_MESSAGE_ID());
                                break;
                            case MessageBoxIconType.Question:
                                this.Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_ICON_ID(), HtmlAction.AddClass, StringTable.MESSAGE_BOX_ICON_QUESTION());
                                break;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Applies localization for all plugin controls
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            if (chbxDoNotShowNextTime != null)
            {
                // Passes the label key together with the default-text string, so the checkbox
                // shows the translation instead of the raw key set in addDontAskNextTimeCheckbox.
                chbxDoNotShowNextTime.Label = loc._(StringTable.MESSAGE_BOX_NEXT_TIME_LABEL_KEY(), default, StringTable.LOCALIZE_TO_DEFAULT());
            }

            if (localeMapping != null && localeMapping.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in localeMapping)
                {
                    // Each element id is the text prefix plus the mapping key. For example, the
                    // entry keyed by MESSAGE_BOX_SUCCESS_LABEL_ID updates the prefix plus that id
                    // with the translated label.
                    this.Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_TEXT_PREFIX_ID() + kvp.Key, HtmlAction.SetHtml, TradingPlatform.BusinessLayer.loc._(kvp.Value, default, StringTable.LOCALIZE_TO_DEFAULT()));
                }
            }
        }

        /// <summary>
        /// When special key is pressed
        /// </summary>
        /// <param name="ev">Keyboard event context.</param>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // Escape and Enter each send their own id to the shared button handler; the result
            // depends on whether that id equals one the handler compares against, and any other id
            // yields Cancel. Handled is set so the base class does not also process the key.
            if (ev.Key == NativeKey.Escape)
            {
                OnDialogCanceledByUserButtonClicked(StringTable.ESCAPE_KEY_BUTTON_ID(), null);
                ev.Handled = true;
                return;
            }

            if (ev.Key == NativeKey.Enter)
            {
                OnDialogCanceledByUserButtonClicked(StringTable.ENTER_KEY_BUTTON_ID(), null);
                ev.Handled = true;
                return;
            }

            base.OnKeyDown(ev);
        }

        private void ChbxDoNotShowNextTime_ValueChanged(ViewController sender)
        {
            // MessageBoxData is the same object the caller passed to Populate, so the caller reads
            // the checkbox choice from its own parameters.
            MessageBoxData.NotShowNextTime = chbxDoNotShowNextTime.Checked;
        }

        private void DetermineDialogIcon(MessageBoxImage icon)
        {
        }

        private void buildDialog(MessageBoxParameters msgBoxData)
        {
            // A fresh dictionary drops labels left over from an earlier button set.
            localeMapping = new Dictionary<string, string>();
            switch (msgBoxData.Buttons)
            {
                // Button values not listed add no buttons and leave localeMapping empty, so
                // Localize writes no button labels.
                default:
                    break;
                // OK: only the success button is labelled and wired; the refuse and cancel buttons
                // are hidden.
                case MessageBoxButton.OK:
                    Window.Browser.InsertTemplate(StringTable.MESSAGE_BOX_TEMPLATE_BUTTONS_ID(), StringTable.MESSAGE_BOX_TEMPLATE_BUTTONS(), null, HtmlInsertPosition.AppendToTarget);

                    this.localeMapping[StringTable.MESSAGE_BOX_SUCCESS_LABEL_ID()] = loc.key(msgBoxData.SuccessButtonCustomText ?? StringTable.DEFAULT_MESSAGE_BOX_OK_BUTTON_LABEL());

                    Window.Browser.AddEventHandler(StringTable.MESSAGE_BOX_SUCCESS_BUTTON_ID(), StringTable.ON_CLICK_EVENT(), OnDialogCanceledByUserButtonClicked, true, StringTable.SHOW_BUSY_MARKER());
                    Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_REFUSE_BUTTON_ID(), HtmlAction.Hide, StringTable.MESSAGE_BOX_HIDE_VALUE());
                    Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_CANCEL_BUTTON_ID(), HtmlAction.Hide, StringTable.MESSAGE_BOX_HIDE_VALUE());
                    break;

                // OK/Cancel: the refuse button is hidden. The cancel label takes
                // RefuseButtonCustomText when it is set.
                case MessageBoxButton.OKCancel:
                    Window.Browser.InsertTemplate(StringTable.MESSAGE_BOX_TEMPLATE_BUTTONS_ID(), StringTable.MESSAGE_BOX_TEMPLATE_BUTTONS(), null, HtmlInsertPosition.AppendToTarget);
                    this.localeMapping[StringTable.MESSAGE_BOX_SUCCESS_LABEL_ID()] = loc.key(msgBoxData.SuccessButtonCustomText ?? StringTable.DEFAULT_MESSAGE_BOX_OK_BUTTON_LABEL());
                    this.localeMapping[StringTable.MESSAGE_BOX_CANCEL_LABEL_ID()] = loc.key(msgBoxData.RefuseButtonCustomText ?? StringTable.DEFAULT_MESSAGE_BOX_CANCEL_BUTTON_LABEL());
                    Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_REFUSE_BUTTON_ID(), HtmlAction.Hide, StringTable.MESSAGE_BOX_HIDE_VALUE());
                    Window.Browser.AddEventHandler(StringTable.MESSAGE_BOX_SUCCESS_BUTTON_ID(), StringTable.ON_CLICK_EVENT(), OnDialogCanceledByUserButtonClicked, true, StringTable.SHOW_BUSY_MARKER());
                    Window.Browser.AddEventHandler(StringTable.MESSAGE_BOX_CANCEL_BUTTON_ID(), StringTable.ON_CLICK_EVENT(), OnDialogCanceledByUserButtonClicked, true, StringTable.SHOW_BUSY_MARKER());
                    break;

                // Yes/No: the cancel button is hidden, and the success and refuse buttons are
                // wired.
                case MessageBoxButton.YesNo:
                    Window.Browser.InsertTemplate(StringTable.MESSAGE_BOX_TEMPLATE_BUTTONS_ID(), StringTable.MESSAGE_BOX_TEMPLATE_BUTTONS(), null, HtmlInsertPosition.AppendToTarget);
                    this.localeMapping[StringTable.MESSAGE_BOX_SUCCESS_LABEL_ID()] = loc.key(msgBoxData.SuccessButtonCustomText ?? StringTable.DEFAULT_MESSAGE_BOX_YES_BUTTON_LABEL());
                    this.localeMapping[StringTable.MESSAGE_BOX_REFUSE_LABEL_ID()] = loc.key(msgBoxData.RefuseButtonCustomText ?? StringTable.DEFAULT_MESSAGE_BOX_NO_BUTTON_LABEL());
                    Window.Browser.UpdateHtml(StringTable.MESSAGE_BOX_CANCEL_BUTTON_ID(), HtmlAction.Hide, StringTable.MESSAGE_BOX_HIDE_VALUE());
                    Window.Browser.AddEventHandler(StringTable.MESSAGE_BOX_SUCCESS_BUTTON_ID(), StringTable.ON_CLICK_EVENT(), OnDialogCanceledByUserButtonClicked, true, StringTable.SHOW_BUSY_MARKER());
                    Window.Browser.AddEventHandler(StringTable.MESSAGE_BOX_REFUSE_BUTTON_ID(), StringTable.ON_CLICK_EVENT(), OnDialogCanceledByUserButtonClicked, true, StringTable.SHOW_BUSY_MARKER());
                    break;

                // Yes/No/Cancel wires all three buttons. The cancel label always uses the default
                // text and ignores any custom text.
                case MessageBoxButton.YesNoCancel:
                    Window.Browser.InsertTemplate(StringTable.MESSAGE_BOX_TEMPLATE_BUTTONS_ID(), StringTable.MESSAGE_BOX_TEMPLATE_BUTTONS(), null, HtmlInsertPosition.AppendToTarget);
                    this.localeMapping[StringTable.MESSAGE_BOX_SUCCESS_LABEL_ID()] = loc.key(
                        msgBoxData.SuccessButtonCustomText ??
                        StringTable.DEFAULT_MESSAGE_BOX_YES_BUTTON_LABEL());
                    this.localeMapping[StringTable.MESSAGE_BOX_REFUSE_LABEL_ID()] =
                        loc.key(msgBoxData.RefuseButtonCustomText ??
                                StringTable.DEFAULT_MESSAGE_BOX_NO_BUTTON_LABEL());
                    this.localeMapping[StringTable.MESSAGE_BOX_CANCEL_LABEL_ID()] =
                        loc.key(StringTable.DEFAULT_MESSAGE_BOX_CANCEL_BUTTON_LABEL());
                    this.Window.Browser.AddEventHandler(StringTable.MESSAGE_BOX_SUCCESS_BUTTON_ID(),
                        StringTable.ON_CLICK_EVENT(),
                        this.OnDialogCanceledByUserButtonClicked, true, StringTable.SHOW_BUSY_MARKER());
                    this.Window.Browser.AddEventHandler(StringTable.MESSAGE_BOX_CANCEL_BUTTON_ID(),
                        StringTable.ON_CLICK_EVENT(),
                        this.OnDialogCanceledByUserButtonClicked, true, StringTable.SHOW_BUSY_MARKER());
                    this.Window.Browser.AddEventHandler(StringTable.MESSAGE_BOX_REFUSE_BUTTON_ID(),
                        StringTable.ON_CLICK_EVENT(),
                        this.OnDialogCanceledByUserButtonClicked, true, StringTable.SHOW_BUSY_MARKER());
                    break;
            }
        }

        /// <summary>
        /// Shared by every button and key. The element id picks the result (the success button
        /// answers OK on an OK or OK/Cancel dialog), and any unknown id yields Cancel.
        /// </summary>
        private void OnDialogCanceledByUserButtonClicked(string id, object arg)
        {
            // With no Populate call yet, the handler does nothing and the window stays open.
            if (this.MessageBoxData == null)
            {
                return;
            }

            // Handlers are removed before the callback runs, so further clicks on the buttons are
            // no longer handled by this method.
            this.clearEventHandlers();

            try
            {
                switch (id)
                {
                    // The when clauses compare against strings read at run time, since case labels
                    // must be constants. For example, the success button answers Yes on a Yes/No
                    // dialog and OK on an OK/Cancel dialog.
                    case var _ when id == StringTable.MESSAGE_BOX_SUCCESS_BUTTON_ID():
                        this.MessageBoxData.Callback?.Invoke(this.MessageBoxData.Buttons is MessageBoxButton.OK or MessageBoxButton.OKCancel ? MessageBoxResult.OK : MessageBoxResult.Yes);
                        break;
                    case var _ when id == StringTable.MESSAGE_BOX_OK_BUTTON_ID():
                        this.MessageBoxData.Callback?.Invoke(MessageBoxResult.OK);
                        break;
                    case var _ when id == StringTable.MESSAGE_BOX_REFUSE_BUTTON_ID():
                        this.MessageBoxData.Callback?.Invoke(MessageBoxResult.No);
                        break;
                    default:
                        this.MessageBoxData.Callback?.Invoke(MessageBoxResult.Cancel);
                        break;
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown by the callback are logged and not rethrown, so the callback
                // is still cleared and the window still closes.
                Core.Instance.Loggers.Log(e);
            }

            // Clearing the callback before Close means Window_ClosedNative, if Close raises it,
            // finds no callback and does not report Cancel after the real result.
            this.MessageBoxData.Callback = null;
            Window?.Close();
        }

        private void Window_ClosedNative()
        {
            this.clearEventHandlers();
            // Subscribed only in Populate after MessageBoxData is set. After a button or key has
            // answered, Callback is already null, so only a close by other means reports Cancel
            // here.
            this.MessageBoxData.Callback?.Invoke(MessageBoxResult.Cancel);
        }

        private void clearEventHandlers()
        {
            if (Window != null)
            {
                // Removes the click handlers for all three button ids, whichever of them
                // buildDialog actually wired.
                this.Window.Browser.RemoveEventHandler(StringTable.MESSAGE_BOX_SUCCESS_BUTTON_ID(), StringTable.ON_CLICK_EVENT(),
                    this.OnDialogCanceledByUserButtonClicked);
                this.Window.Browser.RemoveEventHandler(StringTable.MESSAGE_BOX_CANCEL_BUTTON_ID(), StringTable.ON_CLICK_EVENT(),
                    this.OnDialogCanceledByUserButtonClicked);
                this.Window.Browser.RemoveEventHandler(StringTable.MESSAGE_BOX_REFUSE_BUTTON_ID(), StringTable.ON_CLICK_EVENT(),
                    this.OnDialogCanceledByUserButtonClicked);
            }
        }

        private void addDontAskNextTimeCheckbox()
        {
            // The checkbox controller is bound to the template's element after the template is
            // inserted. The raw label key set below is replaced by the translation when Populate
            // later calls Localize.
            this.Window.Browser.InsertTemplate(StringTable.MESSAGE_BOX_CHECKBOX_TEMPLATE_ID(),
                StringTable.MESSAGE_BOX_CHECKBOX_TEMPLATE(), null);
            this.chbxDoNotShowNextTime =
                new CheckBoxViewController(this.Window.Browser, StringTable.MESSAGE_BOX_CHECKBOX_TEMPLATE());
            this.chbxDoNotShowNextTime.Initialize();
            this.chbxDoNotShowNextTime.Label = StringTable.MESSAGE_BOX_NEXT_TIME_LABEL_KEY();
            // Starts from the caller's current NotShowNextTime value.
            this.chbxDoNotShowNextTime.Checked = MessageBoxData.NotShowNextTime;
            this.chbxDoNotShowNextTime.ValueChanged += this.ChbxDoNotShowNextTime_ValueChanged;
            this.Window.Browser.AddEventHandler(StringTable.MESSAGE_BOX_CONTAINER_NEXT_TIME_ID(),
                StringTable.ON_CHANGE_EVENT(), ChbxDoNotShowNextTime_Native_ValueChanged, true, StringTable.SHOW_BUSY_MARKER());
        }

        private void ChbxDoNotShowNextTime_Native_ValueChanged(string id, object arg)
        {
        }

        /// <summary>
        /// Occurs when plugin window is loaded.
        /// </summary>
        private void Window_WindowLoadedNative()
        {
            Application.Instance.SendCommand(new ApplicationCommandPlaySound() { SoundName = TradingPlatform.BusinessLayer.Utils.Sounds.Sound.DefaultAlert });
        }

        /// <summary>
        /// Called when user changes settings and allows to update UI.
        /// </summary>
        public override void UpdateSettings()
        {
            base.UpdateSettings();
            // Re-reads the show-image setting so a change takes effect while the window is open.
            setImage();
        }
    }
}
