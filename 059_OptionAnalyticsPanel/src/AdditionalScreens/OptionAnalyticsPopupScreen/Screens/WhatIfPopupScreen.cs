/*
 * Builds the what-if settings popup for an AnalyticsRenderer: an enable checkbox, a dropdown
 * choosing price-change or time-change mode, a fixed-value numeric field and one WhatIfLine per
 * parameter line, all inserted as templates into one scrollable list. Edits go into a
 * WhatIfParameters object and set needsUpdate, and OnAsyncTimer then assigns that object to the
 * renderer, so the renderer receives the edits once per timer tick. Switching mode replaces the
 * parameters with fresh defaults and swaps the numeric formats between the lines and the fixed
 * field. PrepareAndClear empties the list and detaches and disposes the controllers.
 */
namespace OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens
{
    using System;
    using System.Collections.Generic;

    using global::OptionAnalyticsPanel.AdditionalScreen;
    using global::OptionAnalyticsPanel.Business;
    using global::OptionAnalyticsPanel.InnerRenderers;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    public class WhatIfPopupScreen : IOptionAnalyticsPopupScreen
    {
        private const string Enable = "whatIf_enable";

        private const string WhatIfSeparator = "separator";

        private const string LinesLabel = "lines_label";

        private const string TimeDay = "timeDecay_label";

        private const string Volatility = "volatility_label";

        private const string FixedControl = "fixed_control";

        private const string LinesSelect = "lines_select";

        private const string ScrollableList = "scrollableList";

        private const string WhatIfFile = "optionsWhatIf";

        private const string Line = "line";

        private const string WhatIfSC = "whatIfSettings";

        private const string WhatIfSeparatorSC = "separator:whatIfSettings";

        private const string WhatIfLinesSelectSC = "lines_select:whatIfSettings";

        private const string WhatIfScrollableListSC = "scrollableList:whatIfSettings";

        private readonly AnalyticsRenderer renderer;

        private WhatIfParameters parameters;

        private readonly IHTMLNativeControl browser;

        private CheckBoxViewController enable;

        private NumericViewController horizontalFixed;

        private DropDownViewController whatIfReferenceType;

        private List<WhatIfLine> lines;

        /// <summary>
        /// Set by the change handlers and cleared by OnAsyncTimer once the parameters have been
        /// handed to the renderer.
        /// </summary>
        private bool needsUpdate;

        /// <summary>
        /// Handlers mark an update only while this flag is true. The screen holds it false while it
        /// writes into its own controls, so those writes never count as edits.
        /// </summary>
        private bool isInPopulate = true;

        public WhatIfPopupScreen(AnalyticsRenderer renderer, IHTMLNativeControl browser)
        {
            this.renderer = renderer;
            this.browser = browser;

            // When the renderer has no parameters, the screen starts from default parameters.
            if (this.renderer.WhatIfParameters != null)
            {
                this.parameters = this.renderer.WhatIfParameters;
            }
            else
            {
                this.parameters = new WhatIfParameters();
            }

            this.lines = new List<WhatIfLine>();
        }

        public void Populate()
        {
            this.browser.UpdateHtml(WhatIfScrollableListSC, HtmlAction.SetClass, a.ax.쓀쓙());

            // Each template is appended at the end of the same list, so the order of these calls
            // fixes the order on screen.
            this.browser.InsertTemplate(WhatIfSeparator, WhatIfSeparator, WhatIfScrollableListSC, HtmlInsertPosition.BeforeEnd);

            this.enable = new CheckBoxViewController(this.browser, WhatIfSeparator);
            this.enable.Initialize();
            this.enable.Populate();
            // The initial value is set before the handler is attached, so showing it cannot mark
            // an update.
            this.enable.Checked = this.parameters.Enabled;
            this.enable.ValueChanged += this.HandleUpdate;
            this.browser.InsertTemplate(WhatIfLinesSelectSC, LinesLabel, WhatIfScrollableListSC, HtmlInsertPosition.BeforeEnd);
            this.browser.InsertTemplate(TimeDay, TimeDay, WhatIfScrollableListSC, HtmlInsertPosition.BeforeEnd);
            this.browser.InsertTemplate(LinesSelect, Line, WhatIfScrollableListSC, HtmlInsertPosition.BeforeEnd);
            this.whatIfReferenceType = new DropDownViewController(this.browser, Line);
            this.whatIfReferenceType.Initialize();
            this.whatIfReferenceType.Populate();
            this.whatIfReferenceType.Items = WhatIfDropDownItems.GetItems();
            // As with the checkbox, the current mode is selected before the change handler is
            // attached.
            this.whatIfReferenceType.SetValue((int)this.parameters.WhatIfType);
            this.whatIfReferenceType.ValueChanged += this.HandleReferenceTypeChange;
            this.browser.InsertTemplate(FixedControl, FixedControl, WhatIfScrollableListSC, HtmlInsertPosition.BeforeEnd);
            this.browser.InsertTemplate(ScrollableList, ScrollableList, WhatIfScrollableListSC, HtmlInsertPosition.BeforeEnd);
            // The value of this field is not set here; HandleControlLocalization sets it together
            // with the field's format.
            this.horizontalFixed = new NumericViewController(this.browser, ScrollableList);
            this.horizontalFixed.Initialize();
            this.horizontalFixed.Populate();
            this.horizontalFixed.ValueChanged += this.HandleHorizontalFixedChange;
            this.browser.InsertTemplate(LinesSelect, LinesSelect, WhatIfScrollableListSC, HtmlInsertPosition.BeforeEnd);
            this.browser.InsertTemplate(LinesSelect, LinesLabel, WhatIfScrollableListSC, HtmlInsertPosition.BeforeEnd);
            this.browser.InsertTemplate(Line, Line, LinesLabel, HtmlInsertPosition.BeforeEnd);

            // One line controller per parameter line, created with the Line template id as both
            // template and container. The lines are not populated here; HandleControlLocalization
            // populates them after setting their numeric format.
            for (int i = 0; i < this.parameters.Lines.Count; i++)
            {
                WhatIfLine whatifLineController = new WhatIfLine(this.browser, this.parameters.Lines[i], Line, Line);
                whatifLineController.Initialize();
                whatifLineController.ValueChanged += this.ParametersHasChanged;
                this.lines.Add(whatifLineController);
            }

            // The flag is dropped while the controls are configured, so the values written into
            // them do not set needsUpdate.
            this.isInPopulate = false;
            this.HandleControlLocalization(this.parameters.WhatIfType);
            this.isInPopulate = true;
        }

        public void Localize()
        {
            // The first label never changes. The other two swap texts with the mode, and any other
            // mode leaves them as they are.
            this.browser.UpdateHtml(TimeDay, HtmlAction.InnerHtml, loc._("What If Time Change", componentFont: ComponentFonts.H1text));
            if (this.parameters.WhatIfType == WhatIfType.PriceChange)
            {
                this.browser.UpdateHtml(FixedControl, HtmlAction.InnerHtml, loc._("Time Until Expiry", componentFont: ComponentFonts.H1text));
                this.browser.UpdateHtml(LinesSelect, HtmlAction.InnerHtml, loc._("Price Change", componentFont: ComponentFonts.H1text));
                return;
            }

            if (this.parameters.WhatIfType == WhatIfType.TimeChange)
            {
                this.browser.UpdateHtml(FixedControl, HtmlAction.InnerHtml, loc._("Price Change", componentFont: ComponentFonts.H1text));
                this.browser.UpdateHtml(LinesSelect, HtmlAction.InnerHtml, loc._("Time Until Expiry", componentFont: ComponentFonts.H1text));
            }
        }

        public void Dispose()
        {
            this.PrepareAndClear();
        }

        public void OnAsyncTimer()
        {
            if (this.needsUpdate)
            {
                // Several edits between two ticks result in a single assignment to the renderer.
                this.renderer.WhatIfParameters = this.parameters;
                this.needsUpdate = false;
            }
        }

        public void PrepareAndClear()
        {
            // The list markup is emptied first. Each controller then has its handler removed
            // before it is disposed, and the null checks cover a screen cleared before Populate
            // ever ran.
            this.browser.UpdateHtml(WhatIfScrollableListSC, HtmlAction.InnerHtml, string.Empty);
            if (this.enable != null)
            {
                this.enable.ValueChanged -= this.HandleUpdate;
                this.enable.Dispose();
            }

            if (this.horizontalFixed != null)
            {
                this.horizontalFixed.ValueChanged -= this.HandleHorizontalFixedChange;
                this.horizontalFixed.Dispose();
            }

            if (this.whatIfReferenceType != null)
            {
                this.whatIfReferenceType.ValueChanged -= this.HandleReferenceTypeChange;
                this.whatIfReferenceType.Dispose();
            }

            foreach (WhatIfLine line in this.lines)
            {
                line.ValueChanged -= this.ParametersHasChanged;
                line.Dispose();
            }

            // Emptying the list lets a later Populate start without stale line controllers.
            this.lines.Clear();

            this.browser.UpdateHtml(WhatIfScrollableListSC, HtmlAction.SetClass, a.ax.쓀쒕());
        }

        private void HandleUpdate(ViewController viewController)
        {
            // Enabled is always copied into the parameters, but an update is marked only when the
            // flag allows it.
            this.parameters.Enabled = this.enable.Checked;
            if (this.isInPopulate)
            {
                this.needsUpdate = true;
            }
        }

        private void HandleHorizontalFixedChange(ViewController viewController)
        {
            this.parameters.FixedValue = (double)this.horizontalFixed.Value;
            if (this.isInPopulate)
            {
                this.needsUpdate = true;
            }
        }

        private void HandleReferenceTypeChange(ViewController viewController)
        {
            WhatIfType whatIfType = (WhatIfType)(int)this.whatIfReferenceType.SelectedItem.Value;
            // Selecting the mode already in use changes nothing.
            if (this.parameters.WhatIfType.Equals(whatIfType))
            {
                return;
            }

            this.isInPopulate = false;

            // Fresh defaults drop the old lines and fixed value, and only Enabled is carried over.
            // The existing line controllers are then rebound to the new lines by index.
            this.parameters = new WhatIfParameters();
            this.parameters.Enabled = this.enable.Checked;
            this.parameters.WhatIfType = (WhatIfType)(int)this.whatIfReferenceType.SelectedItem.Value;

            this.Localize();
            this.HandleControlLocalization(this.parameters.WhatIfType);
            this.isInPopulate = true;

            // One update is marked for the whole switch, since the control changes made along the
            // way were suppressed.
            this.needsUpdate = true;
        }

        private void ParametersHasChanged(ViewController viewController)
        {
            if (this.isInPopulate)
            {
                this.needsUpdate = true;
            }
        }

        /// <summary>
        /// Whole, non-negative steps of 1 (0, 1, 2, ...). Used for the lines in time-change mode
        /// and for the fixed field in price-change mode.
        /// </summary>
        private void TimeChange_SetPriceChangeControlSettings(NumericViewController priceChangeControl)
        {
            priceChangeControl.Increment = 1M;
            priceChangeControl.Minimum = 0M;
            priceChangeControl.DecimalPlaces = 0;
        }

        /// <summary>
        /// Steps of 0.01 shown with two decimals and no practical lower bound. Used for the lines
        /// in price-change mode and for the fixed field in time-change mode.
        /// </summary>
        private void SetTimeChangeControlSettings(NumericViewController timeControl)
        {
            timeControl.Increment = 0.01M;
            timeControl.Minimum = decimal.MinValue;
            timeControl.DecimalPlaces = 2;
        }

        /// <summary>
        /// For each line controller this sets the numeric format for the mode, rebinds the
        /// controller to parameters.Lines at the same index and repopulates it so the new values
        /// show. That requires parameters.Lines to hold at least as many entries as there are
        /// controllers. The fixed field is then formatted, loaded from FixedValue and repopulated.
        /// For any other mode the formats are left unchanged.
        /// </summary>
        private void HandleControlLocalization(WhatIfType whatIfType)
        {
            for (int i = 0; i < this.lines.Count; i++)
            {
                if (whatIfType == WhatIfType.TimeChange)
                {
                    this.TimeChange_SetPriceChangeControlSettings(this.lines[i].NumericController);
                }
                else if (whatIfType == WhatIfType.PriceChange)
                {
                    this.SetTimeChangeControlSettings(this.lines[i].NumericController);
                }

                this.lines[i].HandleCheckBoxLocalization(this.parameters.Lines[i]);
                this.lines[i].Populate();
            }

            if (whatIfType == WhatIfType.TimeChange)
            {
                this.SetTimeChangeControlSettings(this.horizontalFixed);
            }
            else if (whatIfType == WhatIfType.PriceChange)
            {
                this.TimeChange_SetPriceChangeControlSettings(this.horizontalFixed);
            }

            // The double FixedValue is cast to decimal before the field is repopulated to show it.
            this.horizontalFixed.Value = (decimal)this.parameters.FixedValue;
            this.horizontalFixed.Populate();
        }
    }
}
