/*
 * Shows the start page with backup, recover and rollback choices and turns each button click into
 * a public event for the page's owner. LoadPage builds a button and a label controller for each
 * choice, wires the button handlers and then calls Localize so the controls get their text.
 * UnloadPage and Dispose both go through ReleaseControllers, which unhooks and disposes the
 * buttons and nulls their fields. Hovering the backup or recover button adds a class to its label,
 * and leaving removes it. The rollback button is created hidden.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using _ = b.g;

namespace BackupManagerPlugin.HTML
{
    public class WelcomePage(IHtmlBindable bindedObject, string ParentID) : AbstractPage(bindedObject, ParentID)
    {
		/// <summary>
		/// Each event starts with an empty delegate, so raising it with no subscribers does not
		/// throw.
		/// </summary>
		public event EventHandler OnBackup = delegate  { };
		public event EventHandler OnRecover = delegate  { };
		public event EventHandler OnRollback = delegate  { };

		/// <summary>
		/// Raised after the base back-navigation has run in RequestPreviousPage.
		/// </summary>
		public event EventHandler OnCloseRequestedRequested = delegate { };
		protected override string Template => _.쒽();
		private ButtonViewController backupButton;
		private const string BackupId = "backup";
		private LabelViewController backupLabel;
		private const string RecoverId = "recover";
		private ButtonViewController recoverButton;
		private LabelViewController recoverLabel;
		private const string RollbackId = "rollback";
		private ButtonViewController rollbackButton;
		private const string Button1Id = "button1";
		private const string Button2Id = "button2";
		private const string Button3Id = "button3";
		private LabelViewController rollbackLabel;
		private const string VisibleClass = "visible";
		public override void LoadPage()
		{
			base.LoadPage();

			// Each control's element ID is Template followed by another value; the hover handlers
			// build the same concatenation to address the labels.
			backupButton = new ButtonViewController(bindedObject, Template + _.쓨());
			backupButton.Initialize();
			backupButton.Populate();
			backupButton.Click += OnBackupClick;
			backupButton.MouseEnter += OnBackupMouseEnter;
			backupButton.MouseLeave += OnBackupMouseLeave;

			backupLabel = new LabelViewController(bindedObject, Template + _.쒎());
			backupLabel.Initialize();
			backupLabel.Populate();

			recoverButton = new ButtonViewController(bindedObject, Template + _.쓔());
			recoverButton.Initialize();
			recoverButton.Populate();
			recoverButton.Click += OnRecoverClick;
			recoverButton.MouseEnter += OnRecoverMouseEnter;
			recoverButton.MouseLeave += OnRecoverMouseLeave;

			recoverLabel = new LabelViewController(bindedObject, Template + _.쓓());
			recoverLabel.Initialize();
			recoverLabel.Populate();

			rollbackButton = new ButtonViewController(bindedObject, Template + _.쓫());
			rollbackButton.Initialize();
			rollbackButton.Populate();
			rollbackButton.Click += OnRollbackClick;
			// Created and wired like the other buttons but hidden, and it gets no hover handlers.
			rollbackButton.Visible = false;

			rollbackLabel = new LabelViewController(bindedObject, Template + _.쑼());
			rollbackLabel.Initialize();
			rollbackLabel.Populate();
			// Runs last because Localize only sets button and label text when the button is
			// non-null, so an earlier call would leave these controls blank.
			Localize();
		}
		public override void UnloadPage()
		{
			base.UnloadPage();
			ReleaseControllers();
		}
		/// <summary>
		/// ReleaseControllers skips buttons that are null, so it can run whether or not the page
		/// is loaded.
		/// </summary>
		public override void Dispose()
		{
			ReleaseControllers();
			base.Dispose();
		}
		protected override void RequestPreviousPage()
		{
			base.RequestPreviousPage();
			// The page does not close itself here; it only tells subscribers that the user asked
			// to go back.
			OnCloseRequestedRequested(this, new EventArgs());
		}
		private void OnRollbackClick(object sender, EventArgs e) => OnRollback(sender, e);
		private void OnRecoverClick(object sender, EventArgs e) => OnRecover(sender, e);
		private void OnBackupClick(object sender, EventArgs e) => OnBackup(sender, e);
		/// <summary>
		/// The hover handlers change the label element's class list directly through bindedObject,
		/// not through the label controller.
		/// </summary>
		private void OnBackupMouseLeave(object sender, EventArgs e) => bindedObject.UpdateHtml(Template + _.쒎(), TradingPlatform.PresentationLayer.Plugins.HtmlAction.RemoveClass, _.쒬());
		private void OnBackupMouseEnter(object sender, EventArgs e) => bindedObject.UpdateHtml(Template + _.쒎(), TradingPlatform.PresentationLayer.Plugins.HtmlAction.AddClass, _.쒬());
		private void OnRecoverMouseLeave(object sender, EventArgs e) => bindedObject.UpdateHtml(Template + _.쓓(), TradingPlatform.PresentationLayer.Plugins.HtmlAction.RemoveClass, _.쒬());
		private void OnRecoverMouseEnter(object sender, EventArgs e) => bindedObject.UpdateHtml(Template + _.쓓(), TradingPlatform.PresentationLayer.Plugins.HtmlAction.AddClass, _.쒬());
		private void ReleaseControllers()
		{
			if (backupButton is not null)
			{
				backupButton.MouseEnter -= OnBackupMouseEnter;
				backupButton.MouseLeave -= OnBackupMouseLeave;
				backupButton.Click -= OnBackupClick;
				backupButton.Dispose();
				// Nulling the field lets Localize and any later release call skip this button.
				backupButton = null;
			}

			if (recoverButton is not null)
			{
				recoverButton.Click -= OnRecoverClick;
				recoverButton.Dispose();
				recoverButton = null;
			}

			if (rollbackButton is not null)
			{
				rollbackButton.Click -= OnRollbackClick;
				rollbackButton.Dispose();
				rollbackButton = null;
			}
		}

		public override void Localize()
		{
			// Title, subtitle and back text are set whether or not the page is loaded. Each label
			// is only reached inside its button's null check, since LoadPage creates a button and
			// its label together.
			Title = loc._(_.쒨(), default, _.쓱());
			SubDescription = loc._(_.쓃(), default, _.쓱());
			Description = string.Empty;
			if (BackButton is not null)
				BackButton.Text = loc._(_.쒡(), default, _.쓱());
			if (backupButton is not null)
			{
				backupButton.Text = loc._(_.쒪(), default, _.쓱());
				backupLabel.Text = loc._(_.쓟(), default, _.쓱());
			}
			if (recoverButton is not null)
			{
				recoverButton.Text = loc._(_.쒣(), default, _.쓱());
				recoverLabel.Text = loc._(_.쓆(), default, _.쓱());
			}
			if(rollbackButton is not null)
			{
				rollbackButton.Text = loc._(_.쓲(), default, _.쓱());
				rollbackLabel.Text = loc._(_.쓥(), default, _.쓱());
			}
		}
	}
}
