/*
 * Plain data shapes that carry a clock's display state as strings and numbers, filled by
 * ClocksPresenter.CreateView. TextSetting holds one text style and is used once for the label and
 * once for the time value.
 */
using System;
using System.Text.Json;
using TradingPlatform.BusinessLayer;

namespace GlobalTimesPanel
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class TextSetting
    {
        public string FontFamily { get; set; }
        public string FontWeight { get; set; }
        public int FontSize { get; set; }
        public string Alignment { get; set; }
        public string Color { get; set; }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    class ClockView
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Timezone { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Already formatted for TimeFormat, such as "14:05" or "02:05 PM".
        /// </summary>
        public string TimeValue { get; set; }
        public string TimeFormat { get; set; }
        public TextSetting Label { get; set; }
        public TextSetting Value { get; set; }
        public int RowIndex { get; set; }
    }
}
