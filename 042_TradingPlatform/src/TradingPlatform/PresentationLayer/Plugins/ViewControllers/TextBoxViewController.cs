/*
 * Two-way binds a text input and its label. The label's for attribute points at the input, DOM
 * change or input events feed Text, and setting Text writes the value back to the page and raises
 * ValueChanged. Clicking the field selects all its content.
 */
using System;
using TradingPlatform.BusinessLayer.DataBinding;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
	public partial class TextBoxViewController : ViewController
	{
		[Bindable("label")]
		public string Label
		{
			get => label;
			set
			{
				if (!SetValue(ref label, value))
					return;

				BindedObject.UpdateHtml(
					LabelId,
					HtmlAction.SetInnerHtml,
					label);
			}
		}
		private string label;

		[Bindable("text")]
		public string Text
		{
			get => text;
			set
			{
				// SetValue returns false when the value is unchanged, so a repeated assignment
				// triggers neither the page update nor ValueChanged.
				if (!SetValue(ref text, value))
					return;

				// With the default value source the page value is only set; otherwise the action
				// that also updates the model is used.
				var action = UseDefaultValueSource
					? HtmlAction.SetValueString
					: HtmlAction.SetValueStringAndUpdateModel;

				BindedObject.UpdateHtml(
					ValueId,
					action,
					text);
				OnValueChanged();
			}
		}
		private string text;

		private readonly bool triggerOnInput;

		/// <summary>
		/// This decides which DOM event SubscribeEvents attaches and UnsubscribeEvents detaches, so
		/// it must hold the same value at both times for the same handler to be removed.
		/// </summary>
		public bool UseDefaultValueSource = true;

		public event Action OnTextChanged;

		public TextBoxViewController(
			IHtmlBindable bindedObject,
			string elementId,
			bool triggerOnInput = false)
			: base(bindedObject, elementId)
		{
			this.triggerOnInput = triggerOnInput;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			BindedObject.UpdateHtml(LabelId, HtmlAction.SetAttributeFor, ValueId);
		}

		protected override void OnPopulate()
		{
			base.OnPopulate();
			BindedObject.UpdateHtml(ValueId, HtmlAction.SetValueString, Text);
		}

		protected override void SubscribeEvents()
		{
			if (UseDefaultValueSource)
			{
				// The default source listens to Change, or to Input when triggerOnInput was
				// passed, so text arrives either when the edit is committed or on every keystroke.
				BindedObject.AddEventHandler(ValueId, triggerOnInput ? JavaScriptEvent.Input : JavaScriptEvent.Change, TextChanged, true, stopPropagation: true);
			}
			else
			{
				BindedObject.AddEventHandler(ValueId, JavaScriptEvent.Input, TextChanged, true);
			}

			BindedObject.AddEventHandler(ValueId, JavaScriptEvent.Click, elementSelectAll, true, stopPropagation: true);
			BindedObject.AddEventHandler(ValueId, JavaScriptEvent.Mouseup, HandleFocus, true, stopPropagation: true);
			BindedObject.AddEventHandler(ValueId, JavaScriptEvent.Focus, HandleFocus, true, stopPropagation: true);
		}

		private void elementSelectAll(string arg1, object _)
		{
			BindedObject.UpdateHtml(ValueId, HtmlAction.SetSelectAll);
		}

		protected override void UnsubscribeEvents()
		{
			if (UseDefaultValueSource)
				BindedObject.RemoveEventHandler(ValueId, triggerOnInput ? JavaScriptEvent.Input : JavaScriptEvent.Change, TextChanged);
			else
				BindedObject.RemoveEventHandler(ValueId, JavaScriptEvent.Input, TextChanged);

			BindedObject.RemoveEventHandler(ValueId, JavaScriptEvent.Click, elementSelectAll);
			BindedObject.RemoveEventHandler(ValueId, JavaScriptEvent.Mouseup, HandleFocus);
			BindedObject.RemoveEventHandler(ValueId, JavaScriptEvent.Focus, HandleFocus);
		}

		private void HandleFocus(string arg1, object arg2)
		{
		}

		protected override void UpdateEnability()
		{
			base.UpdateEnability();
			BindedObject.UpdateHtml(ValueId, HtmlAction.SetDisabled, (!Enabled).ToString());
		}

		protected void TextChanged(string elementId, object args)
		{
			// Payloads that are not strings are ignored. OnTextChanged fires after Text has been
			// assigned, even when the text did not actually differ.
			if (args is string newText)
			{
				Text = newText;
				OnTextChanged?.Invoke();
			}
		}
	}
}
