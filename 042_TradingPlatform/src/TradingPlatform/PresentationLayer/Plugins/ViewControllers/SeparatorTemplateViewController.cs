/*
 * Drives one separator element made from the custom actions separator template: an optional
 * localized caption and a horizontal rule, each shown or hidden through the bound HTML object.
 * Setting Text or LineVisible sends an update only when the value actually changes. The caption is
 * also redrawn on populate and on localize.
 */
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
	public class SeparatorTemplateViewController : TemplateViewController
	{
		public string Key => key;
		private readonly string key;
		public string Text
		{
			get => text;
			set
			{
				if (text == value)
					return;

				text = value;

				UpdateText();
			}
		}
		private string text;
		public bool LineVisible
		{
			get => showLine;
			set
			{
				if (value == showLine)
					return;

				showLine = value;
				BindedObject.UpdateHtml(
					HR,
					HtmlAction.SetVisible,
					value.ToString());
			}
		}
		private bool showLine = true;
		private readonly string TextContainer;
		private readonly string HR;

		public SeparatorTemplateViewController(IHtmlBindable bindedObject, string key)
			: base(bindedObject, ViewControllers.TemplateName.CustomActionsSeparatorTemplate, null)
		{
			this.key = key;
			TextContainer = ElementId + IdName.SeparatorTextContainer;
			HR = ElementId + IdName.SeparatorHR;
			VisibilityElementId = ElementId;
		}

		protected override void OnPopulate()
		{
			base.OnPopulate();
			UpdateText();
		}

		public override void Localize()
		{
			base.Localize();
			UpdateText();
		}

		/// <summary>
		/// A null or empty Text hides the whole caption container and skips writing the label, so
		/// an empty caption leaves no blank box.
		/// </summary>
		private void UpdateText()
		{
			var visible = !string.IsNullOrEmpty(Text);
			BindedObject.UpdateHtml(TextContainer, HtmlAction.SetVisible, visible.ToString());

			if (visible)
				BindedObject.UpdateHtml(LabelId, HtmlAction.SetInnerHtml, loc._(Text, null, StyleClass.Notification));
		}
	}
}
