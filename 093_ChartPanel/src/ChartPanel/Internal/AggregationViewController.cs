/*
 * Binds a history aggregation and a date-time range to one HTML element and shows them as a
 * description label next to a change button. Clicking the button asks the application to open the
 * PopupPanel.dll plugin near the button. When that popup calls back on load, ChangePopupLoaded is
 * raised with the current aggregation. A "notifybtn" event on the same element raises
 * NotifyButtonClicked in the same way. Handlers added in SubscribeEvents are removed in matching
 * order in UnsubscribeEvents, and the child controllers are initialized before the button tooltip
 * is set.
 */
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ChartPanel.Internal;
internal sealed class AggregationViewController : TemplateViewController
{
    private HistoryAggregation currentAggregation;
    private readonly DateTimeRange dateTimeRange;
    private readonly LabelViewController descriptionLabel;
    private readonly ButtonViewController changeButton;
    public event Action<HistoryAggregation> ChangePopupLoaded;

    public event Action<HistoryAggregation> NotifyButtonClicked;

    internal HistoryAggregation Aggregation
    {
        get
        {
            return currentAggregation;
        }
        private set
        {
            currentAggregation = value;
        }
    }

    public override string Tooltip
    {
        get
        {
            return descriptionLabel.Tooltip;
        }
        set
        {
            descriptionLabel.Tooltip = value;
        }
    }

    public bool IsActive
    {
        set
        {
            // Write-only: true adds the "hover" CSS class to the element and false removes it.
            base.BindedObject.UpdateHtml(base.ElementId, value ? HtmlAction.AddClass : HtmlAction.RemoveClass, "hover");
        }
    }

    internal AggregationViewController(HistoryAggregation aggregation, DateTimeRange period, IHtmlBindable bindedObject, string elementId, string elemSubId = null)
        : base(bindedObject, elementId, elemSubId)
    {
        Aggregation = aggregation;
        dateTimeRange = period;
        // Both child controllers get this controller's bound object and element id, so they act on
        // the same HTML element.
        descriptionLabel = new LabelViewController(base.BindedObject, base.ElementId);
        changeButton = new ButtonViewController(base.BindedObject, base.ElementId);
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        descriptionLabel.Initialize();
        changeButton.Initialize();
        // The child button is initialized first, so the tooltip is set on a ready controller.
        changeButton.Tooltip = loc._("Change", null, a.bj.쒇쒂());
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();
        descriptionLabel.Text = Description;
    }

    protected override void SubscribeEvents()
    {
        base.SubscribeEvents();
        changeButton.Click += OnChangeButtonClick;
        base.BindedObject.AddEventHandler(base.ElementId, "notifybtn", OnNotifyButton);
    }

    private void OnChangeButtonClick(object sender, EventArgs args)
    {
        // The popup is anchored 40 pixels above and 5 pixels left of the button's top-left corner,
        // so a button at (100, 200) opens it at (95, 160).
        Point location = changeButton.Bounds.Location;
        location.Y -= 40;
        location.X -= 5;
        // The "onloaded" callback lets the popup call back into OnPopupLoaded once it has loaded.
        PluginParameters pluginParameters = new PluginParameters().Add("position", location).Add("title", loc._("Change", null, a.bj.쒇쒂())).Add("onloaded", (Action)OnPopupLoaded);
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = "PopupPanel.dll",
            Parameters = pluginParameters
        });
    }

    protected override void UnsubscribeEvents()
    {
        base.UnsubscribeEvents();
        changeButton.Click -= OnChangeButtonClick;
        base.BindedObject.RemoveEventHandler(base.ElementId, "notifybtn", OnNotifyButton);
    }

    public override void Dispose()
    {
        // The base is disposed first, then the two children; the null-conditional calls tolerate a
        // child that was never created.
        base.Dispose();
        descriptionLabel?.Dispose();
        changeButton?.Dispose();
    }

    /// <summary>
    /// Joins the aggregation's text with the period name, after every lowercase "h" is removed and
    /// then "Tick" becomes "h". For example, "Tick" keeps all its letters in the first step and
    /// becomes "h", while "Month" becomes "Mont".
    /// </summary>
    private string Description => $"{Aggregation} {dateTimeRange.Period.ToString().Replace("h", string.Empty).Replace("Tick", "h")}{a.bj.쓢쒀()}";
    private void OnNotifyButton(string name, object data)
    {
        NotifyButtonClicked?.Invoke(Aggregation);
    }

    private void OnPopupLoaded()
    {
        ChangePopupLoaded?.Invoke(Aggregation);
    }
}
