/*
 * Abstract base for quote generation settings. It exposes an ICustomizable settings list that each
 * subclass implements, plus shared options such as period, modelling schema and trade aggregation.
 * A copy constructor clones these shared options.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using EmulatorBasedHelper;
using System.Xml.Serialization;

namespace SimulationEnvironmentControls.Models
{
    public abstract class QuoteGenerationParametersBase : ICustomizable
    {
        #region Properties

        public abstract IList<SettingItem> Settings { get; set; }
        public Period Period { get; set; }
        public ModellingSchema ModellingSchema { get; set; }
        public bool AggregateTrades { get; set; }
        public TimeSpan AggregateTradesTime { get; set; }
        public EveryPriceInsideBarDirection EveryPriceInsideBarDirection { get; set; }
        public int TickSizeStep { get; set; }

        #endregion Properties

        public QuoteGenerationParametersBase()
        {
            // The default trade aggregation window is 500 ms.
            AggregateTradesTime = TimeSpan.FromMilliseconds(500);
        }

        /// <summary>
        /// Copies the six shared options, taking AggregateTradesTime from the source instead of the
        /// 500 ms default. Settings is left to the derived class.
        /// </summary>
        public QuoteGenerationParametersBase(QuoteGenerationParametersBase parameters)
        {
            Period = parameters.Period;
            ModellingSchema = parameters.ModellingSchema;
            EveryPriceInsideBarDirection = parameters.EveryPriceInsideBarDirection;
            TickSizeStep = parameters.TickSizeStep;
            AggregateTrades = parameters.AggregateTrades;
            AggregateTradesTime = parameters.AggregateTradesTime;
        }
    }
}
