/*
 * Implements a floating window for choosing a history aggregation (time frame) and a default date
 * range. The user can apply the choice through a callback or save it as a favorite tile.
 * Initialize creates the browser-bound controllers, and Populate must run after it to fill them
 * from TimeFrameParameters. Assigning the selected aggregation rebuilds the settings panel, and
 * edits in that panel flow back into the selection and into the buffered range. Favorites and the
 * show-settings flag are static, so all open instances and GeneralSettings share them. Applying a
 * choice sends a clone to the callback and closes the window.
 */
using ChartPanel.AdditionalScreens.HtmlResources;
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;

namespace ChartPanel.AdditionalScreens
{
    public class TimeFrameScreen : Plugin, ILocalizable
    {
        #region Keys

        private const string HtmlSettingsKey = "panel";
        private const string FAVORITE_ID = "favorite";
        private const string HIDE_BODY_ID = "hideBody";
        private const string NO_SELECT_CSS_CLASS_NAME = "noSelect";
        private const string FAVORITES_TEXT_ID = "FavoritesText";

        #endregion

        #region Properties, Instances

        /// <summary>
        /// Current aggregation being edited. Assigning a non-null value rebuilds the settings panel
        /// through OnAggregationUpdated. Assigning null only stores it, so the panel keeps showing
        /// the previous aggregation's settings.
        /// </summary>
        private HistoryAggregation SelectedAggregationInfo
        {
            get => _selectedAggregationInfo;
            set
            {
                _selectedAggregationInfo = value;

                if (value == null)
                {
                    return;
                }

                OnAggregationUpdated(value);
            }
        }
        /// <summary>
        /// Static, so favorites survive closing the window and are shared by every instance and by
        /// GeneralSettings. Keys are cloned aggregations; values are the default range stored with
        /// each favorite.
        /// </summary>
        private static readonly Dictionary<HistoryAggregation, DateTimeRange> _favorites = new Dictionary<HistoryAggregation, DateTimeRange>();

        private HistoryAggregation _selectedAggregationInfo;
        private Action<HistoryAggregation, DateTimeRange> _onSelectedValueCallback;
        /// <summary>
        /// Range that will be applied or stored with a favorite. It is seeded from the Populate
        /// parameters, replaced by the range selector in the settings panel, and replaced again
        /// when a favorite tile is clicked.
        /// </summary>
        private DateTimeRange _bufferedRange;
        private SettingItemContainerViewController _settingsPanel;
        private DropDownViewController _aggrCollection;
        private ButtonViewController _history, _delBtn, _settingsBtn;
        private List<FavoriteTile> _favoriteTiles;
        private ButtonViewController _pinBtn;
        /// <summary>
        /// Static flag shared by all instances. When true, the settings body is shown and a tile
        /// click only selects the favorite; when false, a tile click applies it immediately.
        /// </summary>
        private static bool _showSettings = true;
        /// <summary>
        /// Static event through which every open instance is told that ShowSettings changed.
        /// Instances subscribe in Initialize and unsubscribe in Dispose.
        /// </summary>
        private static event Action _onShowSettings;

        #endregion

        /// <summary>
        /// ShowSettings property observer
        /// </summary>
        private static bool ShowSettings
        {
            get => _showSettings;
            // Raises the event on each assignment, even when the value is unchanged, so every
            // subscribed window re-syncs its body class and pin button.
            set
            {
                _showSettings = value;
                _onShowSettings?.Invoke();
            }
        }

        /// <summary>
        /// Returns information about this plug-in
        /// </summary>
        public static PluginInfo GetInfo() => new PluginInfo()
        {
            Name = Resources.PluginName,
            TemplateName = Resources.WindowTemplateName,
            FolderName = Resources.PluginTemplateLocalizationKeysPrefix,
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                WindowBehavior = NativeWindowBehavior.Floating,
                CachingBehavior = CachingBehavior.Singleton,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.Manual,
                ShowInTaskbar = false,
            },
        };

        /// <summary>
        /// Default size of the window
        /// </summary>
        public override System.Drawing.Size DefaultSize => new System.Drawing.Size(370, 310);

