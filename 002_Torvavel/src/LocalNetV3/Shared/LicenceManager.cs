/*
 * Acts as node type 13 on the local net, reading a remote node's licence list and writing a
 * licence code to it. GetLicenses runs a blocking bulk transfer and parses the received bytes into
 * entries, or returns null when the transfer fails. SetLicenseCode instead queues a job that sends
 * the code, then polls the remote node for a status byte until it stops reporting busy, and
 * reports that byte through the LicenceCodeSet event.
 */
using System;
using System.Text;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Threading;
using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.LocalNetV3.Shared
{
    public class LicenceManager : WinPcPrgNode, ILicenceManager
    {
        # region LicenceManager related variables/constants

        /// <summary>
        /// The device type (aka node type) of LicenceManager is DeviceType = 13
        /// </summary>
        public const byte DeviceType = 13;

        private const byte LN_LM_REQUESTLICLIST = 1;
        private const byte LN_LM_SENDLICLIST = 1;
        private const byte LN_LM_SETLICCODE = 2;
        private const byte LN_LM_LICCODEACKNOWLEDGE = 3;
        /// <summary>
        /// Status bytes read from the acknowledge reply; any other value the remote node sends is
        /// passed to the event unchanged.
        /// </summary>
        private const byte LicCode_Error = 0;
        private const byte LicCode_Busy = 2;
        private const byte LicCode_WriteError = 3;

        #endregion

        public LicenceManager(LnNet net) : base(net, DeviceType)
        {
        }

        /// <summary>
        /// Request the licences of the remote Node.
        /// </summary>
        /// <param name="nodeType">The node type of the remote node</param>
        /// <returns>The licences list</returns>
        public LicenceEntry[] GetLicenses(byte nodeType)
        {
            BigDataReceiver transfer = new BigDataReceiver(this);

            byte localNodeType = NodeType;
            // With a limit of 1 the loop body runs exactly once: i becomes 1 and the condition i <
            // 1 ends it.
            const int MaxRetryCount = 1;
            int i = 0;
            do
            {
                i++;
                transfer.Start(nodeType, LN_LM_REQUESTLICLIST, new LnMessage(localNodeType, nodeType, LN_LM_REQUESTLICLIST, new byte[0]));
            }
            while (!transfer.IsOk && i < MaxRetryCount);

            if (transfer.IsOk)
            {
                return ExternalLicence.ParseLicenses(transfer.Data);
            }
            else
                return null;
        }

        /// <summary>
        /// Occurs when a licence code was set to the remote node.
        /// Is raised asynchronously when SetLicenseCode is called.
        /// </summary>
        public event RemotingEventHandler LicenceCodeSet;

        /// <summary>
        /// Send a licence code to the node.
        /// </summary>
        public void SetLicenseCode(byte nodeType, string code)
        {
            // The call returns at once; the outcome, including status 3 for any exception thrown
            // while sending or polling, arrives only through LicenceCodeSet.
            Net.JobQueuePool.Enqueue(this,
                delegate
                {
                    try
                    {
                        byte resultState = SetLicenceCodeInternal(nodeType, code);
                        RaiseLicenceCodeSet(resultState);
                    }
                    catch (Exception)
                    {
                        RaiseLicenceCodeSet(LicCode_WriteError);
                    }
                });
        }


        /// <summary>
        /// Raises the LicenceCodeSet event.
        /// </summary>
        private void RaiseLicenceCodeSet(int licCodeStatus)
        {
            if (LicenceCodeSet != null)
            {
                LicenceCodeSet(this, new LicenceCodeSetArgs(licCodeStatus));
            }
        }

        private byte SetLicenceCodeInternal(byte remoteNT, string code)
        {
            if (SendCode(remoteNT, code))
            {
                // Polling only starts after the whole code was sent; a failed send skips it and
                // reports a write error.
                return WaitForLicenceStatus(remoteNT);
            }
            else
                return LicCode_WriteError;
        }

        private byte WaitForLicenceStatus(byte remoteNT)
        {
            // Starting at Busy makes the loop run at least once; only a reply carrying data or
            // reaching the error limit can change the result.
            byte result = LicCode_Busy;
            SimpleTransfer transfer = new SimpleTransfer(this);
            int errCount = 0;
            do
            {
                LnMessage msg = transfer.Start(new LnMessage(NodeType, remoteNT, LN_LM_LICCODEACKNOWLEDGE, new byte[] { }));

                if (transfer.IsOk && msg.Data.Count > 0)
                {
                    result = msg.Data[0];
                    if (result == LicCode_Busy)
                        System.Threading.Thread.Sleep(500);
                }
                else
                {
                    errCount++;
                    // errCount is never reset by a good reply, so the sixth failed round of the
                    // whole wait, not six in a row, ends polling with LicCode_Error.
                    if (errCount > 5)
                    {
                        result = LicCode_Error;
                    }
                }
            } while (result == LicCode_Busy);

            return result;
        }

        private bool SendCode(byte remoteNT, string code)
        {
            BigDataSender transfer = new BigDataSender(this);

            int i = 0;
            do
            {
                i++;
                // Up to three attempts; the appended zero byte terminates the string, so "AB" goes
                // out as 41 42 00, and Encoding.ASCII turns characters outside ASCII into '?'.
                transfer.Start(remoteNT, LN_LM_SETLICCODE, Encoding.ASCII.GetBytes(code + '\x00'));
            } while (i < 3 && !transfer.IsOk);

            return transfer.IsOk;
        }
    }
}
