/*
 * Shows a modal dialog that renames an IRenamable object, and optionally a second template object,
 * in one of two modes: Replace writes the names typed into the text boxes, while SaveAs takes the
 * name from a dropdown of supplied strings. Initialize must run before Populate, because Populate
 * fills the view controllers that Initialize creates and binds to element ids in the window's
 * browser. Text edits and radio toggles call _ShowControls, which checks the names through
 * IsNameAllowed and enables or disables OK. OK, or Enter while OK is enabled, applies the names,
 * closes the window and then invokes the optional callback with the renamed object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using ViewControllers = TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SymbolListRenamePlugin
{
    /// <summary>
    /// This plugin is used to rename objects
    /// </summary>
    public class RenameTemplatePlugin : Plugin
    {
        #region Init constant
        /// <summary>
        /// Default title
        /// </summary>
        private const string TITLE_NAME = "New name";

        private const string CONTROL_ERROR = "error";

        /// <summary>
        /// The ID for identifying the _radio button for saving as a new object.
        /// </summary>
        private const string RADIO_NEW = "formitem_saveAsNew";

        /// <summary>
        /// The ID for identifying the continue template changing radio button.
        /// </summary>
        private const string RADIO_REPLACE = "formitem_replace";

        /// <summary>
        /// The identifier of the visible block control on the plugin.
        /// </summary>
        private const string CONTROL_VISIBLE = "formitem_all-lists";


        /// <summary>
        /// The identifier of the visible separator line control on the plugin.
        /// </summary>
        private const string CONTROL_SEPARATOR = "formitem_separator";

        /// <summary>
        /// Renaming mode
        /// </summary>
        private enum RenameMode 
        { 
            /// <summary>
            /// Replace is the first member, so it is the default value of _mode; the dialog starts
            /// in Replace until the SaveAs radio handler changes it.
            /// </summary>
            Replace,
            SaveAs,
        }
        #endregion

        /// <summary>
        /// Name element
        /// </summary>
        private ViewControllers.TextBoxViewController _nameTextbox;

        /// <summary>
        /// Continue template name element
        /// </summary>
        private ViewControllers.TextBoxViewController _templateNameTextbox;

        /// <summary>
        /// OK button
        /// </summary>
        private ViewControllers.ButtonViewController _okButton;

        /// <summary>
        /// Cancel button
        /// </summary>
        private ViewControllers.ButtonViewController _cancelButton;

        /// <summary>
        /// Replace radio button
        /// </summary>
        private ViewControllers.CheckBoxDependencyViewController _replaceRadio;

        /// <summary>
        /// SaveAs radio button
        /// </summary>
        private ViewControllers.CheckBoxDependencyViewController _saveAsRadio;

        /// <summary>
        /// List dropdown
        /// </summary>
        private ViewControllers.DropDownViewController _templateList;

        /// <summary>
        /// Object that will be renamed
        /// </summary>
        private IRenamable _toRename;

        /// <summary>
        /// Continue template for rename
        /// </summary>
        private IRenamable _template;

        /// <summary>
        /// Callback after successful renaming
        /// </summary>
        private Action<IRenamable> _callback;

        /// <summary>
        /// The mode for renaming
        /// </summary>
        private RenameMode _mode;

        /// <summary>
        /// A flag that tells the plugin interface to hide or show the template name and its corresponding label.
        /// </summary>
        private bool _withTemplate = true;

        /// <summary>
        /// Converts this plugin into a compact form by hiding non-essential controls, 
        /// such as visibility settings and buttons for saving as new renamable information.
        /// </summary>
        public bool ShortMode 
        {
            get
            {
                // Returns the backing field declared at the end of the class, which is false until
                // Populate sets this property.
                return _shortMode;
            }
            set
            {
                // The setter stores the value and then pushes it to the page on every assignment,
                // even when the value is unchanged, so it needs Window to be available.
                _shortMode = value;
                if (_shortMode)
                {
                    // Short mode hides four blocks: the two radio blocks, the dropdown block and
                    // the separator.
                    this.Window.Browser.UpdateHtml(StringTable.RadioNewBlockId(), HtmlAction.Hide, StringTable.HideValue());
                    this.Window.Browser.UpdateHtml(StringTable.RadioReplaceBlockId(), HtmlAction.Hide, StringTable.HideValue());
                    this.Window.Browser.UpdateHtml(StringTable.ListsBlockId(), HtmlAction.Hide, StringTable.HideValue());
                    this.Window.Browser.UpdateHtml(StringTable.SeparatorBlockId(), HtmlAction.Hide, StringTable.HideValue());
                }
                else
                {
                    // This branch also passes HtmlAction.Hide; only the third argument, ShowValue
                    // instead of HideValue, makes the blocks visible again.
                    this.Window.Browser.UpdateHtml(StringTable.RadioNewBlockId(), HtmlAction.Hide, StringTable.ShowValue());
                    this.Window.Browser.UpdateHtml(StringTable.RadioReplaceBlockId(), HtmlAction.Hide, StringTable.ShowValue());
                    this.Window.Browser.UpdateHtml(StringTable.ListsBlockId(), HtmlAction.Hide, StringTable.ShowValue());
                    this.Window.Browser.UpdateHtml(StringTable.SeparatorBlockId(), HtmlAction.Hide, StringTable.ShowValue());
                }
            }
        }

        /// <summary>
        /// Plugin info string
        /// </summary>
        /// <returns></returns>
        public static PluginInfo GetInfo()
        {
            // The window is modal, cached, not resizable and has a visible header; its name and
            // title come from StringTable.
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                Title = StringTable.PluginTitle(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.Cache,
                    PluginType = PluginType.Hybrid,
                    WindowBehavior = NativeWindowBehavior.Modal,
                    AllowsTransparency = true,
                    ResizeMode = NativeResizeMode.NoResize,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.Manual
                }
            };
        }

        /// <summary>
        /// Plugin default size
        /// </summary>
        public override Size DefaultSize
        {
            get
            {
                // Fixed at 255 by 400, matching the NoResize setting in GetInfo.
                return new Size(255, 400);
            }
        }

        /// <summary>
        /// Initialize controls and subscribe to their events
        /// </summary>
        public override void Initialize()
        {
            // The base class is initialized first, and the view controllers below bind to
            // Window.Browser.
            base.Initialize();            

            // Each controller is constructed, initialized and then subscribed. Both text boxes
            // share _TextboxValueChanged, so an edit in either one re-runs validation.
            this._nameTextbox = new ViewControllers.TextBoxViewController(this.Window.Browser, StringTable.NameControlId(), true);
            this._nameTextbox.Initialize();
            this._nameTextbox.Label = StringTable.NameLabel();
            this._nameTextbox.ValueChanged += this._TextboxValueChanged; 

            this._templateNameTextbox = new ViewControllers.TextBoxViewController(this.Window.Browser, StringTable.TemplateNameControlId(), true);
            this._templateNameTextbox.Initialize();
            // The label is looked up through loc._ by key, with the long default text as the
            // fallback.
            this._templateNameTextbox.Label = loc._(StringTable.TemplateLabelKey(), null, StringTable.TemplateLabelDefault());
            this._templateNameTextbox.ValueChanged += this._TextboxValueChanged;

            this._okButton = new ViewControllers.ButtonViewController(this.Window.Browser, StringTable.OkButtonId());
            this._okButton.Initialize();
            this._okButton.Click += this._OkButtonClick;

            this._cancelButton = new ViewControllers.ButtonViewController(this.Window.Browser, StringTable.CancelButtonId());
            this._cancelButton.Initialize();
            this._cancelButton.Click += _CancelButtonClick;

            // Both text boxes must already exist here: a null key in this dictionary initializer
            // would make Dictionary throw ArgumentNullException. They are registered with
            // EnabilityDependencyDelegate as dependents of the replace check box.
            this._replaceRadio = new ViewControllers.CheckBoxDependencyViewController(this.Window.Browser, StringTable.ReplaceRadioId(), new Dictionary<ViewControllers.ViewController, ViewControllers.ViewControllerDependencyDelegate>
            {
                { this._nameTextbox, ViewControllers.CheckBoxDependencyViewController.EnabilityDependencyDelegate },
                { this._templateNameTextbox, ViewControllers.CheckBoxDependencyViewController.EnabilityDependencyDelegate }, 
            })
            {
                FIX_BEHAIVOUR = true,
            };
            this._replaceRadio.Initialize();
            this._replaceRadio.Populate();
            this._replaceRadio.ValueChanged += this._ReplaceRadioToggled;

            // The dropdown is created before the SaveAs radio for the same reason: it is a key in
            // that radio's dependency dictionary. It starts enabled with no item selected.
            this._templateList = new ViewControllers.DropDownViewController(this.Window.Browser, StringTable.TemplateListId());
            this._templateList.Initialize();
            this._templateList.SelectedItem = null;
            this._templateList.Enabled = true;

            this._saveAsRadio = new ViewControllers.CheckBoxDependencyViewController(this.Window.Browser, StringTable.SaveAsRadioId(), new Dictionary<ViewControllers.ViewController, ViewControllers.ViewControllerDependencyDelegate>
            {
                { this._templateList, ViewControllers.CheckBoxDependencyViewController.EnabilityDependencyDelegate },
            })
            {
                FIX_BEHAIVOUR = true,
            };
            this._saveAsRadio.Initialize();
            this._saveAsRadio.Populate();
            this._saveAsRadio.ValueChanged += this._SaveAsRadioToggled;
        }

        /// <summary>
        /// To send data or arguments to the plugin, in parameters and for how to open the plugin more than once
        /// </summary>
        /// <param name="args">Arguments from outside</param>
        public override void Populate(PluginParameters args = null)
        {            
            // The base class is populated before any parameter is read.
            base.Populate(args);

            // Defaults to true when args is null, or when the parameter is missing or is not a
            // bool.
            this._withTemplate = (args?.GetParam(StringTable.ParamWithTemplate()) as bool?) ?? true;
            this._toRename = args?.GetParam(StringTable.ParamRenamable()) as IRenamable;
            this._template = args?.GetParam(StringTable.ParamTemplate()) as IRenamable;
            
            // Without an object to rename, the method stops here: title, callback, labels, texts
            // and mode are left as they were.
            if (this._toRename == null)
            {
                return;
            }

            this.CustomTitle = args?.GetParam(StringTable.ParamTitle()) as string;

            this._callback = args?.GetParam(StringTable.ParamCallback()) as Action<IRenamable>;

            string nameLabel = args?.GetParam(StringTable.ParamNameLabel()) as string;
            // A null or empty label parameter falls back to the NameLabel constant.
            this._nameTextbox.Label = string.IsNullOrEmpty(nameLabel) ? StringTable.NameLabel() : nameLabel;
            // Validates with the current mode and current text box contents; edits later trigger
            // it again through ValueChanged.
            this._ShowControls();

            this._nameTextbox.Text = this._toRename.Name;
            // The template text box is left empty when no template was passed.
            this._templateNameTextbox.Text = this._template?.Name;
            this._templateNameTextbox.Visible = this._withTemplate;
            // When there is no template, the text box is hidden and its label is blanked, so
            // neither shows.
            this._templateNameTextbox.Label = this._withTemplate ? this._templateNameTextbox.Label : string.Empty;
            this._nameTextbox.Focus();

            // A missing lists parameter, one that is not a List<string>, or an empty list all lead
            // to short mode, which hides the radios and the dropdown.
            if (args?.GetParam(StringTable.ParamLists()) is not List<string> lists || lists.Count == 0)
            {
                this.ShortMode = true;
            }
            else
            {
                List<ViewControllers.ComboItem> items = new List<ViewControllers.ComboItem>();

                foreach (string item in lists)
                {
                    // Each string serves as both the shown text and the Value that _OkButtonClick
                    // later assigns as the new name.
                    items.Add(new ViewControllers.ComboItem(item, item));
                }

                this._templateList.Items = items;
                
                if (items.Count > 0)
                { 
                    // The first entry is preselected, so SaveAs has a name to apply without the
                    // user choosing one.
                    this._templateList.SelectedItem = items[0]; 
                }

                this.ShortMode = false;
            }

            // Every Populate that gets past the early return ends with the replace radio checked,
            // so a reopened cached window starts in Replace.
            this._replaceRadio.Checked = true;
        }

        private void _TextboxValueChanged(ViewControllers.ViewController sender)
        {            
            // Any change to either text box re-runs validation, so the OK button follows the
            // current text.
            this._ShowControls();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // The null-conditional calls cover a plugin disposed before Initialize created its
            // controls; the base class is disposed last.
            this._nameTextbox?.Dispose();
            this._templateNameTextbox?.Dispose();
            this._okButton?.Dispose();
            this._cancelButton?.Dispose();
            this._replaceRadio?.Dispose();
            this._saveAsRadio?.Dispose();
            this._templateList?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Close
        /// </summary>
        /// <param name="sender">Object that has sent an event</param>
        /// <param name="evArgs">Parameters of transactions</param>
        private void _CancelButtonClick(object sender, EventArgs evArgs)
        {
            // Cancel closes the window without changing any name and without invoking the
            // callback.
            this.Window.Close();
        }

        /// <summary>
        /// Execute renaming
        /// </summary>
        /// <param name="sender">Object that has sent an event</param>
        /// <param name="evArgs">Parameters of transactions</param>
        private void _OkButtonClick(object sender, EventArgs evArgs)
        {           
            // In Replace, the object takes the text box name, and the template is renamed only
            // when the template text box was shown. In SaveAs with no selected item, no name
            // changes, but the window still closes and the callback still runs.
            if (this._mode == RenameMode.Replace)
            { 
                this._toRename.Name = this._nameTextbox.Text;

                if (this._withTemplate)
                {
                    this._template.Name = this._templateNameTextbox.Text;
                }
            }
            else if (this._templateList.SelectedItem != null)
            { 
                this._toRename.Name = (string) this._templateList.SelectedItem.Value;
            }

            // The window is closed before the callback runs, so the callback sees the dialog
            // already closed.
            this.Window.Close();

            this._callback?.Invoke(this._toRename);
        }

        /// <summary>
        /// Handling shortcuts: accepting an action by pressing Enter
        /// </summary>
        /// <param name="ev">Keyboard event</param>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // Enter acts only while OK is enabled, so names that fail validation are blocked the
            // same way as a button click. The event is marked handled, and the base handler runs
            // in every case.
            if (ev.Key == NativeKey.Enter && this._okButton != null && this._okButton.Enabled)
            {
                _OkButtonClick(this, EventArgs.Empty);
                ev.Handled = true;
            }
            base.OnKeyDown(ev);
        }

        /// <summary>
        /// Proper display of controls
        /// </summary>
        private void _ShowControls()
        {            
            // In Replace, each text box is checked with IsNameAllowed, which fills error through
            // ref. For example, a rejected name and an accepted template name leave an error only
            // on the name box and disable OK.
            bool nameHasError = false;
            string error = string.Empty;
            
            if (this._mode == RenameMode.Replace) 
            {               
                if (!this._toRename.IsNameAllowed(this._nameTextbox.Text, ref error))
                { 
                    nameHasError = true; 
                }

                this._nameTextbox.SetError(error);
                this._nameTextbox.Tooltip = error;                

                if (this._withTemplate)
                {
                    // The error is reset before the template check so the template box shows only
                    // its own message, not the one left by the name check.
                    error = string.Empty;

                    if (!this._template.IsNameAllowed(this._templateNameTextbox.Text, ref error))
                    {
                        nameHasError = true;
                    }
                    
                    this._templateNameTextbox.SetError(error);
                    this._templateNameTextbox.Tooltip = error;
                }
            }
            else 
            {
                // SaveAs takes its name from the dropdown, so any leftover errors and tooltips on
                // both text boxes are cleared, and OK ends up enabled.
                this._nameTextbox.SetError(string.Empty);
                this._nameTextbox.Tooltip = string.Empty;
                this._templateNameTextbox.SetError(string.Empty);
                this._templateNameTextbox.Tooltip = string.Empty;
            }

            // OK is enabled exactly when no checked name failed.
            if (nameHasError)  
            {
                this._okButton.Enabled = false;
            }
            else 
            { 
                this._okButton.Enabled = true;
            }
        }

        private void _SaveAsRadioToggled(ViewControllers.ViewController sender)
        {
            // Checking this radio switches to SaveAs; unchecking it leaves _mode unchanged.
            if (this._saveAsRadio.Checked)
            { 
                this._mode = RenameMode.SaveAs; 
            }

            // When both radios hold the same state, the replace radio is set to the opposite. For
            // example, SaveAs checked with replace still checked sets replace to unchecked,
            // leaving one of the pair checked.
            if (this._saveAsRadio.Checked == this._replaceRadio.Checked)
            {
                this._replaceRadio.Checked = !this._saveAsRadio.Checked;
            }

            // Re-runs validation so the text box errors and the OK state match the new mode.
            this._ShowControls();
        }

        private void _ReplaceRadioToggled(ViewControllers.ViewController sender)
        {
            // Mirrors _SaveAsRadioToggled: checking this radio switches to Replace, and unchecking
            // it leaves _mode unchanged.
            if (this._replaceRadio.Checked)
            {
                this._mode = RenameMode.Replace;
            }

            // Keeps the two radios opposite by setting SaveAs to the inverse of replace whenever
            // they match.
            if (this._saveAsRadio.Checked == this._replaceRadio.Checked)
            {
                this._saveAsRadio.Checked = !this._replaceRadio.Checked;
            }
        }

        /// <summary>
        /// Backing field for ShortMode; the property setter also updates the page.
        /// </summary>
        private bool _shortMode = false;
    }
}
