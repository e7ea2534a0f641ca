// Stand-in for the trading platform's API: a plug-in's context menus. The platform ends each with its own items (the
// window's layout, duplicating the panel), which a plug-in may hide, and shows it in the plug-in's window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        private NativeMenuItem duplicatePanelItem;

        /// <summary>The window's layout submenu.</summary>
        public NativeMenuItem LayoutItem { get; } = new NativeMenuItem { Text = nameof(LayoutItem), Items = new() };

        /// <summary>Opens another window of this plug-in.</summary>
        public NativeMenuItem DuplicatePanelItem => this.duplicatePanelItem ??= new NativeMenuItem
        {
            Text = nameof(DuplicatePanelItem),
            Action = _ => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = this.Name }),
        };

        protected internal virtual void ShowContextMenu(NativeContextMenu contextMenu)
        {
            contextMenu.Items.Add(this.LayoutItem);
            contextMenu.Items.Add(this.DuplicatePanelItem);
            this.Window?.ShowContextMenu(contextMenu);
        }
    }
}
