/*
 * Edits an optional numeric range as two inputs inside one template. The starting bounds are
 * written into the inputs once on Initialize. Each input event is parsed and reported through
 * MinValueChanged or MaxValueChanged, and the owner stores the value. An emptied input reports
 * null, so the owner can drop that bound.
 */
namespace TableFilterPopupPlugin.ViewControllers;

using System;
using StringResources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;


internal class NumberRangeViewController : TemplateViewController
{
    /// <summary>
    /// These are the starting bounds only and are not updated as the user types.
    /// </summary>
    private readonly decimal? startValue;
    private readonly decimal? endValue;
    private const string MoreThanCheckbox = "more_than";
    private const string LessThanCheckbox = "less_than";

    private decimal? StartValue => startValue;
    private decimal? EndValue => endValue;

    public event Action<decimal?> MinValueChanged;

    public event Action<decimal?> MaxValueChanged;

    public NumberRangeViewController(IHtmlBindable bindedObject, decimal? startValue, decimal? endValue)
        : base(bindedObject, StringTable.쒏())
    {
        this.startValue = startValue;
        this.endValue = endValue;
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        // A null bound falls back to StringTable.쒀() in place of a number.
        BindedObject.UpdateHtml(ElementId + StringTable.쒥(), HtmlAction.SetValue, StartValue?.ToString() ?? StringTable.쒀());
        BindedObject.UpdateHtml(ElementId + StringTable.쒍(), HtmlAction.SetValue, EndValue?.ToString() ?? StringTable.쒀());
        BindedObject.UpdateHtml(ElementId + StringTable.쑽(), HtmlAction.AddInner, loc._(StringTable.쓈(), null, StringTable.쓛()));
        BindedObject.UpdateHtml(ElementId + StringTable.쓸(), HtmlAction.AddInner, loc._(StringTable.쒄(), null, StringTable.쓛()));
    }

    private void OnMinValueInput(string id, object data)
    {
        var value = data as string;
        // Empty or non-string data reports null, which clears the lower bound.
        if (string.IsNullOrEmpty(value))
        {
            MinValueChanged?.Invoke(null);
            return;
        }
        // decimal.TryParse uses the current culture; text it cannot parse, such as "abc", raises
        // no event, so the last reported bound stays in effect.
        if (decimal.TryParse(value, out decimal bound))
        {
            MinValueChanged?.Invoke(bound);
        }
    }

    private void OnMaxValueInput(string id, object data)
    {
        var value = data as string;
        if (string.IsNullOrEmpty(value))
        {
            MaxValueChanged?.Invoke(null);
            return;
        }
        // Same rules as the lower bound: empty text clears the bound, unparsable text is ignored.
        if (decimal.TryParse(value, out decimal bound))
        {
            MaxValueChanged?.Invoke(bound);
        }
    }

    protected override void SubscribeEvents()
    {
        base.SubscribeEvents();
        // Both inputs listen for the same event name, with ids made of ElementId and the suffixes
        // used in OnInitialize; UnsubscribeEvents removes the same pairs.
        BindedObject.AddEventHandler(ElementId + StringTable.쒥(), StringTable.쒓(), OnMinValueInput, true, StringTable.쒉());
        BindedObject.AddEventHandler(ElementId + StringTable.쒍(), StringTable.쒓(), OnMaxValueInput, true, StringTable.쒉());
    }

    protected override void UnsubscribeEvents()
    {
        base.UnsubscribeEvents();
        BindedObject.RemoveEventHandler(ElementId + StringTable.쒥(), StringTable.쒓(), OnMinValueInput);
        BindedObject.RemoveEventHandler(ElementId + StringTable.쒍(), StringTable.쒓(), OnMaxValueInput);
    }
}
