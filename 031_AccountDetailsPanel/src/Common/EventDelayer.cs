namespace Common
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using AccountDetailsData;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins.VerticalTable;

    /// <summary>
    /// Debounces the panel's account changes: the details of the account chosen last are loaded once the choice has
    /// rested for a moment; then the rows are rebuilt (timed-out action) when the details' items change, or their values
    /// shown again (updated action) when only values change. The rows read their values through it.
    /// </summary>
    internal class EventDelayer : ITableItemDataProvider, IDisposable
    {
        private const int DelayMilliseconds = 100;

        private readonly AccountDetailsDataProvider provider = new AccountDetailsDataProvider();

        private readonly Timer timer;

        private Account pendingAccount;

        private Action timedOutAction;

        private Action updatedAction;

        private bool disposed;

        public EventDelayer()
        {
            this.timer = new Timer(_ => this.LoadPendingAccount());
            this.provider.ItemsChanged += () => this.timedOutAction?.Invoke();
            this.provider.ValuesUpdated += () => this.updatedAction?.Invoke();
        }

        public List<VerticalTableInfoItem> AccountDetails => this.provider.AccountDetails;

        public void SetTimedOutAction(Action action) => this.timedOutAction = action;

        public void SetUpdatedAction(Action action) => this.updatedAction = action;

        public void Delay(Account account)
        {
            lock (this.timer)
                this.pendingAccount = account;
            this.timer.Change(DelayMilliseconds, Timeout.Infinite);
        }

        public (object, string) GetValue(string key, bool RequireFormattedValue = true) => this.provider.GetValue(key, RequireFormattedValue);

        public string GetGroupName(string key) => this.provider.GetGroupName(key);

        public int GetSortIndex(string key) => this.provider.GetSortIndex(key);

        public void Dispose()
        {
            // Waits for a load in flight (it holds the lock), and no later one runs.
            lock (this.timer)
                this.disposed = true;
            this.timer.Dispose();
            this.provider.Dispose();
        }

        private void LoadPendingAccount()
        {
            lock (this.timer)
            {
                Account account = this.pendingAccount;
                this.pendingAccount = null;
                if (account != null && !this.disposed)
                    this.provider.SetAccount(account);
            }
        }
    }
}
