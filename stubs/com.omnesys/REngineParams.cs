// Stand-in for the broker's R|API: what an engine is created with.
namespace com.omnesys.rapi
{
    public class REngineParams
    {
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public AdmCallbacks AdmCallbacks { get; set; }
        // The stand-in's engine finds the RSystem that the run registered under this name.
        public string DomainName { get; set; }
        public string DmnSrvrAddr { get; set; }
        public string LicSrvrAddr { get; set; }
        public string LocBrokAddr { get; set; }
        public string LoggerAddr { get; set; }
        public string LogFilePath { get; set; }
    }
}
