// Stand-in for the trading platform's API: how an expression list shows its expressions: the class of the first one,
// where an expression's settings go, what is added to them, and whether the last bracket control is left out.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models
{
    public partial class ExpressionContainerViewControllerConfig
    {
        public string FirstExpressionClass { get; set; }

        /// <summary>The element that an expression's settings go into, from the expression's element id.</summary>
        public Func<string, string> SettingsParentIdFactory { get; set; }

        /// <summary>Adds to (or changes) an expression's settings before they are shown.</summary>
        public Action<CustomExpressionItemTemplateViewController, IList<SettingItem>> ExpressionSettingsHandler { get; set; }

        public bool RemoveLastBracketController { get; set; }
    }
}
