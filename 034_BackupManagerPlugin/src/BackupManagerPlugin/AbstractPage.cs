using System;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BackupManagerPlugin
{
	public abstract class AbstractPage : IDisposable, ILocalizable
	{
		private String title;
		private String description;
		private String subDescription;
		protected IHtmlBindable bindedObject;
		protected String ParentID;
		private const String TITLE_ID = "title:value";
		private const String DESCRIPTION_ID = "description:value";
		private const String SUB_DESCRIPTION_ID = "sub_description:value";
		private const String BACK_BUTTON = "back";
		protected ButtonViewController BackButton;
		/// <summary>
		/// Id of the template of the page
		/// </summary>
		protected abstract String Template { get; }
		/// <summary>
		/// Sets title
		/// </summary>
		protected String Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
				bindedObject.UpdateHtml(TITLE_ID, HtmlAction.InnerText, value);
			}
		}
		/// <summary>
		/// Sets the description
		/// </summary>
		protected String Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
				bindedObject.UpdateHtml(DESCRIPTION_ID, HtmlAction.InnerText, value);
			}
		}
		/// <summary>
		/// Sets the subdescription
		/// </summary>
		protected String SubDescription
		{
			get
			{
				return this.subDescription;
			}
			set
			{
				this.subDescription = value;
				// Unlike Title and Description, this element id is prefixed with the page
				// template, so each page writes into its own sub-description element.
				bindedObject.UpdateHtml(Template + SUB_DESCRIPTION_ID, HtmlAction.InnerText, value);
			}
		}
		/// <summary>
		/// It occurs when the page needs to remove this page and request the previous page to continue the process
		/// </summary>
		public event EventHandler OnPrevoiusPageRequested = (sender, e) => { };
		/// <summary>
		/// It occurs when the page needs to remove this page and request the next page to continue the process
		/// </summary>
		public event EventHandler OnNextPageRequested = (sender, e) => { };
		/// <summary>
		/// Initialize all the variables and events inside of the clases that implement this abstract
		/// </summary>
		/// <param name="bindedObject"></param>
		/// <param name="ParentID"></param>
		public AbstractPage(IHtmlBindable bindedObject, String ParentID)
		{
			this.bindedObject = bindedObject;
			this.ParentID = ParentID;
		}
		/// <summary>
		/// Load the page into the screen 
		/// </summary>
		public virtual void LoadPage()
		{
			// The template is inserted inside ParentID, replacing what is there, so only one
			// page's markup is present at a time.
			this.bindedObject.InsertTemplate(this.Template, this.Template, ParentID, HtmlInsertPosition.Inner);
			this.BackButton = new ButtonViewController(bindedObject, BACK_BUTTON);
			this.BackButton.Initialize();
			this.BackButton.Populate();
			this.BackButton.Click += BackButton_Click;
			// The back button starts hidden in the window markup, so each loaded page has to
			// reveal it.
			this.BackButton.RemoveClass(Constants.HIDDEN_CLASS);
		}
		/// <summary>
		/// Remove the page from the screen, used before swich to another page
		/// </summary>
		public virtual void UnloadPage()
		{
			// Clearing the template's HTML removes the page's markup; controllers must be released
			// right after, since their elements no longer exist.
			bindedObject.UpdateHtml(this.Template, HtmlAction.SetHtml, String.Empty);
			this.BackButton.Click -= BackButton_Click;
			this.BackButton.Dispose();
			// Set to null so Localize, which checks for null, skips the button while the page is
			// unloaded.
			this.BackButton = null;
		}
		/// <summary>
		/// Localize the page
		/// </summary>
		public abstract void Localize();
	
		/// <summary>
		/// Calls Dispose on BackButton, which is null after UnloadPage, so it is skipped when the
		/// page is already unloaded.
		/// </summary>
		public virtual void Dispose()
		{
			if (this.BackButton != null)
				this.BackButton.Dispose();
		}
		/// <summary>
		/// Invoke the event OnPrevoiusPageRequested to request the previous page
		/// </summary>
		protected virtual void RequestPreviousPage()
		{
			this.OnPrevoiusPageRequested.Invoke(this, new EventArgs());
		}
		/// <summary>
		/// Invoke the event OnNextPageRequested to request the next page
		/// </summary>
		protected virtual void RequestNextPage()
		{
			this.OnNextPageRequested.Invoke(this, new EventArgs());
		}
		/// <summary>
		/// Back always asks the owner for the previous page; the owner decides whether that means
		/// another page or closing.
		/// </summary>
		private void BackButton_Click(object sender, EventArgs e)
		{
			this.RequestPreviousPage();
		}
	}
}
