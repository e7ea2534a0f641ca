/*
 * Holds one custom session as bindable properties and converts it to and from CustomSession.
 * IsIntersectWith compares two models by shared weekdays and by their open and close times, which
 * the private Interval property rebuilds from the current values on each access.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Utils;

namespace CustomSessionsManagerScreen.CustomSessionsContainerScreen
{
    public class CustomSessionModel : BindableEntity
    {
        [Bindable("isActive")]
        public bool IsActive
        {
            get => _isActive;
            set => SetValue(ref _isActive, value, default);
        }
        private bool _isActive;

        [Bindable("name")]
        public string Name
        {
            get => _name;
            set => SetValue(ref _name, value, default);
        }
        private string _name;

        [Bindable("type")]
        public SessionType Type
        {
            get => _type;
            set => SetValue(ref _type, value, default);
        }
        private SessionType _type;

        [Bindable("start")]
        public TimeSpan OpenTime
        {
            get => _openTime;
            set => SetValue(ref _openTime, value, default);
        }
        private TimeSpan _openTime;

        [Bindable("end")]
        public TimeSpan CloseTime
        {
            get => _closeTime;
            set => SetValue(ref _closeTime, value, default);
        }
        private TimeSpan _closeTime;

        [Bindable("day")]
        public DayOfWeek[] Days
        {
            get => _days;
            set => SetValue(ref _days, value, default);
        }
        private DayOfWeek[] _days;

        /// <summary>
        /// Rebuilt on every read, so it always reflects the latest OpenTime and CloseTime.
        /// </summary>
        private Interval<TimeSpan> Interval => new(OpenTime, CloseTime);

        public CustomSessionModel() { }

        public CustomSessionModel(CustomSession customSession)
        {
            IsActive = customSession.IsActive;
            Name = customSession.Name;
            Type = customSession.Type;
            OpenTime = customSession.OpenTime;
            CloseTime = customSession.CloseTime;
            Days = customSession.Days;
        }

        /// <summary>
        /// The reverse mapping writes the open and close times into OpenOffset and CloseOffset,
        /// while the constructor above reads OpenTime and CloseTime from the source session.
        /// </summary>
        public CustomSession ToCustomSession()
        {
            return new CustomSession()
            {
                IsActive = IsActive,
                Name = Name,
                Type = Type,
                OpenOffset = OpenTime,
                CloseOffset = CloseTime,
                Days = Days,
            };
        }

        public bool IsIntersectWith(CustomSessionModel other)
        {
            var thisInterval = Interval;
            var otherInterval = other.Interval;

            // True when the two Days arrays share at least one weekday. An empty array on either
            // side makes this false.
            bool isDayIntersect = other.Days.Intersect(Days).Any();

            // If either interval equals Interval<TimeSpan>.Default, the sessions are reported as
            // intersecting before weekdays are considered.
            if (thisInterval == Interval<TimeSpan>.Default || otherInterval == Interval<TimeSpan>.Default)
            {
                return true;
            }

            // Equal start times overlap, but sessions that only touch, such as one closing at 10:00 and
            // another opening at 10:00, do not overlap.
            if (isDayIntersect && thisInterval.From <= otherInterval.From && otherInterval.From < thisInterval.To)
            {
                return true;
            }

            // Catches the other session ending inside this one. For example, with this at 09:00 to
            // 12:00 and other at 08:00 to 10:00, 09:00 is before 10:00 and 10:00 is before 12:00,
            // so on a shared weekday the result is true.
            if (isDayIntersect && thisInterval.From < otherInterval.To && otherInterval.To < thisInterval.To)
            {
                return true;
            }

            return false;
        }
    }
}
