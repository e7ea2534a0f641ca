/*
 * Keeps the ordered list of clocks and reports additions, updates and removals through three
 * events. AddClock gives each clock its list position and keeps row indexes from going backwards.
 * UpdateTime recomputes every clock's local time and raises an update for each one. The bulk
 * setters change all clocks without raising any event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GlobalTimesPanel
{
    internal partial class ClocksModel
    {
        private readonly List<Clock> clocks;

        internal event Action<Clock> ClockAdded;

        internal event Action<Clock> ClockUpdated;

        internal event Action<string> ClockRemoved;

        /// <summary>
        /// Returns the live list, so changes made through it raise no events.
        /// </summary>
        public List<Clock> Clocks
        {
            get
            {
                return clocks;
            }
        }

        public ClocksModel()
        {
            clocks = new List<Clock>();
        }

        internal void AddClock(Clock clock)
        {
            clock.SortIndex = clocks.Count;
            // A new clock never sits on an earlier row than the last one: RowIndex 0 after a clock
            // in row 2 becomes 2.
            if (clocks.Count > 0 && clock.RowIndex < clocks.Last().RowIndex)
            {
                clock.RowIndex = clocks.Last().RowIndex;
            }
            clocks.Add(clock);
            ClockAdded?.Invoke(clock);
        }

        internal void UpdateClock(Clock clock)
        {
            ClockUpdated?.Invoke(clock);
        }

        internal Clock GetClockCopy(string id)
        {
            // If the id is unknown, FindClock returns null and this throws NullReferenceException;
            // the copy carries a new Id.
            return (Clock)FindClock(id).Clone();
        }

        internal void RemoveClock(string id)
        {
            // If the id is unknown, clock is null, Remove does nothing, and ClockRemoved is still
            // raised with the id.
            Clock clock = FindClock(id);
            clocks.Remove(clock);
            ClockRemoved?.Invoke(id);
        }

        internal void Clear()
        {
            // Each removal is announced before the list is emptied, so handlers can still find the
            // clock in Clocks.
            clocks.ForEach(RaiseClockRemoved);
            clocks.Clear();
        }

        internal Clock FindClock(string id)
        {
            return clocks.Find(c => c.Id == id);
        }

        internal void SetTimeFormat(TimeFormat timeFormat)
        {
            // Raises no ClockUpdated; the change is reported only with the next UpdateTime.
            clocks.ForEach(c => c.TimeFormat = timeFormat);
        }

        internal void SetClockStyle(ClockStyleType clockStyle)
        {
            clocks.ForEach(c => c.Type = clockStyle);
        }

        internal void UpdateTime()
        {
            foreach (Clock clock in clocks)
            {
                clock.DataTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, clock.TimeZoneInfo);
                UpdateClock(clock);
            }
        }

        internal bool IsEmpty()
        {
            return !clocks.Any();
        }

        private void RaiseClockRemoved(Clock clock)
        {
            ClockRemoved?.Invoke(clock.Id);
        }
    }
}
