/*
 * Shows one drawing tool as a button inside the drawings container of the bound HTML view.
 * OnInitialize inserts an optional separator and the button template, wraps the element in a
 * ButtonViewController and gives it the tool's CSS class from DrawingToolsRegistry; Dispose
 * removes both nodes again. Click, Behavior, Tag and Tooltip forward to that inner button, so they
 * and Localize work only after OnInitialize has run.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ChartPanel
{
    internal class DrawingToolButton : TemplateViewController
    {
        private const string DrawingsContainerId = "DrawingsContainer";
        private const string DrawingButtonTemplate = "DrawingButton";
        private const string SeparatorSuffix = "separ";
        private const string IconSuffix = "icon";
        private const string ButtonSuffix = "button";

        /// <summary>
        /// Fixed at construction; every element id this button inserts or removes is derived from
        /// it.
        /// </summary>
        private readonly DrawingType toolType;
        /// <summary>
        /// Read only in OnInitialize, so it must be set before initialization to get a separator.
        /// </summary>
        private bool needSeparator;
        /// <summary>
        /// Null until OnInitialize creates it; each forwarding member below dereferences it.
        /// </summary>
        private ButtonViewController button;

        public DrawingType ToolType
        {
            get
            {
                return toolType;
            }
        }
        public bool NeedSeparator
        {
            get
            {
                return needSeparator;
            }
            set
            {
                needSeparator = value;
            }
        }

        public event EventHandler Click
        {
            add
            {
                button.Click += value;
            }
            remove
            {
                button.Click -= value;
            }
        }
        public ButtonViewControllerBehavior Behavior
        {
            get
            {
                return button.Behavior;
            }
            set
            {
                button.Behavior = value;
            }
        }
        public override object Tag
        {
            get
            {
                return button.Tag;
            }
            set
            {
                button.Tag = value;
            }
        }
        public override string Tooltip
        {
            get
            {
                return button.Tooltip;
            }
            set
            {
                button.Tooltip = value;
            }
        }

        public DrawingToolButton(IHtmlBindable bindableObj, DrawingType type)
            : base(bindableObj, a.bj.쓀쒏(), a.bj.쓀쒥())
        {
            toolType = type;
        }

        protected override void OnInitialize()
        {
            if(NeedSeparator)
            {
                // The separator goes just before the container, not inside it, under an id built
                // from the tool type so Dispose can remove it.
                base.BindedObject.InsertTemplate(a.bj.쓀쒀(), $"{ToolType}{a.bj.쒫()}{a.bj.쓀쒀()}", DrawingsContainerId, HtmlInsertPosition.BeforeBegin);
            }
            base.BindedObject.InsertTemplate(base.TemplateName, $"{ToolType}{a.bj.쒫()}{a.bj.쓀쒍()}", DrawingsContainerId, HtmlInsertPosition.Content);
            // Created only after the template is inserted, so the markup it binds to already
            // exists.
            button = new ButtonViewController(base.BindedObject, ToolType.ToString());
            // Throws if the tool type has no icon entry in DrawingToolsRegistry.
            base.BindedObject.UpdateHtml($"{ToolType}{a.bj.쒫()}{a.bj.쓀쒍()}{a.bj.쒫()}{a.bj.쓦()}", HtmlAction.InsertClass, DrawingToolsRegistry.GetCssClass(ToolType));
            button.Initialize();
            base.Visible = true;
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();
            button.Populate();
        }
        public override void Dispose()
        {
            // The inner button is disposed before its markup nodes are removed.
            button.Dispose();
            base.BindedObject.UpdateHtml($"{ToolType}{a.bj.쒫()}{a.bj.쓀쒍()}", HtmlAction.RemoveNode, string.Empty);
            base.BindedObject.UpdateHtml($"{ToolType}{a.bj.쒫()}{a.bj.쓀쒀()}", HtmlAction.RemoveNode, DrawingsContainerId);
            base.Dispose();
        }
        public override void Localize()
        {
            base.Localize();
            // The localized description of the tool type becomes the tooltip, which lands on the
            // inner button.
            Tooltip = loc._(ToolType.GetDescription(), null, a.bj.쓀쑽());
        }
    }
}
