/*
 * Holds order entry templates keyed by template name in a concurrent dictionary, shared through a
 * lazily created instance. Settings writes each template as a settings group under one key.
 * Restoring rebuilds each template and stores it under its own name, so a later duplicate name
 * replaces an earlier one. Add, Update, Rename and Remove report success as a bool instead of
 * throwing.
 */
using System;
using System.Collections.Concurrent;

using System.Collections.Generic;

using System.Linq;

using OrderEntryPanel.L10n;
using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Integration
{
	internal sealed class OrderTemplatesCache : ICustomizable
	{
		private static OrderTemplatesCache instance;

		private readonly ConcurrentDictionary<string, OrderEntryTemplate> templates;

		public static OrderTemplatesCache Instance
		{
			get
			{
				lock (typeof(OrderTemplatesCache))
				{
					if (instance == null)
					{
						instance = new OrderTemplatesCache();
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Returns a snapshot copy, so callers can enumerate or change it without touching the live
		/// dictionary.
		/// </summary>
		public IDictionary<string, OrderEntryTemplate> Cache => new Dictionary<string, OrderEntryTemplate>(templates);

		public bool HasItems
		{
			get
			{
				if (!templates.Any())
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// True while 0 to 49 templates are held and false from 50 on; Add itself does not read
		/// this.
		/// </summary>
		public bool AllowToAddItems => templates.Count < MaxLimitItems;

		public int MaxLimitItems => 50;

		public IList<SettingItem> Settings
		{
			get
			{
				return new List<SettingItem>(templates.Values.Select((OrderEntryTemplate template) => new SettingItemGroup(Strings.OrderTemplateKey(), template.Settings, 0)));
			}
			set
			{
				foreach (SettingItem item in value)
				{
					// Items whose name lacks the template key are skipped, and so are matching
					// items whose Value is not a settings list.
					if (!item.Name.Contains(Strings.OrderTemplateKey()))
					{
						continue;
					}
					IList<SettingItem> itemSettings = item.Value as IList<SettingItem>;
					if (itemSettings != null)
					{
						OrderEntryTemplate newTemplate = new OrderEntryTemplate();
						newTemplate.Settings = itemSettings;
						OrderEntryTemplate template = newTemplate;
						// Assigning through the indexer overwrites any template already held under
						// that name, so restoring adds or replaces entries but never removes them.
						templates[template.Name] = template;
					}
				}
			}
		}

		public OrderTemplatesCache()
		{
			templates = new ConcurrentDictionary<string, OrderEntryTemplate>();
		}

		public bool Add(OrderEntryTemplate template)
		{
			return templates.TryAdd(template.Name, template);
		}

		/// <summary>
		/// Only replaces an existing entry; an unknown name returns false and adds nothing.
		/// </summary>
		public bool Update(string name, OrderEntryTemplate template)
		{
			if (!templates.ContainsKey(name))
			{
				return false;
			}
			templates[name] = template;
			return true;
		}

		/// <summary>
		/// If newName is already taken, the template is put back under its old name and
		/// false is returned.
		/// </summary>
		public bool Rename(string oldName, string newName)
		{
			// Removing first means a missing oldName returns false before the template's Name is
			// changed.
			if (!templates.TryRemove(oldName, out var template))
			{
				return false;
			}
			template.Name = newName;
			if (!templates.TryAdd(template.Name, template))
			{
				template.Name = oldName;
				templates.TryAdd(oldName, template);
				return false;
			}
			return true;
		}

		public bool Remove(string name)
		{
			return templates.TryRemove(name, out var _);
		}
	}
}
