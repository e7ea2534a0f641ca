/*
 * Builds the list of named message rules that a Garmevio connector plugin reports. The base plugin
 * creates a new twelve-entry list on every call, and one entry copies the current AggregatedLevel2
 * flag. GetMessageRules forwards to the virtual Rules method, so callers going through the
 * interface get whatever a subclass override returns. The subclasses for connectors 1, 2, 4 and 6
 * append a licence rule marking that connector as professional, while those for 3 and 5 return the
 * base list unchanged. Since the list is rebuilt per call, a change to AggregatedLevel2 shows only
 * in lists built afterwards.
 */
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;

namespace GarmevioVendor
{
  internal class GarmevioConnector1Plugin : GarmevioConnectorPlugin
  {
    public override IList<MessageRule> Rules(CancellationToken token)
    {
      // The base method returns a fresh List each time, so appending here does not leak into lists
      // handed to other callers.
      IList<MessageRule> messageRuleList = base.Rules(token);
      // Added after the base rules, so the licence rule is always the last entry.
      messageRuleList.Add((MessageRule) new LicenceMessageRule()
      {
        Name = "Connector 1 - Professional",
        Value = (object) true
      });
      return messageRuleList;
    }
  }

  internal class GarmevioConnector2Plugin : GarmevioConnectorPlugin
  {
    public override IList<MessageRule> Rules(CancellationToken token)
    {
      IList<MessageRule> messageRuleList = base.Rules(token);
      messageRuleList.Add((MessageRule) new LicenceMessageRule()
      {
        Name = "Connector 2 - Professional",
        Value = (object) true
      });
      return messageRuleList;
    }
  }

  internal class GarmevioConnector3Plugin : GarmevioConnectorPlugin
  {
    public override IList<MessageRule> Rules(CancellationToken token)
    {
      // Unlike connectors 1, 2, 4 and 6, no licence rule is appended here.
      return base.Rules(token);
    }
  }

  internal class GarmevioConnector4Plugin : GarmevioConnectorPlugin
  {
    public override IList<MessageRule> Rules(CancellationToken token)
    {
      IList<MessageRule> messageRuleList = base.Rules(token);
      messageRuleList.Add((MessageRule) new LicenceMessageRule()
      {
        Name = "Connector 4 - Professional",
        Value = (object) true
      });
      return messageRuleList;
    }
  }

  internal class GarmevioConnector5Plugin : GarmevioConnectorPlugin
  {
    public override IList<MessageRule> Rules(CancellationToken token)
    {
      // Returns the base rules as they are, with no licence rule.
      return base.Rules(token);
    }
  }

  internal class GarmevioConnector6Plugin : GarmevioConnectorPlugin
  {
    public override IList<MessageRule> Rules(CancellationToken token)
    {
      IList<MessageRule> messageRuleList = base.Rules(token);
      messageRuleList.Add((MessageRule) new LicenceMessageRule()
      {
        Name = "Connector 6 - Professional",
        Value = (object) true
      });
      return messageRuleList;
    }
  }

  internal class GarmevioConnectorPlugin : GarmevioConnectorBase, IGarmevioMessageRulesProvider
  {
    /// <summary>
    /// Read only when Rules builds a list, so it must be set before rules are requested to take
    /// effect.
    /// </summary>
    private bool aggregatedLevel2;
    private bool addAllInOneRule;

    public bool AggregatedLevel2
    {
      get
      {
        return this.aggregatedLevel2;
      }
      set
      {
        this.aggregatedLevel2 = value;
      }
    }

    public bool AddAllInOneRule
    {
      get
      {
        return this.addAllInOneRule;
      }
      set
      {
        this.addAllInOneRule = value;
      }
    }

    /// <summary>
    /// Goes through the virtual Rules, so a subclass's licence rule is included when the rules are
    /// fetched through the interface.
    /// </summary>
    public IList<MessageRule> GetMessageRules(CancellationToken cancellationToken) => this.Rules(cancellationToken);

    /// <summary>
    /// Every entry is boxed to object; all are booleans except the depth rule, which carries the
    /// integer 16.
    /// </summary>
    public virtual IList<MessageRule> Rules(CancellationToken token)
    {
      return (IList<MessageRule>) new List<MessageRule>()
      {
        new MessageRule()
        {
          Name = "Rule.SubscribeToSubscribedAccountsHistoricalExecutions",
          Value = (object) false
        },
        new MessageRule()
        {
          Name = "Rule.CalculateTradingResultsFromHistoricalExecutions",
          Value = (object) true
        },
        new MessageRule()
        {
          Name = "Rule.FixExecutionFees",
          Value = (object) true
        },
        new MessageRule()
        {
          Name = "Rule.UseAccountDetailsForFCMIB",
          Value = (object) true
        },
        new MessageRule()
        {
          Name = "Rule.CalculateUnrealizedIncomeByPrice",
          Value = (object) true
        },
        new MessageRule()
        {
          Name = "Rule.AggregateAccountsAndCurrencies",
          Value = (object) true
        },
        new MessageRule()
        {
          Name = "Rule.ExtendExchangesDefinitions",
          Value = (object) true
        },
        new MessageRule()
        {
          Name = "Rule.Level2Depth",
          Value = (object) 16
        },
        new MessageRule()
        {
          Name = "Rule.StopOrdersAddTrigger",
          Value = (object) true
        },
        new MessageRule()
        {
          Name = "Rule.ExclusiveOrderRouting",
          Value = (object) true
        },
        new MessageRule()
        {
          Name = "Rule.SubscribeToAggregatedLevel2",
          Value = (object) this.AggregatedLevel2
        },
        new MessageRule()
        {
          Name = "Rule.SkipSendAddInstrumentForSubscribeToSymbol",
          Value = (object) false
        }
      };
    }
  }
}