        public static IList<SettingItem> GeneralSettings
        {
            get
            {
                // Serialized form of the shared state: one boolean for ShowSettings, then one
                // group per favorite.
                var result = new List<SettingItem>()
                {
                    new SettingItemBoolean(Resources.ShowDataTimeFrameSettings, ShowSettings)
                    {
                        SortIndex = 0
                    },
                };

                foreach (var item in _favorites)
                {
                    // A favorite's settings are its aggregation settings plus a range selector
                    // holding the stored range. The setter reads the range back from that selector
                    // by name.
                    var settings = item.Key.Settings.ToList();
                    settings.Add(new SettingItemRangeSelector(Resources.Settings_DefaultRange_Text, item.Value)
                    {
                        SortIndex = 0
                    });

                    // The group is named by the aggregation's Name, because the setter finds the
                    // aggregation type again by matching that name.
                    var settingGroup = new SettingItemGroup(item.Key.Name, settings)
                    {
                        SortIndex = 0
                    };
                    result.Add(settingGroup);
                }

                return result;
            }
            set
            {
                // The favorites are replaced wholesale, so favorites absent from the incoming list
                // are dropped.
                _favorites.Clear();

                if (value.GetItemByName(Resources.ShowDataTimeFrameSettings) is SettingItemBoolean settingItemBoolean)
                {
                    // Goes through the ShowSettings property, so already open windows are notified
                    // as well.
                    ShowSettings = (bool)settingItemBoolean.Value;
                }

                foreach (var favorite in value)
                {
                    // The top-level boolean is not a group and is skipped here. Only favorite
                    // groups are rebuilt.
                    if (favorite is SettingItemGroup tempSettingItem)
                    {
                        var favoriteType = Core.Instance.HistoryAggregations.All.FirstOrDefault(_ => _.Name == tempSettingItem.Name);

                        // A group whose name matches no known aggregation (for example, one no
                        // longer registered) is silently skipped.
                        if (favoriteType == null)
                        {
                            continue;
                        }

                        var settings = tempSettingItem.Value as IList<SettingItem>;
                        // The registered aggregation is cloned before the saved settings are
                        // assigned, so the shared instance in Core is not changed.
                        var agr = favoriteType.Clone() as HistoryAggregation;
                        agr.Settings = settings;

                        var valueSettingItem = settings.GetItemByName(Resources.Settings_DefaultRange_Text) as SettingItemRangeSelector;

                        if (valueSettingItem != null)
                        {
                            _favorites[agr] = valueSettingItem.Value as DateTimeRange;
                        }
                        else
                        {
                            // When no range selector was saved, GetTimeFrame supplies a range. It
                            // checks _favorites first, otherwise it uses the allowed range whose
                            // period equals the aggregation's DefaultRange.
                            _favorites[agr] = GetTimeFrame(agr);
                        }
                    }
                }
            }
        }

        #region Initialize

        public override void Initialize()
        {
            // Builds the controllers bound to element ids in the window's HTML. Each one is
            // subscribed to its handler here, so Dispose and Populate expect these fields to be
            // set.
            base.Initialize();

            _favoriteTiles = new List<FavoriteTile>();

            _settingsPanel = new SettingItemColumnsContainerViewController(Window.Browser, HtmlSettingsKey);
            _settingsPanel.ValueChanged += OnSettingsPanelValueChanged;

            _aggrCollection = new DropDownViewController(Window.Browser, Resources.Setting_TimeFrame_Text);
            _aggrCollection.Initialize();
            _aggrCollection.ValueChanged += OnAggrCollectionValueChanged;

            _delBtn = new ButtonViewController(Window.Browser, Resources.Favorites_DeleteButton_Html);
            _delBtn.Initialize();
            // The delete-button controller saves the current selection as a favorite, not a
            // delete.
            _delBtn.Click += OnFavoriteButtonClick;

            _settingsBtn = new ButtonViewController(Window.Browser, Resources.Settings_SettingsButton_Html);
            _settingsBtn.Initialize();
            _settingsBtn.Click += OnSettingsButtonClick;

            _history = new ButtonViewController(Window.Browser, Resources.Favorites_HistoryButton_Text);
            _history.Initialize();
            // The history button applies the current selection and closes the window.
            _history.Click += OnDelButtonClick;

            _pinBtn = new ButtonViewController(Window.Browser, Resources.Favorites_PinButton_Html)
            {
                Behavior = ButtonViewControllerBehavior.Checkbox
            };
            _pinBtn.Initialize();
            _pinBtn.Click += OnPinButtonClick;
            // This initial checked state is overwritten below by
            // OnSettingsPanelValueChanged(ShowSettings), which syncs it with the static flag.
            _pinBtn.Checked = true;

            _onShowSettings += OnShowSettings;

            // Must run after _pinBtn is created, because it sets _pinBtn.Checked. It applies the
            // shared flag to this window's body class.
            OnSettingsPanelValueChanged(ShowSettings);
        }

