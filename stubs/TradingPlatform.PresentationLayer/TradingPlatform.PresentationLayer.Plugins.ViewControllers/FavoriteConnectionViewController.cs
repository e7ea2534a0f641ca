// Stand-in for the trading platform's API: one row of the favourite connections (name, state, a connect/disconnect
// toggle and a star). A click on the row asks to open the connection, the toggle asks to connect or disconnect it, and
// the star takes it out of (or back into) the favourites.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class FavoriteConnectionViewController : TemplateViewController
    {
        public FavoriteConnectionViewController(IHtmlBindable bindedObject, ConnectionInfo connectionInfo)
            : base(bindedObject, nameof(FavoriteConnectionViewController))
        {
            this.ConnectionInfo = connectionInfo;
        }

        public ConnectionInfo ConnectionInfo { get; }

        private string ToggleId => this.ElementId + "_toggle";

        private string StarId => this.ElementId + "_star";

        public event Action<ConnectionInfo> ConnectionClicked;

        public event Action<ConnectionInfo> ConnectionRequested;

        public event Action FavoriteStatusUpdated;

        public void Remove() => this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.RemoveElement);

        protected override void OnPopulate()
        {
            base.OnPopulate();
            var state = Core.Instance.Connections[this.ConnectionInfo.ConnectionId]?.State ?? this.ConnectionInfo.State;
            this.BindedObject.UpdateHtml(this.ElementId + "_name", HtmlAction.SetInnerHtml, this.ConnectionInfo.Name);
            this.BindedObject.UpdateHtml(this.ToggleId, HtmlAction.SetChecked, state == ConnectionState.Connected);
            this.BindedObject.UpdateHtml(this.StarId, HtmlAction.SetChecked, this.ConnectionInfo.IsFavourite);
        }

        protected override void SubscribeEvents()
        {
            this.BindedObject.AddEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnRowClick, true);
            this.BindedObject.AddEventHandler(this.ToggleId, JavaScriptEvent.Click, this.OnToggleClick, true, stopPropagation: true);
            this.BindedObject.AddEventHandler(this.StarId, JavaScriptEvent.Click, this.OnStarClick, true, stopPropagation: true);
        }

        protected override void UnsubscribeEvents()
        {
            this.BindedObject.RemoveEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnRowClick);
            this.BindedObject.RemoveEventHandler(this.ToggleId, JavaScriptEvent.Click, this.OnToggleClick);
            this.BindedObject.RemoveEventHandler(this.StarId, JavaScriptEvent.Click, this.OnStarClick);
        }

        private void OnRowClick(string elementId, object args) => this.ConnectionClicked?.Invoke(this.ConnectionInfo);

        private void OnToggleClick(string elementId, object args) => this.ConnectionRequested?.Invoke(this.ConnectionInfo);

        private void OnStarClick(string elementId, object args)
        {
            this.ConnectionInfo.IsFavourite = !this.ConnectionInfo.IsFavourite;
            this.BindedObject.UpdateHtml(this.StarId, HtmlAction.SetChecked, this.ConnectionInfo.IsFavourite);
            this.FavoriteStatusUpdated?.Invoke();
        }
    }
}
