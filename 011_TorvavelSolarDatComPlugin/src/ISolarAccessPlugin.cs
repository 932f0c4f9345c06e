/*
 * Declares the operations a solar access plugin offers, grouped by device kind: inverter settings
 * and commands, power display, sensor card, string control, data logger and data download. Getters
 * address one device by a receiver byte and return raw values, arrays or ReturnValue wrappers.
 * Inverter setters and commands take an ArrayList of receivers and give back one bool for the
 * whole list. Password checks and downloads are begun by a method call and report back through the
 * events declared at the end. Implementations are also IDisposable, so callers should dispose them
 * when finished.
 */
using System;
using System.Collections;

using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.Plugin.Classes;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Utils;

using log4net;

namespace Torvavel.Solar.DatCom.Plugin
{
    /// <summary>
    /// Interface for Plugin
    /// </summary>
    public interface ISolarAccessPlugin : ILnNode, IDisposable
    {
        //
        // === All nodes ===
        // 

        ReturnValue<DeviceVersion> GetDeviceVersion(byte receiver);

        // used to read firmware version of DSs
        ReturnValue<DeviceVersion> GetDeviceVersionStrctrl(byte receiver, byte subNT);

        //
        // === IG Plus ===
        // 

        int GetIgIsoWarningCfg(byte receiver);

        /// <summary>
        /// Array-returning getters leave the meaning and length of each element to the
        /// implementation, so callers should check the length before indexing.
        /// </summary>
        int[] GetIgMstSelCfg(byte receiver);

        int[] GetIgDcCfg(byte receiver);

        int GetIgBlMode(byte receiver);

        int GetIgSmsMode(byte receiver);

        float GetIgCurFactor(byte receiver);

        string GetIgCurName(byte receiver);

        float[] GetIgAcFreqCfg(byte receiver);

        int[] GetIgAcVoltCfg(byte receiver);

        int GetIgAcGridMonitorTime(byte receiver);

        int[] GetIgSkCfgIrradiation(byte receiver);

        int[] GetIgSkCfgPanelTemp(byte receiver);

        int[] GetIgSkCfgEnvTemp(byte receiver);

        int[] GetIgSkCfgEnergyMeas(byte receiver);

        /// <summary>
        /// These two return List&lt;int&gt;, while most other multi-value getters here return
        /// int[].
        /// </summary>
        List<int> GetIgErrorconters1(byte receiver);

        List<int> GetIgErrorconters2(byte receiver);

        IgStatusSum GetIgStatusSum(byte receiver);

        float[] GetIgEnsAcFreqCfg(byte receiver);

        int[] GetIgEnsAcVoltCfg(byte receiver);

        float GetIgEnsDeltaImp(byte receiver);

        float[] GetIgAcFreqLimit(byte receiver);

        int[] GetIgAcVoltLimit(byte receiver);

        int[] GetIgAcGridMonitorTimeLimit(byte receiver);

        int[] GetIgEnsAcVoltLimit(byte receiver);

        int[] GetIgCtrlFirmware(byte receiver);

        string GetIgCountryCode(byte receiver);

        /// <summary>
        /// This getter returns a plain DateTime, with no ReturnValue wrapper to signal failure.
        /// </summary>
        DateTime GetIgEnsTimestamp(byte receiver);

        int GetIgEnsId(byte receiver);

        SignalCardStatus GetIgSigcardStatus(byte receiver);

        int GetIgCtrlFirmwareBuild(byte receiver);

        /// <summary>
        /// ArrayList is untyped, so the compiler cannot check the element type of receivers. A
        /// false result cannot show which receiver in the list failed.
        /// </summary>
        bool SetIgSmsMode(ArrayList receivers, byte smsMode);

        bool SetIgMstSelCfg(ArrayList receivers, byte manMaster, byte ps);

       bool SetIgBlMode(ArrayList receivers, byte blMode);

        bool SetIgCurFactor(ArrayList receivers, double curFact);

        bool SetIgCurName(ArrayList receivers, string curName);

        bool SetIgDcCfg(ArrayList receivers, int dcVolt, bool mpp);

