/*
 * Keeps one SubscriptionController for each root, exchange and connection, and reuses an existing
 * one on repeat requests. It funnels every subscription's last-price callback into a single Last
 * event. Subscribe(count), Refresh and Dispose are passed to every entry in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace ForwardCurvePanel.Lógica
{
    internal class SubscriptionsController : IDisposable
    {
        /// <summary>
        /// Holds one entry per root/exchange/connection triple, as long as entries are added only
        /// through Subscribe.
        /// </summary>
        public List<SubscriptionController> Roots { get; private set; }

        /// <summary>
        /// Carries no arguments, so listeners cannot tell which subscription fired.
        /// </summary>
        public event Action Last;

        public SubscriptionsController()
        {
            Roots = new List<SubscriptionController>();
        }

        /// <summary>
        /// A matching triple (case-sensitive string equality) returns the existing instance without
        /// attaching OnLast again; otherwise a new one is created, listed and attached.
        /// </summary>
        public SubscriptionController Subscribe(string root, string exchangeId, string connectionId)
        {
            SubscriptionController subscription = GetSubscription(root, exchangeId, connectionId);

            if (subscription != null)
                return subscription;

            subscription = new SubscriptionController(root, exchangeId, connectionId);
            Roots.Add(subscription);

            subscription.Subscribe(OnLast);

            return subscription;
        }

        /// <summary>
        /// Ignored for instances not in the list; detaches OnLast before removing and disposing.
        /// </summary>
        public void Unsubscribe(SubscriptionController subscription)
        {
            if (Roots.Contains(subscription))
            {
                subscription.Unsubscribe(OnLast);
                Roots.Remove(subscription);
                subscription.Dispose();
            }
        }

        public void Subscribe(int count)
        {
            foreach (var subscription in Roots)
            {
                subscription.Subscribe(count);
            }
        }

        /// <summary>
        /// Returns the first match, or null when none exists.
        /// </summary>
        public SubscriptionController GetSubscription(string root, string exchangeId, string connectionId)
        {
            return Roots.FirstOrDefault(x => x.Root == root && x.ExchangeID == exchangeId && x.ConnectionID == connectionId);
        }

        /// <summary>
        /// Disposes each entry and empties the list; subscribers to Last stay attached.
        /// </summary>
        public void Dispose()
        {
            foreach (var subscription in Roots)
            {
                subscription.Dispose();
            }
            Roots.Clear();
        }

        public void Refresh()
        {
            foreach (var subscription in Roots)
            {
                subscription.Refresh();
            }
        }

        /// <summary>
        /// Null-conditional, so raising the event with no listeners does nothing.
        /// </summary>
        private void OnLast()
        {
            Last?.Invoke();
        }
    }
}
