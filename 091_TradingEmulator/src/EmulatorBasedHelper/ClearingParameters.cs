namespace EmulatorBasedHelper
{
    /// <summary>
    /// What the emulator does with a symbol's open positions when its trading day closes.
    /// </summary>
    public sealed class ClearingParameters
    {
        public ClearingParameters()
        {
        }

        public ClearingParameters(ClearingParameters other)
        {
            this.ClearingType = other.ClearingType;
            this.GenerateAdditionalQuotesForClearing = other.GenerateAdditionalQuotesForClearing;
            this.SwapCalculationSettings = other.SwapCalculationSettings == null ? null : new FeeCalculationSettings(other.SwapCalculationSettings);
            this.DeliveryDays = other.DeliveryDays;
        }

        public ClearingType ClearingType { get; set; }

        /// <summary>
        /// For Close: generate quotes at the session end so that positions close at a price.
        /// </summary>
        public bool GenerateAdditionalQuotesForClearing { get; set; }

        /// <summary>
        /// For Swap: the swap charged on each open position per clearing.
        /// </summary>
        public FeeCalculationSettings SwapCalculationSettings { get; set; }

        /// <summary>
        /// For Delivery: days after which positions are delivered.
        /// </summary>
        public int DeliveryDays { get; set; }
    }
}
