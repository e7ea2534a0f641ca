/*
 * Shows one trading symbol as a removable card in an HTML-bound view, with a type badge, the
 * symbol name, a caption naming its connection and exchange, and a remove button. Children are
 * created in the constructor, initialized and populated along with this card, and disposed with
 * it. The card listens to the symbol's last-trade stream from initialization until disposal. It
 * turns the remove button and two DOM events on its element into the public events, and RemoveView
 * does the actual teardown.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Connection = TradingPlatform.BusinessLayer.Connection;

namespace PriceActionPlugin.Controllers
{
    internal class SymbolViewController:TemplateViewController
    {
        /// <summary>
        /// Assigned once in the constructor, so OnInitialize and Dispose attach and detach the
        /// NewLast handler on the same symbol.
        /// </summary>
        public Symbol instrument { get; private set; }
        public event Action<SymbolViewController> OnRemoved;
        public event Action<SymbolViewController> OnClosed;
        public event Action<SymbolViewController> OnRemoveRequested;
        private LabelViewController typeLabel;
        private LabelViewController label;
        private LabelViewController caption;
        private ButtonViewController removeButton;
        public SymbolViewController(IHtmlBindable bindedObject, Symbol symbol) : base(bindedObject, b.m.쒪(), b.m.쓷())
        {
            this.typeLabel = new LabelViewController(this.BindedObject, ElementId + b.m.쓟());
            this.label = new LabelViewController(this.BindedObject, ElementId + b.m.쑼());
            this.caption = new LabelViewController(this.BindedObject, ElementId + b.m.쒣());
            this.removeButton = new ButtonViewController(this.BindedObject, ElementId + b.m.쓱());
            instrument = symbol;
            // No-op handlers keep all three events non-null, so they can be raised without a
            // check.
            this.OnRemoveRequested += (SymbolViewController g) => { };
            this.OnRemoved += (SymbolViewController g) => { };
            this.OnClosed += (SymbolViewController g) => { };
        }
        /// <summary>
        /// Order matters: listeners hear the removal request while the card is intact, then the
        /// HTML is cleared, then OnRemoved is raised, and disposal comes last so no handler sees
        /// disposed children.
        /// </summary>
        public void RemoveView()
        {
            this.OnRemoveRequested(this);
            BindedObject.UpdateHtml(ElementId, HtmlAction.removeChildren, string.Empty);
            OnRemoved(this);
            this.Dispose();
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.typeLabel.Initialize();
            UpdateTypeLabel();
            this.label.Initialize();
            this.label.Text = instrument.Name;
            this.caption.Initialize();
            // The symbol's connection must be registered in Core, and its business objects must
            // list at least one exchange, because the caption uses the first one.
            Connection connection = Core.Instance.Connections[instrument.ConnectionId];
            this.caption.Text = connection.Name  +" - "+ connection.BusinessObjects.Exchanges[0].ExchangeName;
            this.removeButton.Initialize();
            instrument.NewLast += OnNewLast;
        }
        private void OnNewLast(Symbol symbol, Last last)
        {
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.typeLabel.Populate();
            this.label.Populate();
            this.caption.Populate();
            this.removeButton.Populate();
        }
        /// <summary>
        /// Crypto symbols get one badge class and text; every other type gets the other class, with
        /// that same class name used as the text. Each branch removes the opposite class, so the
        /// badge carries only one.
        /// </summary>
        void UpdateTypeLabel()
        {
            if(instrument.SymbolType==SymbolType.Crypto)
            { 
                typeLabel.RemoveClass(b.m.쒺());
                typeLabel.AddClass(b.m.쒧());
                typeLabel.Text = b.m.쓚();
            }
            else
            {
                typeLabel.AddClass(b.m.쒺());
                typeLabel.RemoveClass(b.m.쒧());
                typeLabel.Text = b.m.쒺();
            }
        }
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.removeButton.Click += RemoveButtonOnClick;
            BindedObject.AddEventHandler(ElementId, b.m.쓲(), new JavaScriptHandler(CloseHandler), true, b.m.쒢());
            // A remove request from the DOM only raises OnRemoveRequested. Unlike the button, it
            // leaves the card in place for the listener to act on.
            BindedObject.AddEventHandler(ElementId, b.m.쓥(), new JavaScriptHandler(RemoveRequestHandler), true, b.m.쒢());
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.removeButton.Click -= RemoveButtonOnClick;
        }

        protected override void UpdateEnability()
        {
            base.UpdateEnability();
            this.removeButton.Enabled = base.Enabled;
        }
        /// <summary>
        /// The NewLast handler is detached first, then the children are disposed, and the base is
        /// disposed last.
        /// </summary>
        public override void Dispose()
        {
            instrument.NewLast -= OnNewLast;
            this.typeLabel.Dispose();
            this.label.Dispose();
            this.caption.Dispose();
            this.removeButton.Dispose();
            base.Dispose();
        }
        private void RemoveButtonOnClick(object sender, EventArgs e)
        {
            this.RemoveView();
        }
        private void CloseHandler(string eventName, object data)
        {
            this.OnClosed(this);
        }
        private void RemoveRequestHandler(string eventName, object data)
        {
            this.OnRemoveRequested(this);
        }
    }
}
