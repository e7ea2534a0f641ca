/*
 * Keeps a keyed set of table rows describing one account and answers cell lookups for them.
 * SetAccount rebuilds the rows from a fixed default set, the account's AdditionalInfo and two
 * editable rows backed by custom account properties, then raises ItemsChanged. After that, account
 * updates either add rows and raise ItemsChanged or only refresh existing rows and raise
 * ValuesUpdated. Privacy or custom-property changes also raise ValuesUpdated. The table reads each
 * cell through GetValue, GetGroupName and GetSortIndex, which go by the row key and the current
 * account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppResources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.VerticalTable;

namespace AccountDetailsData
{
   #region account properties

   internal class AccountDetailsDataProvider : IDisposable, ITableItemDataProvider
   {
      public const string GeneralGroup = "#10.General";
      public const string MarginGroup = "#20.Margin";
      public const string AccountActivityGroup = "#30.Account activity";
      public const string InfoGroup = "#80.Info";
      /// <summary>
      /// Expression-bodied, so each access builds a new dictionary with new row objects; SetAccount
      /// can change Hidden on its rows without affecting later builds.
      /// </summary>
      static Dictionary<string, VerticalTableInfoItem> DefaultAccountDetails => new Dictionary<string, VerticalTableInfoItem>()
      {
         { StringResources.쑽(),  new VerticalTableInfoItem() { Key = StringResources.쑽(), ItemName = loc.key(StringResources.쑽()), Hidden = false, Visible = true, GroupName = StringResources.쒿(), SortIndex = 0,    ToolTip = loc.key(StringResources.쓈()), FormatingType = AdditionalInfoItemFormatingType.Price} },
         { StringResources.쓛(), new VerticalTableInfoItem() { Key = StringResources.쓛(), ItemName = loc.key(StringResources.쓸()), Hidden = false, Visible = true, GroupName = StringResources.쓎(), SortIndex = 10,   ToolTip = loc.key(StringResources.쒄())} },
         { StringResources.쒓(), new VerticalTableInfoItem() { Key = StringResources.쒓(), ItemName = loc.key(StringResources.쒦()), Hidden = false, Visible = true, GroupName = StringResources.쓎(), SortIndex = 400, ToolTip = loc.key(StringResources.쓧())} },
         { StringResources.쓗(), new VerticalTableInfoItem() { Key = StringResources.쓗(), ItemName = loc.key(StringResources.쓗()), Hidden = false, Visible = true, GroupName = StringResources.쓎(), SortIndex = 500, ToolTip = loc.key(StringResources.쒷())} },
         { StringResources.쓝(), new VerticalTableInfoItem() { Key = StringResources.쓝(), ItemName = loc.key(StringResources.쒙()), Hidden = false, Visible = true, GroupName = StringResources.쓎(), SortIndex = 600, ToolTip = loc.key(StringResources.쓍())}}
      };

      /// <summary>
      /// Builds a new list on each call, but the row objects in it are the ones this provider keeps
      /// updating.
      /// </summary>
      public List<VerticalTableInfoItem> AccountDetails => items.Values.ToList();
      Account account;
      /// <summary>
      /// Rows keyed by their Key or AdditionalInfo Id; the same key from several sources updates
      /// one row rather than adding a duplicate.
      /// </summary>
      readonly Dictionary<string, VerticalTableInfoItem> items;
      public event Action ItemsChanged;
      public event Action ValuesUpdated;

      /// <summary>
      /// The two subscriptions made here are removed only in Dispose.
      /// </summary>
      public AccountDetailsDataProvider()
      {
         items = new Dictionary<string, VerticalTableInfoItem>();
         Application.Instance.PrivacySettings.ParametersChanged += OnParametersChanged;
         Core.Instance.CustomAccountPropertiesProvider.ParametersChanged += OnParametersChanged;
      }

      /// <summary>
      /// Detaches from both global providers and from the current account so this instance stops
      /// receiving their events.
      /// </summary>
      public void Dispose()
      {
         Application.Instance.PrivacySettings.ParametersChanged -= OnParametersChanged;
         Core.Instance.CustomAccountPropertiesProvider.ParametersChanged -= OnParametersChanged;
         if (account != null)
            account.Updated -= OnAccountUpdated;
      }

      /// <summary>
      /// newAccount must be non-null, since it is subscribed to and read right away.
      /// </summary>
      public void SetAccount(Account newAccount)
      {
         // Detaching from the previous account first keeps a single Updated subscription, so
         // updates from an account no longer shown do not reach this provider.
         if (account != null)
            account.Updated -= OnAccountUpdated;
         account = newAccount;
         account.Updated += OnAccountUpdated;

         // Rows are rebuilt from scratch, so rows that only the previous account's AdditionalInfo
         // added are dropped.
         items.Clear();

         foreach (var (key, value) in DefaultAccountDetails)
         {
            items.Add(key, value);
            // Every default row starts visible; only the StringResources.쓛() row of a Hedging
            // account is hidden.
            items[key].Hidden = false;

            if (account.NettingType == NettingType.Hedging && key == StringResources.쓛())
               items[key].Hidden = true;
         }

         if (account.AdditionalInfo != null)
            foreach (var item in account.AdditionalInfo)
            {
               // An AdditionalInfo item whose Id equals a default key updates that default row
               // instead of adding a second one.
               if (!items.TryGetValue(item.Id, out var accountInfo))
                  items[item.Id] = accountInfo = new VerticalTableInfoItem();
               accountInfo.UpdateBy(item);
            }

         {
            const ComparingType type = ComparingType.String;
            AdditionalInfoItem additionalInfoItem;
            VerticalTableInfoItem verticalTableInfo;
            // Read through the custom properties provider rather than the account; a null result
            // becomes the row's initial value as it is.
            var accountCategory = Core.Instance.CustomAccountPropertiesProvider.GetProperty(newAccount, StringResources.쓞()) as string;
            {
               // Places the row right after the StringResources.쓗() default row: with the defaults
               // above that is 500 + 1 = 501; the literal 501 applies only if that key is absent.
               var newIndx = DefaultAccountDetails.ContainsKey(StringResources.쓗()) ? DefaultAccountDetails.FirstOrDefault(x => x.Key == StringResources.쓗()).Value.SortIndex + 1 : 501;

               // The setter callback captures newAccount, so an edit in this row is written to the
               // account that was current when the rows were built.
               additionalInfoItem = new AdditionalInfoItem
               {
                  Id = StringResources.쓞(),
                  NameKey = loc._(StringResources.쓐(), comment: StringResources.쓄()),
                  ToolTipKey = loc._(StringResources.쓐(), comment: StringResources.쓄()),
                  GroupInfo = StringResources.쓎(),
                  SortIndex = newIndx,
                  DataType = type,
                  Value = accountCategory,
                  EditingInfo = new EditingInfo
                  {
                     SettingItem = new SettingItemString(StringResources.쓞(), accountCategory) { Text = loc._(StringResources.쓐(), comment: StringResources.쓄()) },
                     ValueChanged = item => Core.Instance.CustomAccountPropertiesProvider.SetProperty(newAccount, StringResources.쓞(), item.Value as string)
                  },
               };

               // If the account's AdditionalInfo already produced a row with this Id, that row is
               // overwritten by this item.
               if (!items.TryGetValue(additionalInfoItem.Id, out verticalTableInfo))
                  items[additionalInfoItem.Id] = verticalTableInfo = new VerticalTableInfoItem();

               verticalTableInfo.UpdateBy(additionalInfoItem);
            }


            {
               // The lock state is held as the text of a bool, the form the selector value takes.
               var isLocked = newAccount.IsLocked().ToString();
               {
                  // Same computation as the row above, so with the shown defaults this row also
                  // gets 501; 502 is only the fallback.
                  var newIndx = DefaultAccountDetails.ContainsKey(StringResources.쓗()) ? DefaultAccountDetails.FirstOrDefault(x => x.Key == StringResources.쓗()).Value.SortIndex + 1 : 502;
                  var item = new AdditionalInfoItem
                  {
                     Id = StringResources.쒲(),
                     NameKey = loc._(StringResources.쒟(), comment: StringResources.쓄()),
                     ToolTipKey = loc._(StringResources.쒟(), comment: StringResources.쓄()),
                     GroupInfo = StringResources.쓎(),
                     SortIndex = newIndx,
                     DataType = type,
                     Value = isLocked,
                     EditingInfo = new EditingInfo
                     {
                        SettingItem = new SettingItemSelector(StringResources.쒑(), isLocked, [StringResources.쒫(), StringResources.쓳()]) { Text = loc._(StringResources.쒟(), comment: StringResources.쓄()) },
                        ValueChanged = item =>
                        {
                           // bool.Parse throws unless the selected string is a boolean literal, so
                           // the selector's options must parse as bool.
                           var val = bool.Parse(item.Value as string);
                           Core.Instance.CustomAccountPropertiesProvider.SetProperty(newAccount, StringResources.쒲(), val);
                        },
                     },
                  };

                  if (!items.TryGetValue(item.Id, out var accountInfo))
                     items[item.Id] = accountInfo = new VerticalTableInfoItem();

                  accountInfo.UpdateBy(item);
               }

               // Raised once after all rows are in place, so listeners see the complete set.
               ItemsChanged?.Invoke();
            }
         }
      }

      /// <summary>
      /// Rows are only added or updated here, never removed; a single new Id makes the whole update
      /// count as a structural change.
      /// </summary>
      void OnAccountUpdated(Account updatedAccount)
      {
         var isNew = false;
         if (updatedAccount.AdditionalInfo != null)
            foreach (var item in updatedAccount.AdditionalInfo)
            {
               if (!items.TryGetValue(item.Id, out var accountInfo))
               {
                  items[item.Id] = accountInfo = new VerticalTableInfoItem();
                  isNew = true;
               }
               accountInfo.UpdateBy(item);
            }

         // ItemsChanged when at least one row was added, otherwise only ValuesUpdated, so a plain
         // value change does not rebuild the row set.
         if (isNew)
            ItemsChanged?.Invoke();
         else
            ValuesUpdated?.Invoke();
      }

      /// <summary>
      /// Returns the raw value and its display text; with RequireFormattedValue false the text can
      /// stay null where no branch set it.
      /// </summary>
      public (object, string) GetValue(string key, bool RequireFormattedValue = true)
      {
         string text = null;
         object rawValue = null;

         // Without an account every key yields (null, null).
         if (account == null)
            return (rawValue, text);

         // Guards with when are used because the keys come from method calls and cannot be case
         // constants.
         switch (key)
         {
            case var _ when key == StringResources.쑽():
               rawValue = account.Balance;
               text = account.AccountCurrency?.FormatPriceWithCurrency(account.Balance);
               break;
            case var _ when key == StringResources.쓛():
               rawValue = account.NettingType;
               text = account.NettingType.GetDescription();
               break;
            case var _ when key == StringResources.쓗():
               // With HideAccountName set, the name passes through ProcessAccountName; text stays
               // null here and is filled from rawValue at the end.
               if (Application.Instance.PrivacySettings.HideAccountName)
                  rawValue = Application.Instance.PrivacySettings.ProcessAccountName(account.Name);
               else
                  rawValue = account.Name;
               break;
            case var _ when key == StringResources.쒓():
               if (Application.Instance.PrivacySettings.HideAccountName)
                  rawValue = Application.Instance.PrivacySettings.ProcessAccountName(account.Id);
               else
                  rawValue = account.Id;
               break;
            case var _ when key == StringResources.쓝():
               rawValue = account.AccountCurrency?.Name;
               break;
            case var _ when key == StringResources.쓞():
               rawValue = Core.Instance.CustomAccountPropertiesProvider.GetProperty(account, StringResources.쓞());
               break;
            case var _ when key == StringResources.쒲(): // is locked
               rawValue = account.IsLocked().ToString();
               break;
            default:
               // Any other key is looked up in the account's AdditionalInfo; a key found nowhere
               // returns (null, null).
               if (account.AdditionalInfo?.TryGetItem(key, out var item) == true)
               {
                  // A formatting description supplies the text directly, and rawValue stays null
                  // in that case.
                  if (item.FormattingDescription != null)
                     text = item.FormattingDescription.GetFormattedData();
                  else
                  {
                     rawValue = item.Value;
                     switch (item.FormatingType)
                     {
                        case AdditionalInfoItemFormatingType.Price:
                           // A non-double value leaves text null, so the end falls back to the
                           // value's ToString when formatted text is required.
                           text = item.Value is double price ? account.AccountCurrency.FormatPriceWithCurrency(price) : null;
                           break;

                        case AdditionalInfoItemFormatingType.Info:
                           text = $"{item.Value}{StringResources.쓌()}";
                           break;

                        case AdditionalInfoItemFormatingType.ListItem:

                           // ListItem formatting applies only to Double data; other types get
                           // their text from ToString at the end.
                           if (item.DataType != ComparingType.Double)
                              break;

                           // The cast relies on DataType being Double for this item.
                           var doubleValue = (double)item.Value;
                           // With a CustomAssetID the asset is searched in the account's
                           // connection; when it is not found, or there is no ID, the number is
                           // formatted with maximum precision and no currency.
                           if (!string.IsNullOrEmpty(item.CustomAssetID))
                           {
                              var connection = Core.Instance.Connections[account.ConnectionId];
                              var customAsset = connection?.BusinessObjects.Assets.FirstOrDefault(asset => asset.Id == item.CustomAssetID);
                              if (customAsset != null)
                              {
                                 text = customAsset.FormatPriceWithCurrency(doubleValue);
                                 break;
                              }
                              else
                                 text = doubleValue.FormatPriceWithMaxPrecision();
                           }
                           else
                              text = doubleValue.FormatPriceWithMaxPrecision();
                           break;

                        case AdditionalInfoItemFormatingType.Default:
                           // NaN shows as a fixed resource string instead of a number; non-double
                           // values fall back to ToString.
                           if (rawValue is double val)
                              text = double.IsNaN(val) ? StringResources.쓑() : val.FormatPriceWithMaxPrecision();
                           break;
                     }
                  }
               }
               break;
         }
         // Gives every non-null value a text when formatted output is requested.
         if (RequireFormattedValue && text == null && rawValue != null)
            text = rawValue.ToString();

         return (rawValue, text);
      }

      /// <summary>
      /// Unknown keys go to the group used by the first default row.
      /// </summary>
      public string GetGroupName(string key) => items.ContainsKey(key) ? items[key].GroupName : StringResources.쒿();
      /// <summary>
      /// Unknown keys sort at 1000, after every default index shown here.
      /// </summary>
      public int GetSortIndex(string key) => items.ContainsKey(key) ? items[key].SortIndex : 1000;
      /// <summary>
      /// Privacy or custom-property changes can alter shown values such as the processed account
      /// name and the custom property rows, so only values are refreshed.
      /// </summary>
      void OnParametersChanged()
      {
         ValuesUpdated?.Invoke();
      }
   }

   #endregion account properties
}
