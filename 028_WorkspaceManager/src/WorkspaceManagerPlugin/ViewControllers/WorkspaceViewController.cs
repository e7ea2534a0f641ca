/*
 * Renders one workspace row from a template, with a radio button showing the name and active state
 * and a remove button. Double-clicking the row raises WorkspaceSelected, and the remove button
 * raises WorkspaceRemoveRequested. Both events pass the row's item to the owner, which decides
 * what happens.
 */
using System;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace WorkspaceManagerPlugin.ViewControllers
{
	public class WorkspaceViewController : TemplateViewController
	{
		private readonly WorkspaceManagerItem workspaceManagerItem;

		private RadioButtonViewController radioButton;
		private ButtonViewController removeButton;

		public event Action<WorkspaceManagerItem> WorkspaceSelected;
		public event Action<WorkspaceManagerItem> WorkspaceRemoveRequested;

		public WorkspaceViewController(
			IHtmlBindable bindedObject,
			string templateName,
			WorkspaceManagerItem workspaceManagerItem)
			: base(bindedObject, templateName)
		{
			// Both events hand out this same item instance for the row's lifetime.
			this.workspaceManagerItem = workspaceManagerItem;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// The radio button shares the row's ElementId. The remove button's id adds a suffix to
			// it, so a row "ws3" gets "ws3_removeButton".
			InitializeCheckBox();
			InitializeRemoveBtn();
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();

			// The double-click's default browser action is cancelled, so selection happens only
			// through WorkspaceSelected.
			BindedObject.AddEventHandler(
				ElementId,
				"dblclick",
				OnElementDoubleClick,
				true,
				"event.preventDefault()");
		}

		private void OnElementDoubleClick(string _, object __)
		{
			WorkspaceSelected?.Invoke(workspaceManagerItem);
		}

		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			BindedObject.RemoveEventHandler(
				ElementId,
				"dblclick",
				OnElementDoubleClick);
		}
		private void InitializeRemoveBtn()
		{
			removeButton = new ButtonViewController(BindedObject, ElementId + "_removeButton");
			removeButton.Initialize();
			removeButton.Populate();
			removeButton.Click += OnRemoveButtonClick;
			removeButton.Tooltip = ("Remove Workspace");
		}

		private void OnRemoveButtonClick(object _, EventArgs __)
		{
			WorkspaceRemoveRequested?.Invoke(workspaceManagerItem);
		}

		private void InitializeCheckBox()
		{
			radioButton = new RadioButtonViewController(BindedObject, ElementId);

			radioButton.Initialize();
			radioButton.Populate();
			radioButton.Label = workspaceManagerItem.Text;
			// This only shows the item's state; the row handles no events from the radio button
			// itself.
			radioButton.Checked = workspaceManagerItem.IsActive;
		}
	}
}
