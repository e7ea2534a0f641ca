/*
 * Shows one historical symbol as a list item whose label follows the symbol's name, and lets the
 * user select it or ask for its removal. The controller subscribes to the symbol's Updated event
 * and creates its remove button in OnInitialize, so OnInitialize must run before Populate and
 * Dispose. Clicking the element sets Active, which toggles a CSS class and tells listeners through
 * ActiveChanged. The remove button opens another plugin and hands it RemoveSymbol as a callback,
 * so the removal happens only if that plugin invokes it.
 */
using App.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SymbolViews
{
    internal sealed partial class HistoricalSymbolItemViewController : TemplateViewController
    {
        /// <summary>
        /// Raised only when the item becomes active, never when it is deactivated, so listeners see
        /// selections but must clear any previous item themselves.
        /// </summary>
        public event System.Action<ViewController, HistoricalSymbol> ActiveChanged;
        public bool Active
        {
            get { return active; }
            set
            {
                // Repeated assignments of the same value are ignored, which also keeps
                // ActiveChanged from firing twice for the same selection.
                if (active == value)
                    return;

                active = value;
                BindedObject.UpdateHtml(ElementId, active ? HtmlAction.SetClass : HtmlAction.RemoveClass, StringTable.active());
                if (active)
                    ActiveChanged?.Invoke(this, historicalSymbol);
            }
        }

        private bool active;
        private readonly HistoricalSymbol historicalSymbol;
        private ButtonViewController removeButton;

        public HistoricalSymbolItemViewController(IHtmlBindable bindedObject, string templateId, HistoricalSymbol symbol) : base(bindedObject, templateId, null)
        {
            historicalSymbol = symbol;
        }

        public override void Dispose()
        {
            removeButton.Dispose();
            historicalSymbol.Updated -= OnSymbolUpdated;
            base.Dispose();
        }

        public void UpdateStyle()
        {
            // Adds a CSS rule whose selector is built from this element's id, so the status style
            // applies to this item only.
            BindedObject.UpdateHtml(string.Empty, HtmlAction.CssRule, StringTable.hashSign() + ElementId + StringTable.symbolStatusStyle());
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The remove button is bound to the item's own element id, so it works inside this
            // item's template markup.
            removeButton = new ButtonViewController(BindedObject, ElementId);
            removeButton.Initialize();
            removeButton.Click += OnRemoveButtonClick;
            // This subscription to the symbol's Updated event is removed in Dispose.
            historicalSymbol.Updated += OnSymbolUpdated;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            removeButton.Populate();
            UpdateLabel();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            BindedObject.AddEventHandler(ElementId, StringTable.click(), OnElementClick, true, StringTable.activeClass());
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            BindedObject.RemoveEventHandler(ElementId, StringTable.click(), OnElementClick);
        }

        private void OnElementClick(string eventName, object data)
        {
            // Because the Active setter ignores unchanged values, clicking an item that is already
            // active does nothing.
            Active = true;
        }

        private void UpdateLabel()
        {
            BindedObject.UpdateHtml(LabelId, HtmlAction.InnerHtml, historicalSymbol.Name);
        }

        private void OnRemoveButtonClick(object sender, System.EventArgs e)
        {
            // The popup is placed 40 up and 5 left of the button; for example, a button at (100,
            // 200) gives a location of (95, 160).
            var location = removeButton.Bounds.Location;
            location.Y -= 40;
            location.X -= 5;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = StringTable.symbolManagerPluginGUID(),
                Parameters = new PluginParameters().Add(StringTable.location(), location).Add(StringTable.title(), loc._(StringTable.removeSymbol(), null, StringTable.removeSymbolContext())).Add(StringTable.action(), new System.Action(RemoveSymbol))
            });
        }

        private void OnSymbolUpdated(Symbol symbol)
        {
            UpdateLabel();
        }

        private void RemoveSymbol()
        {
            Core.Instance.RemoveHistoricalSymbol(historicalSymbol);
        }
    }
}
