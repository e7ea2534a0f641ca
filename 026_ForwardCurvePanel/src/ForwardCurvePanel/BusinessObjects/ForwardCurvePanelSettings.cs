/*
 * Holds the forward-curve panel's settings: an expiry-date limit with its own change event, a
 * curve type and input data with no event, and three history dates, each with an on/off flag.
 * Every date and flag setter compares first and raises the shared DataChanged only on a real
 * change, so assigning the same value twice notifies once. Events are raised synchronously on the
 * thread that calls the setter.
 */
using System;
using ForwardCurvePanel.BusinessObjects;
using TradingPlatform.BusinessLayer;

namespace ForwardCurvePanel.BusinessObjects
{
    /// <summary>
    /// Settings for the panel; setters raise their events only when the value really changes.
    /// </summary>
    internal class ForwardCurveSettings
    {
        /// <summary>
        /// Only this property raises LimitExpDatesAmountChanged. No range is enforced, so zero or
        /// negative values are stored as given, and setting 20 when it is already 20 raises
        /// nothing.
        /// </summary>
        public int LimitExpDatesAmount 
        { 
            get => _limitExpDatesAmount;
            set
            {
                if (_limitExpDatesAmount != value)
                {
                    _limitExpDatesAmount = value;
                    OnLimitExpDatesAmountChanged();
                }
            }
        }
        /// <summary>
        /// Kept apart from DataChanged: changing the limit never raises DataChanged, and date or
        /// flag changes never raise this event.
        /// </summary>
        public event Action LimitExpDatesAmountChanged;

        /// <summary>
        /// Curve type and input data raise no event when they are set.
        /// </summary>
        public ForwardCurvePanelCurveType CurveType
        {
            get => _curveType;
            set=> _curveType = value;
        }

        public ForwardCurvePanelInputData InputData
        {
            get => _inputData;
            set => _inputData = value;
        }

        /// <summary>
        /// Shared by all six date and flag setters. Handlers get no argument, so they must read the
        /// properties to learn what changed.
        /// </summary>
        public event Action DataChanged;

        public bool HistoryDate1Enabled
        {
            get => _HistoryDate1Enabled;
            set 
            { 
                if (value != _HistoryDate1Enabled)
                {
                    _HistoryDate1Enabled = value;
                    OnDataChanged();
                }
            }
        }

        public bool HistoryDate2Enabled
        {
            get => _HistoryDate2Enabled;
            set
            {
                if (value != _HistoryDate2Enabled)
                {
                    _HistoryDate2Enabled = value;
                    OnDataChanged();
                }
            }
        }
        public bool HistoryDate3Enabled
        {
            get => _HistoryDate3Enabled;
            set
            {
                if (value != _HistoryDate3Enabled)
                {
                    _HistoryDate3Enabled = value;
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// DateTime != compares ticks, not Kind, so setting the same instant with a different Kind
        /// raises nothing and keeps the stored Kind.
        /// </summary>
        public DateTime HistoryDate1
        {
            get => _HistoryDate1;
            set
            {
                if (_HistoryDate1 != value)
                {
                    _HistoryDate1 = value;
                    OnDataChanged();
                }
            }
        }
        public DateTime HistoryDate2
        {
            get => _HistoryDate2;
            set
            {
                if (_HistoryDate2 != value)
                {
                    _HistoryDate2 = value;
                    OnDataChanged();
                }
            }
        }
        public DateTime HistoryDate3
        {
            get => _HistoryDate3;
            set
            {
                if (_HistoryDate3 != value)
                {
                    _HistoryDate3 = value;
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// The history dates default to the three days before today, at midnight UTC.
        /// </summary>
        public ForwardCurveSettings()
        {
            var currentUtcDate = Core.Instance.TimeUtils.DateTimeUtcNow;
            // Drops the time of day, so 14:30 UTC becomes 00:00 UTC on the same day. AddDays below
            // crosses month and year boundaries, so on the first of a month the first default
            // falls on the previous month's last day.
            var todayDate = new DateTime(currentUtcDate.Year, currentUtcDate.Month, currentUtcDate.Day, 0, 0, 0, DateTimeKind.Utc);

            // These go through the setters, so they raise DataChanged, but no handler can be
            // attached yet.
            HistoryDate1 = todayDate.AddDays(-1);
            HistoryDate2 = todayDate.AddDays(-2);
            HistoryDate3 = todayDate.AddDays(-3);

            // Like InputData below, this goes through a setter that raises nothing.
            CurveType = ForwardCurvePanelCurveType.Price;
            InputData = ForwardCurvePanelInputData.FuturesContracts;

            // Written to the field so that LimitExpDatesAmountChanged does not fire during
            // construction.
            _limitExpDatesAmount = 20;
        }

        /// <summary>
        /// The three enabled flags below start false, since the constructor never sets them, so no
        /// history date is enabled until its setter runs.
        /// </summary>
        private int _limitExpDatesAmount;
        private ForwardCurvePanelCurveType _curveType;
        private ForwardCurvePanelInputData _inputData;
        private bool _HistoryDate1Enabled;
        private bool _HistoryDate2Enabled;
        private bool _HistoryDate3Enabled;
        private DateTime _HistoryDate1;
        private DateTime _HistoryDate2;
        private DateTime _HistoryDate3;

        /// <summary>
        /// With no subscriber nothing happens; otherwise every handler runs before the setter
        /// returns.
        /// </summary>
        void OnDataChanged()
        {
            DataChanged?.Invoke();
        }
        /// <summary>
        /// Same pattern as OnDataChanged, but only the limit setter calls it.
        /// </summary>
        void OnLimitExpDatesAmountChanged()
        {
            LimitExpDatesAmountChanged?.Invoke();
        }
    }
}
