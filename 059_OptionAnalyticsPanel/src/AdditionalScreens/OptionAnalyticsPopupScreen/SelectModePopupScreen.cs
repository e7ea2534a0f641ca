/*
 * Runs as a separate popup plugin window with three checkboxes that switch the option desk,
 * analyzer and volatility smile views of a PanelsLayoutSettings on or off. GetInfo describes the
 * window, and Initialize binds a controller to each checkbox element. Populate takes the layout
 * from the modeSelector parameter and copies its three flags into the checkboxes. Each handler
 * writes its checkbox state straight back into that layout object, except while Populate is
 * setting the boxes.
 */
using System.Drawing;
using global::OptionAnalyticsPanel.Common;
using global::OptionAnalyticsPanel.InnerRenderers;
using global::OptionAnalyticsPanel.Layout;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen;

/// <summary>
/// Implements select chart mode popup screen
/// </summary>
public class SelectModePopupScreen : Plugin
{
    private const string OptionDeskId = "optionDesk";
    private const string AnalyzerId = "analyzer";
    private const string VolatilitySmileId = "volatilitySmile";

    private PanelsLayoutSettings analyticsLayout;
    /// <summary>
    /// True only while Populate copies the layout into the checkboxes, so the handlers ignore those
    /// assignments instead of writing the same values back.
    /// </summary>
    private bool isPopulating;
    private CheckBoxViewController optionDeskCheckBox;
    private CheckBoxViewController analyzerCheckBox;
    private CheckBoxViewController volatilitySmileCheckBox;

    /// <summary> Prepares information about plugin window </summary>
    public static PluginInfo GetInfo() => new()
    {
        Name = "ODDockView",
        TemplateName = strings_debug.OptionAnalyticsPopupScreen,
        FolderName = $"{PluginFolders.RootFolder}",
        WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
        {
            WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterFirstLaunchCornerAfterward,
            CachingBehavior = CachingBehavior.ReloadOnlyContent,
            ResizeMode = NativeResizeMode.Disabled,
            WindowBehavior = NativeWindowBehavior.Popup,
            ShowInTaskbar = false
        }
    };

    /// <summary>
    /// Default size
    /// </summary>
    public override Size DefaultSize => new(210, 360);

    /// <summary>
    /// Initialize plugin
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // Each controller is bound by element id to the window's browser. Its handler is attached
        // before Populate, so the handlers rely on isPopulating rather than on attach order to
        // skip programmatic changes.
        optionDeskCheckBox = new CheckBoxViewController(Window.Browser, OptionDeskId);
        optionDeskCheckBox.Initialize();
        optionDeskCheckBox.ValueChanged += OnOptionDeskChanged;
        optionDeskCheckBox.Populate();

        analyzerCheckBox = new CheckBoxViewController(Window.Browser, AnalyzerId);
        analyzerCheckBox.Initialize();
        analyzerCheckBox.ValueChanged += OnAnalyzerChanged;
        analyzerCheckBox.Populate();

        volatilitySmileCheckBox = new CheckBoxViewController(Window.Browser, VolatilitySmileId);
        volatilitySmileCheckBox.Initialize();
        volatilitySmileCheckBox.ValueChanged += OnVolatilitySmileChanged;
        volatilitySmileCheckBox.Populate();
    }

    /// <summary>
    /// Populates components of popup screen
    /// </summary>
    /// <param name="args">template arguments</param>
    public override void Populate(PluginParameters args = null)
    {
        base.Populate(args);

        // When the parameter is missing or of another type, the previous layout is kept, so
        // repopulating without arguments shows the last layout the popup was given.
        if (args?.GetParam("modeSelector") is PanelsLayoutSettings parameter)
            analyticsLayout = parameter;

        // With no layout yet, the checkboxes keep whatever state they have.
        if (analyticsLayout is not null)
        {
            isPopulating = true;
            optionDeskCheckBox.Checked = analyticsLayout.IsOptionsDeskVisible;
            analyzerCheckBox.Checked = analyticsLayout.IsAnalyzerVisible;
            volatilitySmileCheckBox.Checked = analyticsLayout.IsVolatitilySmileVisible;
            isPopulating = false;
        }
    }

    /// <summary>
    /// Dispose components
    /// </summary>
    public override void Dispose()
    {
        // The base is disposed before the handlers are detached; each null check covers Dispose
        // running before Initialize created that checkbox.
        base.Dispose();

        if (optionDeskCheckBox is not null)
        {
            optionDeskCheckBox.ValueChanged -= OnOptionDeskChanged;
            optionDeskCheckBox.Dispose();
        }

        if (analyzerCheckBox is not null)
        {
            analyzerCheckBox.ValueChanged -= OnAnalyzerChanged;
            analyzerCheckBox.Dispose();
        }

        if (volatilitySmileCheckBox is not null)
        {
            volatilitySmileCheckBox.ValueChanged -= OnVolatilitySmileChanged;
            volatilitySmileCheckBox.Dispose();
        }
    }

    private void OnOptionDeskChanged(ViewController sender)
    {
        if (isPopulating)
            return;
        // Writes into the layout object received in Populate, so the change is seen by whoever
        // passed it in.
        analyticsLayout.IsOptionsDeskVisible = optionDeskCheckBox.Checked;
    }

    private void OnAnalyzerChanged(ViewController sender)
    {
        if (isPopulating)
            return;
        analyticsLayout.IsAnalyzerVisible = analyzerCheckBox.Checked;
    }

    private void OnVolatilitySmileChanged(ViewController sender)
    {
        if (isPopulating)
            return;
        analyticsLayout.IsVolatitilySmileVisible = volatilitySmileCheckBox.Checked;
    }
}
