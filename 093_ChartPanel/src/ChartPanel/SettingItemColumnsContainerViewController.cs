/*
 * Lays out a container's visible settings as columns of up to two controllers each. OnPopulate
 * clears the earlier layout and takes the non-blank, regular-visibility items in SortIndex order.
 * It places each item into the current column and opens a new column whenever the current one
 * refuses the item. Each created controller is subscribed to value changes and added to the shared
 * Controllers list. Clear disposes the columns, which in turn dispose their controllers.
 */
namespace ChartPanel;

using System;
using System.Collections.Generic;
using System.Linq;

using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.BusinessLayer;

using global::ChartPanel.Columns;


public class SettingItemColumnsContainerViewController : SettingItemContainerViewController
{
    private const string ItemsWrapperElementId = "items-wrapper";
    private List<SettingItemColumnViewController> columns;
    
    public SettingItemColumnsContainerViewController(IHtmlBindable bindedObject, string containerId) : base(bindedObject, containerId) 
    {
        this.columns = new List<SettingItemColumnViewController>();
    }
    
    protected override void OnPopulate()
    {
        // Disposes the columns from any earlier population, so repeated calls don't stack layouts.
        this.Clear();
        var items = this.Settings
            .Where(item => item.Type != SettingItemType.Blank && item.VisibilityMode == VisibilityMode.Regular)
            .OrderBy(item => item.SortIndex);

        SettingItemColumnViewController column = this.CreateColumn();
        foreach (var item in items)
        {
            try
            {
                SettingItemViewController controller = null;
                
                // Example: ordinary A, boolean B, then ordinary C and D. A opens column 1. B is
                // refused there and gets column 2, which then closes, so C and D share column 3.
                if (column.CanAdd(item) != true)
                {
                    column = this.CreateColumn();
                }
                
                controller = column.Add(item);
                
                
                if (controller != null)
                {
                    controller.ValueChanged += new ViewControllerValueChangedHandler(Controller_ValueChanged);
                    this.Controllers.Add(controller);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        // Relations are checked in a second pass, after every item has been placed.
        foreach (var item in items)
        {
            this.CheckRelation(item, true);
        }
    }
    


    private SettingItemColumnViewController CreateColumn()
    {
        // The column is registered before Initialize so that Clear disposes it too; the 2 is its
        // capacity.
        SettingItemColumnViewController column = new SettingItemColumnViewController(this.BindedObject, a.bj.쒇쓔(), 2);
        this.columns.Add(column);
        column.Initialize();
        return column;
    }
    
    protected override void Clear()
    {
        foreach (SettingItemColumnViewController column in this.columns)
        {
            column.Dispose();
        }
        this.columns.Clear();
        this.Controllers.Clear();
        base.Clear();
    }
}