        bool SetIgAcFrequCfg(ArrayList receivers, int FacMin, int FacMax);

        bool SetIgAcVoltCfg(ArrayList receivers, int UacMin, int UacMax);
    
        bool SetIgAcGridMonitorTime(ArrayList receivers, int StartupTime);

        bool SetIgAcGridMonitorTimeReconnect(ArrayList receivers, int StartupTime);
  
        bool SetIgSKCfgIrradiation(ArrayList receivers, byte SKNodeType, byte channel);

        bool SetIgSKCfgPanelTemp(ArrayList receivers, byte SKNodeType, byte channel);

        bool SetIgSKCfgEnvTemp(ArrayList receivers, byte SKNodeType, byte channel);

        bool SetIgSKCfgEnergyMeas(ArrayList receivers, byte SKNodeType, byte channel);

        bool SetIgENSAcFreqCfg(ArrayList receivers, int FacMin, int FacMax);

        bool SetIgENSAcVoltCfg(ArrayList receivers, int UacMin, int UacMax);

        bool SetIgENSDeltaImp(ArrayList receivers, double DeltaImp);

        bool SetIgWarningCfg(ArrayList receivers, byte IsoWarning);

        bool CommandIgConfirmWarning(ArrayList receivers);

        bool CommandIgEnterStandby(ArrayList receivers);

        bool CommandIgLeaveStandby(ArrayList receivers);

        bool CommandIgEnableENS(ArrayList receivers);

        bool CommandIgDisableENS(ArrayList receivers);

        bool CommandIgMinMaxReset(ArrayList receivers);

        bool CommandIgResetIgCtrl(ArrayList receivers);

        bool CommandIgErrcntReset(ArrayList receivers);

        bool CommandIgSigCardSetAlarm(ArrayList receivers);

        bool CommandIgSigCardResetAlarm(ArrayList receivers);

        bool CommandIgEnableVSR(ArrayList receivers);

        bool CommandIgDisableVSR(ArrayList receivers);

        /// <summary>
        /// The flags bytes are passed through unchanged, and the untyped ArrayList result means
        /// callers must cast each element.
        /// </summary>
        ArrayList IgGetWrdataAktuell(byte receiver, byte[] flags);

        int GetIgAcGridMonitorTimeReconnect(byte receiver);
        
        //
        // === Power Display ===
        //

        ReturnValue<byte> PdDisplaytypGetconfig(byte receiver);

        /// <summary>
        /// Power display calls address a single receiver, unlike the inverter setters that take a
        /// list.
        /// </summary>
        bool PdDisplaytypSetconfig(byte receiver, byte type);

        /// <summary>
        /// A default-constructed PdEnergyOffset holds EnergyOffset -1 and a null Unit, so callers
        /// should handle both before using the value.
        /// </summary>
        PdEnergyOffset PdEnergyOffsetGetconfig(byte receiver);

        bool PdEnergyOffsetSetconfig(byte receiver, PdEnergyOffset _energyOffset);

        float PdSystemFactorGetconfig(byte receiver);

        bool PdSystemFactorSetconfig(byte receiver, float sysFact);

        float PdCurrencyFactorGetconfig(byte receiver);

        bool PdCurrencyFactorSetconfig(byte receiver, float curFact);

        string PdCurrencyGetconfig(byte receiver);

        bool PdCurrencySetconfig(byte receiver, string currency);

        int PdPreferedValueGetconfig(byte receiver);

        bool PdPreferedValueSetconfig(byte receiver, byte favParam);

        ReturnValue<int[]> PdDisplayValuesGetconfig(byte receiver);

        bool PdDisplayValuesSetconfig(byte receiver, int[] displayValues);

        string PdTextGetconfig(byte receiver, byte command);

        bool PdTextSetconfig(byte receiver, byte command, string text);

        int PdDisplayIntervallGetconfig(byte receiver);

        /// <summary>
        /// The setter takes a byte, so the interval is limited to 0–255 seconds, even though the
        /// getter returns an int.
        /// </summary>
        bool PdDisplayIntervallSetconfig(byte receiver, byte seconds);

