/*
 * Keeps two-way links between parent order ids and the ids of the copied orders, guarded by one
 * lock. Each link is a single record held in both a direct (parent to copy) and a reverse (copy to
 * parent) dictionary, so either side can be looked up. A non-forced unlink only stamps the record
 * with a time, and a five-second timer later removes stamped records from both dictionaries. Links
 * can be saved and restored through Settings.
 */
using LocalCopyTradingPanel.BusinessLayer.Logging;
using LocalCopyTradingPanel.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.BusinessLayer.Synchronization;

public class LinkedOrdersCollection : IDisposable, ICustomizable
{
    /// <summary>
    /// One instance is shared by both dictionaries, so stamping UnlinkTime through either lookup
    /// marks the same link.
    /// </summary>
    private record LinkedOrders(string OrderId1, string OrderId2)
    {
        /// <summary>
        /// default means still linked; any other value is the UTC time of a soft unlink.
        /// </summary>
        public DateTime UnlinkTime { get; set; }
    }

    private readonly Dictionary<string, LinkedOrders> _ordersDirect;
    private readonly Dictionary<string, LinkedOrders> _ordersReverse;
    private readonly object _threadLock;
    /// <summary>
    /// Serves both as the timer period and as the minimum age a soft unlink must reach before it is
    /// purged.
    /// </summary>
    private readonly TimeSpan _step;
    private readonly Timer _linkedOrderCheckTimer;

    /// <summary>
    /// A snapshot copy taken under the lock, mapping parent id to copy id, including links that are
    /// pending removal.
    /// </summary>
    public Dictionary<string, string> All
    {
        get
        {
            lock (_threadLock)
            {
                return _ordersDirect.Values.ToDictionary(_ => _.OrderId1, _ => _.OrderId2);
            }
        }
    }

    public LinkedOrdersCollection()
    {
        _ordersDirect = new Dictionary<string, LinkedOrders>();
        _ordersReverse = new Dictionary<string, LinkedOrders>();
        _threadLock = new object();
        _step = TimeSpan.FromSeconds(5);
        _linkedOrderCheckTimer = new Timer(_unlinkedOrderCheck, null, _step, _step);
    }

    public void Link(string parentOrderId, string currentOrderId)
    {
        // Null or empty ids are ignored silently, so no half-link can be created.
        if(string.IsNullOrEmpty(parentOrderId) || string.IsNullOrEmpty(currentOrderId))
        {
            return;
        }
        lock (_threadLock)
        {
            LinkedOrders linkedOrders = new LinkedOrders(parentOrderId, currentOrderId);
            // Add throws if either id is already linked, and a soft-unlinked pair still counts
            // until the timer removes it.
            _ordersDirect.Add(parentOrderId, linkedOrders);
            _ordersReverse.Add(currentOrderId, linkedOrders);
        }
    }

    public void Unlink(string parentOrderId, string currentOrderId, bool isForced)
    {
        lock (_threadLock)
        {
            // Forced removal is immediate and deletes each side by its own key, even if the two
            // ids were never linked to each other.
            if (isForced)
            {
                _ordersDirect.Remove(parentOrderId);
                _ordersReverse.Remove(currentOrderId);
            }
            else
            {
                // Both ids must be present. The second TryGetValue overwrites the variable, so the
                // record that gets stamped is the one found through the copy id.
                if(_ordersDirect.TryGetValue(parentOrderId, out var linkedOrders) &&
                    _ordersReverse.TryGetValue(currentOrderId, out linkedOrders))
                {
                    linkedOrders.UnlinkTime = Core.Instance.TimeUtils.DateTimeUtcNow;
                }
            }
        }
    }

    public bool TryGetDirect(string parentOrderId, out string currentOrderId)
    {
        currentOrderId = null;
        lock (_threadLock)
        {
            if (_ordersDirect.TryGetValue(parentOrderId, out var linkedOrders))
            {
                currentOrderId = linkedOrders.OrderId2;
                return true;
            }
        }
        return false;
    }

    public bool TryGetReverse(string currentOrderId, out string parentOrderId)
    {
        parentOrderId = null;
        lock (_threadLock)
        {
            if(_ordersReverse.TryGetValue(currentOrderId, out var linkedOrders))
            {
                parentOrderId = linkedOrders.OrderId1;
                return true;
            }
        }
        return false;
    }

    public bool ContainsDirect(string parentOrderId)
    {
        lock (_threadLock)
        {
            return _ordersDirect.ContainsKey(parentOrderId);
        }
    }

    public bool ContainsReverse(string currentOrderId)
    {
        lock (_threadLock)
        {
            return _ordersReverse.ContainsKey(currentOrderId);
        }
    }

    public void Clear()
    {
        lock (_threadLock)
        {
            _ordersDirect.Clear();
            _ordersReverse.Clear();
        }
    }

    public void Dispose()
    {
        // Stops future callbacks; a callback already running still completes under the lock.
        _linkedOrderCheckTimer.Change(-1, -1);
    }

    /// <summary>
    /// Runs on a thread-pool thread every _step. Example: a link unlinked at t is skipped by a tick
    /// at t+3 s (age under 5 s) and removed by the tick at t+8 s, so removal happens five to ten
    /// seconds after Unlink.
    /// </summary>
    private void _unlinkedOrderCheck(object state)
    {
        lock (_threadLock)
        {
            // Candidates are collected first, because removing from _ordersDirect while
            // enumerating its Values would throw.
            List<LinkedOrders> unlinkedHistory = new List<LinkedOrders>();
            DateTime utcNow = Core.Instance.TimeUtils.DateTimeUtcNow;
            foreach (LinkedOrders linkedOrders in _ordersDirect.Values)
            {
                if(linkedOrders.UnlinkTime == default || utcNow - linkedOrders.UnlinkTime < _step)
                {
                    continue;
                }
                unlinkedHistory.Add(linkedOrders);
            }

            foreach (LinkedOrders linkedOrders in unlinkedHistory)
            {
                _ordersDirect.Remove(linkedOrders.OrderId1);
                _ordersReverse.Remove(linkedOrders.OrderId2);
            }
        }
    }

    public IList<SettingItem> Settings
    {
        // Each link becomes a read-only string item whose name is the parent id and whose value is
        // the copy id; UnlinkTime is not saved.
        get => new List<SettingItem>()
        {
            new SettingItemGroup("All", All.Select(_ => (SettingItem) new SettingItemString(_.Key,_.Value) { VisibilityMode = VisibilityMode.ReadOnly}).ToList())};
        set
        {
            // Without an "All" group nothing changes. Restored pairs go through Link, so they come
            // back as active links and existing ids make Add throw.
            if(!value.TryGetValue("All", out IList<SettingItem> allvalue))
            {
                return;
            }

            foreach (var setting in allvalue)
            {
                Link(setting.Name, setting.Value.ToString());
            }
        }
    }
}
