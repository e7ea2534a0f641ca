/*
 * Holds the program's single list of copy rules, adds, replaces and removes them, and keeps two
 * active rules from driving the same active dependency account. Saved settings become rules
 * through the Settings setter. A rule loaded while its accounts are taken is switched off and its
 * name kept until the application's Loaded event, when one notification lists them all. The
 * constructor subscribes to that event, so the instance must exist before loading finishes for the
 * message to appear.
 */
namespace LocalCopyTradingPanel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using PresentationLayerPlugins = TradingPlatform.PresentationLayer.Plugins;

    class RulesController : ObservableCollection<CopyRule>, ICustomizable
    {
        private static RulesController _instance;
        public static RulesController Instance
        {
            // Locking on the type object makes the lazy creation happen once, even if several
            // threads ask at the same time.
            get { lock (typeof(RulesController)) return _instance ?? (_instance = new RulesController()); }
        }

        #region Constructors

        private RulesController()
        {
            PresentationLayerPlugins.Application.Instance.Loaded += OnApplicationLoaded;
        }

        #endregion

        #region CRUD

        public void AddRule(CopyRule e)
        {
            // Duplicates are rejected before Initialize and Refresh run, so a refused rule is
            // never initialized.
            if (this.Any(x => x.UniqueId == e.UniqueId))
            {
                throw new InvalidOperationException(Localization.Texts.RuleExistsPrefix() + e.UniqueId + Localization.Texts.RuleExistsSuffix());
            }
            e.Initialize();
            e.Refresh();
            this.Add(e);
        }

        public void UpdateRule(CopyRule e)
        {
            if (this.HasConflictingAccounts(e, out var dependentAccounts))
            {
                // The rule is switched off before throwing, so the caller's object ends up
                // inactive even though the list is left unchanged.
                e.IsActive = false;

                throw new InvalidOperationException(Localization.Texts.AccountsInUsePrefix() + e.Name + Localization.Texts.AccountsInUseMiddle() + string.Join(Localization.Texts.ListSeparator(), dependentAccounts));
            }
            var x = this.FirstOrDefault(r => r.UniqueId == e.UniqueId);
            if (x != null)
            {
                int index = IndexOf(x);
                // SetItem replaces the old entry at its own position, so bound views see a
                // replacement rather than a removal and an add.
                SetItem(index, e);
                e.Refresh();
            }
            else
            {
                // An unknown id falls back to AddRule, which also initializes the rule.
                this.AddRule(e);
            }
        }

        public void RemoveRule(CopyRule e)
        {
            e.Dispose();
            this.Remove(e);
        }

        /// <summary>
        /// For example, if active rule A has active dependencies on accounts 1 and 2, and another
        /// active rule uses account 2, x becomes [2] and the method returns true. An inactive rule
        /// returns false with x left null.
        /// </summary>
        private bool HasConflictingAccounts(CopyRule e, out List<Account> x)
        {
            x = null;
            if (!e.IsActive)
            {
                return false;
            }

            var y = e.Dependencies
                .Where(r => r.IsActive)
                .Select(r => r.Account)
                .ToList();

            var z = this
                .Where(r => r.IsActive && r.UniqueId != e.UniqueId)
                .SelectMany(r => r.Dependencies.Where(d => d.IsActive).Select(d => d.Account))
                .ToList();

            // Intersect also drops repeats, so each shared account is listed once.
            x = y.Intersect(z).ToList();

            return x.Any();
        }

        #endregion

        #region ICustomizable members

        public IList<SettingItem> Settings
        {
            get
            {
                // Each rule is exposed as a read-only group named after the rule and holding that
                // rule's own settings.
                return this
                    .Select(x => (SettingItem)new SettingItemGroup(x.Name, x.Settings) { VisibilityMode = VisibilityMode.ReadOnly })
                    .ToList();
            }
            set
            {
                foreach (var x in value)
                {
                    // loading rule from file
                    if (x.Value is IList<SettingItem> settings)
                    {
                        CopyRule cur = new CopyRule() { Settings = settings };

                        // A saved rule whose id is already present is skipped without any message.
                        if (!this.Any(r => r.UniqueId == cur.UniqueId))
                        {
                            this.AddRule(cur);

                            // attempt to load may occurs while account used
                            if (this.HasConflictingAccounts(cur, out var dependentAccounts))
                            {
                                cur.IsActive = false;
                                deactivatedRuleNames.Add(cur.Name);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        private readonly HashSet<string> deactivatedRuleNames = new HashSet<string>();

        private void OnApplicationLoaded()
        {
            // When nothing was deactivated during loading, no notification is shown.
            if (!deactivatedRuleNames.Any())
            {
                return;
            }
            PresentationLayerPlugins.Application.Instance.Notifications
                .ShowMessage(Localization.Texts.DeactivatedRulesPrefix() + string.Join(Localization.Texts.ListSeparator(), deactivatedRuleNames) + Localization.Texts.DeactivatedRulesSuffix(), null);
        }
    }
}
