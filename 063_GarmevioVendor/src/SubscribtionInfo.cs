using com.omnesys.rapi;
using TradingPlatform.BusinessLayer.Utils;

namespace GarmevioVendor
{
  /// <summary>
  /// Pairs a caller-supplied context object with a set of subscription flags, as plain settable
  /// properties. Nothing is validated: until assigned, the context is null and the flags hold their
  /// default value.
  /// </summary>
  public class SubscribtionInfo
  {
    private object context;
    private SubscriptionFlags subscriptionFlags;

    public object Context
    {
      get
      {
        return this.context;
      }
      set
      {
        this.context = value;
      }
    }

    public SubscriptionFlags SubscriptionFlags
    {
      get
      {
        return this.subscriptionFlags;
      }
      set
      {
        this.subscriptionFlags = value;
      }
    }
  }
}
