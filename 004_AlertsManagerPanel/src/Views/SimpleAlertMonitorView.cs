/*
 * Adds the extra controls of the simple alert form to the alert monitor view, including a
 * trigger-delay setting, check boxes, a name box and a submit button. Each controller is created
 * against the same browser, then initialized and populated in the constructor, where the submit
 * button's Click is also hooked. BindContext runs the base bindings and then binds the
 * controllers' properties by name, calling ApplyValue on each binding as it is made. Localize sets
 * the check box labels and Dispose releases every controller.
 */
using AlertsManagerPanel.ViewModel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace AlertsManagerPanel.Views
{
    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public partial class SimpleAlertMonitorView : AlertMonitorView
    {
        /// <summary>
        /// These controllers exist for the whole life of the view and are released in Dispose.
        /// </summary>
        private readonly SettingItemContainerViewController triggerDelayViewController;
        private readonly CheckBoxViewController recurringViewController;
        private readonly TextBoxViewController nameViewController;
        private readonly CheckBoxViewController silentMessageViewController;
        private readonly ButtonViewController submitViewController;

        public SimpleAlertMonitorView(IHtmlBindable browser) : base(browser)
        {
            // Every controller is initialized and populated here, before BindContext binds it, so
            // BindContext can assume all five exist.
            triggerDelayViewController = new SettingItemContainerViewController(browser, AlertScreenNames.TriggerDelay);
            triggerDelayViewController.Initialize();
            triggerDelayViewController.Populate();
            recurringViewController = new CheckBoxViewController(browser, AlertScreenNames.Recurring);
            recurringViewController.Initialize();
            recurringViewController.Populate();
            nameViewController = new TextBoxViewController(browser, AlertScreenNames.Name, false);
            nameViewController.Initialize();
            nameViewController.Populate();
            silentMessageViewController = new CheckBoxViewController(browser, AlertScreenNames.SilentMessage);
            silentMessageViewController.Initialize();
            silentMessageViewController.Populate();
            submitViewController = new ButtonViewController(browser, AlertScreenNames.DefaultAlertSaveButtonText);
            submitViewController.Initialize();
            submitViewController.Populate();
            // Subscribed once here and detached again in Dispose.
            submitViewController.Click += OnSubmitControllerClicked;
        }

        protected override void BindContext()
        {
            // Base bindings come first, and these bindings are added on top of them.
            base.BindContext();
            Bind(triggerDelayViewController, AlertScreenNames.SelectedValue).ApplyValue();
            // This controller gets two bindings, like the name box and the submit button below,
            // each on a different property.
            Bind(triggerDelayViewController, AlertScreenNames.EnableSetting, AlertScreenNames.Visibility).ApplyValue();
            // This binding and the name box visibility binding both use the Checked name as their
            // source.
            Bind(recurringViewController, AlertScreenNames.IsEnabled, AlertScreenNames.Checked).ApplyValue();
            Bind(nameViewController, AlertScreenNames.Text, AlertScreenNames.Name).ApplyValue();
            Bind(nameViewController, AlertScreenNames.IsVisible, AlertScreenNames.Checked).ApplyValue();
            // The silent-message enabled state and the submit button visibility both use the
            // IsSilent name.
            Bind(silentMessageViewController, AlertScreenNames.IsEnabled, AlertScreenNames.IsSilent).ApplyValue();
            Bind(submitViewController, AlertScreenNames.Text, AlertScreenNames.DefaultAlertSaveButtonText).ApplyValue();
            Bind(submitViewController, AlertScreenNames.IsVisible, AlertScreenNames.IsSilent).ApplyValue();
        }

        public override void Localize()
        {
            base.Localize();
            // Labels are looked up through loc with the label prefix each time Localize runs,
            // after the base view's localization.
            recurringViewController.Label = loc._(AlertScreenNames.Recurrin, prefix: AlertScreenNames.LabelPrefix);
            silentMessageViewController.Label = loc._(AlertScreenNames.SilentMessag, prefix: AlertScreenNames.LabelPrefix);
        }

        public override void Dispose()
        {
            // The base view is disposed first and then each controller. The Click handler is
            // detached after the submit controller's Dispose.
            base.Dispose();
            triggerDelayViewController.Dispose();
            recurringViewController.Dispose();
            nameViewController.Dispose();
            silentMessageViewController.Dispose();
            submitViewController.Dispose();
            submitViewController.Click -= OnSubmitControllerClicked;
        }

        private void SetSubmitText(string text)
        {
            // A null or empty text keeps the button's current caption instead of blanking it.
            submitViewController.Text = string.IsNullOrEmpty(text)
                ? submitViewController.Text
                : text;
        }
    }
}
