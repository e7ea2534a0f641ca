/*
 * Binds the repeat-execution settings of an alert to a checkbox and two numeric inputs: the
 * maximum repeat count and the period in minutes. OnPopulate loads RepeatAlertActions,
 * RepeatMaxCount and RepeatPeriodMinutes into the controls. Each control's ValueChanged handler
 * writes its value back to alertData and raises this controller's ValueChanged. The two numeric
 * inputs are enabled only while repeating is switched on. Localize replaces the unit labels set
 * during initialization with translated text.
 */
#nullable disable
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers
{
  public class RepeatActionsParametersController : TemplateViewController
  {
    private const string RepeatAlertActionsId = "RepeatAlertActions";
    private const string RepeatMaxCountId = "RepeatMaxCount";
    private const string RepeatPeriodMinutesId = "RepeatPeriodMinutes";
    private const string LocalizationGroup = "Alert:RepeatActionsParameters";
    private AlertData alertData;
    private CheckBoxViewController repeatCheckBox;
    private NumericViewController maxCountController;
    private NumericViewController periodController;

    public RepeatActionsParametersController(
      IHtmlBindable bindedObject,
      string templateName,
      AlertData alertData,
      string parentId = null)
      : base(bindedObject, templateName, parentId)
    {
      this.alertData = alertData;
      this.repeatCheckBox = new CheckBoxViewController(this.BindedObject, "RepeatAlertActions");
      this.maxCountController = new NumericViewController(this.BindedObject, "RepeatMaxCount");
      this.periodController = new NumericViewController(this.BindedObject, "RepeatPeriodMinutes");
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();
      this.repeatCheckBox.Initialize();
      this.repeatCheckBox.ValueChanged += new ViewControllerValueChangedHandler(this.OnRepeatChanged);
      this.maxCountController.Initialize();
      // Both inputs accept whole numbers from 1 to 1000 in steps of 1. This keeps the int casts in
      // the handlers within range.
      this.maxCountController.Minimum = Decimal.One;
      this.maxCountController.Maximum = 1000;
      this.maxCountController.DecimalPlaces = 0;
      this.maxCountController.Increment = Decimal.One;
      this.maxCountController.ValueChanged += new ViewControllerValueChangedHandler(this.OnMaxCountChanged);
      // This unit text is a default; Localize overwrites it with the translated string.
      this.maxCountController.Dimension = "times";
      this.periodController.Initialize();
      this.periodController.Minimum = Decimal.One;
      this.periodController.Maximum = 1000;
      this.periodController.DecimalPlaces = 0;
      this.periodController.Increment = Decimal.One;
      this.periodController.ValueChanged += new ViewControllerValueChangedHandler(this.OnPeriodChanged);
      this.periodController.Dimension = "min.";
    }

    private void OnRepeatChanged(ViewController sender)
    {
      this.alertData.RepeatAlertActions = this.repeatCheckBox.Checked;
      this.UpdateRepeatControlsEnability();
      this.OnValueChanged((EventArgs) null);
    }

    private void OnPeriodChanged(ViewController sender)
    {
      // The decimal is truncated by the cast. With zero decimal places an entry of 15 is stored as
      // 15 minutes.
      this.alertData.RepeatPeriodMinutes = (int) this.periodController.Value;
      this.OnValueChanged((EventArgs) null);
    }

    private void OnMaxCountChanged(ViewController sender)
    {
      this.alertData.RepeatMaxCount = (int) this.maxCountController.Value;
      this.OnValueChanged((EventArgs) null);
    }

    /// <summary>
    /// The chained assignment gives both inputs the same Enabled state, taken from the model flag
    /// rather than the checkbox.
    /// </summary>
    private void UpdateRepeatControlsEnability() => this.maxCountController.Enabled = this.periodController.Enabled = this.alertData.RepeatAlertActions;

    protected override void OnPopulate()
    {
      base.OnPopulate();
      this.repeatCheckBox.Populate();
      this.repeatCheckBox.Checked = this.alertData.RepeatAlertActions;
      this.maxCountController.Populate();
      this.maxCountController.Value = this.alertData.RepeatMaxCount;
      this.periodController.Populate();
      this.periodController.Value = this.alertData.RepeatPeriodMinutes;
      // Enability is applied after the values are loaded, so populating with repeating off leaves
      // both inputs showing values but disabled.
      this.UpdateRepeatControlsEnability();
    }

    /// <summary>
    /// Each child is unhooked from its handler before being disposed. Null checks guard children
    /// that were never created.
    /// </summary>
    public override void Dispose()
    {
      if (this.repeatCheckBox != null)
      {
        this.repeatCheckBox.ValueChanged -= new ViewControllerValueChangedHandler(this.OnRepeatChanged);
        this.repeatCheckBox.Dispose();
      }
      if (this.maxCountController != null)
      {
        this.maxCountController.ValueChanged -= new ViewControllerValueChangedHandler(this.OnMaxCountChanged);
        this.maxCountController.Dispose();
      }
      if (this.periodController != null)
      {
        this.periodController.ValueChanged -= new ViewControllerValueChangedHandler(this.OnPeriodChanged);
        this.periodController.Dispose();
      }
      base.Dispose();
    }

    public override void Localize()
    {
      base.Localize();
      this.repeatCheckBox.Label = loc._("Repeat alert execution", null, "Alert:RepeatActionsParameters");
      // The unit labels are re-set here so a language change also updates the "times" and "min."
      // suffixes.
      this.maxCountController.Dimension = loc._("times", null, "Alert:RepeatActionsParameters");
      this.periodController.Dimension = loc._("min.", null, "Alert:RepeatActionsParameters");
    }
  }
}
