/*
 * Stores what-if settings: an enable flag, a fixed value, a WhatIfType and a list of value lines,
 * each with its own enable flag. A new instance starts with five lines, and only the first of them
 * is enabled.
 */
using System.Collections.Generic;

namespace OptionAnalyticsPanel.Business
{
    public class WhatIfParameters
    {
        bool enabled;
        /// <summary>
        /// Setting the same value again leaves the field as it was, so the result is the same as a
        /// plain assignment.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                }
            }
        }

        double fixedValue;
        /// <summary>
        /// Takes any double, including zero and negative values.
        /// </summary>
        public double FixedValue
        {
            get { return fixedValue; }
            set { fixedValue = value; }
        }

        WhatIfType whatIfType;
        public WhatIfType WhatIfType
        {
            get { return whatIfType; }
            set
            {
                if (whatIfType != value)
                {
                    whatIfType = value;
                }
            }
        }

        List<WhatIfParametersLine> lines;
        /// <summary>
        /// Only the list reference is read-only. Callers can still add, remove or edit the lines in
        /// it.
        /// </summary>
        public List<WhatIfParametersLine> Lines { get { return lines; } }

        public WhatIfParameters()
        {
            // The default lines hold 10, 20, 30, 40 and 50. Only the first one (10) starts
            // enabled.
            lines = new List<WhatIfParametersLine>()
            {
                new WhatIfParametersLine() { Value = 10, Enabled = true },
                new WhatIfParametersLine() { Value = 20 },
                new WhatIfParametersLine() { Value = 30 },
                new WhatIfParametersLine() { Value = 40 },
                new WhatIfParametersLine() { Value = 50 },
            };
        }
    }

    /// <summary>
    /// Pairs one numeric value with its own enable flag. Both start at their defaults, false and 0.
    /// </summary>
    public class WhatIfParametersLine
    {
        bool enabled;
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
            }
        }
        double value;
        public double Value
        {
            // The this qualifier is needed here because the setter's implicit parameter is also
            // named value.
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