        int[] PdCurrentMeterGetconfig(byte receiver);

        /// <summary>
        /// Each meter value must fit in a byte (0–255), even though the getter returns int[].
        /// </summary>
        bool PdCurrentMeterSetconfig(byte receiver, byte[] currentMeter);

        bool PdCommand(byte receiver, byte command);

        //
        // === Sensor Card ===
        //

        SensorcardChannel ScGetSensor(byte receiver, byte channel);

        bool ScSetSensor(byte receiver, SensorcardChannel channel);

        SensorcardNow ScSensordataMomentan(byte receiver, byte channel);

        ArrayList ScSensordataMinMax(byte receiver, byte channel);

        //
        // === String control ===
        //

        ArrayList StrctrlBusinit(byte receiver);

        /// <summary>
        /// String control methods address a device by subNT rather than by a receiver byte.
        /// </summary>
        int[] StrctrlLinesGetconfig(byte subNT);

        bool StrctrlLinesSetconfig(byte subNT, byte[] lines);

        int StrctrlMaxDeviationGetconfig(byte subNT);

        bool StrctrlMaxDeviationSetconfig(byte subNT, int deviation);

        double StrctrlLimitGetconfig(byte subNT);

        /// <summary>
        /// The limit is written as a short (−32768 to 32767) but read back as a double.
        /// </summary>
        bool StrctrlLimitSetconfig(byte subNT, short limit);

        bool StrctrlUltrasonicGetconfig(byte subNT);

        bool StrctrlUltrasonicSetconfig(byte subNT, bool ultrasonic);

        int[] StrctrlNowdata(byte subNT);

        int[] StrctrlGetCurrentsum(byte subNT, byte sumType);

        StrctrlLastError StrctrlGetLastError(byte subNT);

        /// <summary>
        /// This method returns nothing, so success can be judged only by a later read.
        /// </summary>
        void StrctrlCmd(byte subNT, byte cmd);

        //DaLo
        string DaLoGetId();
        /// <summary>
        /// Both password calls return a byte code rather than a bool.
        /// </summary>
        byte DaLoPassword(string password);
        byte DaLoMasterPassword(string password);

        // Check Service for remote
        void StartPwCheckService();
        void StopPwCheckService();

        void StartPwCheckServiceBC();
        void StopPwCheckServiceBC();

        // Set logging channel
        int DaLoGetLoggingChannel(byte FirstNodeType);
        /// <summary>
        /// DaLoSetLoggingChannelTransfer has this exact signature. It sends the three bytes in the
        /// order MinNodeType, MaxNodeType, rythm, and returns true only when reply byte 3 equals
        /// 0x06.
        /// </summary>
        bool DaLoSetLoggingChannel(byte MinNodeType, byte MaxNodeType, byte rythm);

        // Get/set time in datalogger
        ReturnValue<DateTime> DaLoGetRtcTime();
        /// <summary>
        /// The name is cased "Dalo", unlike the other "DaLo" members, and the method returns a
        /// DateTime rather than a bool.
        /// </summary>
        DateTime DaloSetRtcTime(DateTime daloDate);

        // reset data logger
        void DaLoReset();

        //
        // === Misc ===
        //

        bool DaLoMasterPasswordActiv();

        /// <summary>
        /// Handlers attached after an event is raised do not receive it, so subscribe before
        /// starting the password check service.
        /// </summary>
        event RemotingEventHandler IsPasswordRequired;

        event RemotingEventHandler IsPasswordRequiredBC;

        //
        // === Download ===
        //

        void StartDataDownload(DateTime dlStartDate, string DaloId);

        /// <summary>
        /// This method returns nothing; use IsDataDownloadRunning to see whether a download is
        /// still active.
        /// </summary>
        void CancelDataDownload();

        bool IsDataDownloadRunning();

        bool IsDataDownloadOldDaloRunning();

        /// <summary>
        /// Attach handlers before calling StartDataDownload, because progress or finish events
        /// raised before subscription are not delivered.
        /// </summary>
        event RemotingEventHandler DownloadProgress;

        event RemotingEventHandler DownloadFinished;
    }
}
