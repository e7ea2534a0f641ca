// Stand-in for the trading platform's API: the platform's exporters and its file dialogs. The stand-in has no dialog
// window: the run that plays the user answers them (SaveFileDialog: proposed name and filter to the chosen path; none,
// or an empty answer, cancels; OpenFileDialog: proposed name, filter and start folder to the chosen path, empty when cancelled).
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Exporting;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public List<IExporter> Exporters { get; } = new List<IExporter> { new CsvExporter() };

        public Func<string, string, string> SaveFileDialog { get; set; }

        public Func<string, string, string, string> OpenFileDialog { get; set; }

        private void CarryOutExporting(ApplicationCommand command)
        {
            switch (command)
            {
                case ApplicationCommandGetExporters get:
                    get.Callback?.Invoke(this.Exporters.ToList());
                    break;
                case ApplicationCommandSaveFile save:
                    string path = this.SaveFileDialog?.Invoke(save.FileName, save.Filter);
                    if (!string.IsNullOrEmpty(path))
                        save.Callback?.Invoke(path);
                    break;
                case ApplicationCommandOpenFile open:
                    open.callBack?.Invoke(this.OpenFileDialog?.Invoke(open.FileName, open.Filter, open.InitialDirectory) ?? string.Empty);
                    break;
                case ApplicationCommandExport export:
                    this.Exporters.First(e => e.Name == export.ExporterName).Export(export.exporterParams);
                    break;
            }
        }
    }
}
