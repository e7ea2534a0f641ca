/*
 * Shows a branded welcome window with a single Start button. Populate fills the welcome label with
 * the application's branding welcome text. Localize sets the header to a localized title followed
 * by a separator and the application name. Initialize wires the Start button to a handler that
 * only closes the window, reusing the element ids and event names from StringTable that the
 * select-connection plugin also uses.
 */
using System.Drawing;
using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using PlatformApplication = TradingPlatform.PresentationLayer.Plugins.Application;
namespace WelcomeScreenPlugin;
public sealed class WelcomeScreenPlugin : Plugin
{
    /// <summary>
    /// Registers the window as standalone with caching off. Its Name reuses the string that the
    /// other plugin gives as FolderName.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        return new PluginInfo()
        {
            Name = StringTable.FolderName(),
            Title = StringTable.Title(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                WindowBehavior = NativeWindowBehavior.Standalone,
                CachingBehavior = CachingBehavior.Disabled,
                HeaderVisible = true
            }
        };
    }

    public override Size DefaultSize => new Size(486, 316);
    /// <summary>
    /// Populate ui by starting method <see cref="IPlugin.Populate(PluginParameters)"/>.
    /// </summary>
    public override void Populate(PluginParameters args = null)
    {
        // The base call runs first. The label text that follows comes from branding rather than
        // StringTable, and it is not passed through loc._.
        base.Populate(args);
        ((IHtmlBindable) Window.Browser).UpdateHtml(StringTable.WelcomeTextLabelId(),HtmlAction.InnerText,PlatformApplication.Instance.BrandingInformation.WelcomeScreenText);
      
    }
    /// <summary>
    /// Sets handler for the javascript events using <see cref="IHtmlBindable.AddEventHandler(string, string, JavaScriptHandler, bool, string)"/>. 
    /// </summary>
    public override void Initialize() 
    {
        base.Initialize();
        ((IHtmlBindable)Window.Browser).AddEventHandler(StringTable.StartButtonId(), StringTable.ClickEvent(), OnStartClicked, true, StringTable.HandlerKey());
    }
    
    /// <summary>
    /// Localizes the html content for the buttons.
    /// </summary>
    public override void Localize() 
    {
        base.Localize();
        ((IHtmlBindable) Window.Browser).UpdateHtml(StringTable.HeaderLabelId(),HtmlAction.InnerText,loc._(StringTable.WelcomeHeaderText(),dependency: StringTable.WelcomeHeaderDependency())+StringTable.HeaderSeparator()+PlatformApplication.Instance.BrandingInformation.ApplicationName);
    }
   
    private void OnStartClicked(string name, object args)
    {
        
        // Closing the window is the only thing Start does here.
        Window.Close();
    }
}
