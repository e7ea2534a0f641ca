/*
 * Keeps one display model per ExchangeTime and turns each change into an event for the view.
 * ExchangesService forwards the manager's Added, Removed, UpdatedState and Moved notifications to
 * Add, Remove, Update and Notify, which check the dictionary and raise the matching event. Every
 * position is a whole-minute count times one shared factor, so the bars from CreateViewModel and
 * the marker from GetCurrentTime share a scale. Clear empties the dictionary without raising any
 * event.
 */
using System;
using ExchangeTimesPanel;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace ExchangeTimesCore
{
    /// <summary>
    /// Menage collection of 'ExchangeViewModel' for display state
    /// </summary>
    internal sealed class ExchangeViewer
    {
        /// <summary>
        /// Factor applied to every minute count; for example 60 minutes give 2.0832.
        /// </summary>
        private const double PercentPerMinute = 0.03472;
        private readonly TimeSpan _pivotTime;
        private readonly Dictionary<ExchangeTime, ExchangeViewModel> _viewModels;

        internal event Action<ExchangeViewModel> ExchangeAdded;
        internal event Action<ExchangeViewModel> ExchangeRemoved;
        internal event Action<ExchangeViewModel> ExchangeUpdated;
        internal event Action<ExchangeViewModel, int> ExchangeValueChanged;

        public ExchangeViewer()
        {
            _viewModels = new Dictionary<ExchangeTime, ExchangeViewModel>();
            _pivotTime = new TimeSpan(12, 30, 0);
        }

        internal void Add(ExchangeTime exchange)
        {
            // A repeated Add is ignored, so ExchangeAdded fires at most once per key until that
            // key is removed.
            if (_viewModels.ContainsKey(exchange))
                return;

            ExchangeViewModel view_model = CreateViewModel(exchange);
            _viewModels.Add(exchange, view_model);

            ExchangeAdded.Invoke(view_model);
        }

        internal void Remove(ExchangeTime exchange)
        {
            if (!_viewModels.ContainsKey(exchange))
                return;

            ExchangeViewModel view_model = _viewModels[exchange];
            if (_viewModels.Remove(exchange))
                ExchangeRemoved?.Invoke(view_model);
        }

        internal CurrentTimeInfo GetCurrentTime(TimeSpan currentTime)
        {
            double percent = 0;
            TimeSpan time;

            // Times after 12:30 are shifted back by 12:30 and the rest forward by 11:30, so
            // minutes count from 12:30: 13:00 gives 30 minutes (1.0416), 12:00 gives 1410
            // (48.9552). Exactly 12:30 compares as 0 and takes the else branch, giving 1440.
            if (currentTime.CompareTo(_pivotTime) == 1)
            {
                time = currentTime.Subtract(new TimeSpan(12, 30, 0));
                // The int cast drops seconds, so the position moves once per whole minute.
                percent = (int)time.TotalMinutes * PercentPerMinute;
            }
            else
            {
                time = currentTime.Add(new TimeSpan(11, 30, 0));
                percent = (int)time.TotalMinutes * PercentPerMinute;
            }

            return new CurrentTimeInfo
            {
                CurrentHours = currentTime.Hours,
                CurrentMinutes = currentTime.Minutes,
                PositionPercent = percent
            };
        }

        internal void Update(ExchangeTime exchange)
        {
            if (!_viewModels.ContainsKey(exchange))
                return;

            // A new model replaces the stored one, so a reference kept from earlier events no
            // longer matches what Find returns.
            ExchangeViewModel new_view_model = CreateViewModel(exchange);
            _viewModels[exchange] = new_view_model;

            ExchangeUpdated?.Invoke(new_view_model);
        }

        internal void Notify(ExchangeTime exchange, int index)
        {
            if (!_viewModels.ContainsKey(exchange))
                return;

            ExchangeViewModel view_model = _viewModels[exchange];
            // The index from the manager's Moved event is passed on unchanged.
            ExchangeValueChanged?.Invoke(view_model, index);
        }

        /// <summary>
        /// Get exists view model by the 'exchange'
        /// </summary>
        /// <returns>Return null if not found</returns>
        internal ExchangeViewModel Find(ExchangeTime exchange)
        {
            if (!_viewModels.ContainsKey(exchange))
                return null;

            return _viewModels[exchange];
        }

        internal void Clear()
          => _viewModels.Clear();

        private ExchangeViewModel CreateViewModel(ExchangeTime exchange)
        {
            // Begin 09:00 is 540 minutes, minus 30 is 510, giving 17.7072; a 6:30 working time is
            // 390 minutes, giving 13.5408.
            double time_offset_percent = ((int)exchange.ConvertedBeginTime.TotalMinutes - 30) * PercentPerMinute;
            double work_time_percent = (int)exchange.WorkingTime.TotalMinutes * PercentPerMinute;

            return new ExchangeViewModel
            {
                GroupName = exchange.Info.Group,
                FromTime = FormatTime(exchange.ConvertedBeginTime),
                ToTime = FormatTime(exchange.ConvertedEndTime),
                Name = exchange.Info.Name,
                WorkingTime = exchange.WorkingTime.ToString(),
                IsClosed = exchange.Status == ExchangeTimeStatus.Closed,
                BeginTimePosition = time_offset_percent,
                WorkingTimeWidth = work_time_percent
            };
        }

        private string FormatTime(TimeSpan time)
        {
            string prefix = a.k.쒹();
            // Only minutes below 10 extend the prefix, so single-digit and two-digit minutes are
            // written differently; hours get no such step.
            if (time.Minutes < 10)
                prefix += a.k.쒃();

            return $"{time.Hours}{a.k.쓅()}{prefix + time.Minutes}";
        }
    }
}
