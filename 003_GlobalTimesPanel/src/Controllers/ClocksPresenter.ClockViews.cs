/*
 * Keeps one display view per clock, keyed by clock Id, and tells listeners when views are added,
 * replaced or removed. Each add or update builds a fresh ClockView through CreateView, which
 * flattens fonts, colors and enums into strings and formats the clock's time. Each event fires
 * only after the dictionary has actually changed.
 */
using GlobalTimesPanel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Controllers
{
    internal partial class ClocksPresenter
    {
        /// <summary>
        /// Keyed by Clock.Id, with at most one view per clock.
        /// </summary>
        private readonly Dictionary<string, GlobalTimesPanel.ClockView> views;
        private Action<GlobalTimesPanel.ClockView>? clockAdded;
        private Action<string>? clockRemoved;
        private Action<GlobalTimesPanel.ClockView>? clockUpdated;

        internal event Action<GlobalTimesPanel.ClockView> ClockAdded
        {
            add => clockAdded += value!;
            remove => clockAdded -= value!;
        }
        internal event Action<string> ClockRemoved
        {
            add => clockRemoved += value!;
            remove => clockRemoved -= value!;
        }
        internal event Action<GlobalTimesPanel.ClockView> ClockUpdated
        {
            add => clockUpdated += value!;
            remove => clockUpdated -= value!;
        }

        public ClocksPresenter()
        {
            views = [];
        }

        internal void AddClock(GlobalTimesPanel.Clock data)
        {
            // A clock whose Id is already present is ignored and raises no ClockAdded; UpdateClock
            // is the way to refresh it.
            if (views.ContainsKey(data.Id))
            {
                return;
            }

            var view = CreateView(data);
            views.Add(data.Id, view);
            clockAdded?.Invoke(view);
        }

        internal void UpdateClock(GlobalTimesPanel.Clock data)
        {
            // Unknown Ids are ignored, so an update never adds a clock.
            if (!views.TryGetValue(data.Id, out _))
            {
                return;
            }

            // The stored view is replaced by a new object rather than modified, and listeners
            // receive that new instance.
            var view = CreateView(data);
            views[data.Id] = view;
            clockUpdated?.Invoke(view);
        }

        internal void RemoveClock(string id)
        {
            if (!views.ContainsKey(id))
            {
                return;
            }

            if (views.Remove(id))
            {
                clockRemoved?.Invoke(id);
            }
        }

        private GlobalTimesPanel.ClockView CreateView(GlobalTimesPanel.Clock clock)
        {
            // A Regular font's weight is replaced by a.k.쓹(), and other styles use the flag names,
            // so Bold with Italic becomes "Bold, Italic". Convert.ToInt32 rounds the float size to
            // the nearest integer with ties to even, so 10.5 gives 10 and 11.5 gives 12. Timezone
            // is the zone's display name, which is what TimeZoneInfo.ToString returns.
            var view = new GlobalTimesPanel.ClockView
            {
                Id = clock.Id,
                Type = clock.Type.ToString(),
                Timezone = clock.TimeZoneInfo.ToString(),
                Name = clock.Name,
                TimeFormat = clock.TimeFormat.ToString(),
                Label = new GlobalTimesPanel.TextSetting
                {
                    FontFamily = clock.LabelFont.Name,
                    FontWeight = clock.LabelFont.Style == FontStyle.Regular ? a.k.쓹() : clock.LabelFont.Style.ToString(),
                    FontSize = Convert.ToInt32(clock.LabelFont.Size),
                    Alignment = clock.LabelAlignment.ToString(),
                    Color = clock.LabelColor.ColorToRGBAForCSS()
                },
                Value = new GlobalTimesPanel.TextSetting
                {
                    FontFamily = clock.ValueFont.Name,
                    FontWeight = clock.ValueFont.Style == FontStyle.Regular ? a.k.쓹() : clock.ValueFont.Style.ToString(),
                    FontSize = Convert.ToInt32(clock.ValueFont.Size),
                    Alignment = clock.ValueAlignment.ToString(),
                    Color = clock.ValueColor.ColorToRGBAForCSS()
                },
                RowIndex = clock.RowIndex
            };

            // For 14:05 the 24-hour branch gives "14:05", while the other branch, using the
            // invariant culture, gives "02:05 PM".
            if (clock.TimeFormat == TimeFormat.Hour24)
            {
                view.TimeValue = clock.DataTime.ToString("HH:mm");
            }
            else
            {
                view.TimeValue = clock.DataTime.ToString("hh:mm tt", CultureInfo.InvariantCulture);
            }

            return view;
        }
    }
}
