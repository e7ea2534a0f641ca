using System;
using System.Windows.Input;
using TradingPlatform.BusinessLayer.DataBinding;

namespace AlertsManagerPanel.Views
{
    /// <summary>
    /// The simple monitor view's submit button: it saves the alert, as the form's save button does, by running the view
    /// model's save command.
    /// </summary>
    public partial class SimpleAlertMonitorView
    {
        private void OnSubmitControllerClicked(object sender, EventArgs e) =>
            (Binding.Find(BindingContext, "saveCommand")?.GetValue(BindingContext) as ICommand)?.Execute(null);
    }
}
