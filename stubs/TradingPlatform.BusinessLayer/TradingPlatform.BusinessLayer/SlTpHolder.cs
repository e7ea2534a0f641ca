// Stand-in for the trading platform's API: one stop loss or take profit of an order (a price or an offset in ticks).
namespace TradingPlatform.BusinessLayer
{
    public partial class SlTpHolder
    {
        public double Price { get; set; }
        public PriceMeasurement PriceMeasurement { get; set; }
        public double Quantity { get; set; }
        public double LimitPrice { get; set; } = double.NaN;
        public bool IsTrailing { get; set; }
        public CloseOrderType Type { get; set; }

        public static SlTpHolder CreateTP(double price, PriceMeasurement measurement = PriceMeasurement.Absolute, double quantity = double.NaN, double limitPrice = double.NaN) =>
            new SlTpHolder { Type = CloseOrderType.TP, Price = price, PriceMeasurement = measurement, Quantity = quantity, LimitPrice = limitPrice };

        public static SlTpHolder CreateSL(double price, PriceMeasurement measurement = PriceMeasurement.Absolute, bool isTrailing = false, double quantity = double.NaN, double limitPrice = double.NaN) =>
            new SlTpHolder { Type = CloseOrderType.SL, Price = price, PriceMeasurement = measurement, IsTrailing = isTrailing, Quantity = quantity, LimitPrice = limitPrice };
    }
}
