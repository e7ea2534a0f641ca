// Stand-in for the trading platform's API: a search field: its text (the input's value); typing asks for a search, which
// cancels the one still pending; a key press in an emptied field cancels it too; a mouse down focuses the field.
using System.Threading;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public abstract partial class SearchFieldViewController : ViewController
    {
        private CancellationTokenSource pending;
        private string text = string.Empty;

        protected SearchFieldViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public string Text
        {
            get => this.text;
            set
            {
                this.text = value ?? string.Empty;
                this.BindedObject.UpdateHtml(this.MainElementId, HtmlAction.SetValueString, this.text);
            }
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.BindedObject.AddEventHandler(this.MainElementId, JavaScriptEvent.Input, this.OnInput);
            this.BindedObject.AddEventHandler(this.MainElementId, "keydown", this.OnKeyPress);
            this.BindedObject.AddEventHandler(this.MainElementId, "mousedown", this.OnMuseDown);
        }

        protected override void UnsubscribeEvents()
        {
            this.BindedObject.RemoveEventHandler(this.MainElementId, JavaScriptEvent.Input, this.OnInput);
            this.BindedObject.RemoveEventHandler(this.MainElementId, "keydown", this.OnKeyPress);
            this.BindedObject.RemoveEventHandler(this.MainElementId, "mousedown", this.OnMuseDown);
            base.UnsubscribeEvents();
        }

        private void OnInput(string elementId, object args)
        {
            this.text = args as string ?? string.Empty;
            this.RequestSearch();
        }

        protected virtual void OnKeyPress(string elementId, object args)
        {
            if (this.text.Length == 0)
                this.pending?.Cancel();
        }

        protected virtual void OnMuseDown(string elementId, object args) => this.BindedObject.UpdateHtml(this.MainElementId, HtmlAction.Focus, string.Empty);

        protected void RequestSearch()
        {
            this.pending?.Cancel();
            this.pending = new CancellationTokenSource();
            this.Search(this.pending.Token);
        }

        protected abstract void Search(CancellationToken token);
    }
}
