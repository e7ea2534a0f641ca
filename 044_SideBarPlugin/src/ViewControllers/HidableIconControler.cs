/*
 * Extends the large plugin icon with two flags. IsHidden toggles a CSS class on the icon's
 * element, and IsRemoved records that Remove was called.
 */
using SideBarPlugin;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SideBarPlugin.ViewControllers;

public class HidableIconControler : PluginIconLargeWithFavoriteViewController
{
  private bool isHidden;
  private bool isRemoved;

  public bool IsHidden
  {
    get => this.isHidden;
    set
    {
      this.isHidden = value;
      if (value)
        this.AddClass(a.h.쓝(), this.ElementId);
      else
        this.RemoveClass(a.h.쓝(), this.ElementId);
    }
  }

  public bool IsRemoved
  {
    get => this.isRemoved;
    private set => this.isRemoved = value;
  }

  public HidableIconControler(IHtmlBindable bindedObject, IPluginInfoBase info, string templateName, string parentId)
    : base(bindedObject, info, templateName, parentId)
  {
  }

  public override void Remove()
  {
    // Set before the base call, so anything that base.Remove triggers already sees the icon as
    // removed.
    this.IsRemoved = true;
    base.Remove();
  }
}
