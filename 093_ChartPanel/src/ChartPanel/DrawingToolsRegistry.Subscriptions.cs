using System;
using TradingPlatform.BusinessLayer.Chart;

namespace ChartPanel
{
    /// <summary>
    /// The side bar's subscriptions to the favourite drawing tools (named by the side bar, defined nowhere): each adds or
    /// removes a handler of the registry's events.
    /// </summary>
    internal static partial class DrawingToolsRegistry
    {
        public static void SubscribeAdded(Action<DrawingType> handler) => FavoriteAdded += handler;

        public static void UnsubscribeAdded(Action<DrawingType> handler) => FavoriteAdded -= handler;

        public static void SubscribeRemoved(Action<DrawingType> handler) => FavoriteRemoved += handler;

        public static void UnsubscribeRemoved(Action<DrawingType> handler) => FavoriteRemoved -= handler;
    }
}
