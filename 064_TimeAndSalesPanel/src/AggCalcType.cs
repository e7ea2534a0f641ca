namespace TimeAndSalesPanel
{
    /// <summary>How a trade's side is worked out when its row is coloured (the "Aggressor calculation" setting: trade price or spread price).</summary>
    internal enum AggCalcType
    {
        Price,
        Spread
    }
}
