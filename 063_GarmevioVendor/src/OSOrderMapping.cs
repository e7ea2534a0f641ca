/*
 * Holds an order object together with a long request identifier and a basket identifier string.
 */
namespace GarmevioVendor
{
    public struct OSOrderMapping
    {
        public object Order;
        public long RQID;
        public string ClosePartialPositionBasketId;
    }
}
