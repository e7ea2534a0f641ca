// Stand-in for the trading platform's API: the user's own properties of accounts (comments, lock...), kept per account.
using System;
using System.Collections.Concurrent;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomAccountPropertiesProvider
    {
        private readonly ConcurrentDictionary<(string, string, string), object> properties = new ConcurrentDictionary<(string, string, string), object>();

        /// <summary>Raised when a property's value changes.</summary>
        public event Action ParametersChanged;

        public object GetProperty(Account account, string name) => this.properties.TryGetValue((account.ConnectionId, account.Id, name), out object value) ? value : null;

        public void SetProperty(Account account, string name, object value)
        {
            this.properties[(account.ConnectionId, account.Id, name)] = value;
            this.ParametersChanged?.Invoke();
        }
    }
}
