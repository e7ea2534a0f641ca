/*
 * Runs a small dialog that saves a set of symbols, passed in through plugin parameters, as a
 * symbol list. The user either creates a new list under a typed name or overwrites one existing
 * modifiable list chosen from a drop-down. Initialize binds view controllers to HTML elements by
 * id, and Populate fills them afterwards. Two checkboxes are kept opposite so they act as a radio
 * pair, and their handlers record the mode in operationMode. The Create button and the Enter key
 * both read that mode to pick a path, and each path then closes the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;


namespace SymbolListCreatorPlugin
{
    public sealed class SymbolListCreatorPlugin : Plugin
    {
        /// <summary>
        /// Once 400 or more lists exist, including ones that cannot be modified, creating is
        /// disabled and replacing is preselected.
        /// </summary>
        private const int max_list_count = 400;

        private CheckBoxDependencyViewController createRadioButton;
        private CheckBoxDependencyViewController replaceRadioButton;
        private TextBoxViewController nameTextBox;
        private DropDownViewController dropDownNamesDropDown;
        private ButtonViewController createButton;
        private ButtonViewController cancelButton;
        /// <summary>
        /// Null when Populate gets no args or the parameter is not a List&lt;Symbol&gt;; it is
        /// passed to Core unchanged.
        /// </summary>
        private List<Symbol> m_symbols;
        /// <summary>
        /// Starts as cmCreate, the first enum value, until a checkbox handler changes it.
        /// </summary>
        private SaveMode operationMode;

        public override Size DefaultSize => new(267, 277);



        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = Strings.PluginName(),
                Title = Strings.PluginTitle(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.AllEvents,
                    PluginType = PluginType.MarketModule,
                    WindowBehavior = NativeWindowBehavior.MinMax,
                    AllowsTransparency = true,
                    ResizeMode = NativeResizeMode.NoResize,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterScreen
                }
            };
        }


        public override void Initialize()
        {
            base.Initialize();


            // Every controller must exist before Populate runs, because Populate dereferences them
            // without null checks.
            nameTextBox = new TextBoxViewController(Window.Browser, Strings.NameTextBoxId(), true);
            nameTextBox.Initialize();
            nameTextBox.Enabled = true;

            dropDownNamesDropDown = new DropDownViewController(Window.Browser, Strings.NamesDropDownId());
            dropDownNamesDropDown.Initialize();
            dropDownNamesDropDown.SelectedItem = null;
            dropDownNamesDropDown.Enabled = true;


            createButton = new ButtonViewController(Window.Browser, Strings.CreateButtonId());
            createButton.Initialize();
            createButton.Click += CreateButton_Click;

            cancelButton = new ButtonViewController(Window.Browser, Strings.CancelButtonId());
            cancelButton.Initialize();
            cancelButton.Click += CancelButton_Click;

            
            
            
            // The dependency map links the name box to this checkbox through the library's
            // enability delegate, so the box's enabled state follows the option.
            createRadioButton = new CheckBoxDependencyViewController(Window.Browser, Strings.CreateRadioButtonId(),
                new Dictionary<ViewController, ViewControllerDependencyDelegate>()
                { 
                    { nameTextBox, CheckBoxDependencyViewController.EnabilityDependencyDelegate }
                }
                )
            {
                FIX_BEHAIVOUR = true
            };
            createRadioButton.Initialize();
            createRadioButton.Populate();

            // Subscribed after Populate, so the handler is not attached while the controller is
            // first populated.
            createRadioButton.ValueChanged += CreateModeChanged;

            replaceRadioButton = new CheckBoxDependencyViewController(Window.Browser, Strings.ReplaceRadioButtonId(),
                new Dictionary<ViewController, ViewControllerDependencyDelegate>()
                {
                    { dropDownNamesDropDown, CheckBoxDependencyViewController.EnabilityDependencyDelegate }
                }
                )
            {
                FIX_BEHAIVOUR = true
            };
            replaceRadioButton.Initialize();
            replaceRadioButton.Populate();

            replaceRadioButton.ValueChanged += ReplaceModeChanged;

            // Resizes again when the page finishes loading, because sizing in Populate may run
            // before the HTML is laid out.
            Window.Browser.BrowserLoaded += (args) => AutoSizeWindowToHTMLContent();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Window.Close(PluginClosingContext.DefaultContext);
        }

        private void CreateButton_Click(object sender, EventArgs e)
        {
            if (operationMode == SaveMode.cmCreate)
            {
                CreateSymbolList();
            } else
            {
                ReplaceSymbolList();
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            // Null-conditional calls cover the case where Dispose runs without Initialize having
            // created the controllers.
            dropDownNamesDropDown?.Dispose();
            nameTextBox?.Dispose();
            createButton?.Dispose();
            cancelButton?.Dispose();
            createRadioButton?.Dispose();
            replaceRadioButton?.Dispose();
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);


            m_symbols = args?.GetParam(Strings.SymbolsParamKey()) as List<Symbol>;

            // создаем комбобокс с плейлистами
            List<ComboItem> items = new List<ComboItem>();

            // Only lists with AllowToModify are offered. Each ComboItem carries its SymbolList as
            // Value, and ReplaceSymbolList reads it back.
            foreach (var symbolList in Core.Instance.SymbolList.Where(x => x.AllowToModify))
            {
                items.Add(new ComboItem(symbolList.Name, symbolList));
            }

            dropDownNamesDropDown.Items = items;

            // дефаултно выбираем первый список
            if (items.Count > 0)
                dropDownNamesDropDown.SelectedItem = items[0];


            // Если списков меньше максимального кол-ва
            // то выбираем создание
            if (Core.Instance.SymbolList.Length < max_list_count)
            {
                createRadioButton.Enabled = true;
                createRadioButton.Checked = true;
            }
            else // иначе выбираем замену
            {
                // With create disabled, replace is the only option left to check.
                createRadioButton.Enabled = false;
                replaceRadioButton.Checked = true;
            }

            // создаем дефаултный нейм для нового плейлиста
            nameTextBox.Text = GetSymbolListDefaultCreateName();
            // Focus goes to the name box because create is the preselected mode whenever it is
            // allowed.
            nameTextBox.Focus();

            AutoSizeWindowToHTMLContent();
        }

        /// <summary>
        /// Enter acts like the Create button, following the selected mode.
        /// </summary>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            if (ev.Key == NativeKey.Enter)
            {
                // Enter takes the same path as clicking Create and is marked handled, so the
                // default Enter action does not also run.
                CreateButton_Click(createButton, EventArgs.Empty);
                ev.Handled = true;
            }

            base.OnKeyDown(ev);
        }

        /// <summary>
        /// An ArgumentException from Core shows a message box whose callback closes the window. The
        /// window is closed right after either way, so it can close twice.
        /// </summary>
        void CreateSymbolList()
        {
            try
            {
                // создаем плейлист
                Core.Instance.AddSymbolList(nameTextBox.Text, m_symbols);
            }
            catch (ArgumentException ex)
            {
                ShowPopup(ex.Message);
            }
            Window.Close(PluginClosingContext.DefaultContext);
        }

        void ReplaceSymbolList()
        {
            // When nothing is selected, for example because no list is modifiable, nothing is
            // replaced but the window still closes.
            if (dropDownNamesDropDown.SelectedItem?.Value is SymbolList symbolList)
            {
                var name = symbolList.Name;
                try
                {
                    Core.Instance.ReplaceSymbolList(name, m_symbols);
                }
                catch (ArgumentException ex)
                {
                    ShowPopup(ex.Message);
                }
            }

            
            Window.Close(PluginClosingContext.DefaultContext);
        }

        private void ShowPopup(String text)
        {
            Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
            {
                Message = text,
                Buttons = MessageBoxButton.OK,
                Callback = (res) => Window.Close(PluginClosingContext.DefaultContext)
            });
        }

        /// <summary>
        /// Returns the lowest free numbered name. If the prefix plus 1 and the prefix plus 2 are
        /// taken, it returns the prefix plus 3; if only the prefix plus 2 exists, it returns the
        /// prefix plus 1. The loop ends because the name list is finite.
        /// </summary>
        String GetSymbolListDefaultCreateName()
        {
            List<string> list = Core.Instance.SymbolList.Select(x => x.Name).ToList();
            
            int n = 1;
            string sDefaultName = string.Empty;

            while (true)
            {
                sDefaultName = Strings.DefaultListName() + n.ToString();

                if (!list.Contains(sDefaultName))
                    break;

                n++;
            }

            return sDefaultName;
        }


        /// <summary>
        /// If unchecking create leaves both boxes off, replace is checked instead, so the pair
        /// cannot be both on or both off.
        /// </summary>
        private void CreateModeChanged(ViewController sender)
        {
            if (createRadioButton.Checked)
            {
                operationMode = SaveMode.cmCreate;
            }
            // убедимся что чек боксы не равны
            if (createRadioButton.Checked == replaceRadioButton.Checked)
                replaceRadioButton.Checked = !createRadioButton.Checked;
        }

        /// <summary>
        /// This mirrors CreateModeChanged: a change on the replace box forces the create box to the
        /// opposite value.
        /// </summary>
        private void ReplaceModeChanged(ViewController sender)
        {
            if (replaceRadioButton.Checked)
            {
                operationMode = SaveMode.cmReplace;
            }

            // убедимся что чек боксы не равны
            if (createRadioButton.Checked == replaceRadioButton.Checked)
                createRadioButton.Checked = !replaceRadioButton.Checked;

        }

        /// <summary>
        /// Chooses which Core call CreateButton_Click makes: AddSymbolList or ReplaceSymbolList.
        /// </summary>
        private enum SaveMode
        {
            cmCreate,
            cmReplace,
        }

    }
}
