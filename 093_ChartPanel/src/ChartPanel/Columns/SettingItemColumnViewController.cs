/*
 * Groups setting-item view controllers into a column that holds at most a set number of them. The
 * caller asks CanAdd before each Add. Add builds the item's controller, populates it and keeps it,
 * so that Dispose releases it with the column. Boolean, symbol, pair-color and period items get a
 * column to themselves: they fit only into an empty column and then close it.
 */
namespace ChartPanel.Columns;

using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.BusinessLayer;

internal class SettingItemColumnViewController : TemplateViewController//TemplateViewController
{
    
    /// <summary>
    /// Maximum number of controllers, taken once from the constructor's count.
    /// </summary>
    private int capacity;
    /// <summary>
    /// Add clears this when it places a standalone item type; after that, CanAdd refuses every
    /// item.
    /// </summary>
    private bool acceptsMore = true;
    public int Count
    {
        get { return controllers.Count; }
    }
    private List<SettingItemViewController> controllers;
    
    public SettingItemColumnViewController(IHtmlBindable bindedObject, string htmlSourceParam, int count, string elementId = null) : base(bindedObject, htmlSourceParam, elementId)
    {
        this.capacity = count;
        this.controllers = new List<SettingItemViewController>();
    }

    /// <summary>
    /// Returns true only if the column is still open, a standalone type would go into an empty
    /// column, and fewer than capacity controllers are held. With capacity 2 and one controller
    /// held, an ordinary item fits but a boolean item does not.
    /// </summary>
    public bool CanAdd(SettingItem item)
    {
        if (!this.acceptsMore)
        {
            return false;
        }
        if (item is SettingItemBoolean || item is SettingItemSymbol || item is SettingItemPairColor || item is SettingItemPeriod)
        {
            if (this.controllers.Count > 0)
            {
                return false;
            }
        }

        if (this.controllers.Count < this.capacity)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does not call CanAdd itself. Returns null and keeps nothing when no controller is created
    /// for the item.
    /// </summary>
    public SettingItemViewController Add(SettingItem item)
    {
        if (item is SettingItemBoolean || item is SettingItemSymbol || item is SettingItemPairColor || item is SettingItemPeriod)
        {
            this.acceptsMore = false;
        }

        SettingItemViewController controller = SettingItemViewController.CreateController(this.BindedObject, item, this.ElementId);
        if (controller == null)
        {
            return null;
        }
        controller.Populate();
        this.controllers.Add(controller);
        return controller;
    }

    /// <summary>
    /// Disposes each held controller before the base class, then empties the list.
    /// </summary>
    public override void Dispose()
    {
        foreach (SettingItemViewController controller in this.controllers)
        {
            controller.Dispose();
        }
        this.controllers.Clear();
        base.Dispose();
    }
}
