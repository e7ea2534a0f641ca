/*
 * Binds an alert's expiry settings to a checkbox and a date-time picker. OnPopulate copies
 * AlertData.Expire and ExpiryTime into the two controls, and their change handlers write the
 * values back and raise ValueChanged. ExpiryTime is converted from UTC into the selected time zone
 * for display, and converted back to UTC on every edit. The picker is enabled only while the
 * expire box is checked.
 */
#nullable disable
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers
{
  public class ExpiryAlertParametersController : TemplateViewController
  {
    private const string LocalizationGroup = "Alert:ExpiryAlertParameters";
    private AlertData alertData;
    private DateTimeViewController.DateTimeViewController expiryTimeController;
    private const string ExpiryTimeId = "expiryTime";
    private const string ExpireId = "expire";
    private CheckBoxViewController expireCheckBox;

    public ExpiryAlertParametersController(
      IHtmlBindable bindedObject,
      string templateName,
      AlertData alertData,
      string parentId = null)
      : base(bindedObject, templateName, parentId)
    {
      this.alertData = alertData;
      this.expireCheckBox = new CheckBoxViewController(this.BindedObject, "expire");
      this.expiryTimeController = new DateTimeViewController.DateTimeViewController(this.BindedObject, "expiryTime");
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();
      this.expireCheckBox.Initialize();
      this.expireCheckBox.ValueChanged += new ViewControllerValueChangedHandler(this.OnExpireChanged);
      this.expiryTimeController.Initialize();
      this.expiryTimeController.ValueChanged += new ViewControllerValueChangedHandler(this.OnExpiryTimeChanged);
    }

    protected override void OnPopulate()
    {
      base.OnPopulate();
      this.expireCheckBox.Populate();
      this.expireCheckBox.Checked = this.alertData.Expire;
      this.expiryTimeController.Populate();
      this.expiryTimeController.SelectedDate = new DateTime?(TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.alertData.ExpiryTime));
      this.UpdateExpiryTimeEnability();
    }

    private void OnExpiryTimeChanged(ViewController sender)
    {
      // SelectedDate is nullable, and .Value throws InvalidOperationException if the picker has no
      // date.
      this.alertData.ExpiryTime = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(this.expiryTimeController.SelectedDate.Value);
      this.OnValueChanged((EventArgs) null);
    }

    private void OnExpireChanged(ViewController sender)
    {
      this.alertData.Expire = this.expireCheckBox.Checked;
      // Toggling the box enables or disables the picker at once, mirroring the state OnPopulate
      // sets.
      this.UpdateExpiryTimeEnability();
      this.OnValueChanged((EventArgs) null);
    }

    private void UpdateExpiryTimeEnability() => this.expiryTimeController.Enabled = this.alertData.Expire;

    /// <summary>
    /// Handlers are detached before each child is disposed, so a late event cannot write into
    /// alertData. The null checks let Dispose run even if construction failed part-way.
    /// </summary>
    public override void Dispose()
    {
      if (this.expireCheckBox != null)
      {
        this.expireCheckBox.ValueChanged -= new ViewControllerValueChangedHandler(this.OnExpireChanged);
        this.expireCheckBox.Dispose();
      }
      if (this.expiryTimeController != null)
      {
        this.expiryTimeController.ValueChanged -= new ViewControllerValueChangedHandler(this.OnExpiryTimeChanged);
        this.expiryTimeController.Dispose();
      }
      base.Dispose();
    }

    public override void Localize()
    {
      base.Localize();
      this.expireCheckBox.Label = loc._("Expire this alert at:", null, "Alert:ExpiryAlertParameters");
    }
  }
}
