/*
 * Wraps one Symbol as a matrix row, with its own list of cells, a sort index, and the row index
 * and visibility required by IVisualPriority.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace CorrelationMatrixPanel
{
    internal class CorrelationMatrixPanelItem : IVisualPriority
    {
        #region Properties
        public List<Cell> Cells { get; private set; }
        public Symbol Symbol { get; private set; }
        /// <summary>
        /// Id and Name read through Symbol on every access, so they follow the wrapped symbol.
        /// </summary>
        public String Id => Symbol.Id;
        public int SortIndex { get; set; }

        public string Name { get => Symbol.Name; }
        #endregion Properties

        #region Inherit from IVisualPriority

        int IVisualPriority.RowIndex { get; set; }
        /// <summary>
        /// These are explicit interface members, reachable only through an IVisualPriority
        /// reference; a new row starts visible.
        /// </summary>
        bool IVisualPriority.Visible { get; set; } = true;
        #endregion

        public CorrelationMatrixPanelItem(Symbol symbol)
        {
            Cells = new List<Cell>();
            this.Symbol = symbol;
        }
    }
}
