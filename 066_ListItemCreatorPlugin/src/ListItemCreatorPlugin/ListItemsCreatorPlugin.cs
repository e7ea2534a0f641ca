/*
 * Shows a small dialog where the user either names a new list or picks an existing one, then
 * passes the chosen name to a callback supplied by the caller and closes. Initialize builds the
 * controllers and wires their events. Populate must follow, because it reads the callbacks, known
 * list names and limits from PluginParameters and fills the controls. Two check boxes work as a
 * pair whose handlers keep them opposite and record the choice in addToList, which OK and Enter
 * read to pick CreateNewList or AddToExistingList. IsValuesCorrect gates OK for the new-list path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ListItemCreatorPlugin
{
    public class ListItemsCreatorPlugin : Plugin
    {
        /// <summary>
        /// Default size before rendering
        /// </summary>
        public override Size DefaultSize => new Size(267, 277);

        /// <summary>
        /// Each check box enables its paired control through the dependency dictionary built in
        /// Initialize: the new-list box drives the name text box, and the existing-list box drives
        /// the drop-down.
        /// </summary>
        CheckBoxDependencyViewController checkBoxAddToNewList;
        CheckBoxDependencyViewController checkBoxAddToExistingList;
        TextBoxViewController textBoxNewListName;
        DropDownViewController comboExistingListNames;
        ButtonViewController okButton;
        ButtonViewController cancelButton;

        /// <summary>
        /// Callbacks come from PluginParameters and either may be null, in which case OK only
        /// closes the window.
        /// </summary>
        Action<string> newListAction;
        Action<string> existingListAction;
        /// <summary>
        /// Names of lists that already exist. They fill the drop-down, seed a free default name and
        /// reject a typed name that duplicates one.
        /// </summary>
        IEnumerable<string> listNames;

        enum NameMode
        {
            ExistingList = 1,
            NewList = 0
        }
        /// <summary>
        /// Selects the path OK takes. It changes only when a check box becomes checked, so
        /// unchecking a box leaves the last chosen mode in place.
        /// </summary>
        NameMode addToList = NameMode.NewList;

        /// <summary>
        /// Built in Populate and null until then; IsValuesCorrect skips the validator's check while
        /// it is null.
        /// </summary>
        Renamable nameValidator;
        /// <summary>
        /// Fallback limit used when the caller passes none. At or above this many existing names,
        /// the new-list option is disabled.
        /// </summary>
        private int MAX_ALLOWED_ITEMS_AMOUNT = 1000;

        public static PluginInfo GetInfo()
        {
            // Describes a centered, non-resizable popup tool window with a header.
            return new PluginInfo
            {
                Name = Strings.PluginName,
                Title = Strings.PluginTitle,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.Freeze
                ,
                    PluginType = PluginType.Tool
                ,
                    WindowBehavior = NativeWindowBehavior.WS_POPUPWINDOW
                ,
                    AllowsTransparency = true
                ,
                    ResizeMode = NativeResizeMode.NoResize
                ,
                    HeaderVisible = true
                ,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.ScreenCenter
                }
            };
        }
        /// <summary>
        /// Method Called on plugin creation. Custom UI components can be created here.
        /// </summary>
		public override void Initialize()
        {
            base.Initialize();
            this.AllowCustomTitle = true;

            // The text box and drop-down are created before the check boxes because the check
            // boxes' dependency dictionaries refer to them.
            textBoxNewListName = new TextBoxViewController(Window.Browser, Strings.listItemPluginNewListName, true);
            textBoxNewListName.Initialize();
            textBoxNewListName.Enabled = true;
            textBoxNewListName.ValueChanged += textBoxNewListName_ValueChanged;

            comboExistingListNames = new DropDownViewController(Window.Browser, Strings.listItemPluginExistingList);
            comboExistingListNames.Initialize();
            comboExistingListNames.SelectedItem = null;
            comboExistingListNames.Enabled = true;

            okButton = new ButtonViewController(Window.Browser, Strings.ok);
            okButton.Initialize();
            okButton.Click += okButton_Click;

            cancelButton = new ButtonViewController(Window.Browser, Strings.cancel);
            cancelButton.Initialize();
            cancelButton.Click += cancelButton_Click;

            checkBoxAddToNewList = new CheckBoxDependencyViewController(Window.Browser,
                Strings.addToNewList,
                new Dictionary<ViewController, ViewControllerDependencyDelegate>()
                {
                    { textBoxNewListName, CheckBoxDependencyViewController.EnabilityDependencyDelegate }
                }
            )
            { FIX_BEHAIVOUR = true };
            checkBoxAddToNewList.Initialize();
            checkBoxAddToNewList.Populate();
            checkBoxAddToNewList.ValueChanged += checkBoxAddToNewList_ValueChanged;
            checkBoxAddToExistingList = new CheckBoxDependencyViewController(Window.Browser,
                Strings.listItemPluginAddToExistingList,
                new Dictionary<ViewController, ViewControllerDependencyDelegate>()
                {
                    { comboExistingListNames, CheckBoxDependencyViewController.EnabilityDependencyDelegate }
                }
            )
            { FIX_BEHAIVOUR = true };
            checkBoxAddToExistingList.Initialize();
            checkBoxAddToExistingList.Populate();
            checkBoxAddToExistingList.ValueChanged += checkBoxAddToExistingList_ValueChanged;
            // Content size is known only once the page has loaded, so the window is fitted again
            // at that point.
            Window.Browser.BrowserLoaded += Browser_BrowserLoaded;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // Missing parameters fall back to no callbacks, empty name lists, the 1000 limit and a
            // default name prefix. A supplied limit must be an int and a supplied prefix a string,
            // because both are cast directly.
            newListAction = args?.GetParam(Strings.newListAlert) as Action<string>;
            existingListAction = args?.GetParam(Strings.existingListAlert) as Action<string>;
            listNames = args?.GetParam(Strings.listNames) as IEnumerable<string> ?? new List<string>();
            IEnumerable<string> exludeNames = args?.GetParam(Strings.excludeNames) as IEnumerable<string> ?? new List<string>();
            int maxAllowedItemsAmount = (int?)args?.GetParam(Strings.maxAllowedItemsAmount) ?? MAX_ALLOWED_ITEMS_AMOUNT;
            string entityPluginName = (string)(args?.GetParam(Strings.entityPluginName) ?? Strings.listItemPluginDefaultName);

            // Each name is both the label and the value of its item, so AddToExistingList passes
            // back the name itself. With no names nothing is selected, and OK stays disabled on
            // the existing-list path.
            List<ComboItem> items = listNames.Select(x => new ComboItem(x, x)).ToList();
            comboExistingListNames.Items = items;
            if (items.Any())
                comboExistingListNames.SelectedItem = items[0];
            // For example, with the default limit of 1000, 999 names leave new-list enabled and
            // checked, while 1000 names disable it and check existing-list instead.
            if (listNames.Count() < maxAllowedItemsAmount)
            {
                checkBoxAddToNewList.Enabled = true;
                checkBoxAddToNewList.Checked = true;
            }
            else
            {
                checkBoxAddToNewList.Enabled = false;
                checkBoxAddToExistingList.Checked = true;
            }

            string customTitle = args?.GetParam(Strings.customTitle) as string;
            if (customTitle != null)
            {
                CustomTitle = customTitle;
                UpdateTitle();
            }

            // The suggested name is the prefix plus the smallest positive number not yet used, and
            // the validator receives the excluded names.
            string name = AddPostfix(listNames, entityPluginName);
            nameValidator = new Renamable()
            {
                ExcludeNames = exludeNames.ToList(),
                Name = name
            };
            textBoxNewListName.Text = name;
            textBoxNewListName.Focus();
            this.AutoSizeWindowToHTMLContent();
        }
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // Enter does what OK does for the checked box: a new list only when the typed name
            // passes validation, an existing list only while OK is enabled.
            if (ev.Key == NativeKey.Return && (addToList == NameMode.ExistingList ? okButton.Enabled : IsValuesCorrect()))
            {
                okButton_Click(this, EventArgs.Empty);
                ev.Handled = true;
            }
            base.OnKeyDown(ev);
        }
        public override void Dispose()
        {
            // The null-conditional calls let Dispose run even when Initialize never created the
            // controllers.
            comboExistingListNames?.Dispose();
            textBoxNewListName?.Dispose();
            okButton?.Dispose();
            cancelButton?.Dispose();
            checkBoxAddToNewList?.Dispose();
            checkBoxAddToExistingList?.Dispose();
            base.Dispose();
        }

        private void Browser_BrowserLoaded(NativeWebBrowserEventArgs args)
        {
            this.AutoSizeWindowToHTMLContent();
        }
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Window.Close();
        }
        private void okButton_Click(object sender, EventArgs e)
        {
            if (addToList == NameMode.NewList)
            {
                CreateNewList();
            }
            else
            {
                AddToExistingList();
            }
        }
        private void checkBoxAddToExistingList_ValueChanged(ViewController sender)
        {
            if (checkBoxAddToExistingList.Checked)
            {
                addToList = NameMode.ExistingList;
            }
            // When the two boxes match, the other box is flipped. Unchecking existing while new is
            // unchecked re-checks new, and checking existing while new is checked unchecks new.
            if (checkBoxAddToExistingList.Checked == checkBoxAddToNewList.Checked)
            {
                checkBoxAddToNewList.Checked = !checkBoxAddToExistingList.Checked;
            }
            // The existing-list path has no name to check, so OK is enabled once a list is selected;
            // unchecked, the new-list box's handler has already checked the typed name for OK.
            if (checkBoxAddToExistingList.Checked)
                okButton.Enabled = comboExistingListNames.SelectedItem != null;
        }
        private void checkBoxAddToNewList_ValueChanged(ViewController sender)
        {
            if (checkBoxAddToNewList.Checked)
            {
                addToList = NameMode.NewList;
            }
            // Applies the same pairing rule as the existing-list handler, from the other box's
            // side.
            if (checkBoxAddToNewList.Checked == checkBoxAddToExistingList.Checked)
            {
                checkBoxAddToExistingList.Checked = !checkBoxAddToNewList.Checked;
            }
            // Re-running validation here sets OK's enabled state for the new-list path.
            if (checkBoxAddToNewList.Checked)
                IsValuesCorrect();
        }
        private void textBoxNewListName_ValueChanged(ViewController sender)
        {
            IsValuesCorrect();
        }
        private void AddToExistingList()
        {
            try
            {
                // OK and Enter reach this only with a list selected; only ArgumentException is
                // caught and logged.
                existingListAction?.Invoke(comboExistingListNames.SelectedItem.Value.ToString());
            }
            catch (ArgumentException ex)
            {
                Core.Instance.Loggers.Log(ex, Strings.listItemPluginMessageBoxTitle, TradingPlatform.BusinessLayer.LoggingLevel.Error);
            }
            // Reached after success or after a logged ArgumentException; any other exception skips
            // the close and leaves the dialog open.
            Window.Close();
        }
        private void CreateNewList()
        {
            try
            {
                // A null callback is skipped. Only ArgumentException is caught, so any other
                // exception leaves before Window.Close runs.
                newListAction?.Invoke(textBoxNewListName.Text);
            }
            catch (ArgumentException ex)
            {
                Core.Instance.Loggers.Log(ex, Strings.listItemPluginNewlistOperationFailed, TradingPlatform.BusinessLayer.LoggingLevel.Error);
            }
            Window.Close();
        }
        /// <summary>
        /// Counts up from 1 until prefix plus number is absent, using List.Contains with ordinal
        /// string equality. For example, names X1 and X2 give X3, only X2 gives X1, and no names
        /// give X1.
        /// </summary>
        private string AddPostfix(IEnumerable<string> names, string prefix)
        {
            List<string> nameslist = names.ToList();
            int number = 1;
            while (nameslist.Contains(prefix + number.ToString()))
            {
                number++;
            }
            return prefix + number.ToString();
        }
        /// <summary>
        /// Returns whether the typed name is usable. As side effects, it enables or disables OK and
        /// shows the message as both error and tooltip. The validator may fill errorMsg through
        /// ref, and a clash with an existing list name then replaces that message. An empty message
        /// means the name is valid.
        /// </summary>
        private bool IsValuesCorrect()
        {
            string errorMsg = string.Empty;
            nameValidator?.IsNameAllowed(textBoxNewListName.Text, ref errorMsg);
            if (listNames.Contains(textBoxNewListName.Text))
                errorMsg = loc._(Strings.listItemPlugiAlreadyExists, null, Strings.localizationContext);
            okButton.Enabled = string.IsNullOrEmpty(errorMsg);
            textBoxNewListName.SetError(loc._(errorMsg, null, Strings.localizationContext));
            textBoxNewListName.Tooltip = loc._(errorMsg, null, Strings.localizationContext);
            return string.IsNullOrEmpty(errorMsg);
        }
    }
}
