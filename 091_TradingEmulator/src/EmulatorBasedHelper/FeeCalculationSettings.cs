namespace EmulatorBasedHelper
{
    /// <summary>
    /// How the emulator charges a fee (or a swap) on a fill: what the value measures, the value and
    /// when it accrues.
    /// </summary>
    public sealed class FeeCalculationSettings
    {
        public FeeCalculationSettings()
        {
        }

        public FeeCalculationSettings(FeeCalculationSettings fullCommission)
        {
            this.Measurement = fullCommission.Measurement;
            this.FeeValue = fullCommission.FeeValue;
            this.AccrualType = fullCommission.AccrualType;
        }

        public FeeMeasurement Measurement { get; set; }

        public double FeeValue { get; set; }

        public FeeAccrualType AccrualType { get; set; }

        /// <summary>
        /// The fee for one fill of quantity lots at price, each lot worth lotSize units of price.
        /// </summary>
        public double Calculate(double quantity, double price, double lotSize) => this.Measurement switch
        {
            FeeMeasurement.Absolute => this.FeeValue,
            FeeMeasurement.AbsolutePerLot => this.FeeValue * quantity,
            FeeMeasurement.Percent => this.FeeValue / 100 * quantity * lotSize * price,
            _ => 0,
        };
    }
}
