/*
 * Shows one clickable preset in a date menu: on Initialize the SelectItem's text is written into
 * the template's label element, and a click on the element raises ValueSelected with that same
 * SelectItem, from which the owner reads the preset's value.
 */
namespace TableFilterPopupPlugin.ViewControllers;

using System;
using StringResources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;


public class PredefinedDateRangeViewController : TemplateViewController
{
    private SelectItem item = default;

    private string MenuItemId => ElementId + StringTable.쒦();
    private SelectItem Item
    {
        get => item;
        set => item = value;
    }

    public event Action<SelectItem> ValueSelected;

    /// <summary>
    /// templateName defaults to "dateMenuItem" when the caller passes none.
    /// </summary>
    public PredefinedDateRangeViewController(IHtmlBindable bindedObject, SelectItem item, string templateName = "dateMenuItem")
        : base(bindedObject, templateName)
    {
        Item = item;
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        BindedObject.UpdateHtml(MenuItemId ?? StringTable.쒀(), HtmlAction.AddInner, Item.Text);
    }

    protected override void SubscribeEvents()
    {
        // The click handler sits on the whole element, not just the label at MenuItemId.
        BindedObject.AddEventHandler(ElementId ?? StringTable.쒀(), StringTable.쓯(), OnItemClick, true, StringTable.쒉());
    }

    protected override void UnsubscribeEvents()
    {
        BindedObject.RemoveEventHandler(ElementId ?? StringTable.쒀(), StringTable.쓯(), OnItemClick);
    }

    private void OnItemClick(string id, object data)
    {
        ValueSelected?.Invoke(Item);
    }
}
