/*
 * Stores saved orders and groups of them in two dictionaries keyed by unique id, each guarded by
 * its own lock, and raises saved, updated and deleted events after those locks are released. Each
 * order records its group in SavedGroupId, and moving or removing orders drops any former group
 * left with no orders. Settings writes orders and groups as two nested setting groups and restores
 * both wholesale. A connection state observer reports which connections the orders depend on, and
 * on a state change each affected order's symbol and account are looked up again.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using OrderEntryPanel.L10n;

using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Integration
{
	internal class SavedOrdersStorage : ICustomizable, IConnectionStateDependent
	{
		private readonly IDictionary<string, SavedOrder> savedOrders;

		private readonly object savedOrdersLock;

		private readonly IDictionary<string, SavedOrdersGroup> groups;

		private readonly object groupsLock;

		private readonly ConnectionStateObserver connectionStateObserver;

		public event EventHandler<SavedOrder> OrderSavedEvent;

		public event EventHandler<SavedOrder> OrderUpdatedEvent;

		public event EventHandler<SavedOrder> OrderDeletedEvent;

		public SavedOrder[] SavedOrders
		{
			get
			{
				lock (savedOrdersLock)
				{
					// ToArray runs inside the lock, so callers get a snapshot they can enumerate
					// while other threads change the dictionary.
					return savedOrders.Values.ToArray();
				}
			}
		}

		public SavedOrdersGroup[] Groups
		{
			get
			{
				lock (groupsLock)
				{
					return groups.Values.ToArray();
				}
			}
		}

		public IList<SettingItem> Settings
		{
			get
			{
				List<SettingItem> list = new List<SettingItem>();
				// Each order is written as a group named by the saved order prefix plus its
				// UniqueId, and each group likewise with the group prefix.
				list.Add(new SettingItemGroup(Strings.SavedOrdersKey(), SavedOrders.Select((SavedOrder order) => (SettingItem)new SettingItemGroup(Strings.SavedOrderPrefix() + order.UniqueId, order.Settings, 0)).ToList(), 0));
				SettingItemGroup groupsItem = new SettingItemGroup(Strings.SavedGroupsKey(), Groups.Select((SavedOrdersGroup group) => (SettingItem)new SettingItemGroup(Strings.SavedGroupPrefix() + group.UniqueId, group.Settings, 0)).ToList(), 0);
				list.Add(groupsItem);
				return list;
			}
			set
			{
				List<SavedOrder> restoredOrders = new List<SavedOrder>();
				// Restoring replaces all orders and then all groups; a missing orders section
				// still clears the current orders, because SetOrders then receives an empty list.
				IList<SettingItem> ordersSettings = value.GetValue<IList<SettingItem>>(Strings.SavedOrdersKey());
				if (ordersSettings != null)
				{
					foreach (SettingItem item in ordersSettings)
					{
						if (!(item.Value is IList<SettingItem> orderSettings))
						{
							continue;
						}
						// Only items whose name starts with the saved order item prefix are
						// rebuilt; other items in the section are dropped.
						if (item.Name.StartsWith(Strings.SavedOrderItemPrefix()))
						{
							SavedOrder order = new SavedOrder();
							order.Settings = orderSettings;
							restoredOrders.Add(order);
						}
					}
				}
				SetOrders(restoredOrders);
				List<SavedOrdersGroup> restoredGroups = new List<SavedOrdersGroup>();
				IList<SettingItem> groupsSettings = value.GetValue<IList<SettingItem>>(Strings.SavedGroupsKey());
				if (groupsSettings != null)
				{
					foreach (SettingItem groupItem in groupsSettings)
					{
						if (!(groupItem.Value is IList<SettingItem> groupSettings))
						{
							continue;
						}
						if (groupItem.Name.StartsWith(Strings.SavedGroupItemPrefix()))
						{
							SavedOrdersGroup group = new SavedOrdersGroup();
							group.Settings = groupSettings;
							restoredGroups.Add(group);
						}
					}
				}
				SetGroups(restoredGroups);
			}
		}

		public SavedOrdersStorage()
		{
			savedOrders = new Dictionary<string, SavedOrder>();
			savedOrdersLock = new object();
			groups = new Dictionary<string, SavedOrdersGroup>();
			groupsLock = new object();
			// Watches connections that are OK, Connected or OKDelayed at low priority and calls
			// back into this instance; Dispose releases it.
			connectionStateObserver = new ConnectionStateObserver(this, ConnectionStateObserverPriority.Low, new ConnectionState[3]
			{
				ConnectionState.OK,
				ConnectionState.Connected,
				ConnectionState.OKDelayed
			});
		}

		public void SaveOrder(OrderRequestParameters parameters)
		{
			SavedOrder order = new SavedOrder(parameters);
			lock (savedOrdersLock)
			{
				// Dictionary.Add throws if an order with the same UniqueId is already stored; the
				// saved event fires only after the lock is released.
				savedOrders.Add(order.UniqueId, order);
			}
			OnOrderSaved(order);
		}

		public void UpdateOrder(string orderId, OrderRequestParameters parameters)
		{
			SavedOrder order;
			lock (savedOrdersLock)
			{
				// An unknown id throws KeyNotFoundException; the order is changed and announced
				// after the lock is released.
				order = savedOrders[orderId];
			}
			order.UpdateFrom(parameters);
			OnOrderUpdated(order);
		}

		/// <summary>
		/// Empties both dictionaries without taking their locks and raises no events.
		/// </summary>
		internal void Clear()
		{
			savedOrders.Clear();
			groups.Clear();
		}

		public void DeleteOrder(string orderId)
		{
			SavedOrder order;
			lock (savedOrdersLock)
			{
				// An unknown id throws here, before anything is removed.
				order = savedOrders[orderId];
				savedOrders.Remove(orderId);
			}
			OnOrderDeleted(order);
		}

		public void CreateGroup(string name, IEnumerable<SavedOrder> orders)
		{
			SavedOrdersGroup group;
			lock (groupsLock)
			{
				// The group gets the lowest NameIndex not used by other groups with the same name,
				// so groups with duplicate names stay distinguishable.
				int nameIndex = GetFreeNameIndex(name);
				group = new SavedOrdersGroup(name, nameIndex);
				groups.Add(group.UniqueId, group);
			}
			// Orders are assigned to the new group outside the lock with one update event each;
			// their former groups are not checked for emptiness here.
			foreach (SavedOrder item in orders)
			{
				item.SavedGroupId = group.UniqueId;
				OnOrderUpdated(item);
			}
		}

		public void RenameGroup(string groupId, string newName)
		{
			lock (groupsLock)
			{
				if (!groups.TryGetValue(groupId, out var group))
				{
					return;
				}
				// The group itself is excluded, so renaming to its current name can keep or lower
				// its own index.
				int nameIndex = GetFreeNameIndex(newName, group.UniqueId);
				group.Name = newName;
				group.NameIndex = nameIndex;
			}
		}

		public void DeleteGroup(string groupId)
		{
			// The no-group id has no entry to remove, but orders carrying it are still deleted
			// below, so this call deletes every ungrouped order.
			if (groupId != SavedOrderConstants.NoGroupId)
			{
				lock (groupsLock)
				{
					groups.Remove(groupId);
				}
			}
			List<SavedOrder> list;
			lock (savedOrdersLock)
			{
				// Matching orders are collected and removed under one lock; delete events fire
				// afterwards, so handlers never run while the lock is held.
				list = savedOrders.Values.Where((SavedOrder v) => v.SavedGroupId == groupId).ToList();
				foreach (SavedOrder item in list)
				{
					savedOrders.Remove(item.UniqueId);
				}
			}
			foreach (SavedOrder order in list)
			{
				OnOrderDeleted(order);
			}
		}

		public void Ungroup(string groupId)
		{
			lock (groupsLock)
			{
				groups.Remove(groupId);
			}
			List<SavedOrder> list;
			lock (savedOrdersLock)
			{
				// The orders stay stored; only their group id is reset, with one update event per
				// order.
				list = savedOrders.Values.Where((SavedOrder v) => v.SavedGroupId == groupId).ToList();
			}
			foreach (SavedOrder item in list)
			{
				item.SavedGroupId = SavedOrderConstants.NoGroupId;
				OnOrderUpdated(item);
			}
		}

		public void MoveToGroup(IEnumerable<SavedOrder> orders, string groupId)
		{
			HashSet<string> formerGroupIds = new HashSet<string>();
			foreach (SavedOrder item in orders)
			{
				// Orders already in the target group are skipped and raise no event.
				if (!(item.SavedGroupId == groupId))
				{
					if (!string.IsNullOrEmpty(item.SavedGroupId))
					{
						formerGroupIds.Add(item.SavedGroupId);
					}
					item.SavedGroupId = groupId;
					OnOrderUpdated(item);
				}
			}
			foreach (string formerGroupId in formerGroupIds)
			{
				// Pruning runs after all moves, so a group that lost several orders is checked
				// once.
				RemoveGroupIfEmpty(formerGroupId);
			}
		}

		public void RemoveFromGroup(IEnumerable<SavedOrder> orders)
		{
			HashSet<string> formerGroupIds = new HashSet<string>();
			foreach (SavedOrder item in orders)
			{
				if (!string.IsNullOrEmpty(item.SavedGroupId))
				{
					formerGroupIds.Add(item.SavedGroupId);
				}
				// Every order is reset and announced, even one that was already ungrouped.
				item.SavedGroupId = SavedOrderConstants.NoGroupId;
				OnOrderUpdated(item);
			}
			foreach (string formerGroupId in formerGroupIds)
			{
				RemoveGroupIfEmpty(formerGroupId);
			}
		}

		private void SetOrders(IEnumerable<SavedOrder> orders)
		{
			lock (savedOrdersLock)
			{
				savedOrders.Clear();
				foreach (SavedOrder item in orders)
				{
					savedOrders.Add(item.UniqueId, item);
				}
			}
		}

		private void SetGroups(IEnumerable<SavedOrdersGroup> newGroups)
		{
			lock (groupsLock)
			{
				groups.Clear();
				foreach (SavedOrdersGroup item in newGroups)
				{
					groups.Add(item.UniqueId, item);
				}
			}
		}

		private void OnOrderSaved(SavedOrder order)
		{
			EventHandler<SavedOrder> eventHandler = OrderSavedEvent;
			if (eventHandler != null)
			{
				eventHandler.InvokeSafely(this, order);
			}
		}

		private void OnOrderUpdated(SavedOrder order)
		{
			EventHandler<SavedOrder> eventHandler = OrderUpdatedEvent;
			if (eventHandler != null)
			{
				eventHandler.InvokeSafely(this, order);
			}
		}

		private void OnOrderDeleted(SavedOrder order)
		{
			EventHandler<SavedOrder> eventHandler = OrderDeletedEvent;
			if (eventHandler != null)
			{
				eventHandler.InvokeSafely(this, order);
			}
		}

		/// <summary>
		/// Walks the NameIndex values of same-named groups in ascending order and returns the first
		/// gap. For example, indexes 0,1,3 give 2, indexes 0,1,2 give 3 once i reaches the length,
		/// and no matches give 0. Both callers hold groupsLock while calling this.
		/// </summary>
		private int GetFreeNameIndex(string name, string excludedGroupId = null)
		{
			SavedOrdersGroup[] array = (from v in groups.Values
				where v.Name == name && (excludedGroupId == null || v.UniqueId != excludedGroupId)
				orderby v.NameIndex
				select v).ToArray();
			for (int i = 0; i <= array.Length; i++)
			{
				if (i == array.Length)
				{
					return i;
				}
				if (array[i].NameIndex != i)
				{
					return i;
				}
			}
			return 0;
		}

		private void RemoveGroupIfEmpty(string groupId)
		{
			// SavedOrders takes its own lock for the snapshot and releases it before groupsLock is
			// taken, so the two locks are not held together here.
			if (!SavedOrders.Where((SavedOrder v) => v.SavedGroupId == groupId).Any())
			{
				lock (groupsLock)
				{
					groups.Remove(groupId);
				}
			}
		}

		public void Dispose()
		{
			connectionStateObserver.Dispose();
		}

		public ConnectionDependency GetConnectionStateDependency()
		{
			// Lists the distinct connection ids of the orders' symbols; an order without a symbol
			// contributes null.
			return new ConnectionDependency
			{
				Behavior = ConnectionDependencyBehavior.Visibility,
				DependentConnectionsIds = SavedOrders.Select((SavedOrder order) => order.Symbol?.ConnectionId).Distinct().ToArray()
			};
		}

		public void OnConnectionStateChanged(Connection connection, ConnectionStateChangedEventArgs e)
		{
			// For orders on the changed connection, the symbol and account are fetched again from
			// the core by their info and replace the references held before.
			foreach (SavedOrder item in SavedOrders.Where((SavedOrder order) => order.ConnectionId == connection.Id).ToList())
			{
				if (item.Symbol != null)
				{
					item.Symbol = Core.Instance.GetSymbol(item.Symbol.CreateInfo());
				}
				if (item.Account != null)
				{
					item.Account = Core.Instance.GetAccount(item.Account.CreateInfo());
				}
			}
		}
	}
}
