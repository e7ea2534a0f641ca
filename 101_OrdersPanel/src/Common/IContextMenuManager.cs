/*
 * Declares a context menu manager: setup, show handling and a double-click permission flag.
 */
namespace OrdersPanel.Common;

public interface IContextMenuManager
{
    bool IsAllowDoubleClickAction { get; set; }
    void Initialize();
    void OnShowContextMenu();
}
