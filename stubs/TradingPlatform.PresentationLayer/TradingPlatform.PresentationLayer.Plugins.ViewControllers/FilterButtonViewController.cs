// Stand-in for the trading platform's API: a toolbar button that filters a panel's list by a checked list of values.
// A click opens the platform's filter pop-up with the button's menu (the pop-up named TABLE_FILTER_POPUP, the menu
// under TABLE_FILTER_MENU); the user's checks and "cancel filtering" come back through the menu's callbacks, and the
// button tells its panel with AplyFiltration. Its caption (the status of the filter) is the subclass's.
using System;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public abstract partial class FilterButtonViewController : ViewController
    {
        public const string TABLE_FILTER_POPUP = nameof(TABLE_FILTER_POPUP);
        public const string TABLE_FILTER_MENU = nameof(TABLE_FILTER_MENU);

        public readonly TableStringFilterMenu filterMenu = new TableStringFilterMenu { AllowCancelFilteringButton = true };

        protected FilterButtonViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
            this.filterMenu.ItemCheckedChanged = this.OnItemCheckedChanged;
            this.filterMenu.ClearRequested = this.OnClearFilter;
        }

        /// <summary>The panel's list must be filtered again.</summary>
        public event Action AplyFiltration;

        /// <summary>Whether the filter narrows the list (some value is checked).</summary>
        protected virtual bool IsFilterApplied => this.filterMenu.Items.Any(i => i.IsChecked);

        /// <summary>Writes the filter's status into the button's caption.</summary>
        public abstract void UpdateFilterStatus();

        protected virtual void OnItemCheckedChanged(TableStringFilterMenuItem menuItem) => this.OnFiltrationChanged();

        protected virtual void OnClearFilter()
        {
        }

        protected void OnFiltrationChanged()
        {
            this.UpdateFilterStatus();
            this.AplyFiltration?.Invoke();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetDisabled, (!this.Enabled).ToString());

        private void OnClick(string elementId, object args)
        {
            if (!this.Enabled)
                return;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = TABLE_FILTER_POPUP,
                Parameters = new PluginParameters(TABLE_FILTER_MENU, this.filterMenu),
                Owner = this.OwnerPlugin,
            });
        }
    }
}
