// Stand-in for the trading platform's API: a picture of what the plug-in's window draws, put on the clipboard.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public void SaveScreenshotToClipboard()
        {
            foreach (var control in (this.Window as NativeWindow)?.RenderingControls ?? new System.Collections.Generic.List<RenderingNativeControl>())
            {
                var image = control.GetImage();
                if (image != null)
                {
                    this.Window.ClipboardManager.Image = image;
                    return;
                }
            }
        }
    }
}
