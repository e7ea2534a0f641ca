/*
 * Binds a label to an HTML element, writing its text into the page and raising ValueChanged when
 * the element is clicked. The owner sets Text and listens to ValueChanged.
 */
using System;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
namespace WorkspaceManager.Controls
{
	internal class ClickableLabelViewController : ViewController
	{
		private string text;

		public string Text
		{
			get => text;
			set
			{
				// Equal strings return early, so assigning the same text again sends nothing to
				// the page.
				if (text == value)
					return;

				text = value;
				BindedObject.UpdateHtml(LabelId, HtmlAction.InnerHtml, text);
			}
		}

		public event EventHandler ValueChanged;

		public ClickableLabelViewController(IHtmlBindable bindedObject, string elementId)
			: base(bindedObject, elementId)
		{
		}

		protected override void SubscribeEvents()
		{
			// The click handler goes with a script that calls event.preventDefault(), so the
			// browser's default click action is cancelled and only ValueChanged reacts.
			BindedObject.AddEventHandler(
				ValueId,
				"click",
				OnClick,
				true,
				"event.preventDefault()");
		}

		protected override void UnsubscribeEvents()
		{
			BindedObject.RemoveEventHandler(
				ValueId,
				"click",
				OnClick);
		}

		/// <summary>
		/// Both handler arguments are ignored, so every click raises ValueChanged with empty
		/// EventArgs and no text.
		/// </summary>
		private void OnClick(string _, object __)
		{
			ValueChanged?.Invoke(this, new EventArgs());
		}
	}
}
