/*
 * Declares the current trading account and a notification when it changes.
 */
#nullable enable
namespace App.Accounts
{
    internal interface IAccountProvider
    {
        global::TradingPlatform.BusinessLayer.Account? CurrentAccount { get; }
        event global::System.Action? AccountChanged;
    }
}
