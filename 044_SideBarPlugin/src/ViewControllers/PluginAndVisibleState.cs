/*
 * Carries an icon controller and its new visibility. It is raised through PluginVisibilityChanged
 * when the hide or show menu item runs.
 */
using SideBarPlugin;


namespace SideBarPlugin.ViewControllers
{
    public class PluginAndVisibleState
  {
    private HidableIconControler controller;
    private bool visible;

    public HidableIconControler Controller
    {
      get => this.controller;
      set => this.controller = value;
    }

    public bool Visible
    {
      get => this.visible;
      set => this.visible = value;
    }
  }
}
