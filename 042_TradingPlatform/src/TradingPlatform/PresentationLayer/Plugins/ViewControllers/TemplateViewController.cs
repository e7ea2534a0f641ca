/*
 * Base for controllers whose markup comes from a named HTML template. Initialization inserts the
 * template under parentId before base setup runs, and disposal removes the inserted element before
 * base cleanup.
 */
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
	public abstract partial class TemplateViewController : ViewController, ILocalizable
	{
		private readonly string templateName;
		protected string TemplateName => templateName;
		protected readonly string parentId;
		protected virtual HtmlInsertPosition HtmlInsertPosition => HtmlInsertPosition.BeforeEnd;
		private static long counter;

		protected override void OnInitialize()
		{
			BindedObject.InsertTemplate(TemplateName, ElementId, parentId, HtmlInsertPosition);

			base.OnInitialize();
		}

		public virtual void Localize()
		{
		}

		public override void Dispose()
		{
			BindedObject.UpdateHtml(ElementId, HtmlAction.RemoveElement, null);

			base.Dispose();
		}
	}
}
