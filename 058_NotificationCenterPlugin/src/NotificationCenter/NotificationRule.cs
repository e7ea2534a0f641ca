/*
 * A user-defined rule that decides whether a platform deal ticket matches a set of conditions, on
 * top of the category settings it inherits. The Settings getter builds a fresh list of editable
 * items each time it is read: enable switch, name, priority, the inherited items, then a condition
 * editor offering title, message, type, connection, symbol and account operands. The setter reads
 * values back by item name into the fields. Matches then evaluates the stored conditions against a
 * ticket, treating groups as alternatives and the items inside a group as all required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotificationCenterPlugin;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Settings.Condition;
using TradingPlatform.BusinessLayer.Utils;

namespace NotificationCenter
{
	internal sealed class NotificationRule : NotificationCategorySettings
	{
		/// <summary>
		/// Set once by a constructor; the copy constructor always creates a new GUID instead of
		/// reusing the source's Id.
		/// </summary>
		public readonly string Id;

		private bool enable;
		private string name;
		private int sortIndex;
		private ConditionData conditions;
		
		public bool Enable { get => enable; set => enable = value; }
		public override string Name { get => name; set => name = value; }
		public int SortIndex { get => sortIndex; set => sortIndex = value; }
		public ConditionData Conditions { get => conditions; set => conditions = value; }

		private const string TitleOperand = "Title";
		private const string MessageOperand = "Message";
		private const string NotificationTypeOperand = "Notification type";
		private const string ConnectionNameOperand = "Connection name";
		private const string SymbolOperand = "Symbol";
		private const string AccountOperand = "Account";

		private const string EnableSetting = "Enable";
		private const string NameSetting = "Name";
		private const string PrioritySetting = "Priority";
		private const string ConditionsSetting = "Conditions";
		
		/// <summary>
		/// A new list is built on every read, so changes made to the returned items reach the rule
		/// only when they are assigned back through the setter.
		/// </summary>
		public override IList<SettingItem> Settings
		{
			get
			{
				List<SettingItem> settings = new List<SettingItem>
				{
					new SettingItemBooleanSwitcher(Strings.EnableSettingName(), Enable, 0)
					{
						Text = loc._(Strings.EnableSettingText(), null, Strings.SettingsTextGroup())
					},
					new SettingItemString(Strings.NameSettingName(), Name, 0)
					{
						Text = loc._(Strings.NameSettingText(), null, Strings.SettingsTextGroup())
					},
					new SettingItemInteger(Strings.PrioritySettingName(), SortIndex, 0)
					{
						Minimum = 1
					}
				};

				// Inherited category items sit between the priority item and the conditions item
				// in the returned order.
				settings.AddRange(base.Settings);

				// The editor gets a new ConditionData built from Conditions, so editing in the
				// dialog does not touch the rule's stored conditions before the setter runs.
				settings.Add(new SettingItemCondition(Strings.ConditionsSettingName(), new ConditionData(Conditions),
					new List<ConditionOperandBase>
					{
						new OperandObjectProperty(Strings.TitleOperandName(), ConditionOperandBaseType.STRING),
						new OperandObjectProperty(Strings.MessageOperandName(), ConditionOperandBaseType.STRING),
						new OperandObjectPropertySelector(Strings.NotificationTypeOperandName(),
							Enum.GetValues(typeof(DealTicketType)).Cast<DealTicketType>()
								.Select(x => new SelectItem(x.GetDescription(),
									(int)x)).ToList()),
						new OperandObjectProperty(Strings.ConnectionOperandName(), ConditionOperandBaseType.STRING),
						new OperandObjectProperty(Strings.SymbolOperandName(), ConditionOperandBaseType.SYMBOL),
						new OperandObjectProperty(Strings.AccountOperandName(), ConditionOperandBaseType.ACCOUNT)
					}, 0)
				{
					// Changes to the conditions item need confirmation before they are applied.
					ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation,
					SortIndex = 20,
					Text = loc._(Strings.ConditionsSettingText(), null, Strings.SettingsTextGroup())
				});

				return settings;
			}
			set
			{
				// The whole list goes to the base first, so inherited settings are applied along
				// with this rule's own.
				base.Settings = value;

				// Items are matched by localized name. Unrecognised names are skipped, and a field
				// with no matching item keeps its current value.
				foreach (SettingItem item in value)
				{
					string itemName = item.Name;

					if (itemName == Strings.EnableSettingName())
					{
						Enable = (bool)item.Value;
					}
					else if (itemName == Strings.NameSettingName())
					{
						Name = (string)item.Value;
					}
					else if (itemName == Strings.PrioritySettingName())
					{
						SortIndex = (int)item.Value;
					}
					else if (itemName == Strings.ConditionsSettingName())
					{
						// A value that is not a ConditionData becomes null here rather than
						// throwing.
						Conditions = item.Value as ConditionData;
					}
				}
			}
		}

		/// <summary>
		/// Each new rule gets a new GUID string as its Id.
		/// </summary>
		public NotificationRule() : this(Guid.NewGuid().ToString()) { }
		
		public NotificationRule(NotificationRule other) : base(other)
		{
			 Id = Guid.NewGuid().ToString();
			 Enable = other.Enable;
			 Name = other.Name;
			 SortIndex = other.SortIndex;
			 // Conditions are rebuilt through the ConditionData copy constructor, not shared with
			 // the source rule.
			 Conditions = new ConditionData(other.Conditions);
		}
		
		public NotificationRule(string id)
		{
			 Id = id;
			 Enable = true;
			 // New rules start enabled with an empty condition set.
			 Conditions = new ConditionData();
		}
		
		internal bool Matches(DealTicket ticket)
		{
			// A ticket matches when any one group has every item satisfied. A group with no items
			// matches every ticket, while a rule with no groups matches nothing.
			return Conditions.ConditionGroups.Any((ConditionSet group) => group.ConditionItems.All((ConditionItem item) =>
			{
				// When the two operands compare equal, the item counts as satisfied before any
				// type-specific check.
				if (item.Operand1.CompareTo(item.Operand2) == 0)
				{
					return true;
				}

				if (item.Operand1.ValueType != item.Operand2.ValueType)
				{
					return false;
				}

				switch (item.Operand1.ValueType)
				{
					case ConditionOperandBaseType.STRING:

						if (!(item.Operand1 is OperandObjectProperty property))
						{
							return false;
						}

						if (!(item.Operand2 is OperandCustomString customString))
						{
							return false;
						}

						string propertyName = property.Name;
						string text;

						// The operand's display name picks the ticket text to test. Names other
						// than title, message and connection test against an empty string.
						if (propertyName == Strings.TitleOperandName())
						{
							text = ticket.Header;
						}
						else if (propertyName == Strings.MessageOperandName())
						{
							text = ticket.Description;
						}
						else if (propertyName == Strings.ConnectionOperandName())
						{
							// The connection is looked up by the ticket's connection id. If the
							// lookup returns no connection, the text is empty.
							text = Core.Instance.Connections[(ticket as IConnectionBindedObject)?.ConnectionId]
								?.Name ?? string.Empty;
						}
						else
						{
							text = string.Empty;
						}

						// String tests ignore case under the current culture. For example, a
						// header of "Order Filled" with CONTAINS "filled" returns true, and
						// NOT_CONTAINS returns false.
						switch (item.ConditionType)
						{
							case TableConditionType.EQUALS:
								return text.Equals(customString.Value, StringComparison.CurrentCultureIgnoreCase);
							case TableConditionType.NOT_EQUALS:
								return !text.Equals(customString.Value, StringComparison.CurrentCultureIgnoreCase);
							case TableConditionType.CONTAINS:
								return text.Contains(customString.Value, StringComparison.CurrentCultureIgnoreCase);
							case TableConditionType.NOT_CONTAINS:
								return !text.Contains(customString.Value, StringComparison.CurrentCultureIgnoreCase);
							default:
								return false;
						}

					case ConditionOperandBaseType.SYMBOL:

						if (!(item.Operand2 is OperandCustomSymbol symbolOperand))
						{
							return false;
						}

						// Symbol and account conditions fail for tickets that do not expose a
						// current symbol or account, or when that value is null.
						if (!(ticket is ICurrentSymbol symbolSource))
						{
							return false;
						}

						if (symbolSource.CurrentSymbol == null)
						{
							return false;
						}

						// Only EQUALS and NOT_EQUALS apply to symbols and accounts. Any other
						// condition type fails the item.
						switch (item.ConditionType)
						{
							case TableConditionType.EQUALS:
								return symbolSource.CurrentSymbol.Equals(symbolOperand.Value);
							case TableConditionType.NOT_EQUALS:
								return !symbolSource.CurrentSymbol.Equals(symbolOperand.Value);
							default:
								return false;
						}

					case ConditionOperandBaseType.ACCOUNT:

						if (!(item.Operand2 is OperandCustomAccount accountOperand))
						{
							return false;
						}

						if (!(ticket is ICurrentAccount accountSource))
						{
							return false;
						}

						if (accountSource.CurrentAccount == null)
						{
							return false;
						}
						switch (item.ConditionType)
						{
							case TableConditionType.EQUALS:
								return accountSource.CurrentAccount.Equals(accountOperand.Value);
							case TableConditionType.NOT_EQUALS:
								return !accountSource.CurrentAccount.Equals(accountOperand.Value);
							default:
								return false;
						}

					case ConditionOperandBaseType.CUSTOM_SELECT:
						
						if (!(item.Operand1 is OperandObjectPropertySelector selector))
						{
							return false;
						}

						// Only the notification-type selector is understood; any other custom
						// selector fails the item.
						if (selector.Name != Strings.NotificationTypeOperandName())
						{
							return false;
						}

						if (!(item.Operand2 is OperandCustomSelector selectorOperand))
						{
							return false;
						}

						switch (item.ConditionType)
						{
							case TableConditionType.EQUALS:
								// The selectable values were built from DealTicketType cast to
								// int, so the ticket type is compared as an int too. A selected
								// value equal to (int)ticket.Type satisfies EQUALS.
								return (int)ticket.Type == (int)selectorOperand.SelectedItem.Value;
							case TableConditionType.NOT_EQUALS:
								return (int)ticket.Type != (int)selectorOperand.SelectedItem.Value;
							default:
								return false;
						}

					// Operand types without a case here never satisfy an item, which makes their
					// whole group fail.
					default:
						return false;
				}
			}));
		}
	}
}
