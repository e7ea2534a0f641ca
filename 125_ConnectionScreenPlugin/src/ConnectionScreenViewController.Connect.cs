using System;

namespace ConnectionScreenPlugin
{
    internal partial class ConnectionScreenViewController
    {
        /// <summary>The vendors' site that a vendor's notice (&lt;vendor&gt;_info.xml) is read from before connecting (a run
        /// points it at this machine).</summary>
        internal static string VendorsSite { get; set; } = "https://vendors.example/";

        /// <summary>Connects the connection shown, as its Connect button does (the screen's Enter key).</summary>
        public void Connect() => this.OnConnectClick(this, EventArgs.Empty);
    }
}
