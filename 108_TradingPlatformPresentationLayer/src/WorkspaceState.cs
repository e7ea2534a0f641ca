global using System;
global using System.Collections.Generic;
global using System.Diagnostics;
global using System.Drawing;
global using System.IO;
global using System.Linq;
global using System.Net.Http;
global using System.Text;
global using System.Text.RegularExpressions;
global using System.Threading;
global using System.Threading.Tasks;
global using System.Xml;
global using TradingPlatform.BusinessLayer;
global using TradingPlatform.BusinessLayer.Utils;
global using ServerCommandStable = TradingPlatform.BusinessLayer.Protocol.Command;
global using Microsoft.Win32;

namespace TradingPlatform.PresentationLayer
{
    /// <summary>
    /// Provides a mechanism for managing user interface state.
    /// </summary>
    public enum WorkspaceState
    {
        /// <summary>
        /// Represents Workspace when being not initialized.
        /// </summary>
        NotInitialized,
        /// <summary>
        /// Represents Workspace when being initialized.
        /// </summary>
        Initialized
    }
}
