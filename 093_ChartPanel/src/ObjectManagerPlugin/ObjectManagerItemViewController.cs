/*
 * Drives one row of an object-manager list that stands for the chart object held in Tag: an
 * overlay, an indicator renderer or a drawing. Setters write straight into the bound HTML through
 * UpdateHtml, addressing child elements by joining ElementId with a fixed suffix. OnInitialize
 * inserts the row template and adjusts the search and active buttons. SubscribeEvents and
 * UnsubscribeEvents wire the button clicks under the same AllowSearch and AllowChangeActiveState
 * conditions. Remove, search and active clicks are handed to the owner through events, while
 * settings clicks open the matching settings view directly.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators;

namespace ObjectManagerPlugin;

internal partial class ObjectManagerItemViewController : ViewController
{
    const string ExtendedGroupClass = "extendedgroup";
    const string ChildsClass = "childs";
    /// <summary>
    /// Suffixes are appended to ElementId to reach the row's children, so ElementId "row7" with
    /// SearchButtonId addresses "row7searchButton".
    /// </summary>
    const string SearchButtonId = "searchButton";
    const string ActiveButtonId = "activeButton";
    const string SettingsButtonId = "settingsButton";
    const string RemoveButtonId = "removeButton";
    const string IconId = "icon";
    const string InvisibleClass = "invisible";
    const string WindowId = "window";
    const string RgbaFunction = "rgba";
    const string HiddenClass = "hidden";

    /// <summary>
    /// The backing fields remember the last value sent, so setters can skip repeated HTML updates.
    /// </summary>
    string text;
    string settingsTooltip;
    string removeTooltip;
    string searchTooltip;
    string windowText;
    Color color;
    bool isActive;
    internal string Text
    {
        get { return text; }
        set
        {
            // A null text set before any other value returns here, because null equals the initial
            // null, so nothing is sent.
            if (text == value)
                return;

            text = value;
            BindedObject.UpdateHtml(LabelId, HtmlAction.SetText, text);
        }
    }

    internal string SetttingTooltip
    {
        get { return settingsTooltip; }
        set
        {
            if (value == settingsTooltip)
                return;
            settingsTooltip = value;
            // The tooltip goes out as an attribute update on the settings button element.
            BindedObject.UpdateHtml($"{ElementId}{SettingsButtonId}", HtmlAction.SetAttribute, settingsTooltip);
        }
    }
    internal string RemoveTooltip
    {
        get { return removeTooltip; }
        set
        {
            if (value == removeTooltip)
                return;
            removeTooltip = value;
            BindedObject.UpdateHtml($"{ElementId}{RemoveButtonId}", HtmlAction.SetAttribute, removeTooltip);
        }
    }

    internal string SearchTooltip
    {
        get { return searchTooltip; }
        set
        {
            if (value == searchTooltip)
                return;
            searchTooltip = value;
            BindedObject.UpdateHtml($"{ElementId}{SearchButtonId}", HtmlAction.SetAttribute, searchTooltip);
        }
    }

    internal string WindowText
    {
        get { return windowText; }
        set
        {
            if (value == windowText)
                return;
            windowText = value;
            BindedObject.UpdateHtml($"{ElementId}{WindowId}", HtmlAction.SetText, windowText);
        }
    }

    internal Color Color
    {
        get { return color; }
        set
        {
            // This runs before the change check, so assigning Empty always sends the class
            // removal, even when repeated. Because the field starts as Empty, a first Empty
            // assignment then returns without sending a style.
            if (value == Color.Empty)
                BindedObject.UpdateHtml($"{ElementId}{IconId}", HtmlAction.RemoveClass, InvisibleClass);

            if (value == color)
                return;

            color = value;
            // The icon's style gets the rgba string built by ToRgba.
            BindedObject.UpdateHtml($"{ElementId}{IconId}", HtmlAction.SetStyle, ToRgba(color));
        }
    }

    internal bool IsActive
    {
        get { return isActive; }
        set
        {
            // There is no change check here, so every assignment resends both updates.
            isActive = value;

            BindedObject.UpdateHtml($"{ElementId}{ActiveButtonId}", HtmlAction.SetAttribute,
                value ? "true" : string.Empty);
            // True adds HiddenClass to the whole row element and false removes it, alongside the
            // button attribute set above.
            BindedObject.UpdateHtml(ElementId, value ? HtmlAction.AddClass : HtmlAction.RemoveClass, HiddenClass);

        }
    }

    /// <summary>
    /// These flags are init-only, so they keep the same value in OnInitialize, SubscribeEvents and
    /// UnsubscribeEvents, and each added handler is matched by a removal.
    /// </summary>
    internal bool AllowSearch { get; init; }

    internal bool AllowChangeActiveState { get; init; }

    internal event Action<ObjectManagerItemViewController> Removed;

    internal event Action<ObjectManagerItemViewController> ActiveToggleRequested;

    /// <summary>
    /// This event carries the Tag object rather than the controller.
    /// </summary>
    internal event Action<object> SearchRequested;

    readonly string elementTemplate;
    readonly Chart chart;

    public ObjectManagerItemViewController(IHtmlBindable bindedObject, string elementId, string elementTemplate, Chart chart) :
        base(bindedObject, elementId)
    {
        this.elementTemplate = elementTemplate;
        this.chart = chart;
        VisibilityElementId = ElementId;
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();

        // The template is inserted before the button class updates below, which target child
        // elements of this row.
        BindedObject.InsertTemplate("seekbar", ElementId, elementTemplate + "start",
            HtmlInsertPosition.BeforeEnd);

        if (!AllowSearch)
            BindedObject.UpdateHtml($"{ElementId}{SearchButtonId}", HtmlAction.RemoveClass, InvisibleClass);

        if (!AllowChangeActiveState)
            BindedObject.UpdateHtml($"{ElementId}{ActiveButtonId}", HtmlAction.RemoveClass, InvisibleClass);
    }

    protected override void SubscribeEvents()
    {
        base.SubscribeEvents();

        // Handlers are added only for the enabled features, and the settings and remove buttons
        // are always wired.
        if (AllowSearch)
            BindedObject.AddEventHandler($"{ElementId}{SearchButtonId}", "click", OnSearchClick, true,
                "Path");

        if (AllowChangeActiveState)
            BindedObject.AddEventHandler($"{ElementId}{ActiveButtonId}", "click", OnActiveClick, true,
                "Path");

        BindedObject.AddEventHandler($"{ElementId}{SettingsButtonId}", "click", OnSettingsClick, true,
            "Path");

        BindedObject.AddEventHandler($"{ElementId}{RemoveButtonId}", "click", OnRemoveClick, true,
            "Path");
    }

    protected override void UnsubscribeEvents()
    {
        base.UnsubscribeEvents();

        if (AllowSearch)
            BindedObject.RemoveEventHandler($"{ElementId}{SearchButtonId}", "click", OnSearchClick);

        if (AllowChangeActiveState)
            BindedObject.RemoveEventHandler($"{ElementId}{ActiveButtonId}", "click", OnActiveClick);

        BindedObject.RemoveEventHandler($"{ElementId}{SettingsButtonId}", "click", OnSettingsClick);
        BindedObject.RemoveEventHandler($"{ElementId}{RemoveButtonId}", "click", OnRemoveClick);
    }

    void OnSettingsClick(object sender, object e)
    {
        // Tag is tried as an overlay first, then as an indicator renderer. Any other Tag,
        // including null, falls through to the drawing branch with toolView possibly null.
        var ovelay = Tag as ChartOverlay;
        var renderer = Tag as ChartIndicatorRenderer;
        var toolView = Tag as ToolView;

        if (ovelay != null)
        {
            // Overlays open a settings plugin by application command, flagged to show settings on
            // open.
            var parameters = new PluginParameters(PluginTypes.OverlaysPlugin, Tag).
                Add(SettingsPluginParameters.OpenSettings,true);
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = "OverlaySettingsPanel",
                Parameters = parameters
            });
            return;
        }
        if (renderer != null)
        {
            chart.CommandProcessor.ExecuteCommand(new ShowIndicatorSettingsChartCommand(renderer));
            return;
        }

        chart.CommandProcessor.ExecuteCommand(new ShowSelectedDrawingSettingsChartCommand(chart, toolView));
    }

    internal void Remove()
    {
        // Listeners are told before the markup is cleared. Remove is also callable directly,
        // without a click.
        Removed?.Invoke(this);

        // Clearing the inner HTML empties the row element but leaves the element itself in place.
        BindedObject.UpdateHtml(ElementId, HtmlAction.InnerHtml, string.Empty);
    }
    void OnRemoveClick(object sender, object e)
    {
        Remove();
    }

    void OnSearchClick(object sender, object e)
    {
        SearchRequested?.Invoke(Tag);
    }
    void OnActiveClick(string _, object __)
    {
        // This only raises the request, and IsActive is left unchanged until the owner sets it.
        ActiveToggleRequested?.Invoke(this);
    }
    /// <summary>
    /// Builds a CSS colour such as "rgba(255,0,0,0.5)" for the swatch; alpha is scaled from 0–255
    /// to 0–1 with decimal division, so A=128 gives 128/255 ≈ 0.50196…, and the digits follow the
    /// invariant culture's decimal format.
    /// </summary>
    static string ToRgba(Color color)
    {
        var result = new StringBuilder();
        result.Append(RgbaFunction).Append('(')
            .Append(color.R).Append(',')
            .Append(color.G).Append(',')
            .Append(color.B).Append(',')
            .Append((color.A / 255m).ToString(CultureInfo.InvariantCulture))
            .Append(')');

        return result.ToString();
    }
}
