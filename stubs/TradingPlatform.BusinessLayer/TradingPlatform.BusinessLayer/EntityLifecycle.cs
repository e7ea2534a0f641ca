// Stand-in for the trading platform's API: where an entity that the platform holds is in its life (made, changed, gone).
namespace TradingPlatform.BusinessLayer
{
    public enum EntityLifecycle
    {
        Created,
        Updated,
        Terminated,
        Added = Created,
        Deleted = Terminated,
        Changed = Updated,
        Removed = Terminated,
        Add = Created,
        Update = Updated,
        Remove = Terminated,
    }
}
