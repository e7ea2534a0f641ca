/*
 * Holds one particle's position, speed and best position as double arrays, plus two scores, and
 * converts them to and from a settings list so that the state can be saved and restored. The
 * getter writes each array as a semicolon-joined invariant-culture string and each score as a
 * double item, and the setter reads the items back by name.
 */
namespace BacktestOptimizePanel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// One particle of the swarm: where it stands, how fast it moves, and the best place it has found (kept in the
    /// algorithm's saved settings so that a run can be resumed).
    /// </summary>
    internal sealed class Partical : ICustomizable
    {
        public double[] CurrentCoordinates { get; private set; }

        public double[] Speed { get; private set; }

        public double[] BestCoordinates { get; private set; }

        public double TargetFunctionValue { get; set; }

        /// <summary>
        /// Starts at double.MinValue, the lowest finite double, so any finite score is at least as
        /// large.
        /// </summary>
        public double BestParticalTargetFition { get; set; } = double.MinValue;

        /// <summary>
        /// All three arrays start zero-filled with the given length. A negative count makes array
        /// creation throw OverflowException.
        /// </summary>
        public Partical(int dimensions)
        {
            CurrentCoordinates = new double[dimensions];
            Speed = new double[dimensions];
            BestCoordinates = new double[dimensions];
        }

        public IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemString(nameof(CurrentCoordinates), Join(CurrentCoordinates)),
                new SettingItemString(nameof(Speed), Join(Speed)),
                new SettingItemString(nameof(BestCoordinates), Join(BestCoordinates)),
                new SettingItemDouble(nameof(TargetFunctionValue), TargetFunctionValue),
                new SettingItemDouble(nameof(BestParticalTargetFition), BestParticalTargetFition),
            };
            // An item that is absent or of another setting type leaves its property unchanged. An
            // item that is present replaces the whole array, so references taken before the call
            // keep the old values, and the new length comes from the text, not from dimensions.
            set
            {
                if (value.GetItemByName(nameof(CurrentCoordinates)) is SettingItemString current)
                    CurrentCoordinates = Split((string)current.Value);
                if (value.GetItemByName(nameof(Speed)) is SettingItemString speed)
                    Speed = Split((string)speed.Value);
                if (value.GetItemByName(nameof(BestCoordinates)) is SettingItemString best)
                    BestCoordinates = Split((string)best.Value);
                if (value.GetItemByName(nameof(TargetFunctionValue)) is SettingItemDouble target)
                    TargetFunctionValue = (double)target.Value;
                if (value.GetItemByName(nameof(BestParticalTargetFition)) is SettingItemDouble bestTarget)
                    BestParticalTargetFition = (double)bestTarget.Value;
            }
        }

        /// <summary>
        /// The "R" format with the invariant culture writes digits that parse back to the same
        /// double; for example, {1.5, -2} becomes "1.5;-2".
        /// </summary>
        private static string Join(double[] values) => string.Join(";", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));

        /// <summary>
        /// Empty entries are dropped, so "1.5;;-2" gives {1.5, -2} and an empty string gives an
        /// empty array. A malformed number makes double.Parse throw FormatException.
        /// </summary>
        private static double[] Split(string text) => text.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
    }
}
