/*
 * Keeps, for each strategy key, a registered parameter list and a set of named parameter
 * categories, and moves both into and out of the platform's settings tree. One shared instance is
 * created lazily through Instance. Categories added or updated here store copies made with
 * GetCopy, and reads through Category or GetStrategyParameters return further copies. The Settings
 * getter writes two groups, Registers and StrategyCategories. The setter reads the same names
 * back, skipping malformed entries and logging any exception per entry.
 */
namespace StrategyManagerPanel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// A named parameter list for one strategy. The constructor holds the given list as it is, and
    /// GetParameters hands out copies of it.
    /// </summary>
    sealed internal class Category
    {
        private string categoryName;
        private readonly IList<SettingItem> categoryParameters;
        public string Name { get => categoryName; private set => categoryName = value; }

        public Category(string categoryName, IList<SettingItem> categoryParameters)
        {
            this.Name = categoryName;
            this.categoryParameters = categoryParameters;
        }
        internal IList<SettingItem> GetParameters()
        {
            return GetParameters(categoryParameters);
        }
        /// <summary>
        /// Copies each item through GetCopy into a new list; an empty input gives an empty list.
        /// </summary>
        internal static IList<SettingItem> GetParameters(IList<SettingItem> categoryParameters)
        {
            return categoryParameters.Select(m => m.GetCopy()).ToList();
        }
    }

    sealed internal class StrategyManagerPanelSettings : ICustomizable, IDisposable
    {
        /// <summary>
        /// Created on the first read of Instance. Nothing here sets it back to null, and Dispose
        /// empties its dictionaries but leaves the instance in place.
        /// </summary>
        private static StrategyManagerPanelSettings? current = null;
        readonly Dictionary<ScriptKey, IList<SettingItem>> strategiesParameters;
        /// <summary>
        /// For each strategy, categories are keyed by name. SortedDictionary keeps them in key
        /// order, so GetCategories and the Settings getter list them sorted by name.
        /// </summary>
        readonly Dictionary<ScriptKey, SortedDictionary<string, Category>> strategiesCategories;

        public static StrategyManagerPanelSettings Instance
        {
            get
            {
                current ??= new StrategyManagerPanelSettings();
                return current;
            }
        }
        private StrategyManagerPanelSettings()
        {
            strategiesParameters = new();
            strategiesCategories = new();
        }
        internal void SetStrategyParameters(ScriptKey key, IList<SettingItem> parameters)
        {
            // Stores the list itself, not a copy, and replaces any earlier list for the same key;
            // GetStrategyParameters hands out copies.
            strategiesParameters[key] = parameters;
        }
        internal bool GetStrategyParameters(ScriptKey key, out IList<SettingItem>? parameters)
        {
            parameters = null;
            if (!strategiesParameters.TryGetValue(key, out var value))
                return false;
            parameters = Category.GetParameters(value);
            return true;
        }
        internal bool ContainsCategories(ScriptKey key)
        {
            // True only when the key is present and has at least one category; RemoveCategory
            // drops a key once its last category is gone.
            return strategiesCategories.ContainsKey(key) && strategiesCategories[key].Count > 0;
        }

        internal IList<Category> GetCategories(ScriptKey key)
        {
            if (strategiesCategories.TryGetValue(key, out var value))
                return value.Values.ToList();
            else
                return new List<Category>();

        }

        internal bool AddCategory(ScriptKey key, string categoryName, IList<SettingItem> categoryParameters)
        {

            // A strategy without categories gets a new empty dictionary here, so the first
            // AddCategory for it always succeeds. A name already used for that strategy returns
            // false and keeps the old category.
            if (!strategiesCategories.TryGetValue(key, out var value))
                strategiesCategories[key] = value = new();
            else if (value.ContainsKey(categoryName))
                return false;

            value.Add(categoryName, new Category(categoryName, Category.GetParameters(categoryParameters)));
            return true;
        }

        internal bool UpdateCategory(ScriptKey key, string categoryName, IList<SettingItem> categoryParameters)
        {
            if (!strategiesCategories.TryGetValue(key, out var value))
                return false;
            else if (!value.ContainsKey(categoryName))
                return false;
            // Unlike AddCategory, this never creates a strategy entry or a category; both must
            // already exist. The stored Category is then replaced by one built from a fresh copy.
            value[categoryName] = new Category(categoryName, Category.GetParameters(categoryParameters));
            return true;
        }

        /// <summary>
        /// Returns false without changing anything if the old name is unknown or another category
        /// of this strategy already has the new name.
        /// </summary>
        internal bool RenameCategory(ScriptKey key, string currentCategoryName, string newCategoryName)
        {
            if (!strategiesCategories.TryGetValue(key, out var value))
                return false;
            if (!value.TryGetValue(currentCategoryName, out var category))
                return false;
            // Renaming to the same name passes this check and rebuilds the category under that
            // name. For example, renaming A to B when B already exists returns false and keeps
            // both.
            if (newCategoryName != currentCategoryName && value.ContainsKey(newCategoryName))
                return false;
            value.Remove(currentCategoryName);
            value.Add(newCategoryName, new Category(newCategoryName, category.GetParameters()));
            return true;
        }

        internal bool RemoveCategory(ScriptKey key, string categoryName)
        {
            if (!strategiesCategories.TryGetValue(key, out var value))
                return false;
            // Removing a name that is not present still returns true as long as the strategy has
            // categories. When the last category goes, the strategy key is removed, so
            // ContainsCategories turns false.
            value.Remove(categoryName);
            if (value.Count == 0)
                strategiesCategories.Remove(key);
            return true;
        }

        public IList<SettingItem> Settings
        {
            get
            {
                var result = new List<SettingItem>();

                var register = new List<SettingItem>();
                var id = 0;
                foreach(var item in strategiesParameters)
                {
                    // Each strategy is written as RegisterList_0, RegisterList_1 and so on. The
                    // setter ignores these group names and reads only the inner strategy and
                    // parameters items.
                    register.Add(new SettingItemGroup($"RegisterList_{id}", new List<SettingItem>() {
                                new SettingItemString("strategy", item.Key.ToString()),
                                new SettingItemGroup("parameters", item.Value)
                            }));
                    id++;
                }
                result.Add(new SettingItemGroup("Registers", register));

                var allCategories = new List<SettingItem>();
                id = 0;
                foreach (var strategy in strategiesCategories)
                {
                    var categories = new List<SettingItem>();
                    var j = 0;
                    foreach (var category in strategy.Value)
                    {
                        // Category entries are numbered from 0 again within each strategy, in name
                        // order. For example, categories B and A give CategoryList_item_0 for A
                        // and CategoryList_item_1 for B.
                        categories.Add(new SettingItemGroup($"CategoryList_item_{j}", new List<SettingItem>() {
                                new SettingItemString("Name", category.Key.ToString()),
                                new SettingItemGroup("parameters", category.Value.GetParameters())
                            }));
                        j++;
                    }

                    allCategories.Add(new SettingItemGroup($"Category_{id}", new List<SettingItem>() {
                        new SettingItemString("strategy", strategy.Key.ToString()),
                        new SettingItemGroup("Category", categories)
                    }));
                    id++;
                }
                result.Add(new SettingItemGroup("StrategyCategories", allCategories));



                return result;
            }
            set
            {
                // The setter merges into the current state. Entries already stored are kept unless
                // the loaded data has the same strategy key, which overwrites them.
                var strategies = (value.GetItemByName("Registers")?.Value as IList<SettingItem>);
                if (strategies != null)
                {
                    foreach (var s in strategies)
                    {
                        try
                        {
                            // An entry that is not a group, lacks a strategy string or lacks a
                            // parameters list is skipped. Anything that throws in this step is
                            // logged, and the loop goes on with the next entry.
                            if ((s?.Value as IList<SettingItem>) is not IList<SettingItem> parameters)
                                continue;
                            if (parameters.GetItemByName("strategy") is not SettingItemString strName)
                                continue;
                            if (parameters.GetItemByName("parameters")?.Value is not IList<SettingItem> settings)
                                continue;
                            strategiesParameters[ScriptKey.CreateScriptKeyFromString((string)strName)] = settings;

                        }
                        catch (Exception e)
                        {
                            Core.Instance.Loggers.Log(e);
                        }
                    }
                }

                var categoriesSrg = (value.GetItemByName("StrategyCategories")?.Value as IList<SettingItem>);
                if(categoriesSrg != null)
                {
                    foreach (var s in categoriesSrg)
                    {
                        try
                        {
                            if ((s?.Value as IList<SettingItem>) is not IList<SettingItem> parameters)
                                continue;
                            if (parameters.GetItemByName("strategy") is not SettingItemString strName)
                                continue;
                            if (parameters.GetItemByName("Category")?.Value is not IList<SettingItem> categories)
                                continue;
                            var key = ScriptKey.CreateScriptKeyFromString((string)strName);
                            var dict = new SortedDictionary<string, Category>();
                            foreach (var c in categories)
                            {
                                if (c.Value is IList<SettingItem> categoryParam)
                                {
                                    // Category items without a Name string or a parameters list
                                    // are dropped silently. A repeated name makes dict.Add throw,
                                    // which the catch below logs, and no categories are stored for
                                    // that strategy. The loaded list is held without copying.
                                    if ((categoryParam.GetItemByName("Name") is SettingItemString categoryName) && (categoryParam.GetItemByName("parameters")?.Value is IList<SettingItem> catParameters))
                                        dict.Add((string)categoryName, new Category((string)categoryName, catParameters));
                                }
                            }
                            // If none of a strategy's categories load, any categories already
                            // stored for that key stay untouched.
                            if(dict.Count > 0)
                                strategiesCategories[key] = dict;

                        }
                        catch (Exception e)
                        {
                            Core.Instance.Loggers.Log(e);
                        }
                    }
                }

            }
        }
        void IDisposable.Dispose()
        {
            // Clears each inner collection before the outer dictionaries. Parameter lists stored
            // by SetStrategyParameters or loaded by the setter are cleared in place, so any caller
            // still holding one sees it emptied.
            foreach(var item in strategiesCategories)
                item.Value.Clear();
            strategiesCategories.Clear();
            foreach (var item in strategiesParameters)
                item.Value.Clear();
            strategiesParameters.Clear();
        }
    }


}
