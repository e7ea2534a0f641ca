/*
 * Groups paper modify requests under one strategy name and group id, and gives the group a
 * temporary id. A group with no strategy counts as custom. SetGroupId keeps each held request's
 * StrategyId matching the group id.
 */
using global::OptionAnalyticsPanel.Business;
using System;
using System.Collections.Generic;
using global::OptionAnalyticsPanel.Common;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Business.Models
{
	internal class TradingTempOrderGroup
	{
		/// <summary>
		/// Runs the two-argument constructor first, so the name, id, empty request list and
		/// temporary id are set before Strategy is stored.
		/// </summary>
		public TradingTempOrderGroup(string strategyName, string groupId, OptionStrategy strategy) : this(strategyName, groupId)
		{
			Strategy = strategy;
		}

		public TradingTempOrderGroup(string strategyName, string groupId)
		{
			StrategyName = strategyName;
			GroupId = groupId;
			Requests = new List<PaperModifyRequest>();
			// Keeps the first 20 characters of the default 36-character GUID text, hyphens
			// included, so the temporary id has a fixed length of 20.
			TradingTempId = Guid.NewGuid().ToString().Substring(0, 20);
		}

		public OptionStrategy Strategy { get; private set; }

		public List<PaperModifyRequest> Requests { get; private set; }

		public long CurrentIndex { get; internal set; }

		public string StrategyName { get; private set; }

		public bool IsCustomGroup
		{
			get
			{
				return Strategy == null;
			}
		}

		public string FormattedGroupName
		{
			get
			{
				// With StrategyName "Spread" and CurrentIndex 2, this gives "Spread", then the
				// separator, then "2".
				return StrategyName + teldarix.QuantUtils.GroupNameSeparator() + CurrentIndex;
			}
		}

		public string GroupId { get; private set; }

		public string TradingTempId { get; private set; }

		/// <summary>
		/// Rewrites StrategyId only on requests already in the list. Requests added after this call
		/// keep whatever StrategyId they were given.
		/// </summary>
		internal void SetGroupId(string groupId)
		{
			GroupId = groupId;
			foreach (PaperModifyRequest paperModifyRequest in Requests)
			{
				paperModifyRequest.StrategyId = groupId;
			}
		}

		internal void SetTradingTempId(string tradingTempId)
		{
			TradingTempId = tradingTempId;
		}
	}
}
