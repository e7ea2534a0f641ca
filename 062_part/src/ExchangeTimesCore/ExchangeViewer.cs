using System;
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
        /// 0.03472 is roughly 100 / 2880, so 24 hours (1440 minutes) spans about 50 percent of the
        /// timeline.
        /// </summary>
        private const double PercentPerMinute = 0.03472;
        private readonly TimeSpan _pivotTime;
        private readonly Dictionary<쓺쓣, ExchangeViewModel> _viewModels;

        internal event Action<ExchangeViewModel> ExchangeAdded;
        internal event Action<ExchangeViewModel> ExchangeRemoved;
        internal event Action<ExchangeViewModel> ExchangeUpdated;
        internal event Action<ExchangeViewModel, int> ExchangeValueChanged;

        public ExchangeViewer()
        {
            _viewModels = new Dictionary<쓺쓣, ExchangeViewModel>();
            // Times after 12:30 are measured from 12:30, and earlier times are shifted forward by
            // 11:30.
            _pivotTime = new TimeSpan(12, 30, 0);
        }

        internal void Add(쓺쓣 q)
        {
            if (_viewModels.ContainsKey(q))
                return;

            ExchangeViewModel view_model = CreateViewModel(q);
            _viewModels.Add(q, view_model);

            // ExchangeAdded has no null check, so a subscriber must be attached before the first
            // Add.
            ExchangeAdded.Invoke(view_model);
        }

        internal void Remove(쓺쓣 q)
        {
            if (!_viewModels.ContainsKey(q))
                return;

            ExchangeViewModel view_model = _viewModels[q];
            if (_viewModels.Remove(q))
                ExchangeRemoved?.Invoke(view_model);
        }

        internal CurrentTimeInfo GetCurrentTime(TimeSpan q)
        {
            double percent = 0;
            TimeSpan time;

            // A time exactly equal to 12:30 takes the else branch and gives 24:00, which is 1440 *
            // 0.03472 ≈ 50.0 percent.
            if (q.CompareTo(_pivotTime) == 1)
            {
                time = q.Subtract(new TimeSpan(12, 30, 0));
                // Minutes are truncated to whole minutes, so for 13:00 the result is 30 * 0.03472
                // ≈ 1.04 percent.
                percent = (int)time.TotalMinutes * PercentPerMinute;
            }
            else
            {
                // For 08:00 the shifted time is 19:30, which is 1170 minutes and gives ≈ 40.6
                // percent.
                time = q.Add(new TimeSpan(11, 30, 0));
                percent = (int)time.TotalMinutes * PercentPerMinute;
            }

            return new CurrentTimeInfo
            {
                CurrentHours = q.Hours,
                CurrentMinutes = q.Minutes,
                PositionPercent = percent
            };
        }

        internal void Update(쓺쓣 q)
        {
            if (!_viewModels.ContainsKey(q))
                return;

            ExchangeViewModel new_view_model = CreateViewModel(q);
            // A new view model replaces the stored one, so any references kept by subscribers
            // become stale.
            _viewModels[q] = new_view_model;

            ExchangeUpdated?.Invoke(new_view_model);
        }

        internal void Notify(쓺쓣 q, int r)
        {
            if (!_viewModels.ContainsKey(q))
                return;

            ExchangeViewModel view_model = _viewModels[q];
            ExchangeValueChanged?.Invoke(view_model, r);
        }

        /// <summary>
        /// Get exists view model by the 'exchange'
        /// </summary>
        /// <returns>Return null if not found</returns>
        internal ExchangeViewModel Find(쓺쓣 q)
        {
            if (!_viewModels.ContainsKey(q))
                return null;

            return _viewModels[q];
        }

        /// <summary>
        /// No removal events are raised here, so listeners must clear their own display separately.
        /// </summary>
        internal void Clear()
          => _viewModels.Clear();

        private ExchangeViewModel CreateViewModel(쓺쓣 q)
        {
            // The 30-minute shift puts 00:30 at position 0; for a 09:00 begin time this is 510 *
            // 0.03472 ≈ 17.7 percent.
            double time_offset_percent = ((int)q.ConvertedBeginTime.TotalMinutes - 30) * PercentPerMinute;
            double work_time_percent = (int)q.WorkingTime.TotalMinutes * PercentPerMinute;

            return new ExchangeViewModel
            {
                GroupName = q.Info.Group,
                FromTime = FormatTime(q.ConvertedBeginTime),
                ToTime = FormatTime(q.ConvertedEndTime),
                Name = q.Info.Name,
                WorkingTime = q.WorkingTime.ToString(),
                IsClosed = q.Status == 쓺쒭.쒘쓄,
                BeginTimePosition = time_offset_percent,
                WorkingTimeWidth = work_time_percent
            };
        }

        private string FormatTime(TimeSpan q)
        {
            string prefix = a.k.쒹();
            // Minutes below 10 get an extra prefix, so 9:05 is not shown as 9:5.
            if (q.Minutes < 10)
                prefix += a.k.쒃();

            return $"{q.Hours}{a.k.쓅()}{prefix + q.Minutes}";
        }
    }
}
