/*
 * Holds one custom holiday as a bindable active flag, name and date, raising change notifications
 * through SetValue. One constructor copies these three fields from a CustomHoliday, and
 * ToCustomHoliday builds a new CustomHoliday from the current values, so edits stay on the model
 * until it is converted back.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

namespace CustomSessionsManagerScreen.CustomSessionsContainerScreen
{
    public class CustomHolidayModel : BindableEntity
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

        [Bindable("date")]
        public DateTime Date
        {
            get => _date;
            set => SetValue(ref _date, value, default);
        }
        private DateTime _date;

        /// <summary>
        /// Leaves IsActive false, Name null and Date at DateTime's default until they are set.
        /// </summary>
        public CustomHolidayModel() { }

        public CustomHolidayModel(CustomHoliday customHoliday)
        {
            IsActive = customHoliday.IsActive;
            Name = customHoliday.Name;
            Date = customHoliday.Date;
        }

        public CustomHoliday ToCustomHoliday()
        {
            return new CustomHoliday()
            {
                IsActive = IsActive,
                Name = Name,
                Date = Date,
            };
        }
    }
}
