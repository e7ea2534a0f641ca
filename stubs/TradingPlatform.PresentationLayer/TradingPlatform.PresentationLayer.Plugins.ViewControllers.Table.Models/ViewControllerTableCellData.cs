// Stand-in for the trading platform's API: a table cell shown by a view controller, made by the function (with the
// browser and the cell's id) and bound to the context.
using System;
using TradingPlatform.BusinessLayer.DataBinding;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Models
{
    public partial class ViewControllerTableCellData
    {
        public Func<IHtmlBindable, string, ViewController> CreateViewControllerFunc { get; set; }

        public IBindableEntity BindingContext { get; set; }
    }
}
