/*
 * Plain holder for an enabled flag, a quantity measurement mode and a list of Bracket values,
 * whose properties only read and write their backing fields.
 */
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewControllers.Brackets.Multiple
{
    public class BracketsContainer
    {
        private bool _enabled;
        private QuantityMeasurement _quantityMeasurement;
        /// <summary>
        /// Not initialised here, so ItemsList stays null until assigned.
        /// </summary>
        private List<Bracket> _itemsList;

        public bool Enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public QuantityMeasurement QuantityMeasurement
        {
            get => _quantityMeasurement;
            set => _quantityMeasurement = value;
        }

        public List<Bracket> ItemsList
        {
            get => _itemsList;
            set => _itemsList = value;
        }
    }
}
