using OptimizePanel.Resources;
using BacktestOptimizePanel;
using System.Collections.Generic;
using System.Globalization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace QUAREVIA.VolumetricCostStrategy
{
    /// <summary>
    /// Optimization view
    /// </summary>
    /// <seealso cref="TableItem" />
    internal sealed class OptimizationIterationItem : TableItem
    {
        /// <summary>
        /// The column definitions
        /// </summary>
        private static readonly List<TableColumnDefinition> colums = new List<TableColumnDefinition>()
        {
            new TableColumnDefinition(loc.key(OptimizationStrings.Id), TableComparingType.String, 70),
            new TableColumnDefinition(loc.key(OptimizationStrings.Group), TableComparingType.String, 70) { AllowGrouping = true },
            new TableColumnDefinition(loc.key(OptimizationStrings.Date), TableComparingType.DateTime, 70),
            new TableColumnDefinition(loc.key(OptimizationStrings.State), TableComparingType.String, 70) { AllowGrouping = true },
            new TableColumnDefinition(loc.key(OptimizationStrings.Target), TableComparingType.Double, 70),
            new TableColumnDefinition(loc.key(OptimizationStrings.Comment), TableComparingType.String, 70) { AllowGrouping = true },
            new TableColumnDefinition(loc.key(OptimizationStrings.Version), TableComparingType.String, 70) { Visible = false },
            new TableColumnDefinition(loc.key(OptimizationStrings.TargetSelectively), TableComparingType.String, 70) { HeaderToolTip = loc.key(OptimizationStrings.TargetSelectively), Visible = true, MenuIndex = 600 },
            new TableColumnDefinition(loc.key(OptimizationStrings.ErrorSquareMeanPercentage), TableComparingType.String, 70) { HeaderToolTip = loc.key(OptimizationStrings.ErrorSquareMeanPercentage), Visible = true, MenuIndex = 700 },
        };

        /// <summary>
        /// The column index for comment
        /// </summary>
        internal const int COMMENT = 5;

        /// <summary>
        /// The column index for target selective
        /// </summary>
        internal const int TARGET_SELECTIVE = 7;

        /// <summary>
        /// The column index for error square mean percentage
        /// </summary>
        internal const int ERROR_SQUARE_MEAN_PERCENTAGE = 8;

        /// <summary>
        /// The optimization
        /// </summary>
        private readonly OptimizationIteration _optimization;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptimizationIterationItem" /> class.
        /// </summary>
        public OptimizationIterationItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptimizationIterationItem" /> class.
        /// </summary>
        /// <param name="optimization">The optimization.</param>
        public OptimizationIterationItem(OptimizationIteration optimization)
        {
            // The item subscribes to the iteration's events here and detaches them in Dispose, so
            // the row must be disposed to release the iteration.
            _optimization = optimization;
            // DataObject exposes the underlying iteration to the table.
            DataObject = optimization;
            _optimization.StateChanged += OnState;
            _optimization.Updated += OnOptimizeUpdated;
        }

        /// <summary>
        /// The columns definition
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition => colums;

        /// <summary>
        /// Item identifier. It must be unique for each table item
        /// </summary>
        public override string ItemId => _optimization.Metadata.Id.ToString();

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public override void Dispose()
        {
            _optimization.StateChanged -= OnState;
            _optimization.Updated -= OnOptimizeUpdated;
            base.Dispose();
        }

        /// <summary>
        /// Gets the cell value.
        /// </summary>
        /// <param name="columnIndex">The column index.</param>
        /// <param name="RequireFormattedValue">Whether the formatted value is required.</param>
        /// <returns>
        /// Cell value as object and string representation.
        /// </returns>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            string formattedValue = null;
            object value = null;

            switch (columnIndex)
            {
                case 0:
                    value = _optimization.Metadata.Id;
                    break;
                case 1:
                    value = _optimization.Metadata.OptimizationId;
                    break;
                case 2:
                    value = _optimization.Metadata.Date;
                    // The raw date is kept as the sort value; only the display text is converted
                    // from UTC to the user's selected time zone.
                    formattedValue = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_optimization.Metadata.Date));
                    break;
                case 3:
                    value = _optimization.State;
                    // While processing, the state text carries the progress percent with two
                    // decimals, for example "Processing: 42.50"; other states show just their
                    // name.
                    formattedValue = _optimization.State == BacktestingState.Processing ? $"{_optimization.State}: {_optimization.interaction.CurrentProgressValuePercent.ToString("0.00", CultureInfo.DefaultThreadCurrentUICulture)}" : _optimization.State.ToString();
                    break;
                case 4:
                    value = _optimization.Metadata.TargetFunctionValue;
                    // The numeric target stays the sort value for the Double column; only its text
                    // is formatted.
                    formattedValue = _optimization.Metadata.TargetFunctionValue.FormatPriceWithMaxPrecision();
                    break;
                case 5:
                    value = _optimization.Metadata.Comment;
                    formattedValue = _optimization.Metadata.Comment;
                    break;
                case 6:
                    value = _optimization.Metadata.Version;
                    // Columns 7 and 8 have no case here, so they show nothing unless a caller
                    // fills them using the TARGET_SELECTIVE and ERROR_SQUARE_MEAN_PERCENTAGE
                    // indexes.
                    break;
            }

            // Any cell without explicit formatting falls back to ToString of its value when one
            // exists.
            if (RequireFormattedValue && formattedValue is null && value is not null)
            {
                formattedValue = value.ToString();
            }

            return (value, formattedValue);
        }

        /// <summary>
        /// Called when state changed.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="state">The state.</param>
        private void OnState(OptimizationIteration data, BacktestingState state)
        {
            // State changes and data updates both refresh the row the same way.
            OnUpdate();
        }

        /// <summary>
        /// Called when optimization data updated.
        /// </summary>
        private void OnOptimizeUpdated()
        {
            OnUpdate();
        }
    }
}