        #endregion

        #region Populate

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            var parameter = args?.GetParam(Resources.TimeFrameParametersKey);
            var p = parameter as TimeFrameParameters;

            // Without TimeFrameParameters the drop-down stays empty and no callback is stored.
            // Applying a choice then only closes the window.
            if (p == null)
            {
                return;
            }

            _onSelectedValueCallback = p.OnSelectedValueCallback;
            // The range is stored before the selection is set below, so OnAggregationUpdated shows
            // this range instead of looking up a default.
            _bufferedRange = p.Range;
            var comboItems = new List<ComboItem>();

            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation1, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation2, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation3, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation4, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation5, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation6, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation7, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation8, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation9, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation10, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation11, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation12, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation13, p.Aggregation);
            AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation14, p.Aggregation);

            // The fifteenth aggregation is offered only when both licence rule items are present.
            // If either lookup returns null, it is left out.
            if (Core.Instance.Licences.GetLicenceRuleItem(LicenceItems.PriceFractionLevelHistoryAggregation) != null &&
                Core.Instance.Licences.GetLicenceRuleItem(LicenceItems.RenkoHistoryAggregation) != null)
            {
                AddAvailableAggregations(comboItems, Resources.TimeFrameAggregation15, p.Aggregation);
            }

            _aggrCollection.Items = comboItems;

            if (p.Aggregation != null)
            {
                // A clone is edited so the caller's aggregation stays untouched until the callback
                // receives its own clone.
                SelectedAggregationInfo = p.Aggregation.Clone() as HistoryAggregation;
                // The combo entry is matched with CompareTo rather than by reference. If nothing
                // matches, the selected item becomes null.
                _aggrCollection.SelectedItem = comboItems.FirstOrDefault(item => item.Value.CompareTo(p.Aggregation) == 0);
            }
            else
            {
                _aggrCollection.SelectedItem = comboItems.FirstOrDefault();
            }

            RefreshFavoriteTilePanel();
            Localize();
        }

        /// <summary>
        /// Recreates and fills all favrotie tile HTML elements
        /// </summary>
        private void RefreshFavoriteTilePanel()
        {
            DisposeFavoriteTiles();
            // Builds Favorite wrappers so the tiles appear in the order defined by Favorite's own
            // comparison, not in dictionary order.
            var favoritesData = _favorites.Select(_ => new Favorite { HistoryAggregation = _.Key, DateTimeRange = _.Value }).ToList();
            favoritesData.Sort();

            foreach (var item in favoritesData)
            {
                var favoriteTile = new FavoriteTile(item.HistoryAggregation, item.DateTimeRange, Window.Browser, Resources.Favorites_DeleteButton_Html, null);
                favoriteTile.Initialize();
                favoriteTile.Populate();

                // Each tile reports its aggregation back to the delete handler and the tile-click
                // handler, which look it up in _favorites.
                favoriteTile.OnDeleteItemClick(OnDeleteItemClick);
                favoriteTile.OnTileClick(RefreshHistoryItem);
                _favoriteTiles.Add(favoriteTile);
            }

            // Switches the container's CSS class between its filled and empty variants based on
            // the tile count just built.
            OnFavoritesHtmlContentChanged();
        }

        /// <summary>
        /// Deletes all favorite tiles
        /// </summary>
        private void DisposeFavoriteTiles()
        {
            // The container's HTML is cleared first, then each tile object is disposed and the
            // list is emptied for the rebuild.
            Window.Browser.UpdateHtml(Resources.FavoritePanelId, HtmlAction.Text, string.Empty);

            if (_favoriteTiles != null)
            {
                foreach (var favoriteTile in _favoriteTiles)
                {
                    favoriteTile.Dispose();
                }

                _favoriteTiles.Clear();
            }
        }

        #endregion

        #region Localize

        public override void Localize()
        {
            base.Localize();
            // Re-run after every settings rebuild, because OnAggregationUpdated replaces the
            // panel's items and calls Localize again.
            _settingsPanel.Localize();

            _delBtn.Tooltip = loc._(Resources.Favorites_FavoriteButton_TextTooltip, null, Resources.PluginLocalizationKeysPrefix);
            _pinBtn.Tooltip = loc._(Resources.Favorites_PinButton_TextTooltip, null, Resources.PluginLocalizationKeysPrefix);
            _aggrCollection.Localize(this.PluginInfo.FolderName);
            _aggrCollection.Tooltip = loc._(Resources.Settings_TimeFrame_TextTooltip, null, Resources.PluginLocalizationKeysPrefix);

            Window.Browser.UpdateHtml(Resources.Settings_DefaultPanel_Html, HtmlAction.Text,
                loc._(Resources.Favorites_DefaultPanel_Text, null, Resources.PluginLocalizationKeysPrefix));
            _history.Text = loc._(Resources.Favorites_History_Html, null, Resources.PluginLocalizationKeysPrefix);
            _settingsBtn.Text = loc._(Resources.Settings_SettingsButton_Text, null, Resources.PluginLocalizationKeysPrefix);
        }

        #endregion

        #region Dispose

        public override void Dispose()
        {
            // Unsubscribes from the static event so later ShowSettings changes do not call into a
            // disposed window.
            _onShowSettings -= OnShowSettings;
            _settingsPanel?.Dispose();
            _delBtn.Dispose();
            _settingsBtn?.Dispose();

            // Same tile cleanup as DisposeFavoriteTiles, but without touching the browser HTML.
            if (_favoriteTiles != null)
            {
                foreach (var favoriteTile in _favoriteTiles)
                {
                    favoriteTile.Dispose();
                }

                _favoriteTiles.Clear();
            }

            base.Dispose();
        }

        #endregion

        #region Events

        /// <summary>
        /// Apllies changed settings
        /// </summary>
        private void OnSettingsPanelValueChanged(ViewController controller)
        {
            // Only setting-item controllers carry a SettingItem; other controllers are ignored.
            var changedItem = controller as SettingItemViewController;

            if (changedItem == null)
            {
                return;
            }

            // Any edit clears the active highlight on every tile, since the selection no longer
            // matches a saved favorite.
            UpdateFavoriteTilesState(null);

            if (changedItem.SettingItem.Name.Equals(Resources.Setting_DefaultTimeFrame_Text))
            {
                // The range selector holds a SelectItem whose Value is the DateTimeRange. It
                // updates only the buffered range and is not written into the aggregation's
                // settings.
                _bufferedRange = (DateTimeRange)((SelectItem)changedItem.SettingItem.Value).Value;
                return;
            }

            // Uses the property getter, so the panel is not rebuilt. Only the changed item is
            // assigned to the aggregation's Settings.
            SelectedAggregationInfo.Settings = new List<SettingItem> { changedItem.SettingItem };
        }

        /// <summary>
        /// Add available aggregation to timeFrame DropDown item list
        /// </summary>
        private static void AddAvailableAggregations(List<ComboItem> comboItems, string closePeriod, HistoryAggregation currentAggregation)
        {
            // The aggregation is looked up by the resource key. A key with no registered
            // aggregation is skipped, so the drop-down may have fewer entries.
            var aggregation = Core.Instance.HistoryAggregations[closePeriod];

            if (aggregation == null)
            {
                return;
            }

            if (aggregation.Name == currentAggregation?.Name)
            {
                // When the caller's current aggregation has the same name, that instance is listed
                // instead of the registered one, so its edited settings carry into the combo
                // entry.
                aggregation = currentAggregation;
            }

            comboItems.Add(new ComboItem(aggregation.Title, aggregation));
        }

        /// <summary>
        /// Changes current time frame 
        /// </summary>
        private void OnAggregationUpdated(HistoryAggregation info)
        {
            if (_bufferedRange == null)
            {
                // Only fills the range when none is buffered. A range from Populate or from a
                // favorite takes priority over the aggregation's default.
                _bufferedRange = GetTimeFrame(info);
            }

            // Copies the aggregation's settings into a new list, so appending the range selector
            // does not change info.Settings.
            var settings = new List<SettingItem>(info.Settings);
            // The range selector is named with Setting_DefaultTimeFrame_Text, which
            // OnSettingsPanelValueChanged checks to route its changes into _bufferedRange. Its
            // options come from the chart model's allowed-range cache.
            var dateTimeRangeSettingItem = new SettingItemSelectorLocalized( Resources.Setting_DefaultTimeFrame_Text,
                new SelectItem(Resources.Setting_TimeFrame_Placeholder, _bufferedRange), ChartMvcModel.GetAllowedRangesCache().Select(_ => new SelectItem(_.Key, _.Value)).ToList(), 999)
            {
                Text = loc._(Resources.Setting_DefaultTimeFrame_LocalizationKey, null, Resources.PluginLocalizationKeysPrefix)
            };
            settings.Add(dateTimeRangeSettingItem);
            _settingsPanel.Settings = settings;
            Localize();
        }

        /// <summary>
        /// Deletes favorite
        /// </summary>
        private void OnDeleteItemClick(HistoryAggregation info)
        {
            try
            {
                // Removes the favorite from the shared dictionary and rebuilds the tiles. Any
                // exception is logged instead of propagating into the tile's click handling.
                _favorites.Remove(info);
                RefreshFavoriteTilePanel();
                OnFavoritesHtmlContentChanged();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Changes the selected time frame and the range active html-element
        /// </summary>
        private void RefreshHistoryItem(HistoryAggregation info)
        {
            // GetTimeFrame returns the range stored with this favorite when the key is found in
            // _favorites.
            _bufferedRange = GetTimeFrame(info);

            // With settings visible, the favorite is only selected for editing. The buffered range
            // set above must come first so the rebuilt panel shows it.
            if (_showSettings)
            {
                _aggrCollection.SelectedItem = _aggrCollection.Items.FirstOrDefault(item => item.Value.CompareTo(info) == 0);
                SelectedAggregationInfo = info.Clone() as HistoryAggregation;
                UpdateFavoriteTilesState(info);
            }
            else
            {
                // With settings hidden, a tile click applies the favorite immediately and closes
                // the window.
                OnSelectedValue(info, _bufferedRange);
            }
        }

        /// <summary>
        /// Updates IsActive FavoriteTiles flags and refreshes "ActiveFavoriteTile" css class list values for corresponding html-elements
        /// </summary>
        private void UpdateFavoriteTilesState(HistoryAggregation selectedAggregation)
        {
            if (_favoriteTiles == null)
            {
                return;
            }

            foreach (var tile in _favoriteTiles)
            {
                // Passing null turns every tile off. Otherwise only a tile whose Aggregation
                // compares equal with == is marked active.
                tile.IsActive = (selectedAggregation == null) ? false : tile.Aggregation == selectedAggregation;
            }
        }

        private void OnShowSettings()
        {
            OnSettingsPanelValueChanged(ShowSettings);
        }

        private void OnSettingsPanelValueChanged(bool value)
        {
            if (value)
            {
                // True adds the class and false removes it, and the pin button is synced to match.
                // Both the event path and Initialize call this method.
                Window.Browser.UpdateHtml(Resources.Settings_HideBodyStyle_Html, HtmlAction.AddClass, Resources.Favorites_SettingsClosed_Html);
            }
            else
            {
                Window.Browser.UpdateHtml(Resources.Settings_HideBodyStyle_Html, HtmlAction.RemoveClass, Resources.Favorites_SettingsClosed_Html);
            }

            _pinBtn.Checked = value;
        }

        /// <summary>
        /// Normalizes a time aggregation period to the largest base period that divides it evenly
        /// </summary>
        private HistoryAggregation MakeHistoryAggregation(HistoryAggregation aggregation)
        {
            // Only time-based aggregations are normalized. Any other aggregation is returned
            // unchanged.
            if (aggregation is HistoryAggregationTime aggregationTime)
            {
                var period = aggregationTime.Period;
                var basePeriod = period.BasePeriod;
                var periodMultiplier = period.PeriodMultiplier;

                var allowedBasePeriods = new List<BasePeriod>
                {
                    BasePeriod.Week,
                    BasePeriod.Day,
                    BasePeriod.Hour,
                    BasePeriod.Minute,
                    BasePeriod.Second
                };

                // Candidates are tried from largest to smallest, and the first base period that
                // evenly divides the period's ticks wins.
                foreach (var allowedBasePeriod in allowedBasePeriods)
                {
                    // Candidates whose enum value is not greater than the current base period are
                    // skipped. Which candidates remain therefore depends on BasePeriod's numeric
                    // order.
                    if (allowedBasePeriod <= aggregationTime.Period.BasePeriod)
                    {
                        continue;
                    }

                    if (allowedBasePeriod == aggregationTime.Period.BasePeriod)
                    {
                        continue;
                    }

                    // Example: a 120-minute period is not a whole number of weeks or days, but it
                    // divides evenly into hours, so it becomes Hour with a multiplier of 2 if Hour
                    // passes the enum filter.
                    if (period.Ticks % Period.TicksInBasePeriod(allowedBasePeriod) == 0)
                    {
                        periodMultiplier = Convert.ToInt32(period.Ticks / Period.TicksInBasePeriod(allowedBasePeriod));
                        basePeriod = allowedBasePeriod;
                        break;
                    }
                }

                // Changes the passed aggregation in place. When no candidate divides the period,
                // the original base period and multiplier are written back.
                aggregationTime.Period = new Period(basePeriod, periodMultiplier);
            }
            return aggregation;
        }

        /// <summary>
        /// Applies the selected time frame and closes panel/window
        /// </summary>
        private void OnDelButtonClick(object sender, EventArgs e)
        {
            // Normalizes SelectedAggregationInfo in place before applying it, so the callback
            // receives the normalized period.
            MakeHistoryAggregation(SelectedAggregationInfo);
            OnSelectedValue(SelectedAggregationInfo, _bufferedRange);
        }

        private void OnAggrCollectionValueChanged(ViewController controller)
        {
            // The combo item's value is cloned so edits in the settings panel do not change the
            // drop-down's own instance. A value that is not ICloneable produces null, and the
            // setter then skips the panel rebuild.
            var aggregation = (_aggrCollection.SelectedItem.Value as ICloneable)?.Clone() as HistoryAggregation;
            SelectedAggregationInfo = aggregation;
        }

        /// <summary>
        /// Closes panel/window
        /// </summary>
        private void OnSettingsButtonClick(object sender, EventArgs e)
        {
            // Closes the window without invoking the selection callback.
            Window.Close(PluginClosingContext.ClosingBtn);
        }

        private void OnPinButtonClick(object sender, EventArgs e)
        {
            // Writes the static flag, which notifies every open instance through the static event.
            ShowSettings = _pinBtn.Checked;
        }

        /// <summary>
        /// Adds a selected aggregation to favorites and refresh all html-elements
        /// </summary>
        private void OnFavoriteButtonClick(object sender, EventArgs e)
        {
            // MakeHistoryAggregation returns the same, now normalized, SelectedAggregationInfo
            // instance.
            var aggregation = MakeHistoryAggregation(SelectedAggregationInfo);

            // The overload taking a DateTimeRange is chosen here, so a duplicate means same
            // aggregation, same settings and same range.
            if (IsFavoriteExists(aggregation, _bufferedRange))
            {
                System.Drawing.Point location = _delBtn.Bounds.Location;
                // The follow-up window is placed 43 px above and 7 px left of the button's
                // location.
                location.Y -= 43;
                location.X -= 7;
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Name = Resources.TimeFrameFavoritesPluginType,
                    Parameters = new PluginParameters()
                    .Add(Resources.FancyWindowLocationKey, location)
                    .Add(Resources.FancyWindowCaptionKey, loc._(Resources.Settings_DefaultPanel_Text, null, Resources.PluginLocalizationKeysPrefix))
                    .Add(Resources.FancyWindowContentCloseActionKey, new Action(() => AddFavorite(aggregation)))
                });
                return;
            }

            AddFavorite(aggregation);
        }

        /// <summary>
        /// Returns bool value indicating whether two aggregations and their settings match
        /// </summary>
        private static bool IsFavoriteExists(HistoryAggregation aggregation1, HistoryAggregation aggregation2)
        {
            // Aggregations that do not compare equal are rejected before their settings are
            // examined.
            if (aggregation1.CompareTo(aggregation2) != 0)
            {
                return false;
            }

            IList<SettingItem> settings1 = aggregation1.Settings;
            IList<SettingItem> settings2 = aggregation2.Settings;

            if (settings1.Count != settings2.Count)
            {
                return false;
            }

            // Settings are compared pairwise by position, so the same values in a different order
            // do not match. Each pair must pass both CompareTo, when the value is IComparable, and
            // Equals.
            for (var i = 0; i < settings1.Count; i++)
            {
                var settingValue1 = settings1[i].Value as IComparable;
                var settingValue2 = settings2[i].Value as IComparable;

                if (settingValue1 != null && settingValue1.CompareTo(settingValue2) != 0)
                {
                    return false;
                }

                if (!(settings1[i].Value).Equals(settings2[i].Value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns bool value indicating whether there is a matching favorite
        /// </summary>
        private bool IsFavoriteExists(HistoryAggregation aggregation, DateTimeRange dateTimeRange)
        {
            foreach (var item in _favorites)
            {
                // Linear scan of all favorites. It returns true only when both the aggregation
                // check and the stored range's Equals succeed.
                if (IsFavoriteExists(item.Key, aggregation) && item.Value.Equals(dateTimeRange))
                {
                    return true;
                }
            }
            return false;
        }

        private void AddFavorite(HistoryAggregation aggregation)
        {
            // The key is a clone, so later edits to the selected aggregation cannot change a
            // stored favorite. The range stored is a new DateTimeRange built from the buffered
            // one.
            HistoryAggregation aggr = aggregation.Clone() as HistoryAggregation;
            _favorites[aggr] = new DateTimeRange(_bufferedRange);
            RefreshFavoriteTilePanel();
            OnFavoritesHtmlContentChanged();
        }

        private void OnFavoritesHtmlContentChanged()
        {
            // The empty CSS variant is used when there are no tiles, so the container can show its
            // empty-state styling.
            if (_favoriteTiles.Any())
            {
                Window.Browser.UpdateHtml(Resources.FavoritesText_Html, HtmlAction.SetClass, Resources.Favorites_ContainerCssClassName);
            }
            else
            {
                Window.Browser.UpdateHtml(Resources.FavoritesText_Html, HtmlAction.SetClass, Resources.Favorites_EmptyContainerCssClassName);
            }
        }

        /// <summary>
        /// Changes time frame and close panel/window
        /// </summary>
        private void OnSelectedValue(HistoryAggregation aggrInfo, DateTimeRange dateTimeRange)
        {
            // The callback receives a clone, so it cannot share this window's edited instance. The
            // window closes even when no callback was provided.
            _onSelectedValueCallback?.Invoke(aggrInfo.Clone() as HistoryAggregation, dateTimeRange);
            Window.Close(PluginClosingContext.ClosingBtn);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Gets defaul time frame from history aggregation settings
        /// </summary>
        private static DateTimeRange GetTimeFrame(HistoryAggregation aggregation)
        {
            // Prefers the range stored with a matching favorite. Otherwise it falls back to the
            // first allowed range whose Period equals the aggregation's DefaultRange.
            return _favorites.TryGetValue(aggregation, out var ranges) ? ranges : ChartMvcModel.GetAllowedRangesCache().FirstOrDefault(_ => _.Value.Period.Equals(aggregation.DefaultRange)).Value;
        }

        #endregion
    }
}
