/*
 * Runs the base tick handling for a paper positions table and then recomputes Greeks for each row
 * whose item is a GreeksTableItem, using the pricing model, IV price type and interest rate of the
 * assigned processor.
 */
using global::OptionAnalyticsPanel.Business;
using OptionAnalyticsPanel.Columns.AbstractTabularColumns;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OptionAnalyticsPanel.Rows{
    internal class PaperPositionsTable: Table{
        internal OptionAnalyticsProcessor PaperPositionsProcessor{
            get => paperPositionsProcessor;
            set => paperPositionsProcessor = value;
        }
        OptionAnalyticsProcessor paperPositionsProcessor;
		
        public PaperPositionsTable(IRenderingNativeControl r, ClipboardManager x): base(r, x){ }
        public void InitializeTable(){ Initialize(new global::OptionAnalyticsPanel.InnerRenderers.Items.PaperGroupRendererItem(null)); }
		
        public override System.Threading.Tasks.Task OnTickAsync(){
            base.OnTickAsync();
            for(var r = 0; r < RowsArray.Count; r++){
                // Rows with other item types are skipped; PaperPositionsProcessor must be set
                // before the first tick that meets a GreeksTableItem row.
                if(RowsArray[r].item is GreeksTableItem column){
                    column.UpdateGreeks(PaperPositionsProcessor.PricingModel, PaperPositionsProcessor.IVCalculationPrice, PaperPositionsProcessor.InterestRatePercent);
                }
            }

            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
