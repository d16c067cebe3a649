/*
 * Lets COM clients, through a fixed class id and ProgId, ask whether a log type is enabled; the
 * answer comes straight from Log.GetEnabledState.
 */
using System;
using System.Runtime.InteropServices;
using Sage.Log.ExtensionMethods;

namespace Sage.Logging.ComCallableWrappers
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("84441C96-9E54-4b71-A454-D3EC801C5398"), ProgId("Sage.Logging.LogState")]
    public class LogStateWrapper : ILogType
    {
        #region ILogType Members

        public bool IsEnabled(LogType logType)
        {
            return Log.GetEnabledState(logType);
        }

        #endregion
    }
}
