/*
 * Lets the user choose where the backup file goes and whether to include the historical symbols
 * cache, then requests the next page. LoadPage inserts the template and builds the controllers.
 * The path starts as a timestamped name in the backup settings folder, and the checkbox starts
 * from the stored application setting. Both the hot input and the select-folder button open the
 * platform's file dialog, whose result comes back through SetPath. CheckPath enables the next
 * button only while the input shows something other than the localized placeholder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

// ReSharper disable once CheckNamespace
namespace BackupManagerPlugin
{
	sealed class SettingsBackup : AbstractPage
	{
		private const string _CreateBackup = "CreateBackup";
		private const string _filepath = "filepath";
		private const string _backupHistory = "backupHistory";
		private const string _selectfolder = "selectfolder";
		private const string _path_label = "path_label";
		private ButtonViewController nextButton;
		private ButtonViewController selectFolderButton;
		private HotInputViewController titleHotInput;
		private CheckBoxViewController backupHistoricalSymbolsCheckBoxViewController;
		private LabelViewController pathFolderLabel;
		string filePath;
		protected override string Template => Constants.SETTINGS_BACKUP_PAGE_ID;
		public string FilePath
		{
			get => filePath;
			private set
			{
				filePath = value;
				// Needs titleHotInput to exist, so FilePath can only be set after LoadPage creates
				// it. Path.GetFullPath throws on an empty or invalid path.
				this.titleHotInput.Tooltip = Path.GetFullPath(value);
			}
		}
		private bool _isBackupHistoricalSymbolsCache;
		public bool IsBackupHistoricalSymbolsCache
		{
			get => _isBackupHistoricalSymbolsCache;
			private set
			{
				// The early return also makes the ValueChanged handler harmless when it writes
				// back the value the field already holds.
				if (_isBackupHistoricalSymbolsCache == value)
				{
					return;
				}
				_isBackupHistoricalSymbolsCache = value;
				this.backupHistoricalSymbolsCheckBoxViewController.Checked = _isBackupHistoricalSymbolsCache;
			}
		}

		/// <summary>
		/// Holds a localization key, not text. Localize and CheckPath both pass it through loc._,
		/// so the placeholder and the comparison use the same string.
		/// </summary>
		private readonly string DefaultTitle = loc.key(Constants.SELECT_PATH);
		public SettingsBackup(IHtmlBindable bindedObject, String ParentID) : base(bindedObject, ParentID)
		{
		}
		public override void LoadPage()
		{
			base.LoadPage();
			this.nextButton = new ButtonViewController(bindedObject, Constants.NEXT_BUTTON);
			this.nextButton.Initialize();
			this.nextButton.Populate();
			this.nextButton.Click += NextButton_Click;
			this.titleHotInput = new HotInputViewController(bindedObject, Template + Constants.FILE_PATH_ID);
			this.titleHotInput.Initialize();
			this.titleHotInput.Populate();
			this.titleHotInput.Click += TitleHotInput_ButtonClick;
			// The chained assignment sets the input's title first and then FilePath, which also
			// sets the tooltip.
			this.FilePath = this.titleHotInput.Title = this.GetFileName();
			this.backupHistoricalSymbolsCheckBoxViewController = new CheckBoxViewController(bindedObject, Template + Constants.BACKUP_HISTORICAL_SYMBOLS_CHECKBOX);
			this.backupHistoricalSymbolsCheckBoxViewController.Initialize();
			this.backupHistoricalSymbolsCheckBoxViewController.Populate();
			this.backupHistoricalSymbolsCheckBoxViewController.ValueChanged += BackupHistoricalSymbolsCheckBoxViewController_ValueChanged;
			// The unboxing cast throws if the stored setting is null or not a bool.
			this.IsBackupHistoricalSymbolsCache = (bool)Application.Instance.Settings.GetSettingValue(SettingKeys.BackupSettings_BackupHistoricalSymbols);
			// Set directly because the property setter skips equal values. With the field already
			// false and the setting false, the setter returns before touching the checkbox.
			this.backupHistoricalSymbolsCheckBoxViewController.Checked = this._isBackupHistoricalSymbolsCache;
			this.selectFolderButton = new ButtonViewController(bindedObject, Template + Constants.SELECT_FOLDER);
			this.selectFolderButton.Initialize();
			this.selectFolderButton.Populate();
			this.selectFolderButton.Click += SelectFolderButton_Click;
			this.pathFolderLabel = new LabelViewController(bindedObject, Template + Constants.PATH_LABEL);
			this.pathFolderLabel.Initialize();
			this.pathFolderLabel.Populate();
			// CheckPath reads both nextButton and titleHotInput, so it must come after they are
			// created.
			this.CheckPath();
			this.Localize();
		}

		public override void UnloadPage()
		{
			this.Unhook();
			base.UnloadPage();
		}
		public override void Dispose()
		{
			this.Unhook();
			base.Dispose();
		}
		public override void Localize()
		{
			this.Title = loc._(Constants.TITLE, null, Constants.BACKUP_SETTINGS);
			this.Description = loc._(Constants.DESCRIPTION, null, Constants.BACKUP_SETTINGS);
			this.SubDescription = loc._(Constants.SUB_DESCRIPTION_LV1, null, Constants.BACKUP_SETTINGS);
			if (this.BackButton != null)
				this.BackButton.Text = loc._(Constants.BACK_BUTTON, null, Constants.BACKUP_SETTINGS);
			if (this.nextButton != null)
				this.nextButton.Text = loc._(Constants.NEXT_BUTTON, null, Constants.BACKUP_SETTINGS);
			if (this.titleHotInput != null)
				this.titleHotInput.DefaultTitle = loc._(DefaultTitle, null, Constants.BACKUP_SETTINGS);
			if (this.backupHistoricalSymbolsCheckBoxViewController != null)
				this.backupHistoricalSymbolsCheckBoxViewController.Label = loc._(Constants.BACKUP_HISTORICAL_SYMBOLS_CHECKBOX_COMMENT, null, Constants.BACKUP_SETTINGS);
			if (this.pathFolderLabel != null)
				this.pathFolderLabel.Text = loc._(Constants.BACKUP_FOLDER_DIRECTORY, null, Constants.BACKUP_SETTINGS);
		}
		private void NextButton_Click(object sender, EventArgs e)
		{
			RequestNextPage();
		}
		private void TitleHotInput_ButtonClick(object sender, EventArgs e)
		{
			this.OpenFile();
		}
		private void BackupHistoricalSymbolsCheckBoxViewController_ValueChanged(ViewController viewController)
		{
			this.IsBackupHistoricalSymbolsCache = this.backupHistoricalSymbolsCheckBoxViewController.Checked;
		}
		private void SelectFolderButton_Click(object sender, EventArgs e)
		{
			this.OpenFile();
		}
	
		private void Unhook()
		{
			// nextButton serves as the loaded marker. It is null before LoadPage and after a
			// previous Unhook, so repeated unload or dispose calls return here.
			if (this.nextButton == null)
				return;
			this.nextButton.Click -= NextButton_Click;
			this.nextButton.Dispose();
			this.nextButton = null;
			this.titleHotInput.Click -= TitleHotInput_ButtonClick;
			this.titleHotInput.Dispose();
			this.backupHistoricalSymbolsCheckBoxViewController.ValueChanged -= BackupHistoricalSymbolsCheckBoxViewController_ValueChanged;
			this.backupHistoricalSymbolsCheckBoxViewController.Dispose();
			this.selectFolderButton.Click -= SelectFolderButton_Click;
			this.selectFolderButton.Dispose();
		}
		/// <summary>
		/// Open a dialog to select a file path
		/// </summary>
		private void OpenFile()
		{
			// The dialog suggests a new timestamped name but opens in the folder of the current
			// FilePath. Its answer arrives later through SetPath.
			Application.Instance.SendCommand(new ApplicationCommandOpenFile()
			{
				Filter = Constants.EXTENSION_FILTER,
				callBack = this.SetPath,
				extensions = new List<string>() { Constants.BACKUP_EXTENSION },
				FileName = this.DateTime(),
				InitialDirectory = Path.GetDirectoryName(this.FilePath)
			});
		}
		/// <summary>
		/// Update no disable the next button if there is a valid path in the title hot input
		/// </summary>
		private void CheckPath()
		{
			// Compares against the current localized placeholder text, so any other title,
			// including the initial generated path, enables next.
			this.nextButton.Enabled = this.titleHotInput.Title != loc._(DefaultTitle, null, Constants.BACKUP_SETTINGS);
		}
		private String DateTime()
		{
			// Fully qualified because this method's own name hides System.DateTime inside the
			// class. The result uses local time.
			return System.DateTime.Now.ToString(Constants.FILE_NAME_FORMAT);
		}
		/// <summary>
		/// Create the path joining the defualt folder with the actual time
		/// </summary>
		/// <returns></returns>
		private String GetFileName()
		{
			return Path.Combine(FilesHelper.PathBackupSettingsFolder, this.DateTime() + Constants.BACKUP_EXTENSION);
		}
		/// <summary>
		/// Set the path into the hot input and the filepath
		/// </summary>
		/// <param name="path">the file path to be set up</param>
		private void SetPath(String path)
		{
			// A null or empty result restores the input to the last accepted FilePath and leaves
			// FilePath unchanged.
			if (String.IsNullOrEmpty(path))
				this.titleHotInput.Title = FilePath;
			else
				this.FilePath = this.titleHotInput.Title = path;
			this.CheckPath();
		}
	}

}
