/*
 * Builds and tears down the overlay section of the analytics popup inside a hosted HTML view,
 * keeping it in step with the renderer's overlay settings. Populate shows the overlaySettings
 * container, inserts templates into it and wraps them in view controllers seeded from the
 * renderer. The checkbox and radio button handlers then write user changes straight back to the
 * renderer. PrepareAndClear empties and hides the container and detaches the handlers, so Populate
 * can run again without duplicated elements or stale subscriptions.
 */
using System.Collections.Generic;
using global::OptionAnalyticsPanel.Business;
using global::OptionAnalyticsPanel.Common;
using global::OptionAnalyticsPanel.InnerRenderers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens;

/// <summary>
/// Implements overlay popup screen
/// </summary>
public class OverlayPopupScreen : IOptionAnalyticsPopupScreen
{
    private const string SeparatorTemplate = "separator";
    private const string ScrollableListTemplate = "scrollableList";
    private const string FilteringLabelTemplate = "label_filtering";
    private const string OverlayEnableId = "overlay_enable";
    private const string RadioButtonTemplate = "radiobutton";
    private const string OverlaySettingsId = "overlaySettings";
    /// <summary>
    /// Each id joins a template name and the container id, so FilteringLabelId is
    /// label_filtering:overlaySettings; Localize and the nested InsertTemplate call depend on these
    /// exact ids.
    /// </summary>
    private const string FilteringLabelId = "" + FilteringLabelTemplate + ":" + OverlaySettingsId + "";
    private const string ScrollableListId = "" + ScrollableListTemplate + ":" + OverlaySettingsId + "";
    private const string SeparatorId = "" + SeparatorTemplate + ":" + OverlaySettingsId + "";
    private readonly AnalyticsRenderer renderer;
    private readonly IHTMLNativeControl browser;
    private CheckBoxViewController overlayEnableCheckBox;
    /// <summary>
    /// Gets one controller per chart type in Populate; PrepareAndClear detaches and disposes them,
    /// then empties it.
    /// </summary>
    private List<RadioButtonViewController> overlayRadioButtons;

    /// <summary>
    /// Ctor
    /// </summary>
    public OverlayPopupScreen(AnalyticsRenderer renderer, IHTMLNativeControl browser)
    {
        this.renderer = renderer;
        this.browser = browser;
        this.overlayRadioButtons = new List<RadioButtonViewController>();
    }

    /// <summary>
    /// Populates components to browser
    /// </summary>
    public void Populate()
    {
        this.browser.UpdateHtml(OverlaySettingsId, HtmlAction.SetVisibility, strings_debug.VisibilityTrue);
        this.browser.InsertTemplate(OverlayEnableId, OverlayEnableId, OverlaySettingsId, HtmlInsertPosition.BeforeEnd);
        this.overlayEnableCheckBox = new CheckBoxViewController(this.browser, OverlayEnableId);
        this.overlayEnableCheckBox.Initialize();
        this.overlayEnableCheckBox.Populate();
        this.overlayEnableCheckBox.Checked = this.renderer.OverlayEnabled;
        // The handler is attached only after Checked is set from the renderer, so
        // OnOverlayEnabledChanged does not run for that initial assignment.
        this.overlayEnableCheckBox.ValueChanged += OnOverlayEnabledChanged;

        this.browser.InsertTemplate(SeparatorTemplate, SeparatorId, OverlaySettingsId, HtmlInsertPosition.BeforeEnd);
        this.browser.InsertTemplate(ScrollableListTemplate, ScrollableListId, OverlaySettingsId, HtmlInsertPosition.BeforeEnd);
        // The label goes inside the scrollable list rather than the container, and is inserted
        // first, so it precedes the radio buttons the loop appends to that list.
        this.browser.InsertTemplate(FilteringLabelTemplate, FilteringLabelId, ScrollableListId, HtmlInsertPosition.BeforeEnd);

        foreach (var item in XYChartsHelper.GetComboViewItems())
        {
            // Ids come from the item title, so a title such as Delta yields overlay_button_Delta.
            var id = $"overlay_button_{item.Title}";
            this.browser.InsertTemplate(RadioButtonTemplate, id, ScrollableListId, HtmlInsertPosition.BeforeEnd);

            // Tag keeps the combo item for OnOverlayTypeChanged, and the shared Name groups all
            // buttons under the list id. A button starts checked only when its value, cast through
            // int to the chart type enum, equals the renderer's current overlay type.
            var control = new RadioButtonViewController(this.browser, id)
            {
                Tag = item,
                Name = ScrollableListId,
                Label = item.Title,
                Checked = this.renderer.OverlayType.Equals((OptionAnalyticsChartType)(int)item.Value)
            };
            control.Initialize();
            control.Populate();
            control.ValueChanged += OnOverlayTypeChanged;
            this.overlayRadioButtons.Add(control);
        }
    }

    /// <summary>
    /// Localizes components
    /// </summary>
    public void Localize() =>
        this.browser.UpdateHtml(FilteringLabelId, HtmlAction.SetInnerHTML, loc._("Filtering"));

    /// <summary>
    /// Disposes components
    /// </summary>
    public void Dispose() => PrepareAndClear();

    /// <summary>
    /// Prepare UI and clears resources
    /// </summary>
    public void PrepareAndClear()
    {
        //for prevent duplication of dynamic components while popup window is visible
        this.browser.UpdateHtml(OverlaySettingsId, HtmlAction.SetInnerHTML, string.Empty);
        // The check covers PrepareAndClear or Dispose running before Populate has created the
        // checkbox.
        if (this.overlayEnableCheckBox is not null)
        {
            this.overlayEnableCheckBox.ValueChanged -= OnOverlayEnabledChanged;
            this.overlayEnableCheckBox.Dispose();
        }

        foreach (var view in this.overlayRadioButtons)
        {
            view.ValueChanged -= OnOverlayTypeChanged;
            view.Dispose();
        }

        this.overlayRadioButtons.Clear();
        this.browser.UpdateHtml(OverlaySettingsId, HtmlAction.SetVisibility, strings_debug.VisibilityFalse);
    }

    /// <summary>
    /// Calls each minute
    /// </summary>
    public void OnAsyncTimer()
    {
    }

    private void OnOverlayTypeChanged(ViewController sender)
    {
        if (sender.Tag is ComboItem item)
        {
            // Uses the same cast through int as Populate, so the stored type matches the one used
            // for the initial check.
            this.renderer.OverlayType = (OptionAnalyticsChartType)(int)item.Value;
        }
    }

    /// <summary>
    /// Reads the field rather than sender; the field holds the only controller subscribed to this
    /// handler.
    /// </summary>
    private void OnOverlayEnabledChanged(ViewController sender) => this.renderer.OverlayEnabled = this.overlayEnableCheckBox.Checked;
}
