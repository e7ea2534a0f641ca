/*
 * Builds lists of MessageRule entries. The base provider returns a new list of ten rules on each
 * call. Each subclass appends LicenceMessageRule entries to that list: one for the non-routed and
 * demo providers, three for the extended one. Because each call builds a fresh list, appending to
 * it leaves lists returned earlier unchanged.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;

namespace 쑻;

class MessageRulesProvider : 쑻쒌
{
    /// <summary>
    /// Six rules start with Value true and four with false. The last three share one name and
    /// differ only by OrderTypeId.
    /// </summary>
    public virtual IList<MessageRule> 쒵(
        CancellationToken token)
        => new List<MessageRule>()
        {
            new()
            {
                Name = b.l.쓢쓰(),
                Value = true,
            },
            new()
            {
                Name = b.l.쓢쒶(),
                Value = false,
            },
            new()
            {
                Name = b.l.쓢쒛(),
                Value = false,
            },
            new()
            {
                Name = b.l.쓢쒕(),
                Value = false,
            },
            new()
            {
                Name = b.l.쓢쓙(),
                Value = false,
            },
            new()
            {
                Name = b.l.쓢쒔(),
                Value = true,
            },
            new()
            {
                Name = b.l.쓢쒾(),
                Value = true,
            },
            new()
            {
                Name = b.l.쓢쒃(),
                OrderTypeId = b.l.쓣(),
                Value = true,
            },
            new()
            {
                Name = b.l.쓢쒃(),
                OrderTypeId = b.l.쒺(),
                Value = true,
            },
            new()
            {
                Name = b.l.쓢쒃(),
                OrderTypeId = b.l.쒭(),
                Value = true,
            },
        };
}

class NonRoutedMessageRulesProvider : MessageRulesProvider
{
    public override IList<MessageRule> 쒵(
        CancellationToken token)
    {
        // base.쒵 runs the parent body directly, and that body builds a List<MessageRule>, so Add
        // works even though the declared type is IList. The result has 11 entries.
        var rules = base.쒵(token);

        rules.Add(new LicenceMessageRule
        {
            Name = b.l.쓢쒠(),
            Value = true,
        });

        return rules;
    }
}

class DemoMessageRulesProvider : MessageRulesProvider
{
    public override IList<MessageRule> 쒵(
        CancellationToken token)
    {
        var rules = base.쒵(token);

        // This is the same rule the non-routed provider adds, so both subclasses return lists with
        // the same contents.
        rules.Add(new LicenceMessageRule
        {
            Name = b.l.쓢쒠(),
            Value = true,
        });

        return rules;
    }
}
class ExtendedMessageRulesProvider : MessageRulesProvider
{
    public override IList<MessageRule> 쒵(
        CancellationToken token)
    {
        var rules = base.쒵(token);

        // The three appended rules have different names, so the extended list ends with 13
        // entries.
        rules.Add(new LicenceMessageRule
        {
            Name = b.l.쓢쒯(),
            Value = true,
        });
        rules.Add(new LicenceMessageRule
        {
            Name = b.l.쓢쒒(),
            Value = true,
        });
        rules.Add(new LicenceMessageRule
        {
            Name = b.l.쓢쓕(),
            Value = true,
        });

        return rules;
    }
}
