/*
 * Base class for modify screens. It builds an OK button and a Cancel button in the window's
 * browser and binds them to the context's Command and CancelCommand. It also keeps a list of
 * labelled info rows that subclasses add. Initialize must run first, because BindContext, Localize
 * and Dispose all use the buttons it creates.
 */
using OrderEntryPanel.ViewControllers.ModifyScreens;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.Views.ModifyScreens
{
    public class ModifyScreenView : BindableView, IOrderEntryView, ILocalizable
    {
        #region Fields

        /// <summary>
        /// Holds every row made by AddInfoController, in creation order; Localize and Dispose visit
        /// exactly these rows.
        /// </summary>
        private readonly IList<InfoViewController> infoViewControllers;

        private ButtonViewController okButton, cancelButton;
        #endregion Fields

        #region Properties

        /// <summary>
        /// This caption is untranslated; Localize passes it through loc._, so an override changes
        /// the key that is looked up, not only the text shown.
        /// </summary>
        private protected virtual string ButtonText => "OK";
        #endregion Properties

        #region Constructors

        protected ModifyScreenView()
        {
            infoViewControllers = new List<InfoViewController>();
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Each button is created against window.Browser with its element name, then initialized
        /// and populated before use.
        /// </summary>
        public virtual void Initialize(INativeWindow window)
        {
            okButton = new ButtonViewController(window.Browser, "okButton");
            okButton.Initialize();
            okButton.Populate();
            cancelButton = new ButtonViewController(window.Browser, "cancelButton");
            cancelButton.Initialize();
            cancelButton.Populate();
        }

        protected override void BindContext()
        {
            Bind(okButton, "Command").ApplyValue();
            // The base BindContext runs only after both button commands are bound.
            Bind(cancelButton, "Command", "CancelCommand").ApplyValue();
            base.BindContext();
        }

        /// <summary>
        /// Empty by default; subclasses may override it for periodic refresh.
        /// </summary>
        public virtual void OnTimerTick() { }


        public virtual void Localize()
        {
            foreach (InfoViewController infoViewController in infoViewControllers)
            {
                infoViewController.Localize();
            }
            okButton.Text = loc._(ButtonText);
            cancelButton.Text = loc._("Cancel");
        }

        public override void Dispose()
        {
            foreach (InfoViewController infoViewController in infoViewControllers)
            {
                infoViewController.Dispose();
            }

            okButton.Dispose();
            cancelButton.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Creates, initializes and populates a row, then records it so that later Localize and
        /// Dispose calls reach it; the returned controller is for the caller's own bindings.
        /// </summary>
        protected InfoViewController AddInfoController(IHtmlBindable bindable, string labelText)
        {
            var result = new InfoViewController(bindable, labelText);
            result.Initialize();
            result.Populate();
            infoViewControllers.Add(result);
            return result;
        }
        #endregion Methods
    }
}
