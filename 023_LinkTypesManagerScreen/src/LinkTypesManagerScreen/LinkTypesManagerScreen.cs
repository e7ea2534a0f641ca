using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
namespace LinkTypesManagerScreen;

/// <summary>
/// Represents plugin for managing link colors.
/// </summary>
/// <remarks>Link colors are used to sync tiles in one link group.</remarks>
public class LinkTypesManagerScreen : Plugin
{
    private LinkTypesViewModel viewModel;
    private LinkTypesView view;
    public static PluginInfo GetInfo()
    {
        return new PluginInfo
        {
            Name = nameof(LinkTypesManagerScreen),
            Title = loc.key(LocalizationKeys.LinkTypesManager_Title),

            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                AllowsTransparency = true,
                CachingBehavior = CachingBehavior.Cache,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.SecondaryScreenCenter,
                ShowInTaskbar = false,
                HeaderVisible = true,
            }
        };
    }

    /// <summary>
    /// Gets default plugin window size.
    /// </summary>

    public override Size DefaultSize => new(251, 466);

    /// <summary>
    /// Initializes the plugin.
    /// </summary>

    public override void Initialize()
    {
        base.Initialize();

        // The view model gets the close callback so both Cancel and a save that ends with no error
        // text can close the window.
        this.viewModel = new LinkTypesViewModel(this.CloseWindow);

        // The view is built after the view model so it can take it as its binding context straight
        // away.
        this.view = new LinkTypesView(this.Window.Browser)
        {
            BindingContext = this.viewModel,
        };
    }

    /// <summary>
    /// Populates the plugin content.
    /// </summary>
    /// <param name="args">The arguments.</param>
    public override void Populate(PluginParameters args = null)
    {
        base.Populate(args);

        // Each populate reloads the colours from the platform, so reopening a cached window drops
        // unsaved edits.
        this.viewModel.Populate();
    }

    /// <summary>
    /// Localizes UI into current language.
    /// </summary>

    public override void Localize()
    {
        base.Localize();

        this.view.Localize();
    }

    /// <summary>
    /// Disposes used resources.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();

        // The base is disposed first, then the view, which disposes its own child controllers.
        this.view.Dispose();
    }

    /// <summary>
    /// Closes plugin window.
    /// </summary>
    /// <param name="obj">Incoming object.</param>
    private void CloseWindow(object obj) => this.Window.Close();
}
