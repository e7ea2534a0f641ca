/*
 * Holds one clock's display state: its zone, its label and value styling, its row and sort
 * position, and its last computed local time. It can make a copy of itself that gets a new Id.
 */
namespace GlobalTimesPanel
{
    [System.Reflection.Obfuscation(Exclude = true)]
    sealed partial class Clock : TradingPlatform.PresentationLayer.Plugins.IVisualPriority, System.ICloneable
    {
        /// <summary>
        /// Implemented explicitly, so Visible can be reached only through an IVisualPriority
        /// reference.
        /// </summary>
        bool TradingPlatform.PresentationLayer.Plugins.IVisualPriority.Visible { get; set; }

        public int RowIndex { get; set; }

        public int SortIndex { get; set; }

        /// <summary>
        /// Set once when the object is built; Clone does not copy it, so each copy gets a new GUID.
        /// </summary>
        public string Id { get; private set; } = System.Guid.NewGuid().ToString();

        public string Name { get; set; }

        public ClockStyleType Type { get; set; }

        public System.TimeZoneInfo TimeZoneInfo { get; set; }

        public System.Drawing.Font LabelFont { get; set; }

        public TradingPlatform.BusinessLayer.NativeAlignment LabelAlignment { get; set; }

        public System.Drawing.Color LabelColor { get; set; }

        public System.Drawing.Font ValueFont { get; set; }

        public TradingPlatform.BusinessLayer.NativeAlignment ValueAlignment { get; set; }

        public System.Drawing.Color ValueColor { get; set; }

        /// <summary>
        /// Local time in TimeZoneInfo, written by ClocksModel.UpdateTime from the current UTC.
        /// </summary>
        public System.DateTime DataTime { get; set; }

        public TimeFormat TimeFormat { get; set; }

        public object Clone()
        {
            // Name, both fonts and TimeZoneInfo must be non-null, or this throws
            // NullReferenceException. The zone is looked up again by Id, which throws
            // TimeZoneNotFoundException if the system has no such zone. Visible is not copied.
            return new Clock
            {
                Name = (string)Name.Clone(),
                SortIndex = SortIndex,
                RowIndex = RowIndex,
                LabelColor = LabelColor,
                ValueColor = ValueColor,
                LabelFont = (System.Drawing.Font)LabelFont.Clone(),
                ValueFont = (System.Drawing.Font)ValueFont.Clone(),
                LabelAlignment = LabelAlignment,
                ValueAlignment = ValueAlignment,
                TimeFormat = TimeFormat,
                TimeZoneInfo = System.TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Id),
                Type = Type,
                DataTime = DataTime
            };
        }
    }
}
