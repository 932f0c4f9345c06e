/*
 * Exposes a network node that sends requests to devices and returns their results. Most public
 * methods build a new transfer object around this node, start it with the caller's receiver or
 * subNT and arguments, and hand back the transfer's result, so no request state is kept between
 * calls. Two password-check services are started and stopped in pairs, and each turns a true
 * notification into the IsPasswordRequired or IsPasswordRequiredBC event. Flash data downloads
 * begin in StartDataDownload, which picks one of two worker methods by the id prefix "252" and
 * runs it asynchronously through a delegate. Receiver progress and results are forwarded as
 * DownloadProgress and DownloadFinished, and the receiver fields double as running flags that a
 * worker sets and that the async callback or CancelDataDownload disposes and clears.
 */
namespace Torvavel.Solar.DatCom.Plugin
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Torvavel.LocalNetV3.Shared;
    using Torvavel.LocalNetV3.Shared.Remoting;
    using Torvavel.Solar.DatCom.Plugin.Classes;
    using Torvavel.Solar.DatCom.Plugin.Services;
    using Torvavel.Solar.DatCom.Plugin.Transfers;

    /// <summary>
    /// Registers with the base LnNode through the constructor and passes itself to every transfer,
    /// service and receiver it creates, so all requests, notifications and download data go through
    /// this one node instance.
    /// </summary>
    public class SolarAccessPlugin : LnNode, ISolarAccessPlugin
    {
        /// <summary>
        /// Fixed destination for the flash download request and the cancel message. The receiver
        /// parameters of the request methods never reach those messages, so downloads always
        /// address this one value.
        /// </summary>
        private const byte Receiver = 1;
        /// <summary>
        /// Command byte of the flash request message built in both download workers; three date
        /// bytes, or three 0xFF bytes for a whole download, follow it in the message.
        /// </summary>
        private const byte LN_REQUEST_FLASH_DATA = 0x2E;
        /// <summary>
        /// Handed to the receiver's Start next to the request message in both download workers,
        /// kept apart from the command byte that goes out in the request.
        /// </summary>
        private const byte LN_SEND_FLASH_DATA = 0x31;
        private const byte WHOLE_FLASH_DATA = 0xFF;

        /// <summary>
        /// Null until StartPwCheckService runs, and again after StopPwCheckService.
        /// </summary>
        private DaLoPasswordRequiredService pwRequiredService;
        /// <summary>
        /// Taken only in the add and remove accessors of DownloadProgress; the progress handlers
        /// read the delegate field without it.
        /// </summary>
        private object downloadProgressLock = new object();
        /// <summary>
        /// Same role for DownloadFinished, kept separate so that subscribing to one download event
        /// never waits on a change to the other.
        /// </summary>
        private object downloadFinishedLock = new object();

        /// <summary>
        /// Hands the base class this node's byte list and the value 250 unchanged. The constructor
        /// keeps no state of its own: the service and receiver fields start null, and only the two
        /// lock objects are created by their initializers.
        /// </summary>
        public SolarAccessPlugin(LnNet net) : base(net, new byte[] { 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18 }, 250)
        {
        }

        /// <summary>
        /// Builds a new transfer for each call and returns its ArrayList as is. There is no
        /// try/catch here, so an exception from the transfer reaches the caller directly.
        /// </summary>
        public ArrayList IgGetWrdataAktuell(byte receiver, byte[] flags)
        {
            IgGetWrdataAktuellTransfer transfer = new IgGetWrdataAktuellTransfer(this);
            return transfer.StartIgGetWrdataAktuell(receiver, flags);
        }

        /// <summary>
        /// Runs Start and then reads ReturnCode and DeviceVersion from the same transfer object. It
        /// pairs them in a ReturnValue so the caller can check the code instead of relying on an
        /// exception.
        /// </summary>
        public ReturnValue<DeviceVersion> GetDeviceVersion(byte receiver)
        {
            GetDeviceVersionTransfer transfer = new GetDeviceVersionTransfer(this);
            transfer.Start(receiver);
            return new ReturnValue<DeviceVersion>(transfer.ReturnCode, transfer.DeviceVersion);
        }

        /// <summary>
        /// Same flow as GetDeviceVersion, with subNT passed to Start beside the receiver; the code
        /// and version are packaged the same way.
        /// </summary>
        public ReturnValue<DeviceVersion> GetDeviceVersionStrctrl(byte receiver, byte subNT)
        {
            GetDeviceVersionTransferSubNt transfer = new GetDeviceVersionTransferSubNt(this);
            transfer.Start(receiver, subNT);
            return new ReturnValue<DeviceVersion>(transfer.ReturnCode, transfer.DeviceVersion);
        }

        /// <summary>
        /// First of the getters that each create their own IgGetconfigTransfer. Two getter calls in
        /// a row send two separate requests, and no value read here is cached on the node.
        /// </summary>
        public int[] GetIgDcCfg(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgDcCfg(receiver);
            }
            catch (Exception exception)
            {
                // Rethrows the caught object, so the caller gets the transfer's own exception
                // type. No logging or translation happens on the way out, and every wrapper with
                // this try/catch behaves the same way.
                throw exception;
            }
        }

        /// <summary>
        /// Returns the transfer's int directly. The wrappers add no range check, so any value the
        /// transfer produces passes through to the caller.
        /// </summary>
        public int GetIgBlMode(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgBlMode(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Read side of SetIgSmsMode, which writes the mode as a single byte.
        /// </summary>
        public int GetIgSmsMode(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgSmsMode(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Float result returned unconverted. SetIgCurFactor takes a double for the same setting,
        /// so a value read here can be passed back by implicit widening.
        /// </summary>
        public float GetIgCurFactor(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgCurFactor(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// String result passed straight through; an empty or null name is whatever the transfer
        /// returns.
        /// </summary>
        public string GetIgCurName(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgCurName(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Returns float[] while the matching setter SetIgAcFrequCfg takes two ints, so a caller
        /// writing back a value read here has to cast it explicitly.
        /// </summary>
        public float[] GetIgAcFreqCfg(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgAcFreqCfg(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// int[] result; the matching setter SetIgAcVoltCfg takes the two values as separate ints,
        /// UacMin and UacMax.
        /// </summary>
        public int[] GetIgAcVoltCfg(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgAcVoltCfg(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Single int from the transfer. The reconnect variant below reads its value with its own
        /// transfer and a different Start method.
        /// </summary>
        public int GetIgAcGridMonitorTime(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgAcGridMonitorTime(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int GetIgAcGridMonitorTimeReconnect(byte recceiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgAcGridMonitorTimeReconnect(recceiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The four SK getters share this shape and return an int[] per request. The matching
        /// setters instead take an SKNodeType and a channel byte.
        /// </summary>
        public int[] GetIgSkCfgIrradiation(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgSkCfgIrradiation(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int[] GetIgSkCfgPanelTemp(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgSkCfgPanelTemp(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int[] GetIgSkCfgEnvTemp(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgSkCfgEnvTemp(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int[] GetIgSkCfgEnergyMeas(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgSkCfgEnergyMeas(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Returns a List&lt;int&gt; rather than an array, unlike most getters here; the list comes
        /// straight from the transfer.
        /// </summary>
        public List<int> GetIgErrorconters1(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgErrorconters1(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public List<int> GetIgErrorconters2(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgErrorconters2(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The IgStatusSum object is built by the transfer; this method only forwards it.
        /// </summary>
        public IgStatusSum GetIgStatusSum(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgStatusSum(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The Ens getters read through the same IgGetconfigTransfer as the plain AC getters, each
        /// through its own Start method.
        /// </summary>
        public float[] GetIgEnsAcFreqCfg(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgEnsAcFreqCfg(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int[] GetIgEnsAcVoltCfg(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgEnsAcVoltCfg(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Float result; SetIgENSDeltaImp takes a double for the same setting.
        /// </summary>
        public float GetIgEnsDeltaImp(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgEnsDeltaImp(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// None of the limit getters has a setter in this class, so these values can only be read
        /// from here.
        /// </summary>
        public float[] GetIgAcFreqLimit(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgAcFreqLimit(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int[] GetIgAcVoltLimit(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgAcVoltLimit(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int[] GetIgAcGridMonitorTimeLimit(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgAcGridMonitorTimeLimit(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int[] GetIgEnsAcVoltLimit(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgEnsAcVoltLimit(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Firmware comes back as int[]. The build number needs a separate request through
        /// GetIgCtrlFirmwareBuild.
        /// </summary>
        public int[] GetIgCtrlFirmware(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgCtrlFirmware(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public string GetIgCountryCode(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgCountryCode(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The transfer builds the DateTime; no time-zone handling happens in this wrapper.
        /// </summary>
        public DateTime GetIgEnsTimestamp(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgEnsTimestamp(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int GetIgEnsId(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgEnsId(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Calls StartSigcardStatus, the one getter whose transfer method lacks the Ig prefix; the
        /// wrapper is otherwise shaped like the others.
        /// </summary>
        public SignalCardStatus GetIgSigcardStatus(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartSigcardStatus(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int GetIgCtrlFirmwareBuild(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgCtrlFirmwareBuild(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Read side of SetIgWarningCfg, which writes the value as a byte even though this getter
        /// returns an int.
        /// </summary>
        public int GetIgIsoWarningCfg(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgIsoWarningCfg(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// int[] result. SetIgMstSelCfg writes the same setting as two bytes, manMaster and ps.
        /// </summary>
        public int[] GetIgMstSelCfg(byte receiver)
        {
            try
            {
                IgGetconfigTransfer transfer = new IgGetconfigTransfer(this);
                return transfer.StartIgMstSelCfg(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Setters take an ArrayList of receivers, so one call can address several devices. The
        /// bool is the transfer's single result for the whole list, not one result per receiver.
        /// </summary>
        public bool SetIgSmsMode(ArrayList receivers, byte smsMode)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgSmsMode(receivers, smsMode);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Both bytes go to the transfer in one request; nothing here checks them against each
        /// other.
        /// </summary>
        public bool SetIgMstSelCfg(ArrayList receivers, byte manMaster, byte ps)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgMstSelCfg(receivers, manMaster, ps);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool SetIgBlMode(ArrayList receivers, byte blMode)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgBlMode(receivers, blMode);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The double is forwarded as is. Any narrowing to the float that GetIgCurFactor returns is
        /// not done in this wrapper.
        /// </summary>
        public bool SetIgCurFactor(ArrayList receivers, double curFact)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgCurFactor(receivers, curFact);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The name string is forwarded unchanged; no length limit is applied here.
        /// </summary>
        public bool SetIgCurName(ArrayList receivers, string curName)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgCurName(receivers, curName);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Writes a DC voltage and an MPP flag together in one request, so changing one of them
        /// means sending both.
        /// </summary>
        public bool SetIgDcCfg(ArrayList receivers, int dcVolt, bool mpp)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgDcCfg(receivers, dcVolt, mpp);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// FacMin and FacMax go to StartIgAcFreqCfg as given; no check here that the minimum is
        /// below the maximum.
        /// </summary>
        public bool SetIgAcFrequCfg(ArrayList receivers, int FacMin, int FacMax)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgAcFreqCfg(receivers, FacMin, FacMax);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool SetIgAcVoltCfg(ArrayList receivers, int UacMin, int UacMax)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgAcVoltCfg(receivers, UacMin, UacMax);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// StartupTime is forwarded unchanged as an int; the reconnect setter below writes its
        /// value through a different transfer method.
        /// </summary>
        public bool SetIgAcGridMonitorTime(ArrayList receivers, int StartupTime)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgAcGridMonitorTime(receivers, StartupTime);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool SetIgAcGridMonitorTimeReconnect(ArrayList receivers, int StartupTime)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgAcGridMonitorTimeReconnect(receivers, StartupTime);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The four SK setters each write a node type and a channel byte and differ only in which
        /// transfer method they call.
        /// </summary>
        public bool SetIgSKCfgIrradiation(ArrayList receivers, byte SKNodeType, byte channel)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgSKCfgIrradiation(receivers, SKNodeType, channel);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool SetIgSKCfgPanelTemp(ArrayList receivers, byte SKNodeType, byte channel)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgSKCfgPanelTemp(receivers, SKNodeType, channel);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool SetIgSKCfgEnvTemp(ArrayList receivers, byte SKNodeType, byte channel)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgSKCfgEnvTemp(receivers, SKNodeType, channel);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool SetIgSKCfgEnergyMeas(ArrayList receivers, byte SKNodeType, byte channel)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgSKCfgEnergyMeas(receivers, SKNodeType, channel);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// ENS frequency limits are written through their own transfer method, separate from
        /// SetIgAcFrequCfg, with the same int min/max pair.
        /// </summary>
        public bool SetIgENSAcFreqCfg(ArrayList receivers, int FacMin, int FacMax)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgENSAcFreqCfg(receivers, FacMin, FacMax);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool SetIgENSAcVoltCfg(ArrayList receivers, int UacMin, int UacMax)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgENSAcVoltCfg(receivers, UacMin, UacMax);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The double is forwarded unchanged, while the getter GetIgEnsDeltaImp returns a float.
        /// </summary>
        public bool SetIgENSDeltaImp(ArrayList receivers, double DeltaImp)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgENSDeltaImp(receivers, DeltaImp);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Pairs with GetIgIsoWarningCfg despite the different name; the IsoWarning byte is
        /// forwarded unchanged.
        /// </summary>
        public bool SetIgWarningCfg(ArrayList receivers, byte IsoWarning)
        {
            try
            {
                IgSetconfigTransfer transfer = new IgSetconfigTransfer(this);
                return transfer.StartIgWarningCfg(receivers, IsoWarning);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Commands go through IgWrCommandTransfer and carry no value, only the receiver list. The
        /// bool is the transfer's result for the whole list, as with the setters.
        /// </summary>
        public bool CommandIgConfirmWarning(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionConfirmWarning(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Entering and leaving standby are separate commands, not one toggle, so repeating either
        /// call sends the same command again.
        /// </summary>
        public bool CommandIgEnterStandby(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionEnterStandby(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool CommandIgLeaveStandby(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionLeaveStandby(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Enable and disable ENS are likewise two separate commands with no state kept on this
        /// node.
        /// </summary>
        public bool CommandIgEnableENS(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionEnableENS(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool CommandIgDisableENS(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionDisableENS(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Each reset command creates its own transfer and sends nothing but the action to the
        /// listed receivers.
        /// </summary>
        public bool CommandIgMinMaxReset(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionMinMaxReset(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool CommandIgResetIgCtrl(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionResetIgCtrl(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool CommandIgErrcntReset(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionErrcntReset(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Setting and resetting the alarm are separate calls; nothing here tracks whether an alarm
        /// is set.
        /// </summary>
        public bool CommandIgSigCardSetAlarm(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionSigCardSetAlarm(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool CommandIgSigCardResetAlarm(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionSigCardResetAlarm(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool CommandIgEnableVSR(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionEnableVSR(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool CommandIgDisableVSR(ArrayList receivers)
        {
            try
            {
                IgWrCommandTransfer transfer = new IgWrCommandTransfer(this);
                return transfer.StartIgActionDisableVSR(receivers);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The Pd getters use PdGetconfigTransfer and address one receiver byte per call, unlike
        /// the Ig setters' receiver lists.
        /// </summary>
        public int[] PdCurrentMeterGetconfig(byte receiver)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdCurrentMeterGetconfig(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// ReturnValue&lt;byte&gt; carries a code together with the value, so the caller can check
        /// the code before using the byte.
        /// </summary>
        public ReturnValue<byte> PdDisplaytypGetconfig(byte receiver)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdDisplaytypGetconfig(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The PdEnergyOffset object comes from the transfer and can be written back through
        /// PdEnergyOffsetSetconfig.
        /// </summary>
        public PdEnergyOffset PdEnergyOffsetGetconfig(byte receiver)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdEnergyOffsetGetconfig(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public float PdSystemFactorGetconfig(byte receiver)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdSystemFactGetconfig(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public float PdCurrencyFactorGetconfig(byte receiver)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdCurrencyFactGetconfig(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public string PdCurrencyGetconfig(byte receiver)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdCurrencyGetconfig(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int PdPreferedValueGetconfig(byte receiver)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdPreferedValueGetconfig(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Also returns a ReturnValue, here wrapping an int[], while PdDisplayValuesSetconfig takes
        /// the values as a bare int[].
        /// </summary>
        public ReturnValue<int[]> PdDisplayValuesGetconfig(byte receiver)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdDisplayValuesGetconfig(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The command byte chooses which text is read and is forwarded unchecked; PdTextSetconfig
        /// takes the same byte.
        /// </summary>
        public string PdTextGetconfig(byte receiver, byte command)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdTextGetconfig(receiver, command);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int PdDisplayIntervallGetconfig(byte receiver)
        {
            try
            {
                PdGetconfigTransfer transfer = new PdGetconfigTransfer(this);
                return transfer.StartPdDisplayIntervallGetconfig(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The Pd setters use PdSetconfigTransfer, one receiver per call. The seconds byte limits
        /// the interval to 0 through 255.
        /// </summary>
        public bool PdDisplayIntervallSetconfig(byte receiver, byte seconds)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdDisplayIntervallSetconfig(receiver, seconds);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool PdEnergyOffsetSetconfig(byte receiver, PdEnergyOffset _energyOffset)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdEnergyOffsetSetconfig(receiver, _energyOffset);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Takes a float, unlike SetIgCurFactor's double, which matches what
        /// PdCurrencyFactorGetconfig returns.
        /// </summary>
        public bool PdCurrencyFactorSetconfig(byte receiver, float curFact)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdCurrencyFactSetconfig(receiver, curFact);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool PdSystemFactorSetconfig(byte receiver, float sysFact)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdSystemFactSetconfig(receiver, sysFact);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool PdCurrencySetconfig(byte receiver, string currency)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdCurrencySetconfig(receiver, currency);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The int array is passed whole; its length is not checked here.
        /// </summary>
        public bool PdDisplayValuesSetconfig(byte receiver, int[] displayValues)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdDisplayValuesSetconfig(receiver, displayValues);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool PdTextSetconfig(byte receiver, byte command, string text)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdTextSetconfig(receiver, command, text);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool PdPreferedValueSetconfig(byte receiver, byte favParam)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdPreferedValueSetconfig(receiver, favParam);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool PdDisplaytypSetconfig(byte receiver, byte type)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdDisplaytypSetconfig(receiver, type);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Takes a byte[] while PdCurrentMeterGetconfig returns int[], so values read there have to
        /// be narrowed before writing back.
        /// </summary>
        public bool PdCurrentMeterSetconfig(byte receiver, byte[] currentMeter)
        {
            try
            {
                PdSetconfigTransfer transfer = new PdSetconfigTransfer(this);
                return transfer.StartPdCurrentMeterSetconfig(receiver, currentMeter);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Sends one caller-chosen command byte through PdCommandTransfer; no list of allowed
        /// commands is kept here.
        /// </summary>
        public bool PdCommand(byte receiver, byte command)
        {
            try
            {
                PdCommandTransfer transfer = new PdCommandTransfer(this);
                return transfer.StartPdCommand(receiver, command);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Each Sc method uses its own transfer class; the channel byte selects which sensor is
        /// read.
        /// </summary>
        public SensorcardChannel ScGetSensor(byte receiver, byte channel)
        {
            try
            {
                ScGetSensorTransfer transfer = new ScGetSensorTransfer(this);
                return transfer.StartScGetSensor(receiver, channel);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The same SensorcardChannel type is returned by ScGetSensor, so a value read there can be
        /// changed and written back here.
        /// </summary>
        public bool ScSetSensor(byte receiver, SensorcardChannel channel)
        {
            try
            {
                ScSetSensorTransfer transfer = new ScSetSensorTransfer(this);
                return transfer.StartScSetSensor(receiver, channel);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public SensorcardNow ScSensordataMomentan(byte receiver, byte channel)
        {
            try
            {
                ScGetSensordataMomentanTransfer transfer = new ScGetSensordataMomentanTransfer(this);
                return transfer.StartScSensordataMomentan(receiver, channel);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Min/max data comes back as an untyped ArrayList, so callers must cast its elements.
        /// </summary>
        public ArrayList ScSensordataMinMax(byte receiver, byte channel)
        {
            try
            {
                ScGetSensordataMinMaxTransfer transfer = new ScGetSensordataMinMaxTransfer(this);
                return transfer.StartScSensordataMinMax(receiver, channel);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The Strctrl methods take only subNT and no receiver byte; StrctrlBusinit is the one that
        /// takes a receiver.
        /// </summary>
        public StrctrlLastError StrctrlGetLastError(byte subNT)
        {
            try
            {
                StrctrlGetLastErrorTransfer transfer = new StrctrlGetLastErrorTransfer(this);
                return transfer.StartStrctrlGetLastError(subNT);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Returns nothing, so the caller learns of a failure only through an exception from the
        /// transfer.
        /// </summary>
        public void StrctrlCmd(byte subNT, byte cmd)
        {
            try
            {
                StrctrlCmdTransfer transfer = new StrctrlCmdTransfer(this);
                transfer.StartStrctrlCmd(subNT, cmd);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Returns int[] while StrctrlLinesSetconfig takes a byte[], so values read here need
        /// narrowing to be written back.
        /// </summary>
        public int[] StrctrlLinesGetconfig(byte subNT)
        {
            try
            {
                StrctrlGetConfigTransfer transfer = new StrctrlGetConfigTransfer(this);
                return transfer.StartStrctrlLinesGetconfig(subNT);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int StrctrlMaxDeviationGetconfig(byte subNT)
        {
            try
            {
                StrctrlGetConfigTransfer transfer = new StrctrlGetConfigTransfer(this);
                return transfer.StartStrctrlMaxDeviationGetconfig(subNT);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public ArrayList StrctrlBusinit(byte receiver)
        {
            try
            {
                StrctrlBusinitTransfer transfer = new StrctrlBusinitTransfer(this);
                return transfer.StartStrctrlBusinit(receiver);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Returns a double while StrctrlLimitSetconfig takes a short, so writing back a value read
        /// here needs an explicit conversion.
        /// </summary>
        public double StrctrlLimitGetconfig(byte subNT)
        {
            try
            {
                StrctrlGetConfigTransfer transfer = new StrctrlGetConfigTransfer(this);
                return transfer.StartStrctrlLimitGetconfig(subNT);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool StrctrlUltrasonicGetconfig(byte subNT)
        {
            try
            {
                StrctrlGetConfigTransfer transfer = new StrctrlGetConfigTransfer(this);
                return transfer.StartStrctrlUltrasonicGetconfig(subNT);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The lines byte array is passed as given; its length and contents are not checked here.
        /// </summary>
        public bool StrctrlLinesSetconfig(byte subNT, byte[] lines)
        {
            try
            {
                StrctrlSetConfigTransfer transfer = new StrctrlSetConfigTransfer(this);
                return transfer.StartStrctrlLinesSetconfig(subNT, lines);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool StrctrlLimitSetconfig(byte subNT, short limit)
        {
            try
            {
                StrctrlSetConfigTransfer transfer = new StrctrlSetConfigTransfer(this);
                return transfer.StartStrctrlLimitSetconfig(subNT, limit);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The deviation is an int here and in StrctrlMaxDeviationGetconfig, so read and write use
        /// the same type.
        /// </summary>
        public bool StrctrlMaxDeviationSetconfig(byte subNT, int deviation)
        {
            try
            {
                StrctrlSetConfigTransfer transfer = new StrctrlSetConfigTransfer(this);
                return transfer.StartStrctrlMaxDeviationSetconfig(subNT, deviation);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public bool StrctrlUltrasonicSetconfig(byte subNT, bool ultrasonic)
        {
            try
            {
                StrctrlSetConfigTransfer transfer = new StrctrlSetConfigTransfer(this);
                return transfer.StartStrctrlUltrasonicSetconfig(subNT, ultrasonic);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public int[] StrctrlNowdata(byte subNT)
        {
            try
            {
                StrctrlNowdataTransfer transfer = new StrctrlNowdataTransfer(this);
                return transfer.StartStrctrlNowdata(subNT);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// sumType picks the kind of sum and is forwarded unchecked to the transfer.
        /// </summary>
        public int[] StrctrlGetCurrentsum(byte subNT, byte sumType)
        {
            try
            {
                StrctrlGetCurrentcumTransfer transfer = new StrctrlGetCurrentcumTransfer(this);
                return transfer.StartStrctrlGetCurrentsum(subNT, sumType);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Takes no receiver argument; the transfer gets only this node.
        /// </summary>
        public string DaLoGetId()
        {
            try
            {
                DaLoGetIdTransfer transfer = new DaLoGetIdTransfer(this);
                return transfer.StartDaLoGetId();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Returns the transfer's byte result for the password check; the password string is
        /// forwarded unchanged.
        /// </summary>
        public byte DaLoPassword(string password)
        {
            try
            {
                DaLoPasswordTransfer transfer = new DaLoPasswordTransfer(this);
                return transfer.StartDaLoPassword(password);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Same shape as DaLoPassword but through its own master-password transfer.
        /// </summary>
        public byte DaLoMasterPassword(string password)
        {
            try
            {
                DaLoMasterPasswordTransfer transfer = new DaLoMasterPasswordTransfer(this);
                return transfer.StartDaLoMasterPassword(password);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Allows one service at a time: a second call without StopPwCheckService in between
        /// throws. The handler is attached before Start, so a notification raised as soon as the
        /// service starts reaches it.
        /// </summary>
        public void StartPwCheckService()
        {
            if (pwRequiredService != null)
            {
                throw new InvalidOperationException("Service already started");
            }
            pwRequiredService = new DaLoPasswordRequiredService(this);
            pwRequiredService.PasswordRequired += new DaLoPasswordRequiredService.PasswordRequiredHandler(pwRequiredService_PasswordRequired);
            pwRequiredService.Start();
        }

        /// <summary>
        /// Turns the service's bool into an event. Only true raises IsPasswordRequired; a false
        /// report is dropped, so subscribers never hear that a password stopped being required.
        /// </summary>
        void pwRequiredService_PasswordRequired(object sender, bool pwRequired)
        {
            if (pwRequired)
            {
                fireIsPasswordRequired();
            }
        }

        /// <summary>
        /// Stops the service and detaches the handler. The field is cleared, so a later
        /// StartPwCheckService call starts a new service.
        /// </summary>
        public void StopPwCheckService()
        {
            if (pwRequiredService != null)
            {
                // Stop runs while the handler is still attached. Detaching uses a new delegate for
                // the same method, which removes the one added at start because delegates compare
                // equal by target and method.
                pwRequiredService.Stop();
                pwRequiredService.PasswordRequired -= new DaLoPasswordRequiredService.PasswordRequiredHandler(pwRequiredService_PasswordRequired);
                pwRequiredService = null;
            }
        }

        /// <summary>
        /// No try/catch here; exceptions from the transfer propagate unchanged, as in the other
        /// DaLo logging, clock and reset methods below.
        /// </summary>
        public int DaLoGetLoggingChannel(byte FirstNodeType)
        {
            DaLoGetLoggingChannelTransfer transfer = new DaLoGetLoggingChannelTransfer(this);
            return transfer.StartDaLoGetLoggingChannel(FirstNodeType);
        }

        /// <summary>
        /// All three bytes go to the transfer unchanged in a single request.
        /// </summary>
        public bool DaLoSetLoggingChannel(byte MinNodeType, byte MaxNodeType, byte rythm)
        {
            DaLoSetLoggingChannelTransfer transfer = new DaLoSetLoggingChannelTransfer(this);
            return transfer.StartDaLoSetLoggingChannel(MinNodeType, MaxNodeType, rythm);
        }

        /// <summary>
        /// The ReturnValue from the transfer is returned as is, so the caller gets the code with
        /// the clock value.
        /// </summary>
        public ReturnValue<DateTime> DaLoGetRtcTime()
        {
            DaLoGetGetRtcTimeTransfer transfer = new DaLoGetGetRtcTimeTransfer(this);
            return transfer.StartDaLoGetRtcTime();
        }

        public DateTime DaloSetRtcTime(DateTime daloDate)
        {
            DaloSetRtcTimeTransfer transfer = new DaloSetRtcTimeTransfer(this);
            // Each field goes through Convert.ToByte, which throws OverflowException outside 0
            // through 255. Year 2024 becomes 24, but 1999 gives -1 and 2300 gives 300, and both
            // throw before any message is sent. The fields go in the order second, minute, hour,
            // day, month, year.
            return transfer.StartDaLoGetRtcTime(Convert.ToByte(daloDate.Second), Convert.ToByte(daloDate.Minute), Convert.ToByte(daloDate.Hour), Convert.ToByte(daloDate.Day), Convert.ToByte(daloDate.Month), Convert.ToByte(daloDate.Year - 2000));
        }

        /// <summary>
        /// Fire-and-forget: no result is returned, and errors surface only as exceptions.
        /// </summary>
        public void DaLoReset()
        {
            DaLoResetTransfer transfer = new DaLoResetTransfer(this);
            transfer.StartDaLoReset();
        }

        public bool DaLoMasterPasswordActiv()
        {
            try
            {
                DaLoMasterPasswordActivTransfer transfer = new DaLoMasterPasswordActivTransfer(this);
                return transfer.StartDaLoMasterPasswordActiv();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Backing delegate for IsPasswordRequired. Unlike the download events, its accessors take
        /// no lock.
        /// </summary>
        private event RemotingEventHandler isPasswordRequired;
        public event RemotingEventHandler IsPasswordRequired
        {
            add
            {
                isPasswordRequired += value;
            }
            remove
            {
                isPasswordRequired -= value;
            }
        }

        /// <summary>
        /// Backing delegate for the BC variant, raised only through fireIsPasswordRequiredBC.
        /// </summary>
        private event RemotingEventHandler isPasswordRequiredBC;
        public event RemotingEventHandler IsPasswordRequiredBC
        {
            add
            {
                isPasswordRequiredBC += value;
            }
            remove
            {
                isPasswordRequiredBC -= value;
            }
        }

        /// <summary>
        /// Independent of pwRequiredService: both services can run at the same time, each with its
        /// own start guard, handler and event.
        /// </summary>
        private DaloPasswordRequredBCService pwRequiredServiceBC;
        public void StartPwCheckServiceBC()
        {
            if (pwRequiredServiceBC != null)
            {
                throw new InvalidOperationException("Service already started");
            }
            // Same order as StartPwCheckService: create the service, attach the handler, then call
            // Start.
            pwRequiredServiceBC = new DaloPasswordRequredBCService(this);
            pwRequiredServiceBC.PasswordRequired += new DaloPasswordRequredBCService.PasswordRequiredHandler(pwRequiredService_PasswordRequiredBC);
            pwRequiredServiceBC.Start();
        }

        /// <summary>
        /// Same filtering as the non-BC handler: only true raises IsPasswordRequiredBC.
        /// </summary>
        void pwRequiredService_PasswordRequiredBC(object sender, bool pwRequired)
        {
            if (pwRequired)
            {
                fireIsPasswordRequiredBC();
            }
        }

        /// <summary>
        /// Same as StopPwCheckService. The field is cleared after Stop.
        /// </summary>
        public void StopPwCheckServiceBC()
        {
            if (pwRequiredServiceBC != null)
            {
                pwRequiredServiceBC.Stop();
                pwRequiredServiceBC.PasswordRequired -= new DaloPasswordRequredBCService.PasswordRequiredHandler(pwRequiredService_PasswordRequiredBC);
                pwRequiredServiceBC = null;
            }
        }

        /// <summary>
        /// Raises with this node as sender and null args, so handlers get nothing beyond the event
        /// itself; with no subscribers nothing happens.
        /// </summary>
        private void fireIsPasswordRequiredBC()
        {
            if (isPasswordRequiredBC != null)
                isPasswordRequiredBC(this, null);
        }

        /// <summary>
        /// Same pattern for IsPasswordRequired, called only from
        /// pwRequiredService_PasswordRequired.
        /// </summary>
        private void fireIsPasswordRequired()
        {
            if (isPasswordRequired != null)
                isPasswordRequired(this, null);
        }

        /// <summary>
        /// Set in doDataDownload and cleared by doDataDownloadCallback or CancelDataDownload.
        /// IsDataDownloadRunning checks only this field for null, and doDataDownload starts nothing
        /// while it is set.
        /// </summary>
        ReallyBigDataReceiver downloadDataReceiver;
        /// <summary>
        /// Same role for the "252" path: set in doDataDownloadOldDalo, cleared by its callback or
        /// CancelDataDownload, and read by IsDataDownloadOldDaloRunning.
        /// </summary>
        BigDataReceiver downloadDataReceiverOldDalo;
        /// <summary>
        /// Both workers match this one signature, so a single delegate field can hold either of
        /// them.
        /// </summary>
        private delegate void doDataDownloadDelegate(DateTime dlStartDate);
        /// <summary>
        /// One field for both paths: each StartDataDownload call overwrites it, and both callbacks
        /// clear it.
        /// </summary>
        private doDataDownloadDelegate dlDelegate;

        /// <summary>
        /// Worker for ids starting with "252". Unlike doDataDownload, it reports the result itself:
        /// after Start returns, it reads the receiver's ReturnCode and Data and calls
        /// downloadDataReceiver_ReallyBigDataFinished, so subscribers get the same event for both
        /// paths. It does nothing while an earlier old-path receiver is still set.
        /// </summary>
        private void doDataDownloadOldDalo(DateTime dlStartDate)
        {
            if (downloadDataReceiverOldDalo == null)
            {
                LnMessage message;

                // Without a date, the whole flash is requested, with three 0xFF bytes in place of
                // year, month and day.
                if (dlStartDate.Equals(default(DateTime)))
                {
                    message = new LnMessage(NodeType, Receiver, LN_REQUEST_FLASH_DATA, 0xFF, 0xFF, 0xFF);
                }
                else if (dlStartDate.Equals(new DateTime(2000, 1, 1)))
                {
                    // On this path 2000-01-01 also asks for the whole flash; the newer worker
                    // would send the bytes 0, 1, 1 for that date.
                    message = new LnMessage(NodeType, Receiver, LN_REQUEST_FLASH_DATA, 0xFF, 0xFF, 0xFF);
                }
                else
                {
                    // Two-digit year, then month and day: 15 July 2023 gives 23, 7, 15. Years 2000
                    // and 2100 both give 0, so the century is not sent.
                    message = new LnMessage(NodeType, Receiver, LN_REQUEST_FLASH_DATA, System.Convert.ToByte(dlStartDate.Year % 100), System.Convert.ToByte(dlStartDate.Month), System.Convert.ToByte(dlStartDate.Day));
                }

                // Only the progress handler is attached. The finished report comes from the checks
                // below, not from a receiver event.
                downloadDataReceiverOldDalo = new BigDataReceiver(this);
                downloadDataReceiverOldDalo.BigDataProgress += new BigDataProgressHandler(downloadDataReceiverOldDalo_BigDataProgress);

                try
                {
                    // The result is read right after this call, so the code below depends on Start
                    // having finished the transfer by the time it returns.
                    downloadDataReceiverOldDalo.Start(Receiver, LN_SEND_FLASH_DATA, message);
                }
                catch (System.Exception)
                {
                    // A Start that throws is reported as a failure carrying whatever Data the
                    // receiver holds; DataSize falls back to 0 when Data is null.
                    ReallyBigDataFinishedArgs eArgis = new ReallyBigDataFinishedArgs();
                    eArgis.Success = false;
                    eArgis.Data = downloadDataReceiverOldDalo.Data;
                    if (downloadDataReceiverOldDalo.Data != null)
                    {
                        eArgis.DataSize = (ulong)downloadDataReceiverOldDalo.Data.Length;
                    }
                    else
                    {
                        eArgis.DataSize = 0;
                    }
                    downloadDataReceiver_ReallyBigDataFinished(this, eArgis);
                }

                // The field can be null here if CancelDataDownload cleared it while Start was
                // running on this worker thread.
                if (downloadDataReceiverOldDalo != null)
                {
                    // Success reports all received data, and DataSize is the byte count of Data.
                    if (downloadDataReceiverOldDalo.ReturnCode == ReturnCode.SUCCESS)
                    {
                        ReallyBigDataFinishedArgs args = new ReallyBigDataFinishedArgs();
                        args.Success = true;
                        args.Data = downloadDataReceiverOldDalo.Data;
                        args.DataSize = (ulong)downloadDataReceiverOldDalo.Data.Length;
                        downloadDataReceiver_ReallyBigDataFinished(this, args);
                    }
                    else if (downloadDataReceiverOldDalo.ReturnCode == ReturnCode.ERROR)
                    {
                        // ERROR is reported as a failure, still with any partial Data and its
                        // length, or 0 without data.
                        ReallyBigDataFinishedArgs args = new ReallyBigDataFinishedArgs();
                        args.Success = false;
                        args.Data = downloadDataReceiverOldDalo.Data;
                        if (downloadDataReceiverOldDalo.Data != null)
                        {
                            args.DataSize = (ulong)downloadDataReceiverOldDalo.Data.Length;
                        }
                        else
                        {
                            args.DataSize = 0;
                        }
                        downloadDataReceiver_ReallyBigDataFinished(this, args);
                    }
                    else
                    {
                        // Any other return code is handled exactly like ERROR.
                        ReallyBigDataFinishedArgs args = new ReallyBigDataFinishedArgs();
                        args.Success = false;
                        args.Data = downloadDataReceiverOldDalo.Data;
                        if (downloadDataReceiverOldDalo.Data != null)
                        {
                            args.DataSize = (ulong)downloadDataReceiverOldDalo.Data.Length;
                        }
                        else
                        {
                            args.DataSize = 0;
                        }
                        downloadDataReceiver_ReallyBigDataFinished(this, args);
                    }
                }
                else
                {
                    // With the receiver gone there is no data to pass on. The one-byte array makes
                    // the reported DataSize 1 rather than 0.
                    ReallyBigDataFinishedArgs args = new ReallyBigDataFinishedArgs();
                    args.Success = false;
                    args.Data = new byte[1];
                    args.DataSize = (ulong)args.Data.Length;
                    downloadDataReceiver_ReallyBigDataFinished(this, args);
                }
            }
        }
        
        /// <summary>
        /// Runs on the thread-pool thread started by StartDataDownload. Unlike the 252 path,
        /// completion is reported by the receiver's ReallyBigDataFinished event; this method
        /// reports only a Start that throws. If a receiver already exists, nothing is started.
        /// </summary>
        private void doDataDownload(DateTime dlStartDate)
        {
            if (downloadDataReceiver == null)
            {
                LnMessage message;
                
                // Only default(DateTime) asks for the whole flash here; 2000-01-01 goes out as the
                // date bytes 0, 1, 1.
                if (dlStartDate.Equals(default(DateTime)))
                {
                    message = new LnMessage(NodeType, Receiver, LN_REQUEST_FLASH_DATA, 0xFF, 0xFF, 0xFF);
                }
                else
                {
                    // Same date encoding as the old path: for example, 3 March 2024 gives 24, 3,
                    // 3.
                    message = new LnMessage(NodeType, Receiver, LN_REQUEST_FLASH_DATA, System.Convert.ToByte(dlStartDate.Year % 100), System.Convert.ToByte(dlStartDate.Month), System.Convert.ToByte(dlStartDate.Day));
                }

                // Both handlers are attached before Start, so progress updates and the finished
                // event raised during the transfer reach this node.
                downloadDataReceiver = new ReallyBigDataReceiver(this);
                downloadDataReceiver.BigDataProgress += new BigDataProgressHandler(downloadDataReceiver_BigDataProgress);
                downloadDataReceiver.ReallyBigDataFinished += new ReallyBigDataFinishedHandler(downloadDataReceiver_ReallyBigDataFinished);
                try
                {
                    // Completion arrives through ReallyBigDataFinished; this method does not read
                    // the result after Start returns.
                    downloadDataReceiver.Start(Receiver, LN_SEND_FLASH_DATA, message);
                }
                catch (System.Exception)
                {
                    // If Start throws, the receiver raises no finished event; a failed result
                    // without data is reported instead.
                    downloadDataReceiver_ReallyBigDataFinished(this, new ReallyBigDataFinishedArgs());
                }
            }
        }

        /// <summary>
        /// Copies MaxProgress and Progress into the remotable event args and raises
        /// DownloadProgress with this node as sender; with no subscribers the update is dropped.
        /// </summary>
        void downloadDataReceiverOldDalo_BigDataProgress(object sender, BigDataProgressArgs args)
        {
            DownloadProgressEventArgs eArgs = new DownloadProgressEventArgs(args.MaxProgress, args.Progress);
            if (downloadProgress != null)
                downloadProgress(this, eArgs);
        }

        /// <summary>
        /// Same conversion as the old-path handler; the two differ only in which receiver they are
        /// attached to.
        /// </summary>
        void downloadDataReceiver_BigDataProgress(object sender, BigDataProgressArgs args)
        {
            DownloadProgressEventArgs eArgs = new DownloadProgressEventArgs(args.MaxProgress, args.Progress);
            if (downloadProgress != null)
                downloadProgress(this, eArgs);
        }

        /// <summary>
        /// Single exit for finished reports: the newer receiver's event, the old path's own reports
        /// and the failure after a throwing Start all come here. It maps DataSize, Success and Data
        /// onto DownloadFinishedEventArgs and runs on whichever thread calls it.
        /// </summary>
        void downloadDataReceiver_ReallyBigDataFinished(object sender, ReallyBigDataFinishedArgs args)
        {
            DownloadFinishedEventArgs eArgs = new DownloadFinishedEventArgs(args.DataSize, args.Success, args.Data);
            if (downloadFinished != null)
                downloadFinished(this, eArgs);
        }
        
        /// <summary>
        /// Returns at once; results arrive through DownloadProgress and DownloadFinished. An id
        /// starting with "252" selects the old-path worker, and any other id selects
        /// doDataDownload. A null DaloId throws NullReferenceException from StartsWith before
        /// anything starts.
        /// </summary>
        public void StartDataDownload(DateTime dlStartDate, string DaloId)
        {
            if (DaloId.StartsWith("252"))
            {
                dlDelegate = new doDataDownloadDelegate(doDataDownloadOldDalo);
                // BeginInvoke runs the worker on a thread-pool thread and calls
                // doDataDownloadOldDaloCallback when it returns; no async state is passed.
                dlDelegate.BeginInvoke(dlStartDate, new AsyncCallback(doDataDownloadOldDaloCallback), null);
            }
            else
            {
                dlDelegate = new doDataDownloadDelegate(doDataDownload);
                // Same asynchronous start for the newer path, with doDataDownloadCallback run
                // after doDataDownload returns.
                dlDelegate.BeginInvoke(dlStartDate, new AsyncCallback(doDataDownloadCallback), null);
            }
        }

        /// <summary>
        /// Runs after doDataDownload returns. It disposes and clears the receiver, so
        /// IsDataDownloadRunning turns false and the next start builds a fresh receiver, then drops
        /// the delegate reference.
        /// </summary>
        private void doDataDownloadCallback(IAsyncResult ar)
        {
            if(downloadDataReceiver != null)
            {
                downloadDataReceiver.Dispose();
                downloadDataReceiver = null;
            }
            if(dlDelegate != null)
            {
                dlDelegate = null;
            }
        }

        /// <summary>
        /// Counterpart for the old path: it releases the old-path receiver and the delegate, so
        /// IsDataDownloadOldDaloRunning turns false.
        /// </summary>
        private void doDataDownloadOldDaloCallback(IAsyncResult ar)
        {
            if (downloadDataReceiverOldDalo != null)
            {
                downloadDataReceiverOldDalo.Dispose();
                downloadDataReceiverOldDalo = null;
            }
            if (dlDelegate != null)
            {
                dlDelegate = null;
            }
        }

        /// <summary>
        /// Sends the stop message to Receiver first, then disposes and clears both receivers,
        /// whichever path is active. It then raises DownloadFinished with size 0, Success false and
        /// null Data, so subscribers must accept null Data, and the event is raised even when no
        /// download was running.
        /// </summary>
        public void CancelDataDownload()
        {
            // This message has the command byte 0x2C and no data bytes, and it goes out through a
            // SimpleTransfer created for this call only.
            LnMessage message = new LnMessage(NodeType, Receiver, 0x2C);
            SimpleTransfer transfer = new SimpleTransfer(this);
            transfer.Start(message);
            if (downloadDataReceiver != null)
            {
                downloadDataReceiver.Dispose();
                downloadDataReceiver = null;
            }
            if (downloadDataReceiverOldDalo != null)
            {
                downloadDataReceiverOldDalo.Dispose();
                downloadDataReceiverOldDalo = null;
            }
            DownloadFinishedEventArgs eArgs = new DownloadFinishedEventArgs(0, false, null);
            if (downloadFinished != null)
                downloadFinished(this, eArgs);
        }

        /// <summary>
        /// True from the moment doDataDownload assigns its receiver until the callback or
        /// CancelDataDownload clears it; a running "252" download is not reflected here.
        /// </summary>
        public bool IsDataDownloadRunning()
        {
            return downloadDataReceiver != null;
        }

        /// <summary>
        /// The same check for the old-path receiver field.
        /// </summary>
        public bool IsDataDownloadOldDaloRunning()
        {
            return downloadDataReceiverOldDalo != null;
        }

        /// <summary>
        /// Shared by both progress handlers, which raise it without taking downloadProgressLock.
        /// </summary>
        private event RemotingEventHandler downloadProgress;
        public event RemotingEventHandler DownloadProgress
        {
            add
            {
                // The lock serializes concurrent subscribe calls, since += on a delegate field
                // reads, combines and writes it back.
                lock (downloadProgressLock)
                {
                    downloadProgress += value;
                }
            }
            remove
            {
                lock (downloadProgressLock)
                {
                    downloadProgress -= value;
                }
            }
        }

        /// <summary>
        /// Raised by downloadDataReceiver_ReallyBigDataFinished and directly by CancelDataDownload.
        /// </summary>
        private event RemotingEventHandler downloadFinished;
        public event RemotingEventHandler DownloadFinished
        {
            add
            {
                // Same locking as DownloadProgress, but on the separate downloadFinishedLock.
                lock (downloadFinishedLock)
                {
                    downloadFinished += value;
                }
            }
            remove
            {
                lock (downloadFinishedLock)
                {
                    downloadFinished -= value;
                }
            }
        }
    }
}
