/*
 * A toggle button for marking a drawing as a favorite. Each click flips `IsSelected`. The setter
 * shows or hides the companion element `ElementId + "off"`, adds or removes the favorites class on
 * the inner button, and raises `StateChanged`.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using System;
using ChartPanel.Common;
using TradingPlatform.BusinessLayer;

namespace ChartPanel.AdditionalScreens.FavoriteDrawingsScreen.View.ViewControllers
{
    internal class DrawingButtonViewController : ViewController
    {
        const string IMAGE_CLASS = "icon";
        const string OFF_CLASS = "off";
        private bool selected = false;

        public bool IsSelected 
        {
            get => selected;
            // Assigning the current value again still updates the page and raises `StateChanged`.
            set
            {
                selected = value;
                // Selected hides the "off" element, and unselected shows it.
                BindedObject.UpdateHtml(ElementId + OFF_CLASS, selected ? HtmlAction.Hide : HtmlAction.Show, string.Empty);

                if (selected)
                    checkboxViewController.AddClass(Constants.FAVORITES_CLASS);
                else
                    checkboxViewController.RemoveClass(Constants.FAVORITES_CLASS);

                StateChanged();
            }
        }

        private readonly ButtonViewController checkboxViewController;

        public event Action StateChanged;

        public DrawingButtonViewController(IHtmlBindable bindable, string elementId) : base(bindable, elementId)
        {
            // The empty handler means `StateChanged()` can be raised without a null check.
            StateChanged += () => { };

            // The inner button shares this controller's element id and falls back to
            // `FAVORITE_TOGGLE` when that id is null.
            checkboxViewController = new ButtonViewController(BindedObject, ElementId ?? Constants.FAVORITE_TOGGLE);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            checkboxViewController.Initialize();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            checkboxViewController.Populate();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Click handling is attached through the subscribe hooks, so it is detached again in
            // `UnsubscribeEvents`.
            checkboxViewController.Click += CheckboxViewController_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            checkboxViewController.Click -= CheckboxViewController_Click;
        }

        public override void Dispose()
        {
            base.Dispose();

            checkboxViewController.Dispose();
        }

        private void CheckboxViewController_Click(object sender, EventArgs e)
        {
            IsSelected = !IsSelected;
        }
    }
}
