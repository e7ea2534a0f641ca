/*
 * Shows a side profile item's custom date range as two date pickers and writes the user's edits
 * back into the item's range. The range is kept in UTC, and the pickers show times in the user's
 * selected time zone. OnInitialize creates the two child pickers, OnPopulate loads their dates and
 * makes each picker limit the other, and the change handlers write each edit into the range and
 * reload the item. The enabled state follows the item's Enabled flag.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController;
using TradingPlatform.PresentationLayer.Renderers.Chart;

#nullable disable


namespace ChartPanel;

internal sealed class ChartSideProfileRendererChartCustomRangeViewController
  : VolumeAnalysisPlugin.PluginTypes.LeftProfileChartItemViewController
{
  private readonly ChartSideProfileRendererChartCustomRangeItem 
    _customRangeItem;
  private DateTimeViewController 
    _fromDateController;
  private DateTimeViewController 
    _toDateController;
  private bool 
    _enabled;

  public bool Enabled
  {
    get => this._enabled;
    set
    {
      // HTML gets an Enable or Disable update only when SetValue reports a change, so assigning
      // the same value again sends nothing.
      if (!this.SetValue<bool>(ref this._enabled, value))
        return;
      this.BindedObject.UpdateHtml(this.ElementId, !this._enabled ? HtmlAction.Disable : HtmlAction.Enable);
    }
  }

  public ChartSideProfileRendererChartCustomRangeViewController(
    IHtmlBindable bindedObject,
    ChartSideProfileRendererItem item,
    string elementId = null)
    : base(bindedObject, "", item, elementId)
  {
    this._customRangeItem = item as ChartSideProfileRendererChartCustomRangeItem;
    // Starting enabled means the Enabled assignment in OnPopulate sends HTML only when the item is
    // disabled.
    this._enabled = true;
  }

  protected override void OnInitialize()
  {
    base.OnInitialize();
    // Each child id is this element's id plus a suffix, so each picker binds to its own
    // sub-element.
    this._fromDateController = new DateTimeViewController(this.BindedObject, this.ElementId + ".from")
    {
      OwnerPlugin = this.OwnerPlugin
    };
    this._toDateController = new DateTimeViewController(this.BindedObject, this.ElementId + ".to")
    {
      OwnerPlugin = this.OwnerPlugin
    };
    // OnPopulate and the event subscriptions use both pickers, so they must be created and
    // initialized here first.
    this._fromDateController.Initialize();
    this._toDateController.Initialize();
  }

  protected override void OnPopulate()
  {
    base.OnPopulate();
    this._fromDateController.Populate();
    // The stored range is UTC and is converted for display. The handlers below convert back before
    // comparing.
    this._fromDateController.SelectedDate = new DateTime?(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this._customRangeItem.Range.From));
    this._toDateController.Populate();
    this._toDateController.SelectedDate = new DateTime?(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this._customRangeItem.Range.To));
    // Each picker limits the other. For example, with From at 10:00 and To at 18:00, the From
    // picker's maximum becomes 18:00 and the To picker's minimum becomes 10:00.
    this._fromDateController.MaxDate = this._toDateController.SelectedDate ?? DateTime.MaxValue;
    this._toDateController.MinDate = this._fromDateController.SelectedDate ?? DateTime.MinValue;
    this.Enabled = this._customRangeItem.Enabled;
  }

  protected override void Checkbox_ValueChanged(ViewController viewController)
  {
    base.Checkbox_ValueChanged(viewController);
    // The base checkbox handler can change the item's Enabled flag, so the controls are re-synced
    // after it runs.
    this.Enabled = this._customRangeItem.Enabled;
  }

  protected override void SubscribeEvents()
  {
    base.SubscribeEvents();
    this._fromDateController.ValueChanged += new ViewControllerValueChangedHandler(this.OnFromDateChanged);
    this._toDateController.ValueChanged += new ViewControllerValueChangedHandler(this.OnToDateChanged);
  }

  protected override void UnsubscribeEvents()
  {
    base.UnsubscribeEvents();
    this._fromDateController.ValueChanged -= new ViewControllerValueChangedHandler(this.OnFromDateChanged);
    this._toDateController.ValueChanged -= new ViewControllerValueChangedHandler(this.OnToDateChanged);
  }

  private void OnFromDateChanged(ViewController viewController)
  {
    // An empty selection counts as DateTime.MinValue. The value is converted to UTC before it is
    // compared with the stored From, so an unchanged date returns before any reload.
    DateTime selectedFrom = (viewController as DateTimeViewController).SelectedDate ?? DateTime.MinValue;
    DateTime from = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(selectedFrom);
    DateTime to = this._customRangeItem.Range.To;
    if (this._customRangeItem.Range.From == from)
      return;
    // The new local From becomes the lower limit of the To picker.
    this._toDateController.MinDate = selectedFrom;
    this._customRangeItem.Range.SetRange(from, to);
    this._customRangeItem.Reload(false);
  }

  private void OnToDateChanged(ViewController viewController)
  {
    // This mirrors OnFromDateChanged: an empty selection counts as DateTime.MaxValue, and the new
    // local To becomes the upper limit of the From picker.
    DateTime selectedTo = (viewController as DateTimeViewController).SelectedDate ?? DateTime.MaxValue;
    DateTime to = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(selectedTo);
    DateTime from = this._customRangeItem.Range.From;
    if (this._customRangeItem.Range.To == to)
      return;
    this._fromDateController.MaxDate = selectedTo;
    this._customRangeItem.Range.SetRange(from, to);
    this._customRangeItem.Reload(false);
  }

  public override void Localize()
  {
    base.Localize();
    this._fromDateController.Label = loc._("", (string) null, LocalizationCategory.Common);
    this._toDateController.Label = loc._("", (string) null, LocalizationCategory.Common);
  }
}
