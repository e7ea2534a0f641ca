/*
 * Shows a window where the user picks a CSV file of price history, checks how it parses, chooses a
 * period and a history type, and hands the result to a caller. Initialize creates the view
 * controllers and wires their events. Populate then creates a fresh parser, fills the controls
 * from the parameters and sets FilePath last, which runs Validate. The parser is the shared state:
 * the drop-downs write ResultPeriod and ResultHistoryType into it, and its FilePropertiesChanged
 * event reruns Validate. Validate decides whether Import is enabled and whether the preview or the
 * error panel shows, and Import passes the parser to the optional callback.
 */
namespace HistoryImportFromFileScreenPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using global::HistoryImportFromFileScreenPlugin.Columns;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    
    /// <summary>
    /// Initialize must run before Populate, because the parser and FilePath setters use controllers
    /// that Initialize creates.
    /// </summary>
    public sealed class HistoryImportFromFileScreenPlugin : Plugin
    {
        #region Fields

        /// <summary>
        /// Clicking this input opens the same file dialog as the browse button.
        /// </summary>
        private HotInputViewController filePathInput;
        private ButtonViewController browseButton;
        private ButtonViewController openFileButton;
        /// <summary>
        /// A button with check-box behavior. Its Checked state chooses between the settings panel
        /// and the preview panel, and Validate reads it to decide which panels to show.
        /// </summary>
        private ButtonViewController advancedSettingsCheckBox;
        private ButtonViewController showSettingsButton;
        private ImportPreviewViewController previewViewController;
        private ImportErrorViewController errorViewController;
        private ImportSettingsViewController settingsViewController;
        private TextBoxViewController symbolTextBox;
        private DropDownViewController periodDropDown;
        private DropDownViewController historyTypeDropDown;
        private ButtonViewController importButton;
        private ButtonViewController cancelButton;
        /// <summary>
        /// Written only through the ImportHistoryCSVFileParser property, so the event subscription
        /// and the child controllers stay in step with the current instance.
        /// </summary>
        private ImportHistoryCSVFileParser importHistoryCSVFileParser;
        /// <summary>
        /// Stays null unless Populate receives a matching callback parameter.
        /// </summary>
        private Action<IHistoryDataProvider, Period, HistoryType> importCallback;
        private string filePath;

        #endregion

        #region Static Methods

        /// <summary>
        /// Describes a reusable, centred screen window with a visible header.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = Text2.StringPool.쒵(),
                Title = loc.key(Text2.StringPool.쓢()),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.Reusable,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterScreen
                }
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// General Plug-in settings, if not yet populated earlier
        /// </summary>
        public static IList<SettingItem> GeneralSettings { get; set; }
        /// <summary>
        /// The compact size used while the settings panel is hidden. UpdateSettingsVisibility
        /// restores it when advanced mode is turned off.
        /// </summary>
        public override Size DefaultSize
        {
            get
            {
                return new Size(490, 340); 
            }
        }

        private ImportHistoryCSVFileParser ImportHistoryCSVFileParser
        {
            get => importHistoryCSVFileParser;
            // Replacing the parser carries its settings forward. The old parser's Settings are
            // saved into the static GeneralSettings, then applied to the new one. For example, on
            // the first Populate there is no old parser and GeneralSettings is usually still null,
            // so the new parser keeps its own settings. On a later Populate of the reused window,
            // the previous parser's settings move across.
            set
            {
                if (importHistoryCSVFileParser != null)
                {
                    // Detaching first stops a discarded parser from triggering Validate on this
                    // screen.
                    importHistoryCSVFileParser.FilePropertiesChanged -= OnParserSettingsChanged;
                    GeneralSettings = importHistoryCSVFileParser.Settings;
                }

                importHistoryCSVFileParser = value;

                if (GeneralSettings != null)
                {
                    importHistoryCSVFileParser.Settings = GeneralSettings;
                }

                importHistoryCSVFileParser.FilePropertiesChanged += OnParserSettingsChanged;
                // The settings and preview controllers share this one parser instance with the
                // screen.
                settingsViewController.ImportHistoryCSVFileParser = importHistoryCSVFileParser;
                previewViewController.ImportHistoryCSVFileParser = importHistoryCSVFileParser;
            }
        }

        public string FilePath
        {
            get => filePath;
            // Updates the input's title and tooltip, pushes the path into the parser, then
            // validates. The parser must already be set, which is why Populate assigns FilePath
            // last.
            private set
            {
                filePath = value;

                filePathInput.Title = filePath;
                 filePathInput.Tooltip = filePath;
                ImportHistoryCSVFileParser.FilePath = filePath;
                 Validate();
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Each controller is bound to an element of the window's browser. No data is loaded here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            filePathInput = new HotInputViewController(Window.Browser, Text2.StringPool.쓀());
            filePathInput.Initialize();
            filePathInput.Click += OnBrowseClick;

            browseButton = new ButtonViewController(Window.Browser, Text2.StringPool.쓀());
            browseButton.Initialize();
            // The browse button shares its handler with the path input.
            browseButton.Click += OnBrowseClick;

            openFileButton = new ButtonViewController(Window.Browser, Text2.StringPool.쓴());
            openFileButton.Initialize();
            openFileButton.Click += OnOpenFileClick;

            advancedSettingsCheckBox = new ButtonViewController(Window.Browser, Text2.StringPool.쒇());
            advancedSettingsCheckBox.Initialize();
            advancedSettingsCheckBox.Behavior = ButtonViewControllerBehavior.CheckBox;
            advancedSettingsCheckBox.Click += OnAdvancedSettingsClick;

            showSettingsButton = new ButtonViewController(Window.Browser, Text2.StringPool.쑻());
            showSettingsButton.Initialize();
            // Unlike the check box, this button always switches to advanced mode and never toggles
            // it back.
            showSettingsButton.Click += OnShowSettingsClick;

            previewViewController = new ImportPreviewViewController(Window.Browser, Text2.StringPool.쒁());
            previewViewController.Initialize();

            errorViewController = new ImportErrorViewController(Window.Browser, Text2.StringPool.쓺());
            errorViewController.Initialize();

            settingsViewController = new ImportSettingsViewController(Window.Browser);
            settingsViewController.Initialize();

            symbolTextBox = new TextBoxViewController(Window.Browser, Text2.StringPool.쓠(), false);
            symbolTextBox.Initialize();

            periodDropDown = new DropDownViewController(Window.Browser, Text2.StringPool.쒤());
            periodDropDown.Initialize();
            periodDropDown.ValueChanged += OnPeriodChanged;

            historyTypeDropDown = new DropDownViewController(Window.Browser, Text2.StringPool.쓖());
            historyTypeDropDown.Initialize();
            historyTypeDropDown.ValueChanged += OnHistoryTypeChanged;

            importButton = new ButtonViewController(Window.Browser, Text2.StringPool.쓯());
            importButton.Initialize();
            importButton.Click += OnImportClick;

            cancelButton = new ButtonViewController(Window.Browser, Text2.StringPool.쒉());
            cancelButton.Initialize();
            cancelButton.Click += OnCancelClick;
        }

        /// <summary>
        /// Order matters. The parser is created before any control that reads it, and FilePath is
        /// set last so that Validate sees the final period, type and symbol.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // The callback is optional; without one, pressing Import only closes the window.
            if (args.GetParam(Text2.StringPool.쒊()) is Action<IHistoryDataProvider, Period, HistoryType> callback)
            {
                importCallback = callback;
            }

            // A new parser is created on every Populate. The property setter carries the previous
            // settings over.
            ImportHistoryCSVFileParser = new ImportHistoryCSVFileParser();

            filePathInput.Populate();
            browseButton.Populate();
            openFileButton.Populate();

            advancedSettingsCheckBox.Populate();
            // Each Populate starts in preview mode, whatever state was left from a previous use of
            // the reused window.
            advancedSettingsCheckBox.Checked = false;

            showSettingsButton.Populate();

            previewViewController.Populate();
            errorViewController.Populate();
            errorViewController.Visible = false;

            settingsViewController.Populate();
            settingsViewController.Visible = false;

            symbolTextBox.Populate();
     
            // The symbol box is display-only. When a Symbol is passed, the parser formats numbers
            // with that symbol's FormatPrice.
            symbolTextBox.Enabled = false;
            if (args.GetParam(Text2.StringPool.쓏()) is Symbol symbol)
            {
                symbolTextBox.Text = symbol.Name;
                ImportHistoryCSVFileParser.doubleToString = symbol.FormatPrice;
            }
            else
            {
                symbolTextBox.Text = Text2.StringPool.쒹();
            }

            periodDropDown.Populate();
            periodDropDown.Items = GetPeriodItems().ToList();
            // While ResultPeriod is still default, IsSelectedPeriod is true for every item, so the
            // first listed period is chosen. Otherwise the item equal to ResultPeriod is chosen.
            periodDropDown.SelectedItem = periodDropDown.Items.First(IsSelectedPeriod);

            historyTypeDropDown.Populate();
            // Fills the history-type list according to the period currently stored in the parser.
            UpdateHistoryTypes();

            importButton.Populate();
            cancelButton.Populate();

            // A missing or non-string path parameter becomes an empty string, so the setter and
            // Validate still run.
            FilePath = args.GetParam(Text2.StringPool.쒜()) as string ?? string.Empty;
        }

        /// <summary>
        /// Sets button texts and tooltips, then writes translated text into static elements of the
        /// page by their ids.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            openFileButton.Tooltip = loc._(Text2.StringPool.쒌(), null, Text2.StringPool.쒿());
            importButton.Text = loc._(Text2.StringPool.쓮(), null, Text2.StringPool.쒿());
            cancelButton.Text = loc._(Text2.StringPool.쑾(), null, Text2.StringPool.쒿());

            Window.Browser.UpdateHtml(Text2.StringPool.쓎(), HtmlAction.Update, loc._(Text2.StringPool.쓤(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쒮(), HtmlAction.Update, loc._(Text2.StringPool.쒏(), null, Text2.StringPool.쒿()));
            periodDropDown.Localize(PluginInfo.FolderName);
            historyTypeDropDown.Localize(PluginInfo.FolderName);

            Window.Browser.UpdateHtml(Text2.StringPool.쒥(), HtmlAction.Update, loc._(Text2.StringPool.쒀(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쒍(), HtmlAction.Update, loc._(Text2.StringPool.쑽(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쓈(), HtmlAction.Update, loc._(Text2.StringPool.쓛(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쓸(), HtmlAction.Update, loc._(Text2.StringPool.쒄(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쒓(), HtmlAction.Update, loc._(Text2.StringPool.쒦(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쓧(), HtmlAction.Update, loc._(Text2.StringPool.쓗(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쒷(), HtmlAction.Update, loc._(Text2.StringPool.쓝(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쒙(), HtmlAction.Update, loc._(Text2.StringPool.쓍(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쓞(), HtmlAction.Update, loc._(Text2.StringPool.쓐(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쓄(), HtmlAction.Update, loc._(Text2.StringPool.쒲(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쒟(), HtmlAction.Update, loc._(Text2.StringPool.쒫(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쓳(), HtmlAction.Update, loc._(Text2.StringPool.쒑(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쓌(), HtmlAction.Update, loc._(Text2.StringPool.쓑(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쒐(), HtmlAction.Update, loc._(Text2.StringPool.쓷(), null, Text2.StringPool.쒿()));
            Window.Browser.UpdateHtml(Text2.StringPool.쓵(), HtmlAction.Update, loc._(Text2.StringPool.쒢(), null, Text2.StringPool.쒿()));

            settingsViewController?.Localize();
        }

        /// <summary>
        /// Only the import and cancel buttons are detached and disposed here, before the base class
        /// is disposed.
        /// </summary>
        public override void Dispose()
        {
            importButton.Click -= OnImportClick;
            importButton.Dispose();

            cancelButton.Click -= OnCancelClick;
            cancelButton.Dispose();

            base.Dispose();
        }

        #endregion

        #region Private Methods

        private void OnImportClick(object sender, EventArgs e)
        {
            // The parser itself is passed as the history data provider, along with the chosen
            // period and type. The window closes whether or not a callback was supplied.
            importCallback?.Invoke(ImportHistoryCSVFileParser, ImportHistoryCSVFileParser.ResultPeriod, ImportHistoryCSVFileParser.ResultHistoryType);
            Window.Close();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            Window.Close();
        }

        private void OnOpenFileClick(object sender, EventArgs e)
        {
            // Starting the external process on a task keeps the click handler from waiting on it.
            Task.Factory.StartNew(OpenFileInEditor);
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            // The dialog opens at the current FilePath, and the chosen path is delivered to
            // OnFileSelected.
            Application.Instance.SendCommand(new ApplicationCommandOpenFile
            {
                Filter = Text2.StringPool.쓡(),
                callBack = OnFileSelected,
                extensions = new List<string> { Text2.StringPool.쓒() },
                InitialDirectory = FilePath
            });
        }

        private void OnAdvancedSettingsClick(object sender, EventArgs e)
        {
            UpdateSettingsVisibility();
        }

        private void OnShowSettingsClick(object sender, EventArgs e)
        {
            advancedSettingsCheckBox.Checked = true;
            UpdateSettingsVisibility();
        }

        /// <summary>
        /// Swaps the preview and settings panels and resizes the window: 485 by 700 for settings,
        /// DefaultSize for preview. It then revalidates so the error panel matches the new mode.
        /// </summary>
        private void UpdateSettingsVisibility()
        {
            if (advancedSettingsCheckBox.Checked)
            {
                previewViewController.Visible = false;
                settingsViewController.Visible = true;
                ((IBound)Window).Size = new Size(485, 700);
            }
            else
            {
                previewViewController.Visible = true;
                settingsViewController.Visible = false;
                ((IBound)Window).Size = DefaultSize;
            }

            Validate();
        }

        /// <summary>
        /// The allowed history types depend on the period, so the type list is rebuilt after the
        /// period is stored.
        /// </summary>
        private void OnPeriodChanged(ViewController sender)
        {
            ImportHistoryCSVFileParser.ResultPeriod = (Period)periodDropDown.SelectedItem.Value;
            UpdateHistoryTypes();
        }

        private void OnHistoryTypeChanged(ViewController sender)
        {
            ImportHistoryCSVFileParser.ResultHistoryType = (HistoryType)historyTypeDropDown.SelectedItem.Value;
        }

        private void OnParserSettingsChanged()
        {

            Validate();
        }

        /// <summary>
        /// A TICK1 period offers Last and Ask. Any other period offers Trades, Bid, Ask and Mid.
        /// </summary>
        private void UpdateHistoryTypes()
        {

            historyTypeDropDown.Items = ImportHistoryCSVFileParser.ResultPeriod == Period.TICK1 ?
                new List<ComboItem>
                {
                    new (loc.key(Text2.StringPool.쒻()), HistoryType.Last),
                    new (loc.key(Text2.StringPool.쓘()), HistoryType.Ask)
                }
                : new List<ComboItem>
                {
                    new (loc.key(Text2.StringPool.쓹()), HistoryType.Trades),
                    new (loc.key(Text2.StringPool.쓪()), HistoryType.Bid),
                    new (loc.key(Text2.StringPool.쓘()), HistoryType.Ask),
                    new (loc.key(Text2.StringPool.쓜()), HistoryType.Mid)
                };

            // Keeps the current type if it is still offered, otherwise falls back to the first
            // entry. For example, Ask survives a switch to TICK1, but Bid does not, so Last is
            // selected.
            var valueToSelect = historyTypeDropDown.Items.FirstOrDefault(IsSelectedHistoryType);
            if (valueToSelect == null)
            {
                historyTypeDropDown.SelectedItem = historyTypeDropDown.Items.FirstOrDefault();
            }
            else
            {
                historyTypeDropDown.SelectedItem = valueToSelect;
            }
        }

        /// <summary>
        /// The first failing check wins: the file does not exist, then no column is enabled, then a
        /// column reports a parsing error. An empty error enables Import. Any error disables
        /// Import.
        /// </summary>
        private void Validate()
        {
            var error = string.Empty;

            if (!ImportHistoryCSVFileParser.FileIsExist)
            {
                error = loc._(Text2.StringPool.쒗(), null, Text2.StringPool.쒿());
            }
            else if (!ImportHistoryCSVFileParser.FileData.Any(column => column.Enabled))
            {
                error = loc._(Text2.StringPool.쒳(), null, Text2.StringPool.쒿());
            }
            else
            {
                // The preview is refreshed only once a file exists and some column is enabled.
                // This keeps each column's ParsingError flag current before it is read.
                ImportHistoryCSVFileParser.UpdatePreview();

                var viewController = ImportHistoryCSVFileParser.FileData.FirstOrDefault(column => column.ParsingError);
                if (viewController != null)
                {
                    // The message joins the failing column's translated label with a fixed suffix.
                    error = loc._(viewController.Label, null, Text2.StringPool.쒿()) + Text2.StringPool.쒴() + loc._(Text2.StringPool.쒸(), null, Text2.StringPool.쒿());
                }
            }

            if (string.IsNullOrEmpty(error))
            {
                importButton.Enabled = true;
                errorViewController.Visible = false;

                // In advanced mode the settings panel stays visible, so the preview is not brought
                // back.
                if (!advancedSettingsCheckBox.Checked)
                {
                    previewViewController.Visible = true;
                }
            }
            else
            {
                importButton.Enabled = false;
                if (!advancedSettingsCheckBox.Checked)
                {
                    previewViewController.Visible = false;

                    errorViewController.ErrorHeader = error;
                    errorViewController.Visible = true;
                }
                else
                {
                    errorViewController.Visible = false;
                }
            }
        }

        /// <summary>
        /// The order matters. When no period has been stored, Populate selects the first item.
        /// </summary>
        private static IEnumerable<ComboItem> GetPeriodItems()
        {
            return new List<ComboItem>
            {
                new (loc.key(Text2.StringPool.쒋()), Period.TICK1),
                new (loc.key(Text2.StringPool.쒆()), Period.SECOND1),
                new (loc.key(Text2.StringPool.쒱()), Period.MIN1),
                new (loc.key(Text2.StringPool.쓩()), Period.DAY1)
            };
        }

        private bool IsSelectedPeriod(ComboItem comboItem)
        {
            return ImportHistoryCSVFileParser.ResultPeriod == default ||
                   (Period)comboItem.Value == ImportHistoryCSVFileParser.ResultPeriod;
        }

        /// <summary>
        /// Returns quietly if the parser's path does not point to an existing file. Otherwise it
        /// starts a process, with the path placed between two fixed argument strings.
        /// </summary>
        private void OpenFileInEditor()
        {
            if (!File.Exists(ImportHistoryCSVFileParser.FilePath))
            {
                return;
            }

            var filePath = new ProcessStartInfo
            {
                FileName = Text2.StringPool.쒅(),
                Arguments = Text2.StringPool.쓭() + ImportHistoryCSVFileParser.FilePath + Text2.StringPool.쒖()
            };

            Process.Start(filePath);
        }

        /// <summary>
        /// A null or empty result, such as a cancelled dialog, keeps the current path and skips
        /// validation.
        /// </summary>
        private void OnFileSelected(string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                FilePath = result;
            }
        }

        /// <summary>
        /// Matches an item against the history type stored in the parser. UpdateHistoryTypes uses
        /// it to keep the current selection.
        /// </summary>
        private bool IsSelectedHistoryType(ComboItem comboItem)
        {
            return (HistoryType)comboItem.Value == ImportHistoryCSVFileParser.ResultHistoryType;
        }

        #endregion
    }
}
