namespace LadderViewPanelPlugins
{
    /// <summary>A ladder panel that the market depth hotkeys act on.</summary>
    internal interface ILadderViewPanel
    {
        /// <summary>Runs the hotkey of that id (the name of its class in <see cref="Hotkeys"/>).</summary>
        void ExecuteHotkey(string id);
    }
}
