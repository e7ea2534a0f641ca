/*
 * Wraps a platform symbol's message together with its base-currency and quoting-currency asset
 * messages, so they can be edited as a list of setting items and written to XML. A symbol passed
 * to the public constructor, or the GetDefault property (which picks an unused name), fills the
 * three message fields. The Settings getter turns those messages into grouped setting items whose
 * changes need confirmation. The setter matches edited items back by name and writes their values
 * into the same message objects. Getter and setter share the StringTable name keys, so the key
 * used to build an item must match the setter branch that applies it; ToXElement serializes
 * whatever state the messages hold at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using App.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;

namespace HistoricalSymbolsManagerScreenPlugin.Items
{
    /// <summary>
    /// Mutable holder: the Settings getter, the Settings setter and ToXElement all work on the same
    /// three message objects, so edits applied through the setter appear in the next serialization.
    /// </summary>
    internal sealed class HistoricalSymbolSettings : ICustomizable, IXElementSerialization
    {
        /// <summary>
        /// Source of most setting values. Its VariableTickList needs at least one entry, because
        /// index 0 is both read and replaced.
        /// </summary>
        private MessageSymbol _symbolInfoMessage;
        /// <summary>
        /// The getter, setter and ToXElement check both asset messages for null, so a missing asset
        /// only drops its setting items or its XML child.
        /// </summary>
        private MessageAsset _symbolBaseCurrencyInfo;
        private MessageAsset _symbolQuotingCurrencyInfo;

        #region /// Constructors

        /// <summary>
        /// Used only by GetDefault, whose object initializer fills every field right after
        /// construction.
        /// </summary>
        private HistoricalSymbolSettings()
        {
        }

        /// <summary>
        /// Builds messages from the symbol. When the symbol has no Product or QuotingCurrency, the
        /// default asset messages are used instead, so the currency items can still be shown.
        /// </summary>
        public HistoricalSymbolSettings(Symbol s)
        {
            _symbolInfoMessage = s.BuildMessage();
            _symbolBaseCurrencyInfo = s.Product != null ? s.Product.BuildMessage() : GetDefaultProductAsset();
            _symbolQuotingCurrencyInfo = s.QuotingCurrency != null ? s.QuotingCurrency.BuildMessage() : GetDefaultQuotingCurrencyAsset();
        }

        #endregion

        #region /// Properties


        /// <summary>
        /// The getter builds a new list from the current messages on every call. Changing the
        /// returned items has no effect until the list is passed back to the setter.
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                List<SettingItem> _settingItems = new List<SettingItem>();
                // The three separator groups, numbered 10, 20 and 30, split the items into
                // general, price and trade sections.
                SettingItemSeparatorGroup _generalSeparatorGroup = new(string.Empty, 10);
                _settingItems.Add(
                    new SettingItemString(StringTable.쓣(), _symbolInfoMessage.Name)
                    {
                        Text = loc._(StringTable.쓣(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _generalSeparatorGroup
                    });
                _settingItems.Add(
                    new SettingItemString(StringTable.쓇(), _symbolInfoMessage.Description)
                    {
                        Text = loc._(StringTable.쓇(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _generalSeparatorGroup
                    });
                // Choices for the symbol-type selector. Each SelectItem carries a SymbolType as
                // its Value, which the setter casts back to the enum.
                List<SelectItem> _symbolTypeItems = new()
                {
                    new(loc._(StringTable.쒚(), null, StringTable.쒭()), SymbolType.Forex),
                    new(loc._(StringTable.쓊(), null, StringTable.쒭()), SymbolType.Crypto),
                    new(loc._(StringTable.쒈(), null, StringTable.쒭()), SymbolType.CFD),
                    new(loc._(StringTable.쒼(), null, StringTable.쒭()), SymbolType.Option),
                    new(loc._(StringTable.쓰(), null, StringTable.쒭()), SymbolType.Stock),
                    new(loc._(StringTable.쒶(), null, StringTable.쒭()), SymbolType.Spread)
                };
                _symbolTypeItems.Add(new(loc._(StringTable.쒛(), null, StringTable.쒭()), SymbolType.Bond));
                // First throws InvalidOperationException when the message's SymbolType is not one
                // of the seven listed types, so building the list fails for such a symbol.
                _settingItems.Add(new SettingItemSelectorLocalized(StringTable.쒕(), _symbolTypeItems.First(t => t.Value.CompareTo(_symbolInfoMessage.SymbolType) == 0), _symbolTypeItems)
                {
                    Text = loc._(StringTable.쓙(), null, StringTable.쒭()),
                    ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                    SeparatorGroup = _generalSeparatorGroup
                });
                SettingItemSeparatorGroup _pricesSeparatorGroup = new(string.Empty, 20);
                // Reads only the first tick entry. Values are limited to at least 0.00000001 with
                // eight decimals.
                _settingItems.Add(new SettingItemDouble(StringTable.쒔(), _symbolInfoMessage.VariableTickList[0].TickSize)
                {
                    Minimum = 0.00000001,
                    DecimalPlaces = 8,
                    Increment = 0.00000001,
                    Text = loc._(StringTable.쒾(), null, StringTable.쒭()),
                    ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                    SeparatorGroup = _pricesSeparatorGroup
                });
                // Base-currency items are added only when the asset message exists.
                if (_symbolBaseCurrencyInfo is not null)
                {
                    List<object> _baseCurrencyRelationValues = new();
                    // Collects the Forex and Bond select items. The relation uses them to show the
                    // base-currency items only while the symbol-type selector holds one of those
                    // choices.
                    if (_symbolTypeItems.FirstOrDefault(t => (SymbolType)t.Value == SymbolType.Forex) is not null)
                    {
                        _baseCurrencyRelationValues.Add(_symbolTypeItems.First(t => t.Value.CompareTo(SymbolType.Forex) == 0));
                    }
                    if (_symbolTypeItems.FirstOrDefault(t => (SymbolType)t.Value == SymbolType.Bond) is not null)
                    {
                        _baseCurrencyRelationValues.Add(_symbolTypeItems.First(t => t.Value.CompareTo(SymbolType.Bond) == 0));
                    }
                    // The relation is keyed by the same name as the symbol-type selector, so
                    // visibility follows that selector's current choice.
                    SettingItemRelationVisibility _settingItemRelationVisibility = new SettingItemRelationVisibility(StringTable.쒕(), _baseCurrencyRelationValues.ToArray());
                    _settingItems.Add(new SettingItemString(StringTable.쒃(), _symbolBaseCurrencyInfo.Name)
                    {
                        Text = loc._(StringTable.쓅(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _pricesSeparatorGroup,
                        Relation = _settingItemRelationVisibility
                    });
                    _settingItems.Add(new SettingItemDouble(StringTable.쓬(), _symbolBaseCurrencyInfo.MinimumChange)
                    {
                        Increment = 0.01,
                        Minimum = 0.01,
                        DecimalPlaces = 2,
                        Text = loc._(StringTable.쒰(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _pricesSeparatorGroup,
                        Relation = _settingItemRelationVisibility
                    });
                }
                // The quoting-currency items carry no relation, so they appear for every symbol
                // type.
                if (_symbolQuotingCurrencyInfo is not null)
                {
                    _settingItems.Add(new SettingItemString(StringTable.쓁(), _symbolQuotingCurrencyInfo.Name)
                    {
                        Text = loc._(StringTable.쒝(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _pricesSeparatorGroup,
                    });
                    _settingItems.Add(new SettingItemDouble(StringTable.쓦(), _symbolQuotingCurrencyInfo.MinimumChange)
                    {
                        Increment = 0.01,
                        Minimum = 0.01,
                        DecimalPlaces = 2,
                        Text = loc._(StringTable.쒂(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _pricesSeparatorGroup
                    });
                }
                SettingItemSeparatorGroup _tradeInfo = new(string.Empty, 30);
                List<SelectItem> _typeItems = new()
                {
                    new(loc._(StringTable.쒩(), null, StringTable.쒭()), SymbolQuotingType.RealPrice),
                    new(loc._(StringTable.쓉(), null, StringTable.쒭()), SymbolQuotingType.ContractPercentageQuotes)
                };
                // Like the symbol-type selector, First throws when the message's QuotingType is
                // neither RealPrice nor ContractPercentageQuotes.
                _settingItems.Add(new SettingItemSelectorLocalized(StringTable.쒘(), _typeItems.First(t => t.Value.CompareTo(_symbolInfoMessage.QuotingType) == 0), _typeItems)
                {
                    Text = loc._(StringTable.쑿(), null, StringTable.쒭()),
                    ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                    SeparatorGroup = _tradeInfo
                });
                // Lot size is a whole number of at least 1 (zero decimals). It is visible only
                // while the quoting-type selector holds RealPrice.
                _settingItems.Add(
                    new SettingItemDouble(StringTable.쒠(), _symbolInfoMessage.LotSize)
                    {
                        Minimum = 1,
                        DecimalPlaces = 0,
                        Text = loc._(StringTable.쒩(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _tradeInfo,
                        Relation = new SettingItemRelationVisibility(StringTable.쒘(), _typeItems.First(item => (SymbolQuotingType)item.Value == SymbolQuotingType.RealPrice))
                    });
                // Tick cost is the second field of tick entry 0. It is visible only for
                // ContractPercentageQuotes, so lot size and tick cost never show together.
                _settingItems.Add(
                    new SettingItemDouble(StringTable.쒯(), _symbolInfoMessage.VariableTickList[0].TickCost)
                    {
                        Minimum = 0.00000001,
                        DecimalPlaces = 8,
                        Increment = 0.00000001,
                        Text = loc._(StringTable.쓉(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _tradeInfo,
                        Relation = new SettingItemRelationVisibility(StringTable.쒘(), _typeItems.First(item => (SymbolQuotingType)item.Value == SymbolQuotingType.ContractPercentageQuotes))
                    });

                // Lot step, minimum lot and maximum lot share the same 0.00000001 minimum, step
                // and eight-decimal precision.
                _settingItems.Add(
                    new SettingItemDouble(StringTable.쒒(), _symbolInfoMessage.LotStep)
                    {
                        Minimum = 0.00000001,
                        DecimalPlaces = 8,
                        Increment = 0.00000001,
                        Text = loc._(StringTable.쓕(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _tradeInfo
                    });
                _settingItems.Add(
                    new SettingItemDouble(StringTable.쒞(), _symbolInfoMessage.MinLot)
                    {
                        Minimum = 0.00000001,
                        DecimalPlaces = 8,
                        Increment = 0.00000001,
                        Text = loc._(StringTable.쓋(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _tradeInfo
                    });
                _settingItems.Add(
                    new SettingItemDouble(StringTable.쓢쒵(), _symbolInfoMessage.MaxLot)
                    {
                        Minimum = 0.00000001,
                        DecimalPlaces = 8,
                        Increment = 0.00000001,
                        Text = loc._(StringTable.쓢쓢(), null, StringTable.쒭()),
                        ValueChangingBehavior = SettingItemValueChangingBehavior.ConfirmationRequired,
                        SeparatorGroup = _tradeInfo
                    });

                return _settingItems;
            }
            set
            {
                // A null list is rejected outright instead of being treated as "no changes".
                if (value is null)
                {
                    throw new ArgumentNullException(StringTable.쓢쓀());
                }
                // Items are matched by name, so their order does not matter. Unknown names are
                // ignored, and a later item with a repeated name overwrites an earlier one.
                foreach (SettingItem settingItem in value)
                {
                    string name = settingItem.Name;
                    // Items without a name cannot be matched and are skipped.
                    if (name is null)
                    {
                        continue;
                    }
                    if (name == StringTable.쓣())
                    {
                        // "as string" turns a non-string value into null, and that null is stored
                        // as the name.
                        _symbolInfoMessage.Name = settingItem.Value as string;
                    }
                    else if (name == StringTable.쓇())
                    {
                        _symbolInfoMessage.Description = settingItem.Value as string;
                    }
                    else if (name == StringTable.쒕())
                    {
                        // The cast throws if Value is not a SelectItem whose Value is a
                        // SymbolType.
                        _symbolInfoMessage.SymbolType = (TradingPlatform.BusinessLayer.SymbolType)((SelectItem)settingItem.Value).Value;
                    }
                    else if (name == StringTable.쒔())
                    {
                        // Tick entry 0 is rebuilt with the new size and its current cost. The
                        // tick-cost branch does the reverse, so both edits survive in either
                        // order: (0.00001, 0.01) with size 0.0001 gives (0.0001, 0.01), then cost
                        // 0.02 gives (0.0001, 0.02).
                        VariableTick QVariableTick = _symbolInfoMessage.VariableTickList[0];
                        _symbolInfoMessage.VariableTickList[0] = new((double)settingItem.Value, QVariableTick.TickCost);
                    }
                    else if (name == StringTable.쒃())
                    {
                        // Without a base asset message the edit is dropped; in that case the
                        // getter never produced this item.
                        if (_symbolBaseCurrencyInfo is not null)
                        {
                            _symbolBaseCurrencyInfo.Name = settingItem.Value as string;
                        }
                    }
                    else if (name == StringTable.쓬())
                    {
                        if (_symbolBaseCurrencyInfo is not null)
                        {
                            // Unboxing with (double) throws InvalidCastException if Value is any
                            // other boxed numeric type.
                            _symbolBaseCurrencyInfo.MinimumChange = (double)settingItem.Value;
                        }
                    }
                    else if (name == StringTable.쓁())
                    {
                        if (_symbolQuotingCurrencyInfo is not null)
                        {
                            _symbolQuotingCurrencyInfo.Name = settingItem.Value as string;
                        }
                    }
                    else if (name == StringTable.쓦())
                    {
                        if (_symbolQuotingCurrencyInfo is not null)
                        {
                            _symbolQuotingCurrencyInfo.MinimumChange = (double)settingItem.Value;
                        }
                    }
                    else if (name == StringTable.쒘())
                    {
                        _symbolInfoMessage.QuotingType = (TradingPlatform.BusinessLayer.SymbolQuotingType)((SelectItem)settingItem.Value).Value;
                    }
                    else if (name == StringTable.쒠())
                    {
                        // LotSize is written even if the item was hidden by its quoting-type
                        // relation, as long as the item is in the list.
                        _symbolInfoMessage.LotSize = (double)settingItem.Value;
                    }
                    else if (name == StringTable.쒯())
                    {
                        VariableTick PriceQVariableTick = _symbolInfoMessage.VariableTickList[0];
                        _symbolInfoMessage.VariableTickList[0] = new(PriceQVariableTick.TickSize, (double)settingItem.Value);
                    }
                    else if (name == StringTable.쒒())
                    {
                        _symbolInfoMessage.LotStep = (double)settingItem.Value;
                    }
                    else if (name == StringTable.쒞())
                    {
                        _symbolInfoMessage.MinLot = (double)settingItem.Value;
                    }
                    else if (name == StringTable.쓢쒵())
                    {
                        _symbolInfoMessage.MaxLot = (double)settingItem.Value;
                    }
                }
            }
        }

        public static HistoricalSymbolSettings GetDefault
        {
            get
            {
                // Builds the first unused name of the form pattern plus a number, checked against
                // every existing historical symbol name.
                string pattern = StringTable.쓢쓴();
                // A HashSet gives constant-time lookups. With the default string comparer, names
                // are compared by exact, case-sensitive match.
                HashSet<string> existingNames = new(Core.Instance.HistoricalSymbols.Select(t => t.Name));
                // Suffixes are tried from 1 upward. If the names "<pattern>1" and "<pattern>2"
                // already exist, the new name becomes "<pattern>3".
                for (int suffix = 1; suffix < int.MaxValue; suffix++)
                {
                    string name = $"{pattern}{suffix}";
                    if (!existingNames.Contains(name))
                    {
                        pattern = name;
                        break;
                    }
                }
                // A new Guid becomes the symbol id. The defaults describe a Forex real-price
                // symbol with one tick entry (size 0.00001, cost 0.01), lot size 10000 and lot
                // step, minimum lot and maximum lot all 0.01. The asset ids reuse the same keys as
                // the Id of the default asset messages assigned below.
                return new HistoricalSymbolSettings
                {
                    _symbolInfoMessage = new MessageSymbol(Guid.NewGuid().ToString())
                    {
                        Name = pattern,
                        Description = string.Empty,
                        SymbolType = TradingPlatform.BusinessLayer.SymbolType.Forex,
                        VariableTickList = new List<VariableTick>()
                        {
                            new(tickSize: 0.00001, tickCost: 0.01),
                        },
                        QuotingType = SymbolQuotingType.RealPrice,
                        LotSize = 10000,
                        LotStep = 0.01,
                        MaxLot = 0.01,
                        MinLot = 0.01,
                        QuotingCurrencyAssetID = StringTable.쓢쒇(),
                        ProductAssetId = StringTable.쓢쑻()
                    },
                    _symbolQuotingCurrencyInfo = GetDefaultQuotingCurrencyAsset(),
                    _symbolBaseCurrencyInfo = GetDefaultProductAsset()
                };
            }
        }
        /// <summary>
        /// Default quoting asset. Its MinimumChange of 0.01 equals the lowest value the matching
        /// setting item allows.
        /// </summary>
        private static MessageAsset GetDefaultQuotingCurrencyAsset()
        {
            return new MessageAsset()
            {
                Id = StringTable.쓢쒇(),
                Name = StringTable.쓢쒁(),
                MinimumChange = 0.01,
            };
        }
        /// <summary>
        /// Default base asset. Its Id key matches the default symbol's ProductAssetId.
        /// </summary>
        private static MessageAsset GetDefaultProductAsset()
        {
            return new MessageAsset()
            {
                Id = StringTable.쓢쑻(),
                Name = StringTable.쓢쓺(),
                MinimumChange = 0.01,
            };
        }
        #endregion

        #region /// IXElementSerialization

        /// <summary>
        /// The root element is named after the runtime type. Each asset element is wrapped in its
        /// own named child, and the symbol message element is appended last.
        /// </summary>
        public XElement ToXElement()
        {
            XElement xElement = new XElement(GetType().Name);
            if (_symbolBaseCurrencyInfo is not null)
            {
                xElement.Add(new XElement(StringTable.쓢쓠(), _symbolBaseCurrencyInfo.ToXElement()));
            }
            if (_symbolQuotingCurrencyInfo is not null)
            {
                xElement.Add(new XElement(StringTable.쓢쒤(), _symbolQuotingCurrencyInfo.ToXElement()));
            }
            xElement.Add(_symbolInfoMessage.ToXElement());
            return xElement;
        }

        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
        }

        #endregion
    }
}
