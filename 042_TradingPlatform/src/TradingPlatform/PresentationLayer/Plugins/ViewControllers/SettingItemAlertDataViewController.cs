/*
 * Builds the settings editor for one alert held in a SettingItem value. The editor has a header,
 * name box, enabled switch, confirmation switch, repeat and expiry parameters, condition sets and
 * custom actions, each rendered into templates inserted into the bound HTML. OnInitialize inserts
 * the child templates and attaches the handlers, and OnPopulate then pushes the AlertData values
 * into those children. Edits flow from the child controllers into the shared AlertData and are
 * announced through OnValueChanged. Filter alerts hide the header, name, confirmation, repeat,
 * expiry and custom action controls and the condition collapser button, and they relabel the
 * switch as a description.
 */
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using System.Net;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
	public class SettingItemAlertDataViewController : SettingItemViewController
	{
		private const string alert = "Alert";
		private const string nameTextBox = "nameTextBox";
		private const string headerLabel = "headerLabel";
		private const string checkBox = "checkBox";
		private const string confirmTradingOperation = "confirmTradingOperation";
		private const string description = "description";
		private const string conditionSeparator = "conditionSeparator";
		private const string RepeatActionsParameters = "RepeatActionsParameters";
		private const string ExpiryAlertParameters = "ExpiryAlertParameters";

		/// <summary>
		/// Chosen once from AlertData.FilterAlert in the constructor and held in a readonly field,
		/// so the layout decided in OnInitialize stays fixed for the life of this controller.
		/// </summary>
		private enum AlertDataType
		{
			Default,
			Filter
		}

		private readonly ConditionSetViewController conditionSetViewController;
		private readonly CustomActionsContainerTemplateViewController customActionsContainerTemplateViewController;
		private TextBoxViewController nameTextBoxViewController;
		private LabelViewController headerLabelViewController;
		private CheckBoxViewController checkBoxViewController;
		private CheckBoxViewController confirmTradingOperationCheckBoxViewController;
		private RepeatActionsParametersController repeatActionsParametersController;
		private ExpiryAlertParametersController expiryAlertParametersController;
		private readonly AlertData alertData;
		private readonly AlertDataType alertDataType;

		public SettingItemAlertDataViewController(
			IHtmlBindable bindedObject,
			SettingItem settingItem,
			string parentId = null)
			: base(bindedObject, settingItem, StyleClass.SettingsControlsContainer_SubSection, parentId)
		{
			// Precondition: settingItem.Value must be an AlertData, because alertData is
			// dereferenced in the lines right below.
			alertData = settingItem.Value as AlertData;
			conditionSetViewController = new ConditionSetViewController(
				BindedObject,
				alertData,
				StyleClass.SettingsAlertsConditionSets,
				StyleClass.SettingsControlsContainer);
			// The container gets the alert's actions and columns; whenever it reports a change,
			// its own actions list is copied back into AlertData.
			customActionsContainerTemplateViewController = new CustomActionsContainerTemplateViewController(
				BindedObject,
				alertData.Actions,
				alertData.Columns,
				StyleClass.SettingsControlsContainer);
			nameTextBoxViewController = new TextBoxViewController(BindedObject, IdName.AlertsNameTextBox);
			checkBoxViewController = new CheckBoxViewController(BindedObject, IdName.AlertEnabledCheckBox);
			confirmTradingOperationCheckBoxViewController = new CheckBoxViewController(BindedObject, IdName.AlerTradingOperationCheckBox);
			headerLabelViewController = new LabelViewController(BindedObject, IdName.AlertsHeaderLabel);
			repeatActionsParametersController = new RepeatActionsParametersController(BindedObject, IdName.RepeatActionsParametersControl, alertData, null);
			expiryAlertParametersController = new ExpiryAlertParametersController(BindedObject, IdName.ExpiryAlertParametersControl, alertData, null);
			alertDataType = alertData.FilterAlert ? AlertDataType.Filter : AlertDataType.Default;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// The data container has to exist before the default-only templates, because those
			// templates are inserted inside it by its id.
			BindedObject.InsertTemplate(ViewControllers.TemplateName.SettingsAlertsDataContainer, IdName.AlertsDataContainer, null, HtmlInsertPosition.BeforeEnd);

			// Filter alerts get no name, confirmation, repeat or expiry markup, but their
			// controllers are still created and initialized, and SetUIElements hides them later.
			if (alertDataType == AlertDataType.Default)
			{
				BindedObject.InsertTemplate(ViewControllers.TemplateName.SettingsSwitchBoxLabelTemplate, IdName.AlertsNameTextBox, IdName.AlertsDataContainer, HtmlInsertPosition.BeforeEnd);
				BindedObject.InsertTemplate(ViewControllers.TemplateName.SettingsSwitchBoxTemplate, IdName.AlerTradingOperationCheckBox, IdName.AlertsDataContainer, HtmlInsertPosition.BeforeEnd);
				BindedObject.InsertTemplate(ViewControllers.TemplateName.RepeatParametersTemplate, IdName.RepeatActionsParametersControl, IdName.AlertsDataContainer, HtmlInsertPosition.BeforeEnd);
				BindedObject.InsertTemplate(ViewControllers.TemplateName.ExpiryParametersTemplate, IdName.ExpiryAlertParametersControl, IdName.AlertsDataContainer, HtmlInsertPosition.BeforeEnd);
			}

			// This separator is appended under SettingsControlsContainer before the condition sets
			// initialize, so the condition markup follows it.
			BindedObject.InsertTemplate(ViewControllers.TemplateName.CustomActionsSeparatorTemplate, IdName.CustomActionsSeparator, StyleClass.SettingsControlsContainer, HtmlInsertPosition.BeforeEnd);
			// OnAdd and OnRemove rerun UpdateEnabled, because the enabled switch depends on there
			// being at least one condition group.
			conditionSetViewController.Initialize();
			conditionSetViewController.ValueChanged += ConditionSetViewController_ValueChanged;
			conditionSetViewController.OnAdd += ConditionSetViewController_OnAdd;
			conditionSetViewController.OnRemove += ConditionSetViewController_OnRemove;

			// Default alerts get a second separator, which sits between the condition sets and the
			// custom actions.
			if (alertDataType == AlertDataType.Default)
			{
				BindedObject.InsertTemplate(ViewControllers.TemplateName.CustomActionsSeparatorTemplate, IdName.CustomActionsSeparator, StyleClass.SettingsControlsContainer, HtmlInsertPosition.BeforeEnd);
			}
			// The actions are wired after the conditions for the same ordering reason: adding or
			// removing an action reruns UpdateEnabled, and any other change copies the action list
			// back into AlertData.
			customActionsContainerTemplateViewController.Initialize();
			customActionsContainerTemplateViewController.ValueChanged += CustomActionsContainerTemplateViewController_ValueChanged;
			customActionsContainerTemplateViewController.OnAddAction += CustomActionsContainerTemplateViewController_OnAddAction;
			customActionsContainerTemplateViewController.OnRemoveAction += CustomActionsContainerTemplateViewController_OnRemoveAction;

			confirmTradingOperationCheckBoxViewController.Initialize();
			confirmTradingOperationCheckBoxViewController.ValueChanged += ConfirmTradingOperationCheckBoxViewController_ValueChanged;

			repeatActionsParametersController.Initialize();
			repeatActionsParametersController.ValueChanged += RepeatActionsParametersController_ValueChanged;
			expiryAlertParametersController.Initialize();
			expiryAlertParametersController.ValueChanged += ExpiryAlertParametersController_ValueChanged;

			nameTextBoxViewController.Initialize();
			nameTextBoxViewController.ValueChanged += NameTextBoxViewController_ValueChanged;
			checkBoxViewController.Initialize();
			checkBoxViewController.ValueChanged += CheckBoxViewController_ValueChanged;
			// The switch is set from AlertData here, before SetUIElements and Localize run;
			// OnPopulate sets it again, and UpdateEnabled may then force it off.
			checkBoxViewController.Checked = alertData.Enabled;
			headerLabelViewController.Initialize();
			headerLabelViewController.Visible = alertDataType != AlertDataType.Filter;
			// Visibility and labels are applied last, after every child controller has been
			// initialized and its elements exist.
			SetUIElements();
			Localize();
		}

		public override void Localize()
		{
			base.Localize();
			headerLabelViewController.Text = Localize(LocalizationKeys.Alert);
			nameTextBoxViewController.Label = Localize(LocalizationKeys.Name);
			// The same label element reads Enabled for default alerts and Description for filter
			// alerts.
			BindedObject.UpdateHtml(IdName.AlertsEnabledLabel, HtmlAction.SetInnerHtml, alertDataType == AlertDataType.Default ? Localize(LocalizationKeys.Enabled) : Localize(LocalizationKeys.Description));
			if (confirmTradingOperationCheckBoxViewController != null)
			{
				confirmTradingOperationCheckBoxViewController.Label = Localize(LocalizationKeys.AskForConfirmationBeforeTheStart);
			}
			repeatActionsParametersController.Localize();
			expiryAlertParametersController.Localize();
		}

		private void CustomActionsContainerTemplateViewController_OnRemoveAction(ActionWrapper a)
		{
			UpdateEnabled();
		}

		/// <summary>
		/// Each child gets its AlertData value after its own Populate, so the stored value replaces
		/// whatever the child rendered. UpdateEnabled runs last because it may override the Enabled
		/// checkbox that was just set.
		/// </summary>
		protected override void OnPopulate()
		{
			base.OnPopulate();
			conditionSetViewController.Populate();
			customActionsContainerTemplateViewController.Populate();
			checkBoxViewController.Populate();
			checkBoxViewController.Checked = alertData.Enabled;
			confirmTradingOperationCheckBoxViewController.Populate();
			confirmTradingOperationCheckBoxViewController.Checked = alertData.NeedConfirmTrading;
			repeatActionsParametersController.Populate();
			expiryAlertParametersController.Populate();
			nameTextBoxViewController.Populate();
			// The stored name is HTML-decoded before it is shown in the box.
			nameTextBoxViewController.Text = WebUtility.HtmlDecode(alertData.Name);
			headerLabelViewController.Populate();
			UpdateEnabled();
		}

		/// <summary>
		/// Detaches each handler attached in OnInitialize before disposing that child, so disposed
		/// children no longer route events here; base disposal runs last.
		/// </summary>
		public override void Dispose()
		{
			conditionSetViewController.OnAdd -= ConditionSetViewController_OnAdd;
			conditionSetViewController.OnRemove -= ConditionSetViewController_OnRemove;
			conditionSetViewController.ValueChanged -= ConditionSetViewController_ValueChanged;
			conditionSetViewController.Dispose();
			customActionsContainerTemplateViewController.OnRemoveAction -= CustomActionsContainerTemplateViewController_OnRemoveAction;
			customActionsContainerTemplateViewController.ValueChanged -= CustomActionsContainerTemplateViewController_ValueChanged;
			customActionsContainerTemplateViewController.OnAddAction -= CustomActionsContainerTemplateViewController_OnAddAction;
			customActionsContainerTemplateViewController.Dispose();
			if (confirmTradingOperationCheckBoxViewController != null)
			{
				confirmTradingOperationCheckBoxViewController.ValueChanged -= ConfirmTradingOperationCheckBoxViewController_ValueChanged;
				confirmTradingOperationCheckBoxViewController.Dispose();
			}
			if (repeatActionsParametersController != null)
			{
				repeatActionsParametersController.ValueChanged -= RepeatActionsParametersController_ValueChanged;
				repeatActionsParametersController.Dispose();
			}
			if (expiryAlertParametersController != null)
			{
				expiryAlertParametersController.ValueChanged -= ExpiryAlertParametersController_ValueChanged;
				expiryAlertParametersController.Dispose();
			}
			nameTextBoxViewController.ValueChanged -= NameTextBoxViewController_ValueChanged;
			nameTextBoxViewController.Dispose();
			checkBoxViewController.ValueChanged -= CheckBoxViewController_ValueChanged;
			checkBoxViewController.Dispose();
			base.Dispose();
		}

		private void ConditionSetViewController_OnRemove()
		{
			UpdateEnabled();
		}

		private void ConditionSetViewController_OnAdd()
		{
			UpdateEnabled();
		}

		/// <summary>
		/// Copies the container's current action list into AlertData and marks the alert as
		/// coloring when any action controller reports IsColoring, then announces the change.
		/// </summary>
		private void CustomActionsContainerTemplateViewController_ValueChanged(ViewController arg1)
		{
			alertData.Actions = customActionsContainerTemplateViewController.actions;
			alertData.IsColoringAlert = customActionsContainerTemplateViewController.actionViewControllers.Any(a => a.IsColoring);
			OnValueChanged();
		}

		private void ConfirmTradingOperationCheckBoxViewController_ValueChanged(ViewController arg1)
		{
			alertData.NeedConfirmTrading = confirmTradingOperationCheckBoxViewController.Checked;
			OnValueChanged();
		}

		private void ConditionSetViewController_ValueChanged(ViewController arg1)
		{
			OnValueChanged();
		}

		private void RepeatActionsParametersController_ValueChanged(ViewController arg1)
		{
			OnValueChanged();
		}

		private void ExpiryAlertParametersController_ValueChanged(ViewController arg1)
		{
			OnValueChanged();
		}

		/// <summary>
		/// A new action is appended to AlertData directly and the enabled switch is recomputed; no
		/// ValueChanged is raised here.
		/// </summary>
		private void CustomActionsContainerTemplateViewController_OnAddAction(ActionWrapper a)
		{
			alertData.Actions.Add(a);
			UpdateEnabled();
		}

		private void NameTextBoxViewController_ValueChanged(ViewController arg1)
		{
			alertData.Name = nameTextBoxViewController.Text;
			OnValueChanged();
		}

		private void CheckBoxViewController_ValueChanged(ViewController arg1)
		{
			alertData.Enabled = checkBoxViewController.Checked;
			OnValueChanged();
		}

		/// <summary>
		/// The condition sets separator gets Head for default alerts and NestedHead for filter
		/// alerts; each default-only control, including the condition collapser button, is hidden
		/// for filters.
		/// </summary>
		private void SetUIElements()
		{
			bool defType = alertDataType == AlertDataType.Default;
			if (defType)
			{
				BindedObject.UpdateHtml(IdName.ConditionSetsSeparator, HtmlAction.SetVisible, StyleClass.Head);
			}
			else
			{
				BindedObject.UpdateHtml(IdName.ConditionSetsSeparator, HtmlAction.SetVisible, StyleClass.NestedHead);
			}

			conditionSetViewController.collapserButton.Visible = defType;
			customActionsContainerTemplateViewController.Visible = defType;
			nameTextBoxViewController.Visible = defType;
			confirmTradingOperationCheckBoxViewController.Visible = defType;
			repeatActionsParametersController.Visible = defType;
			expiryAlertParametersController.Visible = defType;
		}

		/// <summary>
		/// The enabled switch is usable only when there is at least one action and at least one
		/// condition group. Example: two actions and zero groups give false, so the box is
		/// unchecked and disabled. With both present, the box shows AlertData.Enabled.
		/// </summary>
		private void UpdateEnabled()
		{
			bool hasEnabledActions = alertData.Actions.Count > 0 &&
			   conditionSetViewController.groupControllers.Any();
			if (!hasEnabledActions)
			{
				checkBoxViewController.Checked = false;
			}
			else
			{
				checkBoxViewController.Checked = alertData.Enabled;
			}
			checkBoxViewController.Enabled = hasEnabledActions;
			UpdateControllerTooltip();
		}

		/// <summary>
		/// Picks one of four tooltips by alert kind and by whether the switch ended up enabled, so
		/// it must run after UpdateEnabled has set Enabled.
		/// </summary>
		private void UpdateControllerTooltip()
		{
			if (alertDataType == AlertDataType.Default)
			{
				if (checkBoxViewController.Enabled)
				{
					checkBoxViewController.Tooltip = Localize(LocalizationKeys.AlertCanBeStartedExpiredOrTerminatedByCondition);
				}
				else
				{
					checkBoxViewController.Tooltip = Localize(LocalizationKeys.AlertDoesNotHaveActionsOrConditions);
				}
			}
			else
			{
				if (checkBoxViewController.Enabled)
				{
					checkBoxViewController.Tooltip = Localize(LocalizationKeys.FilterAreInForceUntilYouChangeTheConditions);
				}
				else
				{
					checkBoxViewController.Tooltip = Localize(LocalizationKeys.FilterDoesNotHaveActionsOrConditions);
				}
			}
		}
	}
}
