/*
 * Provides three helpers for an option analytics panel: a table of column ids, a tree of view
 * controllers over settings groups, and a catalog of option strategies sorted into four keyed
 * lists. OptionColumnsLayout gives each logical column a virtual integer id, and its Has*
 * properties are derived from that id, with int.MinValue meaning the column is absent.
 * SettingsGroupViewController builds child controllers from ISettingsGroup.ChildGroups in
 * OnInitialize and drives its markup only through UpdateHtml calls on the shared bound object.
 * GroupClicked and SecondActionClicked are re-raised by each parent, so a subscriber on the root
 * hears them from any depth, while GroupActivated is raised only by the node itself. Localize and
 * Dispose also recurse through the children.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins;

namespace OptionAnalyticsPanel.Common
{
	/// <summary>
	/// Maps logical table columns to integer ids; a subclass overrides an id to renumber a column
	/// or returns NotDefinedColumnId to drop it.
	/// </summary>
	internal class OptionColumnsLayout
	{
		/// <summary>
		/// Sentinel for an absent column; for example, overriding TriggerPriceColumnId to return
		/// this value makes HasTriggerPriceColumn false.
		/// </summary>
		public const int NotDefinedColumnId = int.MinValue;

		/// <summary>
		/// The default ids are not contiguous (5–8, 21–22, 31–34), so no code should assume they
		/// index an array in order.
		/// </summary>
		public virtual int PlaceColumnId => 32;

		public virtual int StrikeColumnId => 5;

		public virtual int SideColumnId => 6;

		public virtual int QuantityColumnId => 7;

		public virtual int OpenPriceColumnId => 8;

		public virtual int OrderTypeColumnId => 21;

		public virtual int TriggerPriceColumnId => 22;

		public virtual int AnalyzeColumnId => 31;

		public virtual int RemoveColumnId => 33;

		/// <summary>
		/// GroupColumnId has no matching Has* property; to test it, call
		/// IsColumnDefined(GroupColumnId) directly.
		/// </summary>
		public virtual int GroupColumnId => 34;

		/// <summary>
		/// Each Has* getter re-reads the virtual id on every call, so it always reflects a subclass
		/// override.
		/// </summary>
		public bool HasPlaceColumn
		{
			get
			{
				return IsColumnDefined(PlaceColumnId);
			}
		}
		public bool HasStrikeColumn
		{
			get
			{
				return IsColumnDefined(StrikeColumnId);
			}
		}
		public bool HasSideColumn
		{
			get
			{
				return IsColumnDefined(SideColumnId);
			}
		}
		public bool HasQuantityColumn
		{
			get
			{
				return IsColumnDefined(QuantityColumnId);
			}
		}
		public bool HasOpenPriceColumn
		{
			get
			{
				return IsColumnDefined(OpenPriceColumnId);
			}
		}
		public bool HasOrderTypeColumn
		{
			get
			{
				return IsColumnDefined(OrderTypeColumnId);
			}
		}
		public bool HasTriggerPriceColumn
		{
			get
			{
				return IsColumnDefined(TriggerPriceColumnId);
			}
		}
		public bool HasAnalyzeColumn
		{
			get
			{
				return IsColumnDefined(AnalyzeColumnId);
			}
		}
		public bool HasRemoveColumn
		{
			get
			{
				return IsColumnDefined(RemoveColumnId);
			}
		}

		/// <summary>
		/// Only int.MinValue counts as undefined; zero and other negative ids are reported as
		/// defined.
		/// </summary>
		public bool IsColumnDefined(int columnId)
		{
			return !(NotDefinedColumnId == columnId);
		}
	}
    /// <summary>
    /// A node in a tree of settings-group controllers; each node renders one group and owns the
    /// controllers of its visible child groups.
    /// </summary>
    internal class SettingsGroupViewController : TradingPlatform.PresentationLayer.Plugins.ViewControllers.TemplateViewController
    {
        private const string GroupClass = "group";

        private const string PlusClass = "plus";

        private const string TrashClass = "trash";

        private const string HoverTrashClass = "hoverTrash";

        /// <summary>
        /// The cached name lets the Name setter skip sending unchanged text to the page.
        /// </summary>
        private string name;

        private bool selected;

        private bool collapsed;

        private TradingPlatform.BusinessLayer.ISettingsGroup settingsGroup;

        /// <summary>
        /// Filled only in OnInitialize; until then Count is 0, so the Collapsed setter changes no
        /// markup.
        /// </summary>
        private readonly System.Collections.Generic.List<SettingsGroupViewController> childControllers;

        /// <summary>
        /// Null for the root node, which is where CollapseParents stops climbing.
        /// </summary>
        private readonly SettingsGroupViewController parentController;

        /// <summary>
        /// Ids of the arrow, the children container and the second-action icon are built from this
        /// node's ElementId in the constructor, so each node addresses its own sub-elements.
        /// </summary>
        private readonly string arrowElementId;

        private readonly string childrenContainerId;

        private readonly string secondActionElementId;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Comparing first avoids a redundant page update when the localized text has not
                // changed.
                if (!(name == value))
                {
                    name = value;
                    base.BindedObject.UpdateHtml(LabelId, TradingPlatform.PresentationLayer.Plugins.HtmlAction.HTML, name);
                }
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                // When true, a class is added to this node's root element; when false, it is
                // removed. The update is sent only when the value actually changes.
                if (!(selected == value))
                {
                    selected = value;
                    base.BindedObject.UpdateHtml(base.ElementId, (!selected) ? TradingPlatform.PresentationLayer.Plugins.HtmlAction.RemoveClass : TradingPlatform.PresentationLayer.Plugins.HtmlAction.AddClass, a.ax.쓀쓩());
                }
            }
        }

        public bool Collapsed
        {
            get
            {
                return collapsed;
            }
            set
            {
                // The flag is always stored, but the class is toggled only when children exist, so
                // a leaf keeps the value without any visible change.
                collapsed = value;
                if (childControllers.Count > 0)
                {
                    base.BindedObject.UpdateHtml(base.ElementId, (!collapsed) ? TradingPlatform.PresentationLayer.Plugins.HtmlAction.RemoveClass : TradingPlatform.PresentationLayer.Plugins.HtmlAction.AddClass, a.ax.쓀쒅());
                }
            }
        }

        /// <summary>
        /// Returns false only for a group that implements the collapse-behaviour interface with
        /// ManuallyOnly; every other group, including one without that interface, returns true.
        /// </summary>
        public bool IsNeedAutoCollapse
        {
            get
            {
                // This check gates only arrow clicks; the Collapsed setter and CollapseParents
                // ignore it.
                if (SettingsGroup is TradingPlatform.BusinessLayer.ISettingsGroupCollapseBehaviour settingsGroupCollapseBehaviour && settingsGroupCollapseBehaviour.CollapseBehaviour == TradingPlatform.BusinessLayer.SettingsGroupCollapseBehaviour.ManuallyOnly)
                {
                    return false;
                }
                return true;
            }
        }

        protected override string MainElementId => base.ElementId;

        public TradingPlatform.BusinessLayer.ISettingsGroup SettingsGroup
        {
            get
            {
                return settingsGroup;
            }
            private set
            {
                settingsGroup = value;
            }
        }

        /// <summary>
        /// GroupActivated is not forwarded from children, unlike GroupClicked and
        /// SecondActionClicked.
        /// </summary>
        public event TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewControllerEventHandler GroupActivated;

        public event TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewControllerEventHandler GroupClicked;

        public event System.Action<TradingPlatform.BusinessLayer.GroupActionInfo, string> SecondActionClicked;

        /// <summary>
        /// The group argument is the container this template is placed into; children receive their
        /// parent's childrenContainerId, which nests them in the parent's markup.
        /// </summary>
        public SettingsGroupViewController(TradingPlatform.PresentationLayer.Plugins.IHtmlBindable bindable, string group, TradingPlatform.BusinessLayer.ISettingsGroup settingsGroup, SettingsGroupViewController parent)
            : base(bindable, a.ax.쓀쓭(), group)
        {
            SettingsGroup = settingsGroup;
            parentController = parent;
            childControllers = new System.Collections.Generic.List<SettingsGroupViewController>();
            arrowElementId = base.ElementId + a.ax.쓀쒖();
            childrenContainerId = base.ElementId + a.ax.쓀쓶();
            secondActionElementId = base.ElementId + a.ax.쓀쓂();
        }

        /// <summary>
        /// With a SecondActionInfo, adds an icon class chosen by IconType. Font icons also mark the
        /// node's root element, and other IconType values add no class. A tooltip becomes the
        /// icon's title only when it is non-empty.
        /// </summary>
        protected override void OnPopulate()
        {
            base.OnPopulate();
            if (SettingsGroup.SecondActionInfo != null)
            {
                switch (SettingsGroup.SecondActionInfo.IconType)
                {
                    case TradingPlatform.BusinessLayer.IconType.Image:
                        base.BindedObject.UpdateHtml(secondActionElementId, TradingPlatform.PresentationLayer.Plugins.HtmlAction.AddClass, a.ax.쓀쒽());
                        break;
                    case TradingPlatform.BusinessLayer.IconType.Font:
                        base.BindedObject.UpdateHtml(secondActionElementId, TradingPlatform.PresentationLayer.Plugins.HtmlAction.AddClass, a.ax.쓀쓨());
                        base.BindedObject.UpdateHtml(base.ElementId, TradingPlatform.PresentationLayer.Plugins.HtmlAction.AddClass, a.ax.쓀쒎());
                        break;
                }
                if (!string.IsNullOrEmpty(SettingsGroup.SecondActionInfo.Tooltip))
                {
                    base.BindedObject.UpdateHtml(secondActionElementId, TradingPlatform.PresentationLayer.Plugins.HtmlAction.Title, SettingsGroup.SecondActionInfo.Tooltip);
                }
            }
        }

        /// <summary>
        /// Builds one child controller per child group. A child is skipped only when it is a
        /// SettingItemGroup whose VisibilityMode is Hidden; any other group type is always
        /// included.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            foreach (TradingPlatform.BusinessLayer.ISettingsGroup childGroup in SettingsGroup.ChildGroups)
            {
                if (!(childGroup is TradingPlatform.BusinessLayer.SettingItemGroup settingItemGroup) || settingItemGroup.VisibilityMode != TradingPlatform.BusinessLayer.VisibilityMode.Hidden)
                {
                    SettingsGroupViewController childController = new SettingsGroupViewController(base.BindedObject, childrenContainerId, childGroup, this);
                    // Each child is initialized and populated before its events are hooked and
                    // before it joins the list.
                    childController.Initialize();
                    childController.Populate();
                    childController.GroupClicked += OnChildGroupClicked;
                    childController.SecondActionClicked += OnChildSecondActionClicked;
                    childControllers.Add(childController);
                }
            }
            // These two calls swap a pair of classes on the arrow. With at least one child, the
            // first class is removed and the second added; with zero children, the first is added
            // and the second removed.
            base.BindedObject.UpdateHtml(arrowElementId, (childControllers.Count > 0) ? TradingPlatform.PresentationLayer.Plugins.HtmlAction.RemoveClass : TradingPlatform.PresentationLayer.Plugins.HtmlAction.AddClass, a.ax.쓀쓔());
            base.BindedObject.UpdateHtml(arrowElementId, (childControllers.Count > 0) ? TradingPlatform.PresentationLayer.Plugins.HtmlAction.AddClass : TradingPlatform.PresentationLayer.Plugins.HtmlAction.RemoveClass, a.ax.쓀쓓());
            // Runs after the children are counted, so a node with children has its collapsed class
            // removed, while a leaf only stores false.
            Collapsed = false;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // Activation and click on the node's element are separate handlers, and the arrow has
            // its own click handler for collapsing.
            base.BindedObject.AddEventHandler(base.ElementId, a.ax.쓀쓫(), OnElementActivated, sendOnce: true, a.ax.쓀쑼());
            base.BindedObject.AddEventHandler(base.ElementId, a.ax.쓀쒬(), OnElementClicked, sendOnce: true, a.ax.쓀쑼());
            base.BindedObject.AddEventHandler(arrowElementId, a.ax.쓀쒬(), OnArrowClicked, sendOnce: true, a.ax.쓀쑼());
            // The icon's click is registered only when a second action exists, although
            // UnsubscribeEvents removes it unconditionally.
            if (SettingsGroup.SecondActionInfo != null)
            {
                base.BindedObject.AddEventHandler(secondActionElementId, a.ax.쓀쒬(), OnSecondActionClicked, sendOnce: true, a.ax.쓀쑼());
            }
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            base.BindedObject.RemoveEventHandler(base.ElementId, a.ax.쓀쓫(), OnElementActivated);
            base.BindedObject.RemoveEventHandler(base.ElementId, a.ax.쓀쒬(), OnElementClicked);
            base.BindedObject.RemoveEventHandler(arrowElementId, a.ax.쓀쒬(), OnArrowClicked);
            base.BindedObject.RemoveEventHandler(secondActionElementId, a.ax.쓀쒬(), OnSecondActionClicked);
        }

        public override void Localize()
        {
            base.Localize();
            // The untranslated SettingsGroup.Text stays the key, so FindGroup still matches by
            // source text after localization.
            Name = TradingPlatform.BusinessLayer.loc._(SettingsGroup.Text, null, a.ax.쓀쒨());
            // Recursing here means one Localize call on the root relabels the whole tree.
            foreach (SettingsGroupViewController item in childControllers)
            {
                item.Localize();
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Children are disposed depth-first, and the list is cleared; afterwards FindGroup
            // checks only this node and Collapsed no longer updates markup.
            foreach (SettingsGroupViewController item in childControllers)
            {
                item.Dispose();
            }
            childControllers.Clear();
        }

        private void OnElementActivated(string eventName, object data)
        {
            this.GroupActivated?.Invoke(this, new System.EventArgs());
        }

        private void OnElementClicked(string eventName, object data)
        {
            this.GroupClicked?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Passes the original sender along, so when a grandchild is clicked, the root's
        /// subscribers receive the grandchild, not the intermediate node.
        /// </summary>
        private void OnChildGroupClicked(TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController sender, System.EventArgs e)
        {
            this.GroupClicked?.Invoke(sender, e);
        }

        private void OnArrowClicked(string eventName, object data)
        {
            // For a ManuallyOnly group, arrow clicks do nothing, and the node changes only when
            // its Collapsed value is set.
            if (IsNeedAutoCollapse)
            {
                Collapsed = !Collapsed;
            }
        }

        /// <summary>
        /// Without confirmation, the action runs at once. With confirmation, a plugin opens and
        /// receives InvokeSecondAction as a callback, so the action runs only if that callback is
        /// invoked.
        /// </summary>
        private void OnSecondActionClicked(string eventName, object data)
        {
            if (SettingsGroup.SecondActionInfo == null)
            {
                return;
            }
            if (SettingsGroup.SecondActionInfo.NeedActionConfirmation)
            {
                var rectangle = base.Bounds;
                // The anchor is offset from this control's bounds; for example, Right 300 and Top
                // 100 give the point (265, 60).
                System.Drawing.Point p = new System.Drawing.Point(rectangle.Right - 35, rectangle.Top - 40);
                TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(new TradingPlatform.PresentationLayer.Plugins.ApplicationCommandOpenPlugin
                {
                    Name = a.ax.쓀쓱(),
                    Parameters = new TradingPlatform.PresentationLayer.Plugins.PluginParameters().Add(a.ax.쓜(), p).Add(a.ax.쓀쓃(), TradingPlatform.BusinessLayer.loc._(SettingsGroup.SecondActionInfo.ConfirmationText, (string)null, a.ax.쓀쒨())).Add(a.ax.쓀쒴(), new System.Action(InvokeSecondAction))
                });
            }
            else
            {
                // With ?.Invoke, the arguments are evaluated only when SecondActionClicked has a
                // subscriber, so the action itself runs only if someone listens. A null Action
                // yields a null result string.
                this.SecondActionClicked?.Invoke(SettingsGroup.SecondActionInfo, SettingsGroup?.SecondActionInfo?.Action?.Invoke(SettingsGroup.SecondActionInfo));
            }
        }

        /// <summary>
        /// Searches depth-first in pre-order by exact comparison with SettingsGroup.Text and
        /// returns the first match or null. Hidden groups never got controllers, so they are never
        /// found.
        /// </summary>
        public SettingsGroupViewController FindGroup(string text)
        {
            if (SettingsGroup.Text == text)
            {
                return this;
            }
            if (childControllers.Count > 0)
            {
                foreach (SettingsGroupViewController item in childControllers)
                {
                    SettingsGroupViewController foundController = item.FindGroup(text);
                    if (foundController != null)
                    {
                        return foundController;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets Collapsed to true on every ancestor up to the root, whatever that ancestor's
        /// collapse behaviour is.
        /// </summary>
        public void CollapseParents()
        {
            if (parentController != null)
            {
                parentController.Collapsed = true;
                parentController.CollapseParents();
            }
        }

        /// <summary>
        /// Re-raises a descendant's result unchanged, so SecondActionClicked bubbles to the root
        /// like GroupClicked.
        /// </summary>
        private void OnChildSecondActionClicked(TradingPlatform.BusinessLayer.GroupActionInfo actionInfo, string result)
        {
            this.SecondActionClicked?.Invoke(actionInfo, result);
        }

        /// <summary>
        /// This is the confirmation callback; it does the same as the unconfirmed branch of
        /// OnSecondActionClicked.
        /// </summary>
        private void InvokeSecondAction()
        {
            this.SecondActionClicked?.Invoke(SettingsGroup.SecondActionInfo, SettingsGroup?.SecondActionInfo?.Action?.Invoke(SettingsGroup.SecondActionInfo));
        }
    }
	/// <summary>
	/// Base for option strategies; each subclass supplies a name, a leg structure and a Clone.
	/// </summary>
	internal abstract class OptionStrategy
	{
		/// <summary>
		/// These group names are not what the catalog below uses as keys; its keys come from other
		/// string values.
		/// </summary>
		public const string UpTrendGroup = "Up trend";

		public const string DownTrendGroup = "Down trend";

		public const string VolatilityBasedGroup = "Volatility based";

		public const string ArbitrageGroup = "Arbitrage";

		public const string CustomGroup = "Custom";

		public const string HiddenGroup = "Hidden";

		private string groupName;

		private string description;

		/// <summary>
		/// Never set in this class, so it stays null unless a subclass assigns it.
		/// </summary>
		private string relativeImagePath;

		public abstract string Name { get; }

		public abstract global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models.OptionStrategyStructure Structure { get; }

		public virtual string GroupName
		{
			get
			{
				return groupName;
			}
			protected set
			{
				groupName = value;
			}
		}

		public virtual string Description
		{
			get
			{
				return description;
			}
			protected set
			{
				description = value;
			}
		}

		public virtual string RelativeImagePath
		{
			get
			{
				return relativeImagePath;
			}
			protected set
			{
				relativeImagePath = value;
			}
		}

		/// <summary>
		/// Every strategy starts in one shared default group with an empty description; subclasses
		/// may reassign both through the protected setters.
		/// </summary>
		public OptionStrategy()
		{
			GroupName = a.ax.쓀쒡();
			Description = string.Empty;
		}

		/// <summary>
		/// Subclasses return a new instance; the catalog creates exactly one instance of each
		/// strategy type per catalog.
		/// </summary>
		public abstract OptionStrategy Clone();
	}
	/// <summary>
	/// Groups strategies into four keyed lists: 12 strategies in the first, 11 in the second, 10 in
	/// the third and 4 in the last, 37 in all.
	/// </summary>
	internal class OptionStrategiesCatalog
	{
		private System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<OptionStrategy>> definedStrategies;

		/// <summary>
		/// The setter is private, but the dictionary and its lists are mutable, so callers can
		/// still add or remove entries.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<OptionStrategy>> DefinedStrategies
        {
			get
			{
				return definedStrategies;
			}
			private set
			{
				definedStrategies = value;
			}
		}

		/// <summary>
		/// Building the dictionary with a collection initializer calls Add, so two equal keys would
		/// throw ArgumentException here; the four keys must stay distinct.
		/// </summary>
		public OptionStrategiesCatalog()
		{
			DefinedStrategies = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<OptionStrategy>>
			{
				{
					a.ax.쓀쒪(),
					new System.Collections.Generic.List<OptionStrategy>
					{
						new global::OptionAnalyticsPanel.Strategies.BullCallSpreadStrategy(),
						new global::OptionAnalyticsPanel.Strategies.CallRatioSpreadStrategy(),
						new global::OptionAnalyticsPanel.Strategies.CollarStrategy(),
						new global::OptionAnalyticsPanel.Strategies.CoveredCallStrategy(),
						new global::OptionAnalyticsPanel.Strategies.CoveredStraddleStrategy(),
						new global::OptionAnalyticsPanel.Strategies.CoveredStrangleStrategy(),
						new global::OptionAnalyticsPanel.Strategies.LongCallStrategy(),
						new global::OptionAnalyticsPanel.Strategies.BullPutSpreadStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ProtectivePutStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortPutStrategy(),
						new global::OptionAnalyticsPanel.Strategies.SyntheticLongStrategy(),
						new global::OptionAnalyticsPanel.Strategies.LongUnderlierPutRatioStrategy()
					}
				},
				{
					a.ax.쓀쓟(),
					new System.Collections.Generic.List<OptionStrategy>
					{
						new global::OptionAnalyticsPanel.Strategies.CoveredPutStrategy(),
						new global::OptionAnalyticsPanel.Strategies.PutRatioSpreadStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortCoveredStraddleStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortCoveredStrangleStrategy(),
						new global::OptionAnalyticsPanel.Strategies.BearCallSpreadStrategy(),
						new global::OptionAnalyticsPanel.Strategies.BearPutSpreadStrategy(),
						new global::OptionAnalyticsPanel.Strategies.LongPutStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ProtectiveCallStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortCallStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortCollarStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortUnderlierCallRatioStrategy()
					}
				},
				{
					a.ax.쓀쒣(),
					new System.Collections.Generic.List<OptionStrategy>
					{
						new global::OptionAnalyticsPanel.Strategies.CallButterflyStrategy(),
						new global::OptionAnalyticsPanel.Strategies.PutButterflyStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortIronButterflyStrategy(),
						new global::OptionAnalyticsPanel.Strategies.LongStraddleStrategy(),
						new global::OptionAnalyticsPanel.Strategies.LongStrangleStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ReverseIronButterflyStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortCallButterflyStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortPutButterflyStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortStraddleStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ShortStrangleStrategy()
					}
				},
				{
					a.ax.쓀쓆(),
					new System.Collections.Generic.List<OptionStrategy>
					{
						new global::OptionAnalyticsPanel.Strategies.LongIronButterflyStrategy(),
						new global::OptionAnalyticsPanel.Strategies.IronButterflyStrategy(),
						new global::OptionAnalyticsPanel.ConversionStrategy(),
						new global::OptionAnalyticsPanel.Strategies.ReversalStrategy()
					}
				}
			};
		}
	}
}
