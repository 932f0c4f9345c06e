using System;
using System.Runtime.InteropServices;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    /// <summary>
    /// Wraps WinINet calls that report the connection type and dial or hang up a single dial-up
    /// connection. The number from the last Connect is kept for Disconnect.
    /// </summary>
    public class Dialer
    {
        //Documentation: http://msdn2.microsoft.com/en-us/library/aa384335.aspx

        #region WinApi functions

        /// <summary>
        /// Connected state flags of the local system.
        /// Minimum Platform:  Windows 98, Windows CE 1.0
        /// Minimum DLL Version: Wininet.dll version 5.0 or later.
        /// Header: Declared in Wininet.h.
        /// Library: Use Wininet.lib.
        /// </summary>
        [Flags]
        private enum Flags : int
        {
            /// <summary>
            /// These are bit flags, and the returned state may contain several of them at once.
            /// </summary>
            INTERNET_CONNECTION_MODEM = 0x01,
            INTERNET_CONNECTION_LAN = 0x02,
            INTERNET_CONNECTION_PROXY = 0x04
        }

        /// <summary>
        /// Options for dialing networkconnection
        /// </summary>
        private enum DialUpOptions : int
        {
            INTERNET_DIAL_UNATTENDED = 0x8000,
            INTERNET_DIAL_FORCE_UNATTENDED = 0x0002,
            INTERNET_DIAL_SHOW_OFFLINE = 0x4000,
            INTERNET_DIAL_FORCE_PROMPT = 0x2000 //Windows 98 and above, Microsoft Internet Explorer 4.0 and later - Do not use 
        }

        /// <summary>
        /// Retrieves the connected state of the local system.
        /// Minimum platform: Windows 98, Windows CE 1.0
        /// Minimum DLL Version: Wininet.dll version 5.0 or later.
        /// Header: Declared in Wininet.h.
        /// Library: Use Wininet.lib.
        /// </summary>
        /// <param name="lpdwFlags">Receives values that indicate the connected state of the local system.</param>
        /// <param name="dwReserved">Reserved value; must be 0.</param>
        [DllImport("wininet.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool InternetGetConnectedState(ref int lpdwFlags, int dwReserved);

        /// <summary>
        /// Dial a network connection
        /// Minimum Platform: Windows 2000
        /// Minimum DLL Version: Wininet.dll version 5.0 or later.
        /// Header: Declared in Wininet.h.
        /// Library: Use Wininet.lib.
        /// </summary>
        [DllImport("Wininet.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int InternetDial(IntPtr hwndParent, string lpszConnectoid, int dwFlags, ref IntPtr lpdwConnection, int dwReserved);

        /// <summary>
        /// Hangs up the connection identified by the number InternetDial wrote to lpdwConnection.
        /// </summary>
        [DllImport("Wininet.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int InternetHangUp(IntPtr lpdwConnection, int dwReserved);

        /// <summary>
        /// InternetDial and InternetHangUp return this value on success. Any other value is an
        /// error code.
        /// </summary>
        private const int ERROR_SUCCESS = 0;

        #endregion //WinApi

        #region public Methods

        /// <summary>
        /// Get the connection type of the local system
        /// </summary>
        /// <returns>Connection type text.</returns>
        public string GetConnectionType()
        {
            int flags = 0;
            bool bConnected;

            bConnected = InternetGetConnectedState(ref flags, 0);

            if (bConnected)
            {
                // The bits are tested in the order LAN, modem, proxy, so LAN wins when several are
                // set. A connected state with none of these bits is still reported as not
                // connected.
                if ((flags & (int)Flags.INTERNET_CONNECTION_LAN) != 0)
                {
                    return "LAN connection.";
                }
                else if ((flags & (int)Flags.INTERNET_CONNECTION_MODEM) != 0)
                {
                    return "Modem connection.";
                }
                else if ((flags & (int)Flags.INTERNET_CONNECTION_PROXY) != 0)
                {
                    return "Proxy connection.";
                }
                else
                {
                    return "Not connected.";
                }
            }
            else
            {
                return "Not connected.";
            }
        }

        /// <summary>
        /// Connect modem to network
        /// </summary>
        /// <param  name="networkConnection">Network connection name</param>
        /// <returns>Result flag.</returns>
        public bool Connect(string networkConnection)
        {
            int RetVal = 0;
            
            // FORCE_UNATTENDED dials without user interaction, and a zero parent handle means no
            // owner window. The connection number is written into m_lConnection for Disconnect.
            RetVal = InternetDial(IntPtr.Zero, networkConnection, Convert.ToInt32(DialUpOptions.INTERNET_DIAL_FORCE_UNATTENDED), ref m_lConnection, 0);

            if (RetVal == ERROR_SUCCESS)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Disconnect modem from network
        /// </summary>
        /// <returns>Result flag.</returns>
        public bool Disconnect()
        {
            int RetVal = 0;

            // Zero means no connection number has been recorded, so nothing is hung up and false
            // is returned.
            if (m_lConnection != IntPtr.Zero)
            {
                RetVal = InternetHangUp(m_lConnection, 0);

                if (RetVal == ERROR_SUCCESS)
                    return true;
                else
                    return false;
            }
            else
            {
                //noch nicht verbunden
                return false;
            }
        }
        #endregion //public methods
        /// <summary>
        /// This stays 0 until InternetDial writes a connection number.
        /// </summary>
        private IntPtr m_lConnection = IntPtr.Zero;
    }
}
