/*
 * Owns the welcome page and the backup and recover wizards, which share one bindable and one
 * parent ID, and switches between them. Choosing backup or recover unloads the welcome page and
 * starts the matching wizard, and a wizard's OnClosing reloads the welcome page. Initialize must
 * run before Dispose or any event, because those use the page fields without null checks.
 */
using System;
using TradingPlatform.PresentationLayer.Plugins;
using _ = b.g;

namespace BackupWizard
{
	internal class BackupManagerController(IHtmlBindable bindable) : ILocalizable
	{
		public EventHandler CloseRequested;
		private readonly IHtmlBindable htmlBindable = bindable;
		private BackupManagerPlugin.HTML.WelcomePage welcomePage;
		private const string PanelBodyId = "panelBody";

		private BackupManagerPlugin.BackupWizard backupPage;
		private BackupManagerPlugin.RecoverWizard recoverPage;

		public void Initialize()
		{
			// Gives CloseRequested an empty handler so the invocation in OnWelcomeCloseRequested
			// does not hit null.
			CloseRequested += delegate { };

			backupPage = new BackupManagerPlugin.BackupWizard(htmlBindable, _.쒮());
			backupPage.OnClosing += OnPageClosed;

			recoverPage = new BackupManagerPlugin.RecoverWizard(htmlBindable, _.쒮());
			recoverPage.OnClosing += OnPageClosed;

			welcomePage = new BackupManagerPlugin.HTML.WelcomePage(htmlBindable, _.쒮());
			welcomePage.LoadPage();
			welcomePage.OnBackup += OnBackup;
			welcomePage.OnRecover += OnRecover;
			welcomePage.OnRollback += OnRollback;
			welcomePage.OnCloseRequestedRequested += OnWelcomeCloseRequested;
		}

		private void OnPageClosed(object sender, EventArgs e) => welcomePage.LoadPage();

		/// <summary>
		/// Rollback only unloads the welcome page; no wizard is started here.
		/// </summary>
		private void OnRollback(object sender, EventArgs e) => welcomePage.UnloadPage();

		private void OnRecover(object sender, EventArgs e) 
		{
			welcomePage.UnloadPage();
			recoverPage.Start();
		}

		private void OnBackup(object sender, EventArgs e)
		{
			welcomePage.UnloadPage();
			backupPage.Start();
		}

		public void Dispose()
		{
			welcomePage.Dispose();
			backupPage.Dispose();
		}
		public void Localize()
		{
			backupPage?.Localize();
			recoverPage?.Localize();
			welcomePage?.Localize();
		}
		private void OnWelcomeCloseRequested(object sender, EventArgs e) => CloseRequested(sender, e);
	}
}
