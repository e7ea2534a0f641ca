// Stand-in for the trading platform's API: shows an alert's conditions: one row per expression of its container, each
// row the settings of the expression's builder (or of the expression itself), edits written back to them.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers
{
    public partial class ExpressionContainerViewController : ViewController
    {
        private const string ExpressionTemplate = "expression";

        private readonly ExpressionContainerViewControllerContext context;
        private readonly ExpressionContainerViewControllerConfig config;
        private readonly List<CustomExpressionItemTemplateViewController> rows = new List<CustomExpressionItemTemplateViewController>();
        private IExpressionContainer container;

        public ExpressionContainerViewController(IHtmlBindable bindedObject, ExpressionContainerViewControllerContext context, ExpressionContainerViewControllerConfig config, string elementId)
            : base(bindedObject, elementId)
        {
            this.context = context;
            this.config = config;
        }

        public IExpressionContainer Container
        {
            get => this.container;
            set
            {
                if (this.SetValue(ref this.container, value))
                    this.ShowRows();
            }
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.ShowRows();
        }

        public override void Dispose()
        {
            this.ClearRows();
            base.Dispose();
        }

        private void ShowRows()
        {
            this.ClearRows();
            if (this.container == null)
                return;
            foreach (var list in this.container.ExpressionLists)
                foreach (var expression in list.Expressions)
                {
                    var customizable = (ICustomizable)this.context.ExpressionBuilderFactory?.Invoke(expression) ?? expression;
                    var row = new CustomExpressionItemTemplateViewController(this.BindedObject, ExpressionTemplate, this.config, customizable, this.ElementId);
                    row.Initialize();
                    row.IsFirst = this.rows.Count == 0;
                    row.Populate();
                    this.rows.Add(row);
                }
        }

        private void ClearRows()
        {
            foreach (var row in this.rows)
                row.Dispose();
            this.rows.Clear();
        }
    }
}
