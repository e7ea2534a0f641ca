/*
 * Holds the copy-trading bot's options and converts them to and from the platform's SettingItem
 * list. The constructor sets defaults, and the Settings getter builds four items from the current
 * values. The Settings setter reads a received list back into the properties, whose setters are
 * private, so nothing outside this class changes them. Two shared visibility relations tie three
 * of the items to the values 0 and 1 of one related setting.
 */
namespace LocalCopyTradingPanel.Misc;

using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

public class LocalCopyTradingBotSettings : ICustomizable
{
	public const string ALGORITHM_TYPE = "algorithmType";

	private bool postSynchronizationEnabled;
	private int postSynchronizationDelayMs;
	private bool includeExistingPositionsEnabled;
	private bool forceExecutingEnabled;
	private int forceExecutingDelayMs;
	private bool debugLogsEnabled;

	/// <summary>
	/// Shared by all instances. SettingItemRelationVisibility keeps an item visible only while the
	/// related setting holds 0 here and 1 on the next line. The post-synchronization item uses this
	/// one, and the existing-positions and force-executing items use the other.
	/// </summary>
	private static readonly SettingItemRelation firstAlgorithmTypeRelation = new SettingItemRelationVisibility(a.bd.쓀쑻(), 0);
	private static readonly SettingItemRelation secondAlgorithmTypeRelation = new SettingItemRelationVisibility(a.bd.쓀쑻(), 1);

	public bool PostSynchronizationEnabled
	{
		get
		{
			return postSynchronizationEnabled;
		}
		private set
		{
			postSynchronizationEnabled = value;
		}
	}

	public int PostSynchronizationDelayMs
	{
		get
		{
			return postSynchronizationDelayMs;
		}
		private set
		{
			postSynchronizationDelayMs = value;
		}
	}

	public bool IncludeExistingPositionsEnabled
	{
		get
		{
			return includeExistingPositionsEnabled;
		}
		private set
		{
			includeExistingPositionsEnabled = value;
		}
	}

	public bool ForceExecutingEnabled
	{
		get
		{
			return forceExecutingEnabled;
		}
		private set
		{
			forceExecutingEnabled = value;
		}
	}

	public int ForceExecutingDelayMs
	{
		get
		{
			return forceExecutingDelayMs;
		}
		private set
		{
			forceExecutingDelayMs = value;
		}
	}

	public bool DebugLogsEnabled
	{
		get
		{
			return debugLogsEnabled;
		}
		private set
		{
			debugLogsEnabled = value;
		}
	}

	/// <summary>
	/// IncludeExistingPositionsEnabled is left at false. Both delays start at 3000 ms, inside the
	/// 500–60000 and 1000–60000 ranges that the getter sets.
	/// </summary>
	public LocalCopyTradingBotSettings()
	{
		PostSynchronizationEnabled = true;
		PostSynchronizationDelayMs = 3000;
		ForceExecutingEnabled = true;
		ForceExecutingDelayMs = 3000;
		DebugLogsEnabled = true;
	}

	public IList<SettingItem> Settings
	{
		get
		{
			List<SettingItem> list = new List<SettingItem>();
			// The delay and its on/off flag share one item: UseEnabilityToggler adds a checkbox,
			// and the setter reads its state back through Enabled.
			list.Add(new SettingItemInteger(a.bd.쓀쒁(), PostSynchronizationDelayMs)
			{
				Text = loc._(a.bd.쓀쓺()),
				SortIndex = 10,
				Minimum = 500,
				Maximum = 60000,
				Dimension = loc._(a.bd.쓀쒤()),
				UseEnabilityToggler = true,
				Enabled = PostSynchronizationEnabled,
				Relation = firstAlgorithmTypeRelation
			});
			list.Add(new SettingItemBoolean(a.bd.쓀쓖(), IncludeExistingPositionsEnabled)
			{
				Text = loc._(a.bd.쓀쓯()),
				Relation = secondAlgorithmTypeRelation
			});
			list.Add(new SettingItemInteger(a.bd.쓀쒉(), ForceExecutingDelayMs)
			{
				Text = loc._(a.bd.쓀쒊()),
				SortIndex = 10,
				Minimum = 1000,
				Maximum = 60000,
				Dimension = loc._(a.bd.쓀쒤()),
				UseEnabilityToggler = true,
				Enabled = ForceExecutingEnabled,
				Relation = secondAlgorithmTypeRelation
			});
			list.Add(new SettingItemBoolean(a.bd.쓀쓏(), DebugLogsEnabled)
			{
				Text = loc._(a.bd.쓀쒹()),
				SortIndex = 20
			});
			return list;
		}
		set
		{
			// The separate bool and int values are read first. The combined item lookup below then
			// overrides them when it is present, so if a list holds both forms, the combined item
			// wins.
			if (value.TryGetValue(a.bd.쓀쒜(), out bool postSynchronizationEnabled))
			{
				PostSynchronizationEnabled = postSynchronizationEnabled;
			}
			if (value.TryGetValue(a.bd.쓀쒌(), out int postSynchronizationDelayMs))
			{
				PostSynchronizationDelayMs = postSynchronizationDelayMs;
			}
			if (value.TryGetItemByName(a.bd.쓀쒁(), out var postSynchronizationItem))
			{
				PostSynchronizationEnabled = postSynchronizationItem.Enabled;
				PostSynchronizationDelayMs = postSynchronizationItem.GetValue<int>();
			}
			if (value.TryGetItemByName(a.bd.쓀쒉(), out var forceExecutingItem))
			{
				ForceExecutingEnabled = forceExecutingItem.Enabled;
				ForceExecutingDelayMs = forceExecutingItem.GetValue<int>();
			}
			// GetValueOrDefault keeps the current value when the list lacks the entry, so a
			// partial list leaves these options unchanged.
			IncludeExistingPositionsEnabled = value.GetValueOrDefault(IncludeExistingPositionsEnabled, new string[1] { a.bd.쓀쓖() });
			DebugLogsEnabled = value.GetValueOrDefault(DebugLogsEnabled, new string[1] { a.bd.쓀쓏() });
		}
	}
}
