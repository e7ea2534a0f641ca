/*
 * Turns one AccountInfo report into a platform MessageAccount, with the balance taken from the
 * cached balance map and an additional-info grid holding risk settings, identifiers, the shared
 * user profile and session counters. The one method here pushes the account's currency as an asset
 * message right away, but only returns the account, leaving the caller to deliver it. Row ids,
 * groups and localization keys all come from calls on n, so rows differ only by those returned
 * values and by their sort indexes.
 */
namespace GarmevioVendor;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

using com.omnesys.rapi;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;

using n = a.n;

public sealed partial class GarmevioVendor : Vendor
{
	/// <summary>
	/// Builds the platform account for one account report and registers its currency as an asset
	/// first. Values from userProfileInfo are shared across accounts, so every account built here shows the same
	/// profile and session rows.
	/// </summary>
	private MessageAccount BuildMessageAccount(AccountInfo accountInfo)
	{
		// Every call pushes this asset again, so accounts that share a currency each push an
		// identical asset message with the currency code as both id and name. MinimumChange of
		// 1e-2 makes 0.01 the smallest step of that asset. The push happens before the grid is
		// built, so if a later read of RmsInfo or AutoLiquidateInfo throws, the asset has already
		// gone out and no account is returned.
		PushMessage(new MessageAsset()
		{
			Id = accountInfo.RmsInfo.Currency,
			Name = accountInfo.RmsInfo.Currency,
			MinimumChange = 1e-2
		});
		// Post-increment numbering: the first row gets 1010 and each following row with
		// sortIndex++ gets the next number. The 10 identifier and risk rows take 1010 to 1019, the
		// 15 profile rows 1020 to 1034 and the 15 session-count rows 1035 to 1049. The seven
		// auto-liquidation rows at the end use fixed values 1080 to 1086 instead. Adding numbered
		// rows is safe while there are at most 70 of them; a 71st would reach 1080 and tie with
		// the first fixed row.
		var sortIndex = 1010;
		// The return value is ignored. On a miss TryGetValue leaves balance at default(double), so
		// an account with no cached entry shows a balance of 0. That looks the same as a real zero
		// balance. The balance is read once here, so later updates to the map do not reach an
		// account that was already built.
		accountBalances.TryGetValue(accountInfo.AccountId, out double balance);
		// AccountName comes from AccountNameOrId, which receives the id as well as the name.
		var account = new MessageAccount()
		{
			AccountId = accountInfo.AccountId,
			AccountName = AccountNameOrId(accountInfo.AccountName, accountInfo.AccountId),
			AssetId = accountInfo.RmsInfo.Currency,
			Balance = balance
		};
		// A fresh list is made on each call, but the profile and session values are read from
		// userProfileInfo at this moment and stored as plain values, so each account shows a
		// snapshot of the profile taken when it was built. accountInfo.RmsInfo and
		// accountInfo.AutoLiquidateInfo are read without null checks, so both must be present. The
		// fixed-index auto-liquidation rows use the same group as the earlier risk rows, yet sort
		// after the session counters because of their higher indexes. Five of them share one
		// tooltip key with the maximum-order-quantity row. The last two rows show 0 when the
		// threshold value is flagged unused or the default commission is NaN.
		account.AccountAdditionalInfo = new List<AdditionalInfoItem>
		{
			new()
			{
				// When userProfileInfo is null, the profile string rows below get null values and the session
				// count rows get 0. Null and 0 therefore cannot tell apart "not loaded" from "zero
				// sessions".
				Id = n.쓢쒽(),
				GroupInfo = n.쓢쓨(),
				NameKey = loc.key(n.쓢쒎()),
				ToolTipKey = loc.key(n.쓢쓔()),
				DataType = ComparingType.String,
				Value = accountInfo.FcmId,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓓(),
				GroupInfo = n.쓢쓨(),
				NameKey = loc.key(n.쓢쓫()),
				ToolTipKey = loc.key(n.쓢쑼()),
				DataType = ComparingType.String,
				Value = accountInfo.IbId,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒬(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓢쒬()),
				ToolTipKey = loc.key(n.쓢쒨()),
				DataType = ComparingType.String,
				Value = accountInfo.RmsInfo.Status,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓱(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓢쓱()),
				ToolTipKey = loc.key(n.쓢쓃()),
				DataType = ComparingType.String,
				Value = accountInfo.RmsInfo.Algorithm,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒡(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓢쒪()),
				ToolTipKey = loc.key(n.쓢쓟()),
				DataType = ComparingType.Double,
				Value = accountInfo.RmsInfo.MinAccountBalance,
				FormatingType = AdditionalInfoItemFormatingType.Currency,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒣(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓢쓆()),
				ToolTipKey = loc.key(n.쓢쓲()),
				DataType = ComparingType.Double,
				Value = accountInfo.RmsInfo.MinMarginBalance,
				FormatingType = AdditionalInfoItemFormatingType.Currency,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓥(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓢쒺()),
				ToolTipKey = loc.key(n.쓢쒧()),
				DataType = ComparingType.Double,
				Value = accountInfo.RmsInfo.LossLimit,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓚(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓢쓣()),
				ToolTipKey = loc.key(n.쓢쒭()),
				DataType = ComparingType.Long,
				Value = accountInfo.RmsInfo.BuyLimit,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓇(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓢쒚()),
				ToolTipKey = loc.key(n.쓢쓊()),
				DataType = ComparingType.Long,
				Value = accountInfo.RmsInfo.SellLimit,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒈(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓢쒼()),
				ToolTipKey = loc.key(n.쓢쓰()),
				DataType = ComparingType.Long,
				Value = accountInfo.RmsInfo.MaxOrderQty,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒶(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쒶()),
				ToolTipKey = loc.key(n.쓢쒶()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.User,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒕(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쒕()),
				ToolTipKey = loc.key(n.쓢쒕()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.UserType,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓙(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쓙()),
				ToolTipKey = loc.key(n.쓢쓙()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.FirstName,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒔(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쒔()),
				ToolTipKey = loc.key(n.쓢쒔()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.LastName,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒾(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쒾()),
				ToolTipKey = loc.key(n.쓢쒾()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.Address1,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒃(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쒃()),
				ToolTipKey = loc.key(n.쓢쒃()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.Address2,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓅(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쓅()),
				ToolTipKey = loc.key(n.쓢쓅()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.City,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓬(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쓬()),
				ToolTipKey = loc.key(n.쓢쓬()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.StateProvinceRegion,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒰(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쒰()),
				ToolTipKey = loc.key(n.쓢쒰()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.PostalCode,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓁(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쓁()),
				ToolTipKey = loc.key(n.쓢쓁()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.Country,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒝(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쒝()),
				ToolTipKey = loc.key(n.쓢쒝()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.ResidencePhone,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓦(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쓦()),
				ToolTipKey = loc.key(n.쓢쓦()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.WorkPhone,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒂(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쒂()),
				ToolTipKey = loc.key(n.쓢쒂()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.MobilePhone,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쒩(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쒩()),
				ToolTipKey = loc.key(n.쓢쒩()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.FaxPhone,
				SortIndex = sortIndex++
			},
			new()
			{
				Id = n.쓢쓉(),
				GroupInfo = n.쓢쒛(),
				NameKey = loc.key(n.쓢쓉()),
				ToolTipKey = loc.key(n.쓢쓉()),
				DataType = ComparingType.String,
				Value = userProfileInfo?.Email,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓢쒘(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓢쒘()),
				ToolTipKey = loc.key(n.쓢쒘()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.CurrentHistorySessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓢쒠(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓢쒠()),
				ToolTipKey = loc.key(n.쓢쒠()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.CurrentMarketDataSessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓢쒯(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓢쒯()),
				ToolTipKey = loc.key(n.쓢쒯()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.CurrentOrdersSessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓢쒒(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓢쒒()),
				ToolTipKey = loc.key(n.쓢쒒()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.CurrentPnlSessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓢쓕(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓢쓕()),
				ToolTipKey = loc.key(n.쓢쓕()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.CurrentRepositorySessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓢쒞(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓢쒞()),
				ToolTipKey = loc.key(n.쓢쒞()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.PeakHistorySessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓢쓋(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓢쓋()),
				ToolTipKey = loc.key(n.쓢쓋()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.PeakMarketDataSessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓀쒵(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓀쒵()),
				ToolTipKey = loc.key(n.쓀쒵()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.PeakOrdersSessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓀쓢(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓀쓢()),
				ToolTipKey = loc.key(n.쓀쓢()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.PeakPnlSessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓀쓀(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓀쓀()),
				ToolTipKey = loc.key(n.쓀쓀()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.PeakRepositorySessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓀쓴(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓀쓴()),
				ToolTipKey = loc.key(n.쓀쓴()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.MaxHistorySessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓀쒇(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓀쒇()),
				ToolTipKey = loc.key(n.쓀쒇()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.MaxMarketDataSessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓀쑻(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓀쑻()),
				ToolTipKey = loc.key(n.쓀쑻()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.MaxOrdersSessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓀쒁(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓀쒁()),
				ToolTipKey = loc.key(n.쓀쒁()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.MaxPnlSessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓀쓺(),
				GroupInfo = n.쓢쑿(),
				NameKey = loc.key(n.쓀쓺()),
				ToolTipKey = loc.key(n.쓀쓺()),
				DataType = ComparingType.Integer,
				Value = userProfileInfo?.MaxRepositorySessionCount ?? 0,
				SortIndex = sortIndex++
			},
			new ()
			{
				Id = n.쓀쓠(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓀쒤()),
				ToolTipKey = loc.key(n.쓢쓰()),
				DataType = ComparingType.String,
				Value = accountInfo.RmsInfo.AutoLiquidate,
				SortIndex = 1080
			},
			new ()
			{
				Id = n.쓀쓖(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓀쓯()),
				ToolTipKey = loc.key(n.쓢쓰()),
				DataType = ComparingType.String,
				Value = accountInfo.RmsInfo.AutoLiquidateCriteria,
				SortIndex = 1081
			},
			new ()
			{
				Id = n.쓀쒉(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓀쒊()),
				ToolTipKey = loc.key(n.쓢쓰()),
				DataType = ComparingType.Double,
				Value = accountInfo.RmsInfo.AutoLiquidateMaxMinAccountBalance,
				SortIndex = 1082
			},
			new ()
			{
				Id = n.쓀쓏(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓀쒹()),
				ToolTipKey = loc.key(n.쓢쓰()),
				DataType = ComparingType.Double,
				Value = accountInfo.RmsInfo.AutoLiquidateThreshold,
				SortIndex = 1083
			},
			new ()
			{
				Id = n.쓀쒜(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓀쒌()),
				ToolTipKey = loc.key(n.쓢쓰()),
				DataType = ComparingType.String,
				Value = accountInfo.RmsInfo.DisableOnAutoLiquidate,
				SortIndex = 1084
			},
			new ()
			{
				Id = n.쓀쒿(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓀쓮()),
				ToolTipKey = loc.key(n.쓀쑾()),
				DataType = ComparingType.Double,
				Value = accountInfo.AutoLiquidateInfo.AutoLiquidateThresholdCurrentValue.Use ? accountInfo.AutoLiquidateInfo.AutoLiquidateThresholdCurrentValue.Value : 0,
				SortIndex = 1085
			},
			new ()
			{
				Id = n.쓀쓎(),
				GroupInfo = n.쓇(),
				NameKey = loc.key(n.쓀쓤()),
				ToolTipKey = loc.key(n.쓀쒮()),
				DataType = ComparingType.Double,
				Value = !double.IsNaN(accountInfo.RmsInfo.DefaultCommission) ? accountInfo.RmsInfo.DefaultCommission : 0,
				FormatingType = AdditionalInfoItemFormatingType.Currency,
				SortIndex = 1086
			}
		};
		// The account leaves this method unpushed, unlike the asset above, so it reaches the
		// platform only if the caller pushes or returns it. Each call builds a new MessageAccount.
		// Calling it twice for the same report gives two separate objects with equal content but
		// their own lists, and the matching asset message is pushed again each time.
		return account;
	}
}
