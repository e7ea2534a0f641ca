/*
 * Fills the chain settings section of the popup with a strike count drop-down and a checkable list
 * of option series, and writes user choices back to the shared IOptionAnalyticsData. Each series
 * becomes a TableStringFilterMenuItem kept in seriesFilterMenu, which a controller renders inside
 * the scrollable list. Toggling any item rebuilds SelectedSeries from all of those items.
 * PrepareAndClear empties and hides the container, detaches handlers and clears both lists, so the
 * screen can be populated again.
 */
using System.Collections.Generic;
using System.Linq;
using global::OptionAnalyticsPanel.Business;
using global::OptionAnalyticsPanel.Common;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens;

/// <summary>
/// Implements series popup screen
/// </summary>
public class SeriePopupScreen : IOptionAnalyticsPopupScreen
{
    private const string ChainSettingsId = "chainSettings";
    private const string ScrollableListId = "scrollableList";
    private const string SeparatorId = "separator";
    private const string StrikeSelectId = "strike_select";
    private readonly IOptionAnalyticsData data;
    private readonly IHTMLNativeControl browser;
    private readonly List<TableFilterMenuItemController> seriesMenuItems;
    /// <summary>
    /// Holds the same item objects the controllers render, which lets OnSerieItemToggled read every
    /// item's IsChecked state in one pass.
    /// </summary>
    private readonly TableStringFilterMenu seriesFilterMenu;
    private DropDownViewController strikesCountDropDown;

    /// <summary>
    /// Ctor
    /// </summary>
    public SeriePopupScreen(IOptionAnalyticsData parameter, IHTMLNativeControl browser)
    {
        this.data = parameter;
        this.browser = browser;
        this.seriesMenuItems = new List<TableFilterMenuItemController>();
        this.seriesFilterMenu = new TableStringFilterMenu()
        {
            Items = new List<TableStringFilterMenuItem>()
        };
    }

    /// <summary>
    /// Populates components to browser
    /// </summary>
    public void Populate()
    {
        this.browser.UpdateHtml(ChainSettingsId, HtmlAction.SetVisibility, strings_debug.VisibilityTrue);
        // Templates are nested under the settings container, like the overlay screen does with
        // its own.
        this.browser.InsertTemplate(StrikeSelectId, StrikeSelectId, ChainSettingsId, HtmlInsertPosition.BeforeEnd);
        this.strikesCountDropDown = new DropDownViewController(this.browser, StrikeSelectId);
        this.strikesCountDropDown.Initialize();
        this.strikesCountDropDown.Populate();
        // The items are loaded and the current StrikesCount selected before the handler is
        // attached, so OnStrikesCountChanged does not run for this setup.
        this.strikesCountDropDown.Items = Converter.PriceSpectrumVariables();
        this.strikesCountDropDown.SetValue(this.data.StrikesCount);
        this.strikesCountDropDown.ValueChanged += OnStrikesCountChanged;

        this.browser.InsertTemplate(SeparatorId, SeparatorId, ChainSettingsId, HtmlInsertPosition.BeforeEnd);
        this.browser.InsertTemplate(ScrollableListId, ScrollableListId, ChainSettingsId, HtmlInsertPosition.BeforeEnd);

        // With no series, only the drop-down, the separator and an empty list are shown.
        if (this.data.Series is not null)
        {
            foreach (var serie in this.data.Series)
            {
                // The key joins the visual name and days to expiry with no separator, so a series
                // named ABC expiring in 12 days gets the key ABC12. An item starts checked when
                // SelectedSeries already contains that series.
                var item = new TableStringFilterMenuItem
                {
                    Key = serie.VisualName + $"{OptionMath.CalculateDaysToExpire(serie.ExpirationDate)}",
                    Tag = serie,
                    IsChecked = this.data.SelectedSeries.Contains(serie)
                };
                this.seriesFilterMenu.Items.Add(item);
                // Unlike the drop-down, this handler is attached before Initialize and Populate.
                var itemMenu = new TableFilterMenuItemController(this.browser, item, ScrollableListId);
                itemMenu.StateChanged += OnSerieItemToggled;
                itemMenu.Initialize();
                itemMenu.Populate();
                this.seriesMenuItems.Add(itemMenu);
            }
        }
    }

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
        this.browser.UpdateHtml(ChainSettingsId, HtmlAction.SetInnerHTML, string.Empty);

        // Still null when Populate has not run.
        if (this.strikesCountDropDown is not null)
        {
            this.strikesCountDropDown.ValueChanged -= OnStrikesCountChanged;
            this.strikesCountDropDown.Dispose();
        }

        // Both lists are emptied, so a later Populate starts them afresh.
        foreach (var menu in this.seriesMenuItems)
        {
            menu.StateChanged -= OnSerieItemToggled;
            menu.Dispose();
        }

        this.seriesMenuItems.Clear();
        this.seriesFilterMenu.Items.Clear();

        this.browser.UpdateHtml(ChainSettingsId, HtmlAction.SetVisibility, strings_debug.VisibilityFalse);
    }

    /// <summary>
    /// Localizes components
    /// </summary>
    public void Localize()
    {
    }


    /// <summary>
    /// Calls each minute
    /// </summary>
    public void OnAsyncTimer()
    {
    }

    /// <summary>
    /// The selected item's value is cast to int, so the items from Converter.PriceSpectrumVariables
    /// must hold values that cast to int.
    /// </summary>
    private void OnStrikesCountChanged(ViewController sender) => this.data.StrikesCount = (int)this.strikesCountDropDown.SelectedItem.Value;

    /// <summary>
    /// Rebuilds the whole selection instead of applying the single toggle. With three series where
    /// the first and third are checked, SelectedSeries becomes a new list of those two in menu
    /// order. Items whose tag is not an OptionSerie are skipped.
    /// </summary>
    private void OnSerieItemToggled(TableStringFilterMenuItem sender) =>
        this.data.SelectedSeries = this.seriesFilterMenu.Items.Where(item => item.IsChecked && item.Tag is OptionSerie)
            .Select(item => item.Tag as OptionSerie).ToList();
}
