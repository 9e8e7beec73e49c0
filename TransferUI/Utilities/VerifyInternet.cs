/*
 * Reports whether the machine has a network connection by calling the Windows wininet function
 * InternetGetConnectedState, through one shared instance created on first use.
 */
using System;
using System.Runtime.InteropServices;
using ToolsHelper.SysLog;

namespace TransferUI.Utilities
{
    public class VerifyInternet
    {
        private static VerifyInternet _instence;

        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

        public static VerifyInternet CreateInstence()
        {
            if (_instence == null)
            {
                _instence = new VerifyInternet();
                return _instence;
            }
            else
                return _instence;
        }

        public bool IsConnected()
        {
            bool state = false;
            int connectionDescription = 0;
            try
            {
                // The connection-type flags are discarded. Any exception, such as the native
                // library failing to load, is logged and reported as not connected.
                state = InternetGetConnectedState(out connectionDescription, 0);
            }
            catch (Exception ex)
            {
                LogMessager.WriteInfo("Verify Internect Connection Is Exception:" + ex.Message);
                state = false;
            }
            return state;
        }
    }
}
