/*
 * Shows the backup progress screen. On load it inserts its template, starts a five-step
 * StepProgress and hides the back button. When the progress completes, the page shows a success
 * text and a finish button and sends the backup command, using the file path and historical-cache
 * flag set from outside. A failure shows an error text and the finish button instead. The finish
 * button and description label exist only between LoadPage and UnloadPage.
 */
using System;
using BackupWizard;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BackupManagerPlugin
{
	class BackupPage : AbstractPage
	{
		private const String DESCRIPTION = "successText";
		private const String FINISH = "finish";
		private const String CopyGenSettings = "copyGenSettings";
		private const String CopyPanelsSettings = "copyPanelsSettings";
		private const String CopyWorkspaces = "copyWorkspaces";
		private const String CollectConnections = "collectConnections";
		private const String CreatingBackupFile = "creatingBackupFile";
		protected LabelViewController DescriptionLabel;
		protected StepProgress backupProcess;
		private ButtonViewController finishButton;

		/// <summary>
		/// The getter builds a new list with freshly looked-up texts on every read. The constructor
		/// reads it once, so the steps run in this order: backup file, general settings, panel
		/// settings, workspaces, connections.
		/// </summary>
		protected virtual List<ProgressStep> Items { get => new List<ProgressStep>() { new ProgressStep() { ID = CreatingBackupFile, Text = loc.key(CreatingBackupFile) }, new ProgressStep() { ID = CopyGenSettings, Text = loc.key(CopyGenSettings) }, new ProgressStep() { ID = CopyPanelsSettings, Text = loc.key(CopyPanelsSettings) }, new ProgressStep() { ID = CopyWorkspaces, Text = loc.key(CopyWorkspaces) }, new ProgressStep() { ID = CollectConnections, Text = loc.key(CollectConnections) } }; }
		protected override string Template => Constants.BACKUP_PROCESS_SCREEN_ID;
		string filePath;
		bool isBackupHistoricalSymbolsCache;
		public string FilePath { get => filePath; set => filePath = value; }
		public bool IsBackupHistoricalSymbolsCache { get => isBackupHistoricalSymbolsCache; set => isBackupHistoricalSymbolsCache = value; }
		public BackupPage(IHtmlBindable bindedObject, string ParentID) : base(bindedObject, ParentID)
		{
			this.backupProcess = new StepProgress(Template, this.bindedObject, this.Items);
			this.backupProcess.Completed += HandleBackupComplited;
			this.backupProcess.Failed += this.BackupProcess_BackupError1;
		}
		
		private void HandleBackupComplited(object sender, EventArgs e)
		{
			this.OnCompleted();
		}
		protected void finishButton_Click(object sender, EventArgs e)
		{
			// The finish button also appears after Failed. When the progress is not completed,
			// leaving goes through a yes/no box whose Yes answer reaches RequestNextPage via
			// MessageBoxCallback.
			if (this.backupProcess.IsCompleted)
				this.RequestNextPage();
			else
			{
				MessageBoxParameters messageBoxParameters = new MessageBoxParameters
				{
					Message = loc._(Constants.EXIT_MESSAGE, null, Constants.BACKUP_SETTINGS),
					Buttons = MessageBoxButton.YesNo,
					Callback = this.MessageBoxCallback
				};
				Application.Instance.Notifications.ShowMessageBox(messageBoxParameters);
			}
		}
		public override void LoadPage()
		{
			// The base call inserts the template first, so the controllers below bind to elements
			// that now exist. It also reveals the back button, which this page hides again below.
			base.LoadPage();
			this.finishButton = new ButtonViewController(this.bindedObject, Constants.FINISH_BUTTON);
			this.finishButton.Initialize();
			this.finishButton.Populate();
			this.finishButton.Click += finishButton_Click;
			this.finishButton.Visible = false;
			this.DescriptionLabel = new LabelViewController(this.bindedObject, this.Template + Constants.DESCRIPTION_ID);
			this.DescriptionLabel.Initialize();
			this.DescriptionLabel.Populate();
			this.DescriptionLabel.Visible = false;
			// The progress object is created once in the constructor and outlives each load, so it
			// is reset before being started again.
			this.backupProcess.Reset();
			this.backupProcess.Start();
			this.BackButton.Visible = false;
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
			this.SubDescription = loc._(Constants.SUB_DESCRIPTION, null, Constants.BACKUP_SETTINGS);
			// Localize can run before LoadPage or after UnloadPage, when the controllers are null,
			// so each one is checked.
			if (this.BackButton != null)
				this.BackButton.Text = loc._(Constants.BACK_BUTTON, null, Constants.BACKUP_SETTINGS);
			if (this.finishButton != null)
				this.finishButton.Text = loc._(Constants.FINISH_BUTTON, null, Constants.BACKUP_SETTINGS);
		}
		protected override void RequestNextPage()
		{
			// Cancelling here covers a confirmed exit while the steps are still running.
			if (!this.backupProcess.IsCompleted)
				this.backupProcess.Cancel();
			base.RequestNextPage();
		}
		/// <summary>
		/// Show the success description and the finish button and send the backup command
		/// </summary>
		protected virtual void OnCompleted()
		{
			// Assumes the page is loaded, since DescriptionLabel and finishButton are created in
			// LoadPage and nulled by Unhook.
			this.DescriptionLabel.Text = loc._(DESCRIPTION, null, Constants.BACKUP_SETTINGS);
			this.finishButton.Text = loc._(Constants.FINISH_BUTTON, null, Constants.BACKUP_SETTINGS);
			this.DescriptionLabel.Visible = true;
			this.finishButton.Visible = true;
			// The settings backup command is sent only once the progress reports completion. It
			// uses the values BackupWizard copies in before LoadPage.
			Application.Instance.SendCommand(new ApplicationCommandBackupSettings(this.FilePath, this.IsBackupHistoricalSymbolsCache));
		}
		/// <summary>
		/// Replace the description and buttons if a error occurs
		/// </summary>
		private void BackupProcess_BackupError1(object sender, EventArgs e)
		{
			this.DescriptionLabel.AddClass(Constants.ERROR_CLASS);
			this.DescriptionLabel.Text = loc._(Constants.BACKUP_ERROR_MESSAGE, null, Constants.BACKUP_SETTINGS);
			this.DescriptionLabel.Visible = true;
			// The finish button is the only way out here, because LoadPage hid the back button.
			this.finishButton.Visible = true;
		}
		/// <summary>
		/// Unsubscribe from the controller during the unload
		/// </summary>
		private void Unhook()
		{
			// The controllers are created only in LoadPage, so they may not exist here.
			if (this.finishButton != null)
			{
				this.finishButton.Click -= finishButton_Click;
				this.finishButton.Dispose();
				this.finishButton = null;
			}
			if (this.DescriptionLabel != null)
			{
				this.DescriptionLabel.Dispose();
				this.DescriptionLabel = null;
			}
		}
		/// <summary>
		/// Request the next page after the backup dialog disappear
		/// </summary>
		/// <param name="messageBoxResult"></param>
		private void MessageBoxCallback(MessageBoxResult messageBoxResult)
		{
			// Any other answer leaves the page and the progress as they are.
			if (messageBoxResult == MessageBoxResult.Yes)
				this.RequestNextPage();
		}
	}
}
