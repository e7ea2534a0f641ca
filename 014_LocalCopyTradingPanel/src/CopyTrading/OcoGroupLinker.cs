/*
 * Queues parent order groups by group id and, on repeated Process calls, asks the local connection
 * to link the matching copied orders as one OCO group. Register queues each id once. Process
 * copies the queue under the lock, runs TryLink on each group without holding the lock, then
 * removes finished groups and their ids. Each group moves through three stages, and its progress
 * is kept between calls: find at least two parent orders with that group id on the parent account,
 * map each one to a copied order id through LinkedOrders, then resolve those ids to Order objects
 * on the local connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LocalCopyTradingPanel.BusinessLayer;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.CopyTrading ;

internal class OcoGroupLinker : IDisposable
{
    private readonly ILocalCopyDependencyContext owner;
    private readonly List<OcoGroupLinker.PendingGroup> pendingGroups;
    private readonly HashSet<string> pendingGroupIds;
    private readonly object syncRoot;
    /// <summary>
    /// Set under the lock at the start of Process, so a call that overlaps a running pass returns
    /// at once; the finally block clears it even when a group throws.
    /// </summary>
    private bool isProcessing;

    /// <summary>
    /// Measured from each PendingGroup's creation time; a group whose orders never all appear
    /// within 15 seconds is dropped without a request being sent.
    /// </summary>
    private static readonly TimeSpan GroupTimeout = TimeSpan.FromSeconds(15);

    public OcoGroupLinker(ILocalCopyDependencyContext owner)
    {
        this.owner = owner;
        this.pendingGroups = new List<OcoGroupLinker.PendingGroup>();
        this.pendingGroupIds = new HashSet<string>();
        this.syncRoot = new object();
    }

    public void Register(string parentGroupId)
    {
        // The id set keeps a group from being queued twice; it is checked under the lock, as
        // Process removes completed ids from it on the timer thread.
        lock (this.syncRoot)
        {
            if (!this.pendingGroupIds.Add(parentGroupId))
            {
                return;
            }
        }

        OcoGroupLinker.PendingGroup group = new OcoGroupLinker.PendingGroup { ParentGroupId = parentGroupId, };
        lock (this.syncRoot)
        {
            this.pendingGroups.Add(group);
        }
    }

    public void Process()
    {
        OcoGroupLinker.PendingGroup[] snapshot;
        lock (this.syncRoot)
        {
            if (this.isProcessing)
            {
                return;
            }

            this.isProcessing = true;
            // Working on a copy lets Register add groups while linking runs outside the lock;
            // groups added meanwhile wait for the next call.
            snapshot = this.pendingGroups.ToArray();
        }

        try
        {
            List<OcoGroupLinker.PendingGroup> completed = new List<OcoGroupLinker.PendingGroup>();
            foreach (OcoGroupLinker.PendingGroup group in snapshot)
            {
                this.TryLink(group, completed);
            }

            // Only completed groups leave the queue, so unfinished groups keep the orders already
            // loaded and resume from the stage they reached.
            lock (this.syncRoot)
            {
                foreach (OcoGroupLinker.PendingGroup group in completed)
                {
                    this.pendingGroupIds.Remove(group.ParentGroupId);
                    this.pendingGroups.Remove(group);
                }
            }
        }
        catch (Exception ex)
        {
            // An exception from any group also skips the removal step above, so every group in
            // this pass stays queued for the next call.
            this.owner.ParentContext.Logger.DebugLog(this.owner.ToString(), ex.GetFullMessageRecursive(), a.bd.쓀쓄());
        }
        finally
        {
            lock (this.syncRoot)
            {
                this.isProcessing = false;
            }
        }
    }

    public void Dispose()
    {
        lock (this.syncRoot)
        {
            this.pendingGroups.Clear();
        }
    }

    /// <summary>
    /// Finished groups, whether sent or timed out, go into completed; a group left out stays
    /// pending and is tried again later.
    /// </summary>
    private void TryLink(OcoGroupLinker.PendingGroup group, List<OcoGroupLinker.PendingGroup> completed)
    {
        if (Core.Instance.TimeUtils.DateTimeUtcNow - group.CreationTime > OcoGroupLinker.GroupTimeout)
        {
            completed.Add(group);
            return;
        }

        bool LoadParentOrders(string groupId)
        {
            // If the account, connection, business objects or orders are null, the chain yields
            // null, nothing is added, and the group waits. The account check excludes orders from
            // other accounts that share this group id.
            Order[] parentOrders = this.owner.ParentContext.Account?.Connection?.BusinessObjects?.Orders?
                .Where(order => order.GroupId == groupId && ((TradingObject)order).Account.Equals(this.owner.ParentContext.Account))
                .ToArray();

            if (parentOrders != null)
            {
                foreach (Order order in parentOrders)
                {
                    group.ParentOrders.Add(order);
                }
            }

            // ParentOrders is a HashSet, so a retry after finding only one order does not count
            // that order twice. For example, 1 order found gives a count of 1, so the check is
            // false and the group is retried.
            return group.IsParentOrdersExists;
        }

        bool LinkCurrentOrders()
        {
            foreach (IOrder parentOrder in group.ParentOrders)
            {
                // A parent order with no copy yet is skipped, and the counts then differ. For
                // example, with 2 parents and 1 copy, 1 != 2, so the group is retried. The null
                // value marks an id that is known but not yet loaded.
                if (this.owner.LinkedOrders.TryGetDirect(parentOrder.Id, out string currentOrderId))
                {
                    group.CurrentOrders.TryAdd(currentOrderId, null);
                }
            }

            return group.IsCurrentOrdersLinked;
        }

        bool LoadCurrentOrders()
        {
            // Only ids that are still null are looked up, so orders resolved in an earlier pass
            // are not searched for again.
            string[] missingIds = group.CurrentOrders.Where(static pair => pair.Value == null).Select(static pair => pair.Key).ToArray();
            foreach (string orderId in missingIds)
            {
                Order order = this.owner.Connection?.BusinessObjects?.Orders?.FirstOrDefault(o => ((TradingObject)o).Id == orderId);
                if (order != null)
                {
                    group.CurrentOrders[orderId] = order;
                }
            }

            return group.IsCurrentOrdersExists;
        }

        // Each stage runs only when the previous one has already succeeded, either in an earlier
        // pass or just now.
        if (group.IsParentOrdersExists || LoadParentOrders(group.ParentGroupId))
        {
            if (group.IsCurrentOrdersLinked || LinkCurrentOrders())
            {
                if (group.IsCurrentOrdersExists || LoadCurrentOrders())
                {
                    LinkOCORequestParameters request = new LinkOCORequestParameters
                    {
                        OrdersToLink = group.CurrentOrders.Values.ToList(),
                        SendingSource = a.bd.쓀쒲() + this.owner.ParentContext.BotName + a.bd.쓱()
                    };
                    Core.Instance.SendCustomRequest(this.owner.ConnectionId, request);
                    // The group is marked complete once the request is sent; the result of the
                    // request is not checked here.
                    completed.Add(group);
                }
            }
        }
    }

    private class PendingGroup
    {
        private readonly DateTime creationTime;
        private readonly string parentGroupId;
        private readonly HashSet<IOrder> parentOrders;
        private readonly Dictionary<string, IOrder> currentOrders;

        public DateTime CreationTime => this.creationTime;

        public string ParentGroupId
        {
            get => this.parentGroupId;
            init => this.parentGroupId = value;
        }

        public HashSet<IOrder> ParentOrders => this.parentOrders;
        public Dictionary<string, IOrder> CurrentOrders => this.currentOrders;
        /// <summary>
        /// Linking as OCO needs at least two orders.
        /// </summary>
        public bool IsParentOrdersExists => this.ParentOrders.Count >= 2;
        public bool IsCurrentOrdersLinked => this.IsParentOrdersExists && this.CurrentOrders.Count == this.ParentOrders.Count;

        public bool IsCurrentOrdersExists => this.IsCurrentOrdersLinked && this.CurrentOrders.All(static pair => pair.Value != null);


        public PendingGroup()
        {
            // Uses the same platform clock as the timeout check in TryLink.
            this.creationTime = Core.Instance.TimeUtils.DateTimeUtcNow;
            this.parentOrders = new HashSet<IOrder>();
            this.currentOrders = new Dictionary<string, IOrder>();
        }
    }
}
