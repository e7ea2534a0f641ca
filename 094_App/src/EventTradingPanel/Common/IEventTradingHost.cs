namespace EventTradingPanel.Common
{
    /// <summary>
    /// The panel as its rows see it: the selected account and its changes.
    /// </summary>
    internal interface IEventTradingHost : App.Accounts.IAccountProvider
    {
    }
}
