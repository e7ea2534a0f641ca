/*
 * Runs the two-page backup flow. Start loads the settings page, and its next event carries the
 * chosen file path and historical-cache flag into the backup page and loads it. Either page's exit
 * unloads that page and raises the wizard's closing event, while going back from the backup page
 * reloads the settings page with fresh controllers and a new timestamped path. Each transition
 * unloads the current page before loading the next, because both pages insert their templates into
 * the same parent element.
 */
using System;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BackupManagerPlugin
{
	internal sealed class BackupWizard : Wizard, IDisposable
	{
		private readonly SettingsBackup settingsPage;
		private readonly BackupPage backupPage;
		public BackupWizard(IHtmlBindable bindedObject, String parentID) : base(bindedObject, parentID)
		{
			settingsPage = new SettingsBackup(this.bindedObject, this.parentID);
			this.settingsPage.OnPrevoiusPageRequested += this.settingsPage_OnPrevoiusPageRequested;
			this.settingsPage.OnNextPageRequested += this.settingsPage_OnNextPageRequested;
			this.backupPage = new BackupPage(bindedObject, this.parentID);
			this.backupPage.OnPrevoiusPageRequested += this.BackupPage_OnPrevoiusPageRequested;
			this.backupPage.OnNextPageRequested += this.BackupPage_OnNextPageRequested;
		}
		/// <summary>
		/// Dispose the disposable fields
		/// </summary>
		public void Dispose()
		{
			this.settingsPage.Dispose();
			this.backupPage.Dispose();
		}
		/// <summary>
		/// Opens the first page
		/// </summary>
		public override void Start()
		{
			this.settingsPage.LoadPage();
		}
		private void BackupPage_OnPrevoiusPageRequested(object sender, EventArgs e)
		{
			this.backupPage.UnloadPage();
			this.settingsPage.LoadPage();
		}
		private void settingsPage_OnPrevoiusPageRequested(object sender, EventArgs e)
		{
			this.settingsPage.UnloadPage();
			this.NotifyClosing();
		}
		private void BackupPage_OnNextPageRequested(object sender, EventArgs e)
		{
			this.backupPage.UnloadPage();
			this.NotifyClosing();
		}
		private void settingsPage_OnNextPageRequested(object sender, EventArgs e)
		{
			this.settingsPage.UnloadPage();
			// Copied before LoadPage so the values are in place when the backup page sends its
			// command on completion.
			this.backupPage.FilePath = this.settingsPage.FilePath;
			this.backupPage.IsBackupHistoricalSymbolsCache = this.settingsPage.IsBackupHistoricalSymbolsCache;
			this.backupPage.LoadPage();
		}
		public override void Localize()
		{
			this.settingsPage?.Localize();
			this.backupPage?.Localize();
		}
	}
}
