/*
 * Drives an HTML filter bar made of a toggle button, a clear button and a search box, each bound
 * by an element id from StringResources. The child controllers are created and hooked in the
 * constructor, and OnInitialize and OnPopulate forward to them after the base call. Typing raises
 * SearchRequestChanged with the current text, clearing raises it with null, and the toggle button
 * raises ToggleFilterRequested and then focuses the search box. Dispose detaches all three
 * handlers.
 */
using System;

using EncodedStrings;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace EventLogPanel
{
    public class PluginFilterViewController : ViewController
    {
        private TextBoxViewController FilterInputController { get; set; }

        private ButtonViewController CancelFilterButtonController { get; set; }

        private ButtonViewController ShowFilterButtonController { get; set; }

        public event Action ToggleFilterRequested;

        public event Action<string> SearchRequestChanged;

        public PluginFilterViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
            this.ShowFilterButtonController = new ButtonViewController(this.BindedObject, StringResources.ShowFilterButtonId());
            this.CancelFilterButtonController = new ButtonViewController(this.BindedObject, StringResources.CancelFilterButtonId());
            this.FilterInputController = new TextBoxViewController(this.BindedObject, StringResources.FilterInputId(), true);
            this.ShowFilterButtonController.Click += new EventHandler(this.OnShowFilterButtonClick);
            this.CancelFilterButtonController.Click += new EventHandler(this.OnCancelFilterButtonClick);
            // Handlers are attached at construction, before Initialize, so they are already in
            // place when the children are set up.
            this.FilterInputController.ValueChanged += new ViewControllerValueChangedHandler(this.OnFilterInputValueChanged);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.ShowFilterButtonController.Initialize();
            this.CancelFilterButtonController.Initialize();
            this.FilterInputController.Initialize();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.ShowFilterButtonController.Populate();
            this.CancelFilterButtonController.Populate();
            this.FilterInputController.Populate();
        }

        private void OnFilterInputValueChanged(ViewController obj)
        {
            Action<string> searchRequestChanged = this.SearchRequestChanged;
            if (searchRequestChanged == null)
                return;
            searchRequestChanged(this.FilterInputController.Text);
        }

        /// <summary>
        /// Listeners receive null rather than the empty text, so they must read null as "no
        /// search". The text box is emptied before they are notified.
        /// </summary>
        public void ClearSearchField()
        {
            this.FilterInputController.Text = string.Empty;
            Action<string> searchRequestChanged = this.SearchRequestChanged;
            if (searchRequestChanged == null)
                return;
            searchRequestChanged((string) null);
        }

        private void OnCancelFilterButtonClick(object sender, EventArgs e) => this.ClearSearchField();

        private void OnShowFilterButtonClick(object sender, EventArgs e)
        {
            Action toggleFilterRequested = this.ToggleFilterRequested;
            if (toggleFilterRequested != null)
                toggleFilterRequested();
            // Focus moves to the search box even when nobody handles the toggle.
            this.FilterInputController.Focus();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Removal works because a new delegate for the same method and instance compares equal
            // to the one added in the constructor.
            this.ShowFilterButtonController.Click -= new EventHandler(this.OnShowFilterButtonClick);
            this.CancelFilterButtonController.Click -= new EventHandler(this.OnCancelFilterButtonClick);
            this.FilterInputController.ValueChanged -= new ViewControllerValueChangedHandler(this.OnFilterInputValueChanged);
        }
    }
}
