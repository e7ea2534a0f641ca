// Stand-in for the trading platform's API: the platform's export of a plug-in's data (none by default): the save-file
// dialog, then its exporter of the chosen file's kind writes the data.
using System.IO;
using System.Linq;
using TradingPlatform.PresentationLayer.Exporting;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual ExporterData GetExportData() => null;

        /// <summary>What the platform's export menu does for the plug-in.</summary>
        protected virtual void ExportData()
        {
            var data = this.GetExportData();
            if (data == null)
                return;
            Application.Instance.SendCommand(new ApplicationCommandSaveFile
            {
                FileName = this.Info?.Name,
                Filter = string.Join("|", Application.Instance.Exporters.Select(e => e.ExtensionWithComment)),
                Callback = path => Application.Instance.SendCommand(new ApplicationCommandExport
                {
                    ExporterName = (Application.Instance.Exporters.FirstOrDefault(e => e.Extension == Path.GetExtension(path)) ?? Application.Instance.Exporters[0]).Name,
                    exporterParams = new ExporterParams { exporterData = data, FilePath = path },
                }),
            });
        }
    }
}
