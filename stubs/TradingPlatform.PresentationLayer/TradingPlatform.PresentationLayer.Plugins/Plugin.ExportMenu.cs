// Stand-in for the trading platform's API: the item of the platform's export menu for a plug-in that allows data export
// (by default it exports the plug-in's data; a plug-in may offer its own).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual NativeMenuItem ExportDataItem => new NativeMenuItem { Text = nameof(this.ExportDataItem), Action = _ => this.ExportData() };

        /// <summary>What the platform's export menu shows for the plug-in (nothing unless it allows data export).</summary>
        public NativeMenuItem ExportMenu => this.AllowDataExport ? this.ExportDataItem : null;
    }
}
