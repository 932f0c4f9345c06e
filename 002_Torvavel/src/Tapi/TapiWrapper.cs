/*
 * Declares managed versions of Windows TAPI line structures, flag and error enums, and P/Invoke
 * entry points into Tapi32.dll and kernel32, plus helpers that move variable-length TAPI
 * structures across the native boundary. Each TAPI structure begins with a size header
 * (VarLenStructHeader or VarLenStructHeaderEx), and inheritance under sequential layout puts those
 * header fields first in memory. Output structures are fetched through GetVarStruct. It calls a
 * native query through a GetVarStructFunction delegate, grows the buffer until TAPI reports it
 * large enough, and then returns both the typed fixed part and the raw bytes, where the Offset
 * fields point. Input structures with trailing data go through VarStructToPtr, which the
 * LineMakeCall overload uses. GetEncoding turns a reported string format into a .NET Encoding for
 * decoding those raw bytes.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;

namespace Torvavel.Tapi
{
	/// <summary>
	/// Static container for every TAPI declaration, so callers name nested types as
	/// TapiWrapper.LineDevCaps and similar.
	/// </summary>
	public static class TapiWrapper
	{
		// Type definitions for Byte arrays
		[StructLayout(LayoutKind.Sequential)]
		internal class LineInitializeExParams : VarLenStructHeaderEx
		{
			/// <summary>
			/// The last argument of LineInitializeEx. It picks exactly one notification mechanism.
			/// The option values 1, 2 and 3 are exclusive choices, not combinable bits, so the enum
			/// has no [Flags].
			/// </summary>
			public LineInitializeExOptions dwOptions;
			/// <summary>
			/// With LINEINITIALIZEEXOPTION_USEEVENT, TAPI fills in an event handle here that is
			/// signaled while messages are queued. A caller can wait on it with WaitForSingleObject
			/// and then drain the queue with LineGetMessage.
			/// </summary>
			public IntPtr hEvent;
			/// <summary>
			/// Only meaningful with the completion-port option, where TAPI posts messages tagged
			/// with this key.
			/// </summary>
			public uint dwCompletionKey;
		}
		[StructLayout(LayoutKind.Sequential)]
		internal class LineMessage
		{
			/// <summary>
			/// The six fields follow the same order as the LineCallBack parameters, so a message
			/// pulled with LineGetMessage can go to the same handler a callback would use.
			/// dwMessageID takes the TapiEvent values, and hDevice is a line or call handle
			/// depending on the message.
			/// </summary>
			public uint hDevice;
			public uint dwMessageID;
			public uint dwCallbackInstance;
			public uint dwParam1;
			public uint dwParam2;
			public uint dwParam3;
		}
		[StructLayout(LayoutKind.Sequential)]
		public class LineCallParams : VarLenStructHeader
		{
			/// <summary>
			/// Input structure for lineOpen and LineMakeCall. It derives only from
			/// VarLenStructHeader because the caller supplies it, and TAPI reports no needed or
			/// used size back in it.
			/// </summary>
			public LineBearerMode dwBearerMode;
			public uint dwMinRate;
			public uint dwMaxRate;
			public LineMediaMode dwMediaMode;
			public LineCallParamFlags dwCallParamFlags;
			public LineAddressMode dwAddressMode;
			public uint dwAddressID;
			/// <summary>
			/// LineDialParams is a struct, so its four uints sit inline here (16 bytes) rather than
			/// behind a pointer, matching the native layout.
			/// </summary>
			public LineDialParams DialParams;
			/// <summary>
			/// Each Size/Offset pair below describes a block of trailing data in the same buffer,
			/// with the offset counted from the start of this structure. The fields marshal to 168
			/// bytes (header 4 + seven uints 28 + DialParams 16 + thirty uints 120). So with
			/// VarStructToPtr the first byte of callParamsData sits at offset 168, and a 10-byte
			/// block placed after a 20-byte block gets offset 188.
			/// </summary>
			public uint dwOrigAddressSize;
			public uint dwOrigAddressOffset;
			public uint dwDisplayableAddressSize;
			public uint dwDisplayableAddressOffset;
			public uint dwCalledPartySize;
			public uint dwCalledPartyOffset;
			public uint dwCommentSize;
			public uint dwCommentOffset;
			public uint dwUserUserInfoSize;
			public uint dwUserUserInfoOffset;
			public uint dwHighLevelCompSize;
			public uint dwHighLevelCompOffset;
			public uint dwLowLevelCompSize;
			public uint dwLowLevelCompOffset;
			public uint dwDevSpecificSize;
			public uint dwDevSpecificOffset;
			public uint dwPredictiveAutoTransferStates;
			public uint dwTargetAddressSize;
			public uint dwTargetAddressOffset;
			public uint dwSendingFlowspecSize;
			public uint dwSendingFlowspecOffset;
			public uint dwReceivingFlowspecSize;
			public uint dwReceivingFlowspecOffset;
			public uint dwDeviceClassSize;
			public uint dwDeviceClassOffset;
			public uint dwDeviceConfigSize;
			public uint dwDeviceConfigOffset;
			public uint dwCallDataSize;
			public uint dwCallDataOffset;
			public uint dwNoAnswerTimeout;
			public uint dwCallingPartyIDSize;
			public uint dwCallingPartyIDOffset;
		}
		[StructLayout(LayoutKind.Sequential)]
		public class VarLenStructHeader
		{
			/// <summary>
			/// The caller sets this to the full size of the buffer, including any trailing data.
			/// TAPI relies on it to know how much it may read or write.
			/// </summary>
			public uint dwTotalSize;
		}
		[StructLayout(LayoutKind.Sequential)]
		public class VarLenStructHeaderEx : VarLenStructHeader
		{
			/// <summary>
			/// TAPI writes how many bytes the complete result would need. GetVarStruct reallocates
			/// to this size when it exceeds dwTotalSize.
			/// </summary>
			public uint dwNeededSize;
			/// <summary>
			/// TAPI writes how many bytes it actually filled. GetVarStruct copies exactly this many
			/// into its byte array.
			/// </summary>
			public uint dwUsedSize;
		}
		/// <summary>
		/// Wraps one native query that fills a caller-allocated buffer. A lambda can bind the other
		/// arguments of lineGetDevCaps, lineGetAddressCaps or lineTranslateAddress, each of which
		/// ends in an IntPtr buffer and returns LineErrReturn.
		/// </summary>
		internal delegate LineErrReturn GetVarStructFunction(IntPtr data);
		[StructLayout(LayoutKind.Sequential)]
		public class LineDevCaps : VarLenStructHeaderEx
		{
			public uint dwProviderInfoSize;
			public uint dwProviderInfoOffset;
			public uint dwSwitchInfoSize;
			public uint dwSwitchInfoOffset;
			public uint dwPermanentLineID;
			public uint dwLineNameSize;
			public uint dwLineNameOffset;
			/// <summary>
			/// Typed as StringFormat so it can go straight to GetEncoding when decoding the line
			/// name or provider info from the raw bytes.
			/// </summary>
			public StringFormat dwStringFormat;
			public LineAddressMode dwAddressModes;
			/// <summary>
			/// Address IDs on this line run from 0 to dwNumAddresses - 1. Those are the values
			/// lineGetAddressCaps accepts as dwAddressID.
			/// </summary>
			public uint dwNumAddresses;
			public LineBearerMode dwBearerModes;
			public uint dwMaxRate;
			public LineMediaMode dwMediaModes;
			public uint dwGenerateToneModes;
			public uint dwGenerateToneMaxNumFreq;
			public uint dwGenerateDigitModes;
			public uint dwMonitorToneMaxNumFreq;
			public uint dwMonitorToneMaxNumEntries;
			public uint dwMonitorDigitModes;
			public uint dwGatherDigitsMinTimeout;
			public uint dwGatherDigitsMaxTimeout;
			public uint dwMedCtlDigitMaxListSize;
			public uint dwMedCtlMediaMaxListSize;
			public uint dwMedCtlToneMaxListSize;
			public uint dwMedCtlCallStateMaxListSize;
			public uint dwDevCapFlags;
			public uint dwMaxNumActiveCalls;
			public uint dwAnswerMode;
			public uint dwRingModes;
			public uint dwLineStates;
			public uint dwUUIAcceptSize;
			public uint dwUUIAnswerSize;
			public uint dwUUIMakeCallSize;
			public uint dwUUIDropSize;
			public uint dwUUISendUserUserInfoSize;
			public uint dwUUICallInfoSize;
			/// <summary>
			/// Three inline LineDialParams structs, 48 bytes together, for the minimum, maximum and
			/// default dialing timings.
			/// </summary>
			public LineDialParams MinDialParams;
			public LineDialParams MaxDialParams;
			public LineDialParams DefaultDialParams;
			public uint dwNumTerminals;
			public uint dwTerminalCapsSize;
			public uint dwTerminalCapsOffset;
			public uint dwTerminalTextEntrySize;
			public uint dwTerminalTextSize;
			public uint dwTerminalTextOffset;
			public uint dwDevSpecificSize;
			public uint dwDevSpecificOffset;
			/// <summary>
			/// A set of LineFeature bits. Test single features with a bitwise AND, for example
			/// (dwLineFeatures &amp; LINEFEATURE_MAKECALL) != 0.
			/// </summary>
			public LineFeature dwLineFeatures;
			public uint dwSettableDevStatus;
			public uint dwDeviceClassesSize;
			public uint dwDeviceClassesOffset;
			/// <summary>
			/// A Guid marshals as 16 bytes. Field order and types throughout this class must follow
			/// the native layout exactly: adding, removing or reordering any field above shifts
			/// every later one and makes the offsets read garbage.
			/// </summary>
			public Guid PermanentLineGuid;
		}
		// Line address capabilities
		[StructLayout(LayoutKind.Sequential)]
		public class LineAddressCaps : VarLenStructHeaderEx
		{
			/// <summary>
			/// Fixed portion of one address's capabilities. The address string itself is found at
			/// dwAddressOffset within the bytes GetVarStruct returns.
			/// </summary>
			public uint dwLineDeviceID;
			public uint dwAddressSize;
			public uint dwAddressOffset;
			public uint dwDevSpecificSize;
			public uint dwDevSpecificOffset;
			public LineAddressSharing dwAddressSharing;
			public LineAddressState dwAddressStates;
			public LineCallInfoState dwCallInfoStates;
			public LineCallPartyID dwCallerIDFlags;
			public LineCallPartyID dwCalledIDFlags;
			public LineCallPartyID dwConnectedIDFlags;
			public LineCallPartyID dwRedirectionIDFlags;
			public LineCallPartyID dwRedirectingIDFlags;
			public LineCallState dwCallStates;
			public LineDialToneMode dwDialToneModes;
			public LineBusyMode dwBusyModes;
			public LineSpecialInfo dwSpecialInfo;
			public LineDisconnectedMode dwDisconnectModes;
			public uint dwMaxNumActiveCalls;
			public uint dwMaxNumOnHoldCalls;
			public uint dwMaxNumOnHoldPendingCalls;
			public uint dwMaxNumConference;
			public uint dwMaxNumTransConf;

			/// <summary>
			/// Like the other capability masks here, this is a set of single-bit flags, tested with
			/// a bitwise AND rather than equality.
			/// </summary>
			public LineAddrCapFlags dwAddrCapFlags;
			public LineCallFeature dwCallFeatures;
			public LineRemoveFromConf dwRemoveFromConfCaps;
			public LineCallState dwRemoveFromConfState;
			/// <summary>
			/// LineTransferMode carries no [Flags], so a value with both bits set (3) has no named
			/// member and prints as a number. Test the bits individually.
			/// </summary>
			public LineTransferMode dwTransferModes;
			public LineParkMode dwParkModes;
			public LineForwardMode dwForwardModes;
			public uint dwMaxForwardEntries;
			public uint dwMaxSpecificEntries;
			public uint dwMinFwdNumRings;
			public uint dwMaxFwdNumRings;
			public uint dwMaxCallCompletions;
			public uint dwCallCompletionConds;
			public uint dwCallCompletionModes;
			public uint dwNumCompletionMessages;
			public uint dwCompletionMsgTextEntrySize;
			public uint dwCompletionMsgTextSize;
			public uint dwCompletionMsgTextOffset;
			public LineAddrFeature dwAddressFeatures;
			public uint dwPredictiveAutoTransferStates;
			public uint dwNumCallTreatments;
			public uint dwCallTreatmentListSize;
			public uint dwCallTreatmentListOffset;
			public uint dwDeviceClassesSize;
			public uint dwDeviceClassesOffset;
			public uint dwMaxCallDataSize;
			public LineCallFeature2 dwCallFeatures2;
			public uint dwMaxNoAnswerTimeout;
			public LineConnectedMode dwConnectedModes;
			public LineOfferingMode dwOfferingModes;
			public LineMediaMode dwAvailableMediaModes;
		}
		[StructLayout(LayoutKind.Sequential)]
		public class LineTranslateOutput : VarLenStructHeaderEx
		{
			/// <summary>
			/// The dialable string at dwDialableStringOffset is what lineTranslateAddress produces
			/// for passing on as LineMakeCall's DestAddress. The displayable string is meant for
			/// showing to a user.
			/// </summary>
			public uint dwDialableStringSize;
			public uint dwDialableStringOffset;
			public uint dwDisplayableStringSize;
			public uint dwDisplayableStringOffset;
			public uint dwCurrentCountry;
			public uint dwDestCountry;
			/// <summary>
			/// Several LineTranslateResult bits may be set at once, for example LOCAL together with
			/// DIALDIALTONE.
			/// </summary>
			public LineTranslateResult dwTranslateResults;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class VarString : VarLenStructHeaderEx
		{
			/// <summary>
			/// This field is a uint rather than StringFormat, so cast it before decoding. For
			/// example, GetEncoding((StringFormat)v.dwStringFormat).GetString(bytes,
			/// (int)v.dwStringOffset, (int)v.dwStringSize).
			/// </summary>
			public uint dwStringFormat;
			public uint dwStringSize;
			public uint dwStringOffset;
		}

		// Enums
		#region Enums

		// Line Errors
		// ReSharper disable InconsistentNaming
		public enum LineErrReturn : int
		{
			/// <summary>
			/// LINEERR_OK is the only non-negative member, so a synchronous call reports success by
			/// returning exactly 0.
			/// </summary>
			LINEERR_OK = 0,
			/// <summary>
			/// unchecked is required because 0x80000001 exceeds int.MaxValue. The cast gives
			/// -2147483647, so every error code is negative when viewed as an int.
			/// </summary>
			LINEERR_ALLOCATED = unchecked((int)0x80000001),
			LINEERR_BADDEVICEID = unchecked((int)0x80000002),
			LINEERR_BEARERMODEUNAVAIL = unchecked((int)0x80000003),
			LINEERR_CALLUNAVAIL = unchecked((int)0x80000005),
			LINEERR_COMPLETIONOVERRUN = unchecked((int)0x80000006),
			LINEERR_CONFERENCEFULL = unchecked((int)0x80000007),
			LINEERR_DIALBILLING = unchecked((int)0x80000008),
			LINEERR_DIALDIALTONE = unchecked((int)0x80000009),
			LINEERR_DIALPROMPT = unchecked((int)0x8000000A),
			LINEERR_DIALQUIET = unchecked((int)0x8000000B),
			LINEERR_INCOMPATIBLEAPIVERSION = unchecked((int)0x8000000C),
			LINEERR_INCOMPATIBLEEXTVERSION = unchecked((int)0x8000000D),
			LINEERR_INIFILECORRUPT = unchecked((int)0x8000000E),
			LINEERR_INUSE = unchecked((int)0x8000000F),
			LINEERR_INVALADDRESS = unchecked((int)0x80000010),
			LINEERR_INVALADDRESSID = unchecked((int)0x80000011),
			LINEERR_INVALADDRESSMODE = unchecked((int)0x80000012),
			LINEERR_INVALADDRESSSTATE = unchecked((int)0x80000013),
			LINEERR_INVALAPPHANDLE = unchecked((int)0x80000014),
			LINEERR_INVALAPPNAME = unchecked((int)0x80000015),
			LINEERR_INVALBEARERMODE = unchecked((int)0x80000016),
			LINEERR_INVALCALLCOMPLMODE = unchecked((int)0x80000017),
			LINEERR_INVALCALLHANDLE = unchecked((int)0x80000018),
			LINEERR_INVALCALLPARAMS = unchecked((int)0x80000019),
			LINEERR_INVALCALLPRIVILEGE = unchecked((int)0x8000001A),
			LINEERR_INVALCALLSELECT = unchecked((int)0x8000001B),
			LINEERR_INVALCALLSTATE = unchecked((int)0x8000001C),
			LINEERR_INVALCALLSTATELIST = unchecked((int)0x8000001D),
			LINEERR_INVALCARD = unchecked((int)0x8000001E),
			LINEERR_INVALCOMPLETIONID = unchecked((int)0x8000001F),
			LINEERR_INVALCONFCALLHANDLE = unchecked((int)0x80000020),
			LINEERR_INVALCONSULTCALLHANDLE = unchecked((int)0x80000021),
			LINEERR_INVALCOUNTRYCODE = unchecked((int)0x80000022),
			LINEERR_INVALDEVICECLASS = unchecked((int)0x80000023),
			LINEERR_INVALDEVICEHANDLE = unchecked((int)0x80000024),
			LINEERR_INVALDIALPARAMS = unchecked((int)0x80000025),
			LINEERR_INVALDIGITLIST = unchecked((int)0x80000026),
			LINEERR_INVALDIGITMODE = unchecked((int)0x80000027),
			LINEERR_INVALDIGITS = unchecked((int)0x80000028),
			LINEERR_INVALEXTVERSION = unchecked((int)0x80000029),
			LINEERR_INVALGROUPID = unchecked((int)0x8000002A),
			LINEERR_INVALLINEHANDLE = unchecked((int)0x8000002B),
			LINEERR_INVALLINESTATE = unchecked((int)0x8000002C),
			LINEERR_INVALLOCATION = unchecked((int)0x8000002D),
			LINEERR_INVALMEDIALIST = unchecked((int)0x8000002E),
			LINEERR_INVALMEDIAMODE = unchecked((int)0x8000002F),
			LINEERR_INVALMESSAGEID = unchecked((int)0x80000030),
			LINEERR_INVALPARAM = unchecked((int)0x80000032),
			LINEERR_INVALPARKID = unchecked((int)0x80000033),
			LINEERR_INVALPARKMODE = unchecked((int)0x80000034),
			LINEERR_INVALPOINTER = unchecked((int)0x80000035),
			LINEERR_INVALPRIVSELECT = unchecked((int)0x80000036),
			LINEERR_INVALRATE = unchecked((int)0x80000037),
			LINEERR_INVALREQUESTMODE = unchecked((int)0x80000038),
			LINEERR_INVALTERMINALID = unchecked((int)0x80000039),
			LINEERR_INVALTERMINALMODE = unchecked((int)0x8000003A),
			LINEERR_INVALTIMEOUT = unchecked((int)0x8000003B),
			LINEERR_INVALTONE = unchecked((int)0x8000003C),
			LINEERR_INVALTONELIST = unchecked((int)0x8000003D),
			LINEERR_INVALTONEMODE = unchecked((int)0x8000003E),
			LINEERR_INVALTRANSFERMODE = unchecked((int)0x8000003F),
			LINEERR_LINEMAPPERFAILED = unchecked((int)0x80000040),
			LINEERR_NOCONFERENCE = unchecked((int)0x80000041),
			LINEERR_NODEVICE = unchecked((int)0x80000042),
			LINEERR_NODRIVER = unchecked((int)0x80000043),
			LINEERR_NOMEM = unchecked((int)0x80000044),
			LINEERR_NOREQUEST = unchecked((int)0x80000045),
			LINEERR_NOTOWNER = unchecked((int)0x80000046),
			LINEERR_NOTREGISTERED = unchecked((int)0x80000047),
			LINEERR_OPERATIONFAILED = unchecked((int)0x80000048),
			LINEERR_OPERATIONUNAVAIL = unchecked((int)0x80000049),
			LINEERR_RATEUNAVAIL = unchecked((int)0x8000004A),
			LINEERR_RESOURCEUNAVAIL = unchecked((int)0x8000004B),
			LINEERR_REQUESTOVERRUN = unchecked((int)0x8000004C),
			/// <summary>
			/// GetVarStruct treats this result as a signal to retry with a buffer of dwNeededSize
			/// bytes instead of giving up.
			/// </summary>
			LINEERR_STRUCTURETOOSMALL = unchecked((int)0x8000004D),
			LINEERR_TARGETNOTFOUND = unchecked((int)0x8000004E),
			LINEERR_TARGETSELF = unchecked((int)0x8000004F),
			LINEERR_UNINITIALIZED = unchecked((int)0x80000050),
			LINEERR_USERUSERINFOTOOBIG = unchecked((int)0x80000051),
			LINEERR_REINIT = unchecked((int)0x80000052),
			LINEERR_ADDRESSBLOCKED = unchecked((int)0x80000053),
			LINEERR_BILLINGREJECTED = unchecked((int)0x80000054),
			LINEERR_INVALFEATURE = unchecked((int)0x80000055),
			LINEERR_NOMULTIPLEINSTANCE = unchecked((int)0x80000056),
			LINEERR_INVALAGENTID = unchecked((int)0x80000057),
			LINEERR_INVALAGENTGROUP = unchecked((int)0x80000058),
			LINEERR_INVALPASSWORD = unchecked((int)0x80000059),
			LINEERR_INVALAGENTSTATE = unchecked((int)0x8000005A),
			LINEERR_INVALAGENTACTIVITY = unchecked((int)0x8000005B),
			LINEERR_DIALVOICEDETECT = unchecked((int)0x8000005C)
		}

		// Predefined Tapi Events
		public enum TapiEvent
		{
			/// <summary>
			/// Plain sequential message identifiers as found in LineMessage.dwMessageID and the
			/// callback's dwMessage. Each value names one message kind and is compared with
			/// equality, not as bits.
			/// </summary>
			LINE_ADDRESSSTATE = 0,
			LINE_CALLINFO = 1,
			LINE_CALLSTATE = 2,
			LINE_CLOSE = 3,
			LINE_DEVSPECIFIC = 4,
			LINE_DEVSPECIFICFEATURE = 5,
			LINE_GATHERDIGITS = 6,
			LINE_GENERATE = 7,
			LINE_LINEDEVSTATE = 8,
			LINE_MONITORDIGITS = 9,
			LINE_MONITORMEDIA = 10,
			LINE_MONITORTONE = 11,
			/// <summary>
			/// Completes an asynchronous request. dwParam1 carries the positive request ID that the
			/// original call returned, and dwParam2 carries that request's final result.
			/// </summary>
			LINE_REPLY = 12,
			LINE_REQUEST = 13,
			PHONE_BUTTON = 14,
			PHONE_CLOSE = 15,
			PHONE_DEVSPECIFIC = 16,
			PHONE_REPLY = 17,
			PHONE_STATE = 18,
			LINE_CREATE = 19,
			PHONE_CREATE = 20,
			LINE_AGENTSPECIFIC = 21,
			LINE_AGENTSTATUS = 22,
			LINE_APPNEWCALL = 23,
			LINE_PROXYREQUEST = 24,
			LINE_REMOVE = 25,
			PHONE_REMOVE = 26
		}

		// Enums
		[Flags]
		public enum LineFeature : uint
		{
			/// <summary>
			/// Each member is a single bit, so capability masks such as LineDevCaps.dwLineFeatures
			/// can hold several at once.
			/// </summary>
			LINEFEATURE_DEVSPECIFIC = 0x00000001,
			LINEFEATURE_DEVSPECIFICFEAT = 0x00000002,
			LINEFEATURE_FORWARD = 0x00000004,
			LINEFEATURE_MAKECALL = 0x00000008,
			LINEFEATURE_SETMEDIACONTROL = 0x00000010,
			LINEFEATURE_SETTERMINAL = 0x00000020,
			LINEFEATURE_SETDEVSTATUS = 0x00000040,
			LINEFEATURE_FORWARDFWD = 0x00000080,
			LINEFEATURE_FORWARDDND = 0x00000100
		}

		// StringFormatFlags
		public enum StringFormat : uint
		{
			/// <summary>
			/// Distinct format codes rather than bits. GetEncoding maps each one to a .NET
			/// Encoding.
			/// </summary>
			STRINGFORMAT_ASCII = 0x00000001,
			STRINGFORMAT_DBCS = 0x00000002,
			STRINGFORMAT_UNICODE = 0x00000003,
			STRINGFORMAT_BINARY = 0x00000004,
		}

		// LineBearerModes
		[Flags]
		public enum LineBearerMode : uint
		{
			/// <summary>
			/// Single-bit bearer modes. The capability field dwBearerModes may combine several,
			/// while LineCallParams.dwBearerMode normally selects one.
			/// </summary>
			LINEBEARERMODE_VOICE = 0x00000001,
			LINEBEARERMODE_SPEECH = 0x00000002,
			LINEBEARERMODE_MULTIUSE = 0x00000004,
			LINEBEARERMODE_DATA = 0x00000008,
			LINEBEARERMODE_ALTSPEECHDATA = 0x00000010,
			LINEBEARERMODE_NONCALLSIGNALING = 0x00000020,
			LINEBEARERMODE_PASSTHROUGH = 0x00000040,
			LINEBEARERMODE_RESTRICTEDDATA = 0x00000080
		}

		// LineMediaModes
		[Flags]
		public enum LineMediaMode : uint
		{
			/// <summary>
			/// Combinable media bits. For example, INTERACTIVEVOICE | DATAMODEM = 0x4 | 0x10 =
			/// 0x14. AUTOMATEDVOICE is written in decimal, but 8 is the same bit as 0x8.
			/// </summary>
			LINEMEDIAMODE_UNKNOWN = 0x00000002,
			LINEMEDIAMODE_INTERACTIVEVOICE = 0x00000004,
			LINEMEDIAMODE_AUTOMATEDVOICE = 8,
			LINEMEDIAMODE_DATAMODEM = 0x00000010,
			LINEMEDIAMODE_G3FAX = 0x00000020,
			LINEMEDIAMODE_TDD = 0x00000040,
			LINEMEDIAMODE_G4FAX = 0x00000080,
			LINEMEDIAMODE_DIGITALDATA = 0x00000100,
			LINEMEDIAMODE_TELETEX = 0x00000200,
			LINEMEDIAMODE_VIDEOTEX = 0x00000400,
			LINEMEDIAMODE_TELEX = 0x00000800,
			LINEMEDIAMODE_MIXED = 0x00001000,
			LINEMEDIAMODE_ADSI = 0x00002000,
			LINEMEDIAMODE_VOICEVIEW = 0x00004000,
			LINEMEDIAMODE_VIDEO = 0x00008000

		}

		// LineAddressModes
		public enum LineAddressMode : uint
		{
			/// <summary>
			/// No [Flags] here, although LineDevCaps.dwAddressModes can report both modes. That
			/// combined value 3 has no named member, so compare bits rather than names.
			/// </summary>
			LINEADDRESSMODE_ADDRESSID = 0x00000001,
			LINEADDRESSMODE_DIALABLEADDR = 0x00000002
		}
		// LineAddressSharing
		[Flags]
		public enum LineAddressSharing : uint
		{
			LINEADDRESSSHARING_PRIVATE = 0x00000001,
			LINEADDRESSSHARING_BRIDGEDEXCL = 0x00000002,
			LINEADDRESSSHARING_BRIDGEDNEW = 0x00000004,
			LINEADDRESSSHARING_BRIDGEDSHARED = 0x00000008,
			LINEADDRESSSHARING_MONITORED = 0x00000010
		}

		// LineAddressState
		[Flags]
		public enum LineAddressState : uint
		{
			LINEADDRESSSTATE_OTHER = 0x00000001,
			LINEADDRESSSTATE_DEVSPECIFIC = 0x00000002,
			LINEADDRESSSTATE_INUSEZERO = 0x00000004,
			LINEADDRESSSTATE_INUSEONE = 0x00000008,
			LINEADDRESSSTATE_INUSEMANY = 0x00000010,
			LINEADDRESSSTATE_NUMCALLS = 0x00000020,
			LINEADDRESSSTATE_FORWARD = 0x00000040,
			LINEADDRESSSTATE_TERMINALS = 0x00000080,
			LINEADDRESSSTATE_CAPSCHANGE = 0x00000100
		}
		// LineCallInfoState
		[Flags]
		public enum LineCallInfoState : uint
		{
			LINECALLINFOSTATE_OTHER = 0x00000001,
			LINECALLINFOSTATE_DEVSPECIFIC = 0x00000002,
			LINECALLINFOSTATE_BEARERMODE = 0x00000004,
			LINECALLINFOSTATE_RATE = 0x00000008,
			LINECALLINFOSTATE_MEDIAMODE = 0x00000010,
			LINECALLINFOSTATE_APPSPECIFIC = 0x00000020,
			LINECALLINFOSTATE_CALLID = 0x00000040,
			LINECALLINFOSTATE_RELATEDCALLID = 0x00000080,
			LINECALLINFOSTATE_ORIGIN = 0x00000100,
			LINECALLINFOSTATE_REASON = 0x00000200,
			LINECALLINFOSTATE_COMPLETIONID = 0x00000400,
			LINECALLINFOSTATE_NUMOWNERINCR = 0x00000800,
			LINECALLINFOSTATE_NUMOWNERDECR = 0x00001000,
			LINECALLINFOSTATE_NUMMONITORS = 0x00002000,
			LINECALLINFOSTATE_TRUNK = 0x00004000,
			LINECALLINFOSTATE_CALLERID = 0x00008000,
			LINECALLINFOSTATE_CALLEDID = 0x00010000,
			LINECALLINFOSTATE_CONNECTEDID = 0x00020000,
			LINECALLINFOSTATE_REDIRECTIONID = 0x00040000,
			LINECALLINFOSTATE_REDIRECTINGID = 0x00080000,
			LINECALLINFOSTATE_DISPLAY = 0x00100000,
			LINECALLINFOSTATE_USERUSERINFO = 0x00200000,
			LINECALLINFOSTATE_HIGHLEVELCOMP = 0x00400000,
			LINECALLINFOSTATE_LOWLEVELCOMP = 0x00800000,
			LINECALLINFOSTATE_CHARGINGINFO = 0x01000000,
			LINECALLINFOSTATE_TERMINAL = 0x02000000,
			LINECALLINFOSTATE_DIALPARAMS = 0x04000000,
			LINECALLINFOSTATE_MONITORMODES = 0x08000000,
			LINECALLINFOSTATE_TREATMENT = 0x10000000,
			LINECALLINFOSTATE_QOS = 0x20000000,
			LINECALLINFOSTATE_CALLDATA = 0x40000000
		}

		// LineCallPartyId
		[Flags]
		public enum LineCallPartyID : uint
		{
			LINECALLPARTYID_BLOCKED = 0x00000001,
			LINECALLPARTYID_OUTOFAREA = 0x00000002,
			LINECALLPARTYID_NAME = 0x00000004,
			LINECALLPARTYID_ADDRESS = 0x00000008,
			LINECALLPARTYID_PARTIAL = 0x00000010,
			LINECALLPARTYID_UNKNOWN = 0x00000020,
			LINECALLPARTYID_UNAVAIL = 0x00000040
		}

		// LineCallSelect
		[Flags]
		public enum LineCallSelect : uint
		{
			LINECALLSELECT_LINE = 0x00000001,
			LINECALLSELECT_ADDRESS = 0x00000002,
			LINECALLSELECT_CALL = 0x00000004,
			LINECALLSELECT_DEVICEID = 0x00000008
		}

		// LineCallState
		[Flags]
		public enum LineCallState : uint
		{
			/// <summary>
			/// Each call state is one bit. dwCallStates in LineAddressCaps is a set of the states
			/// an address can report, while a LINE_CALLSTATE message names a single state.
			/// </summary>
			LINECALLSTATE_IDLE = 0x00000001,
			LINECALLSTATE_OFFERING = 0x00000002,
			LINECALLSTATE_ACCEPTED = 0x00000004,
			LINECALLSTATE_DIALTONE = 0x00000008,
			LINECALLSTATE_DIALING = 0x00000010,
			LINECALLSTATE_RINGBACK = 0x00000020,
			LINECALLSTATE_BUSY = 0x00000040,
			LINECALLSTATE_SPECIALINFO = 0x00000080,
			LINECALLSTATE_CONNECTED = 0x00000100,
			LINECALLSTATE_PROCEEDING = 0x00000200,
			LINECALLSTATE_ONHOLD = 0x00000400,
			LINECALLSTATE_CONFERENCED = 0x00000800,
			LINECALLSTATE_ONHOLDPENDCONF = 0x00001000,
			LINECALLSTATE_ONHOLDPENDTRANSFER = 0x00002000,
			LINECALLSTATE_DISCONNECTED = 0x00004000,
			LINECALLSTATE_UNKNOWN = 0x00008000,
			LINECALLSTATE_UNAVAIL = 0x00010000
		}

		// LineDevState
		[Flags]
		public enum LineDevState : uint
		{
			/// <summary>
			/// Line device state bits, which also serve as a mask of the state changes a line can
			/// report.
			/// </summary>
			LINEDEVSTATE_OTHER = 0x00000001,
			LINEDEVSTATE_RINGING = 0x00000002,
			LINEDEVSTATE_CONNECTED = 0x00000004,
			LINEDEVSTATE_DISCONNECTED = 0x00000008,
			LINEDEVSTATE_MSGWAITON = 0x00000010,
			LINEDEVSTATE_MSGWAITOFF = 0x00000020,
			LINEDEVSTATE_INSERVICE = 0x00000040,
			LINEDEVSTATE_OUTOFSERVICE = 0x00000080,
			LINEDEVSTATE_MAINTENANCE = 0x00000100,
			LINEDEVSTATE_OPEN = 0x00000200,
			LINEDEVSTATE_CLOSE = 0x00000400,
			LINEDEVSTATE_NUMCALLS = 0x00000800,
			LINEDEVSTATE_NUMCOMPLETIONS = 0x00001000,
			LINEDEVSTATE_TERMINALS = 0x00002000,
			LINEDEVSTATE_ROAMMODE = 0x00004000,
			LINEDEVSTATE_BATTERY = 0x00008000,
			LINEDEVSTATE_SIGNAL = 0x00010000,
			LINEDEVSTATE_DEVSPECIFIC = 0x00020000,
			LINEDEVSTATE_REINIT = 0x00040000,
			LINEDEVSTATE_LOCK = 0x00080000,
			LINEDEVSTATE_CAPSCHANGE = 0x00100000,
			LINEDEVSTATE_CONFIGCHANGE = 0x00200000,
			LINEDEVSTATE_TRANSLATECHANGE = 0x00400000,
			LINEDEVSTATE_COMPLCANCEL = 0x00800000,
			LINEDEVSTATE_REMOVED = 0x01000000
		}

		// LineDevStatusFlags
		[Flags]
		public enum LineDevStatusFlags : uint
		{
			/// <summary>
			/// Status bits that can be combined, for example CONNECTED | INSERVICE = 0x5.
			/// </summary>
			LINEDEVSTATUSFLAGS_CONNECTED = 0x00000001,
			LINEDEVSTATUSFLAGS_MSGWAIT = 0x00000002,
			LINEDEVSTATUSFLAGS_INSERVICE = 0x00000004,
			LINEDEVSTATUSFLAGS_LOCKED = 0x00000008
		}

		// LineDisconnectMode
		[Flags]
		public enum LineDisconnectedMode : uint
		{
			/// <summary>
			/// Disconnect reasons as single bits. LineAddressCaps.dwDisconnectModes lists the ones
			/// an address can report.
			/// </summary>
			LINEDISCONNECTMODE_NORMAL = 0x00000001,
			LINEDISCONNECTMODE_UNKNOWN = 0x00000002,
			LINEDISCONNECTMODE_REJECT = 0x00000004,
			LINEDISCONNECTMODE_PICKUP = 0x00000008,
			LINEDISCONNECTMODE_FORWARDED = 0x00000010,
			LINEDISCONNECTMODE_BUSY = 0x00000020,
			LINEDISCONNECTMODE_NOANSWER = 0x00000040,
			LINEDISCONNECTMODE_BADADDRESS = 0x00000080,
			LINEDISCONNECTMODE_UNREACHABLE = 0x00000100,
			LINEDISCONNECTMODE_CONGESTION = 0x00000200,
			LINEDISCONNECTMODE_INCOMPATIBLE = 0x00000400,
			LINEDISCONNECTMODE_UNAVAIL = 0x00000800,
			LINEDISCONNECTMODE_NODIALTONE = 0x00001000,
			LINEDISCONNECTMODE_NUMBERCHANGED = 0x00002000,
			LINEDISCONNECTMODE_OUTOFORDER = 0x00004000,
			LINEDISCONNECTMODE_TEMPFAILURE = 0x00008000,
			LINEDISCONNECTMODE_QOSUNAVAIL = 0x00010000,
			LINEDISCONNECTMODE_BLOCKED = 0x00020000,
			LINEDISCONNECTMODE_DONOTDISTURB = 0x00040000,
			LINEDISCONNECTMODE_CANCELLED = 0x00080000
		}

		// LineDialToneMode
		[Flags]
		public enum LineDialToneMode : uint
		{
			LINEDIALTONEMODE_NORMAL = 0x00000001,
			LINEDIALTONEMODE_SPECIAL = 0x00000002,
			LINEDIALTONEMODE_INTERNAL = 0x00000004,
			LINEDIALTONEMODE_EXTERNAL = 0x00000008,
			LINEDIALTONEMODE_UNKNOWN = 0x00000010,
			LINEDIALTONEMODE_UNAVAIL = 0x00000020
		}

		// LineBuzyMode
		[Flags]
		public enum LineBusyMode : uint
		{
			LINEBUSYMODE_STATION = 0x00000001,
			LINEBUSYMODE_TRUNK = 0x00000002,
			LINEBUSYMODE_UNKNOWN = 0x00000004,
			LINEBUSYMODE_UNAVAIL = 0x00000008
		}

		// LineSpecialInfo
		[Flags]
		public enum LineSpecialInfo : uint
		{
			LINESPECIALINFO_NOCIRCUIT = 0x00000001,
			LINESPECIALINFO_CUSTIRREG = 0x00000002,
			LINESPECIALINFO_REORDER = 0x00000004,
			LINESPECIALINFO_UNKNOWN = 0x00000008,
			LINESPECIALINFO_UNAVAIL = 0x00000010
		}

		// LineStatusFlags
		[Flags]
		public enum LineStatusFlags : uint
		{
			LINESTATUSFLAGS_INSERVICE = 0x00000001,
			LINESTATUSFLAGS_DEVSPECIFIC = 0x00000002,
			LINESTATUSFLAGS_DEVCONNECTED = 0x00000004,
			LINESTATUSFLAGS_MSGWAIT = 0x00000008,
			LINESTATUSFLAGS_INSERVICEPENDING = 0x00000010,
			LINESTATUSFLAGS_OUTOFSERVICE = 0x00000020,
			LINESTATUSFLAGS_MAINTENANCE = 0x00000040,
			LINESTATUSFLAGS_OPEN = 0x00000080
		}

		// LineRemoveFromConf
		public enum LineRemoveFromConf : uint
		{
			/// <summary>
			/// Not [Flags]: ANY equals 3, which is numerically NONE | LAST, yet it is its own
			/// choice. Compare with equality rather than bit tests.
			/// </summary>
			LINEREMOVEFROMCONF_NONE = 0x00000001,
			LINEREMOVEFROMCONF_LAST = 0x00000002,
			LINEREMOVEFROMCONF_ANY = 0x00000003
		}

		// LineInitializeExOptions
		internal enum LineInitializeExOptions : uint
		{
			/// <summary>
			/// Passed in LineInitializeExParams.dwOptions. Exactly one of these must be chosen.
			/// </summary>
			LINEINITIALIZEEXOPTION_USEHIDDENWINDOW = 0x00000001,
			LINEINITIALIZEEXOPTION_USEEVENT = 0x00000002,
			LINEINITIALIZEEXOPTION_USECOMPLETIONPORT = 0x00000003
		}

		// LineForwardMode
		public enum LineForwardMode : uint
		{
			/// <summary>
			/// The values are powers of two without [Flags]. dwForwardModes in LineAddressCaps may
			/// hold several, so test with a bitwise AND.
			/// </summary>
			LINEFORWARDMODE_UNCOND = 0x00000001,
			LINEFORWARDMODE_UNCONDINTERNAL = 0x00000002,
			LINEFORWARDMODE_UNCONDEXTERNAL = 0x00000004,
			LINEFORWARDMODE_UNCONDSPECIFIC = 0x00000008,
			LINEFORWARDMODE_BUSY = 0x00000010,
			LINEFORWARDMODE_BUSYINTERNAL = 0x00000020,
			LINEFORWARDMODE_BUSYEXTERNAL = 0x00000040,
			LINEFORWARDMODE_BUSYSPECIFIC = 0x00000080,
			LINEFORWARDMODE_NOANSW = 0x00000100,
			LINEFORWARDMODE_NOANSWINTERNAL = 0x00000200,
			LINEFORWARDMODE_NOANSWEXTERNAL = 0x00000400,
			LINEFORWARDMODE_NOANSWSPECIFIC = 0x00000800,
			LINEFORWARDMODE_BUSYNA = 0x00001000,
			LINEFORWARDMODE_BUSYNAINTERNAL = 0x00002000,
			LINEFORWARDMODE_BUSYNAEXTERNAL = 0x00004000,
			LINEFORWARDMODE_BUSYNASPECIFIC = 0x00008000,
			LINEFORWARDMODE_UNKNOWN = 0x00010000,
			LINEFORWARDMODE_UNAVAIL = 0x00020000
		}

		// LineAddrCapFlags
		[Flags]
		public enum LineAddrCapFlags : uint
		{
			/// <summary>
			/// Address capability bits. For example, TRANSFERHELD and TRANSFERMAKE may both be
			/// present in dwAddrCapFlags.
			/// </summary>
			LINEADDRCAPFLAGS_FWDNUMRINGS = 0x00000001,
			LINEADDRCAPFLAGS_PICKUPGROUPID = 0x00000002,
			LINEADDRCAPFLAGS_SECURE = 0x00000004,
			LINEADDRCAPFLAGS_BLOCKIDDEFAULT = 0x00000008,
			LINEADDRCAPFLAGS_BLOCKIDOVERRIDE = 0x00000010,
			LINEADDRCAPFLAGS_DIALED = 0x00000020,
			LINEADDRCAPFLAGS_ORIGOFFHOOK = 0x00000040,
			LINEADDRCAPFLAGS_DESTOFFHOOK = 0x00000080,
			LINEADDRCAPFLAGS_FWDCONSULT = 0x00000100,
			LINEADDRCAPFLAGS_SETUPCONFNULL = 0x00000200,
			LINEADDRCAPFLAGS_AUTORECONNECT = 0x00000400,
			LINEADDRCAPFLAGS_COMPLETIONID = 0x00000800,
			LINEADDRCAPFLAGS_TRANSFERHELD = 0x00001000,
			LINEADDRCAPFLAGS_TRANSFERMAKE = 0x00002000,
			LINEADDRCAPFLAGS_CONFERENCEHELD = 0x00004000,
			LINEADDRCAPFLAGS_CONFERENCEMAKE = 0x00008000,
			LINEADDRCAPFLAGS_PARTIALDIAL = 0x00010000,
			LINEADDRCAPFLAGS_FWDSTATUSVALID = 0x00020000,
			LINEADDRCAPFLAGS_FWDINTEXTADDR = 0x00040000,
			LINEADDRCAPFLAGS_FWDBUSYNAADDR = 0x00080000,
			LINEADDRCAPFLAGS_ACCEPTTOALERT = 0x00100000,
			LINEADDRCAPFLAGS_CONFDROP = 0x00200000,
			LINEADDRCAPFLAGS_PICKUPCALLWAIT = 0x00400000,
			LINEADDRCAPFLAGS_PREDICTIVEDIALER = 0x00800000,
			LINEADDRCAPFLAGS_QUEUE = 0x01000000,
			LINEADDRCAPFLAGS_ROUTEPOINT = 0x02000000,
			LINEADDRCAPFLAGS_HOLDMAKESNEW = 0x04000000,
			LINEADDRCAPFLAGS_NOINTERNALCALLS = 0x08000000,
			LINEADDRCAPFLAGS_NOEXTERNALCALLS = 0x10000000,
			LINEADDRCAPFLAGS_SETCALLINGID = 0x20000000
		}

		// LineCallFeature
		[Flags]
		public enum LineCallFeature : uint
		{
			/// <summary>
			/// The top member, SETCALLDATA = 0x80000000, fits only because the underlying type is
			/// uint. With int it would need an unchecked cast like LineErrReturn.
			/// </summary>
			LINECALLFEATURE_ACCEPT = 0x00000001,
			LINECALLFEATURE_ADDTOCONF = 0x00000002,
			LINECALLFEATURE_ANSWER = 0x00000004,
			LINECALLFEATURE_BLINDTRANSFER = 0x00000008,
			LINECALLFEATURE_COMPLETECALL = 0x00000010,
			LINECALLFEATURE_COMPLETETRANSF = 0x00000020,
			LINECALLFEATURE_DIAL = 0x00000040,
			LINECALLFEATURE_DROP = 0x00000080,
			LINECALLFEATURE_GATHERDIGITS = 0x00000100,
			LINECALLFEATURE_GENERATEDIGITS = 0x00000200,
			LINECALLFEATURE_GENERATETONE = 0x00000400,
			LINECALLFEATURE_HOLD = 0x00000800,
			LINECALLFEATURE_MONITORDIGITS = 0x00001000,
			LINECALLFEATURE_MONITORMEDIA = 0x00002000,
			LINECALLFEATURE_MONITORTONES = 0x00004000,
			LINECALLFEATURE_PARK = 0x00008000,
			LINECALLFEATURE_PREPAREADDCONF = 0x00010000,
			LINECALLFEATURE_REDIRECT = 0x00020000,
			LINECALLFEATURE_REMOVEFROMCONF = 0x00040000,
			LINECALLFEATURE_SECURECALL = 0x00080000,
			LINECALLFEATURE_SENDUSERUSER = 0x00100000,
			LINECALLFEATURE_SETCALLPARAMS = 0x00200000,
			LINECALLFEATURE_SETMEDIACONTROL = 0x00400000,
			LINECALLFEATURE_SETTERMINAL = 0x00800000,
			LINECALLFEATURE_SETUPCONF = 0x01000000,
			LINECALLFEATURE_SETUPTRANSFER = 0x02000000,
			LINECALLFEATURE_SWAPHOLD = 0x04000000,
			LINECALLFEATURE_UNHOLD = 0x08000000,
			LINECALLFEATURE_RELEASEUSERUSERINFO = 0x10000000,
			LINECALLFEATURE_SETTREATMENT = 0x20000000,
			LINECALLFEATURE_SETQOS = 0x40000000,
			LINECALLFEATURE_SETCALLDATA = 0x80000000
		}

		// LineCallFeature2
		[Flags]
		public enum LineCallFeature2 : uint
		{
			/// <summary>
			/// A second feature mask that continues LineCallFeature after its 32 bits were used up.
			/// </summary>
			LINECALLFEATURE2_NOHOLDCONFERENCE = 0x00000001,
			LINECALLFEATURE2_ONESTEPTRANSFER = 0x00000002,
			LINECALLFEATURE2_COMPLCAMPON = 0x00000004,
			LINECALLFEATURE2_COMPLCALLBACK = 0x00000008,
			LINECALLFEATURE2_COMPLINTRUDE = 0x00000010,
			LINECALLFEATURE2_COMPLMESSAGE = 0x00000020,
			LINECALLFEATURE2_TRANSFERNORM = 0x00000040,
			LINECALLFEATURE2_TRANSFERCONF = 0x00000080,
			LINECALLFEATURE2_PARKDIRECT = 0x00000100,
			LINECALLFEATURE2_PARKNONDIRECT = 0x00000200
		}

		/// <summary>
		/// Bits combined into LineCallParams.dwCallParamFlags when placing or configuring a call.
		/// </summary>
		[Flags]
		public enum LineCallParamFlags : uint
		{
			LINECALLPARAMFLAGS_SECURE = 0x00000001,
			LINECALLPARAMFLAGS_IDLE = 0x00000002,
			LINECALLPARAMFLAGS_BLOCKID = 0x00000004,
			LINECALLPARAMFLAGS_ORIGOFFHOOK = 0x00000008,
			LINECALLPARAMFLAGS_DESTOFFHOOK = 0x00000010,
			LINECALLPARAMFLAGS_NOHOLDCONFERENCE = 0x00000020,
			LINECALLPARAMFLAGS_PREDICTIVEDIAL = 0x00000040,
			LINECALLPARAMFLAGS_ONESTEPTRANSFER = 0x00000080
		}

		[Flags]
		public enum LineCallPrivilege : uint
		{
			/// <summary>
			/// Passed to lineOpen as dwPrivileges. It decides whether the application only monitors
			/// calls on the line or may own them.
			/// </summary>
			LINECALLPRIVILEGE_NONE = 0x00000001,
			LINECALLPRIVILEGE_MONITOR = 0x00000002,
			LINECALLPRIVILEGE_OWNER = 0x00000004
		}

		// LineConnectedMode
		[Flags]
		public enum LineConnectedMode : uint
		{
			/// <summary>
			/// Connected sub-modes reported in LineAddressCaps.dwConnectedModes, one bit each.
			/// </summary>
			LINECONNECTEDMODE_ACTIVE = 0x00000001,
			LINECONNECTEDMODE_INACTIVE = 0x00000002,
			LINECONNECTEDMODE_ACTIVEHELD = 0x00000004,
			LINECONNECTEDMODE_INACTIVEHELD = 0x00000008,
			LINECONNECTEDMODE_CONFIRMED = 0x00000010
		}

		// LineParkMode
		public enum LineParkMode : uint
		{
			/// <summary>
			/// Exclusive park choices without [Flags]. The dwParkModes capability field may still
			/// contain both bits.
			/// </summary>
			LINEPARKMODE_DIRECTED = 0x00000001,
			LINEPARKMODE_NONDIRECTED = 0x00000002
		}

		// LineTransferMode
		public enum LineTransferMode : uint
		{
			/// <summary>
			/// Exclusive transfer choices. The capability field dwTransferModes can report both as
			/// 3.
			/// </summary>
			LINETRANSFERMODE_TRANSFER = 0x00000001,
			LINETRANSFERMODE_CONFERENCE = 0x00000002
		}

		// LineTranslateResult
		[Flags]
		public enum LineTranslateResult : uint
		{
			/// <summary>
			/// Result bits returned in LineTranslateOutput.dwTranslateResults, where more than one
			/// may be set.
			/// </summary>
			LINETRANSLATERESULT_CANONICAL = 0x00000001,
			LINETRANSLATERESULT_INTERNATIONAL = 0x00000002,
			LINETRANSLATERESULT_LONGDISTANCE = 0x00000004,
			LINETRANSLATERESULT_LOCAL = 0x00000008,
			LINETRANSLATERESULT_INTOLLLIST = 0x00000010,
			LINETRANSLATERESULT_NOTINTOLLLIST = 0x00000020,
			LINETRANSLATERESULT_DIALBILLING = 0x00000040,
			LINETRANSLATERESULT_DIALQUIET = 0x00000080,
			LINETRANSLATERESULT_DIALDIALTONE = 0x00000100,
			LINETRANSLATERESULT_DIALPROMPT = 0x00000200,
			LINETRANSLATERESULT_VOICEDETECT = 0x00000400,
			LINETRANSLATERESULT_NOTRANSLATION = 0x00000800
		}

		/// <summary>
		/// Offering sub-modes reported in LineAddressCaps.dwOfferingModes.
		/// </summary>
		public enum LineOfferingMode : uint
		{
			LINEOFFERINGMODE_ACTIVE = 0x00000001,
			LINEOFFERINGMODE_INACTIVE = 0x00000002
		}

		/*--------------------------------------------------------------------------------------
				Shared Dll Imports
		*--------------------------------------------------------------------------------------*/
		#region Dll Import


		[DllImport("Tapi32.dll", EntryPoint = "lineInitializeExW", CharSet = CharSet.Auto,SetLastError=true)]
		internal static extern LineErrReturn LineInitializeEx
			(
			out IntPtr hLineApp, // application handle
			IntPtr hAppHandle,
			LineCallBack lCalllBack,
			string FriendlyAppName,
			out uint NumDevices, // number of devices
			ref uint APIVersion, // high version of TAPI API to use
			LineInitializeExParams lineExInitParams
			);
		/// <summary>
		/// Releases the application handle from LineInitializeEx. Line and call handles obtained
		/// through it are not valid afterwards.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineShutdown", CharSet=CharSet.Auto, SetLastError=true)]
		internal static extern LineErrReturn LineShutdown(IntPtr hTapi);

		/// <summary>
		/// Takes the next queued TAPI message into the supplied LineMessage. It waits up to
		/// dwTimeout milliseconds when the queue is empty. This is how messages arrive under the
		/// event or completion-port options.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineGetMessage", CharSet = CharSet.Auto, SetLastError=true)]
		internal static extern LineErrReturn LineGetMessage(IntPtr hLineApp,LineMessage message, uint dwTimeout);

		/// <summary>
		/// Negotiates the API version for one device ID. lpdwAPIVersion comes back within
		/// dwAPILowVersion..dwAPIHighVersion, and that value is the dwAPIVersion to pass to
		/// lineGetDevCaps, lineOpen and lineGetAddressCaps for the same device.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineNegotiateAPIVersion", CharSet = CharSet.Auto, SetLastError=true)]
		internal static extern LineErrReturn LineNegotiateAPIVersion(
			IntPtr hLineApp,
			uint dwDeviceID,
			uint dwAPILowVersion,
			uint dwAPIHighVersion,
			out uint lpdwAPIVersion,
			out LineExtensionId lpExtensionID);

		/// <summary>
		/// Negotiates a provider extension version within the given range for one device. It needs
		/// the API version already agreed by LineNegotiateAPIVersion.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineNegotiateExtVersion", CharSet = CharSet.Auto, SetLastError=true)]
		internal static extern LineErrReturn LineNegotiateExtVersion(
			IntPtr hLineApp,
			uint dwDeviceID,
			uint dwAPIVersion,
			uint dwExtLowVersion,
			uint dwExtHighVersion,
			out uint dwExtVersion);

		/// <summary>
		/// Fills a caller-allocated LineDevCaps buffer whose dwTotalSize is already set. With every
		/// argument except the pointer bound, it matches GetVarStructFunction.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineGetDevCapsW", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern LineErrReturn lineGetDevCaps(
			IntPtr hLineApp,
			uint dwDeviceID,
			uint dwAPIVersion,
			uint dwExtVersion,
			IntPtr lpLineDevCaps);

		/// <summary>
		/// Opens device dwDeviceID and writes the new line handle to hLine. lpCallParams may be
		/// null, which the marshaler passes as a null pointer.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineOpenW", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern LineErrReturn lineOpen(
			 IntPtr hLineApp,
			 uint dwDeviceID,
			 out IntPtr hLine,
			 uint dwAPIVersion,
			 uint dwExtVersion,
			 LineCallBack dwCallbackInstance,
			 LineCallPrivilege dwPrivileges,
			 LineMediaMode dwMediaModes,
			 LineCallParams lpCallParams);

		/// <summary>
		/// Closes a line from lineOpen. Calls still on that line are dropped by TAPI.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineClose", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern LineErrReturn lineClose(IntPtr hLine);

		/// <summary>
		/// Make a call to a particular destination
		/// </summary>
		/// <param name="hLine">line handle specific to a address port</param>
		/// <param name="phCall">pointer to call handle</param>
		/// <param name="DestAddress">destination address</param>
		/// <param name="CountryCode">code for farther destinations</param>
		/// <param name="lpCallParams">pointer to a call parameter struct</param>
		/// <returns>possible error code</returns>
		/// <remarks>
		/// if lpCallParams is NULL, the connection will use the default bearer mode/media mode/rate settings with a fixed line
		/// and priority of the default bearer mode/media mode/rate with
		/// </remarks>
		[DllImport("Tapi32.dll", EntryPoint = "lineMakeCallW", CharSet = CharSet.Auto, SetLastError=true)]
		internal static extern int LineMakeCall(IntPtr hLine, IntPtr phCall, string DestAddress,uint CountryCode,IntPtr lpCallParams);
		/// <summary>
		/// Make a call to a particular destination
		/// </summary>
		/// <param name="hLine">line handle specific to a address port</param>
		/// <param name="phCall">pointer to call handle</param>
		/// <param name="DestAddress">destination address</param>
		/// <param name="CountryCode">code for farther destinations</param>
		/// <param name="callParams">call parameter struct</param>
		/// <param name="callParamsData">data block to extend the call parameter structure</param>
		/// <returns>possible error code</returns>
		/// <remarks>
		/// if lpCallParams is NULL, the connection will use the default bearer mode/media mode/rate settings with a fixed line
		/// and priority of the default bearer mode/media mode/rate with
		/// </remarks>
		// ReSharper disable once MemberCanBeInternal
		internal static int LineMakeCall(IntPtr hLine, IntPtr phCall, string DestAddress, uint CountryCode, LineCallParams callParams, byte[] callParamsData)
		{
			// dwTotalSize must cover the structure plus the trailing block, for example 168 + 40 =
			// 208 bytes. It is set before VarStructToPtr because that method copies the
			// structure's current field values into the buffer. A null callParamsData throws here.
			callParams.dwTotalSize = (uint) (Marshal.SizeOf(callParams) + callParamsData.Length);
			// The combined buffer comes from Marshal.AllocHGlobal and is not freed in this method.
			IntPtr ptrPointerForCallBuffer = TapiWrapper.VarStructToPtr(callParams, callParamsData);
			// lineMakeCall is asynchronous. A positive result is a request ID whose outcome
			// arrives later in a LINE_REPLY message, and a negative result is a LineErrReturn
			// code.
			return LineMakeCall(hLine, phCall, DestAddress, CountryCode, ptrPointerForCallBuffer);
		}
		/// <summary>
		/// translate an address into a dialable string
		/// </summary>
		/// <param name="hLineApp">line application handle</param>
		/// <param name="dwDeviceID">device id of available lines (starting with 0)</param>
		/// <param name="dwAPIVersion">api version (0x00020000 for API 2.0)</param>
		/// <param name="AddressIn">the phone number of the destination address</param>
		/// <param name="dwCard">calling card id</param>
		/// <param name="dwTranslateOptions">translation options</param>
		/// <param name="lpTranslateOutput">more information about the dialable string</param>
		/// <returns>possible error information</returns>
		[DllImport("Tapi32.dll", EntryPoint = "lineTranslateAddressW", CharSet = CharSet.Auto, SetLastError=true)]
		internal static extern LineErrReturn lineTranslateAddress(
			IntPtr hLineApp,
			uint dwDeviceID,
			uint dwAPIVersion,
			string AddressIn,
			uint dwCard,
			uint dwTranslateOptions,
			IntPtr lpTranslateOutput);

		/// <summary>
		/// Fills a LineAddressCaps buffer for one address (0 to dwNumAddresses - 1) on a device. It
		/// fits GetVarStructFunction once the other arguments are bound.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineGetAddressCapsW", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern LineErrReturn lineGetAddressCaps(
			IntPtr hLineApp,
			uint dwDeviceID,
			uint dwAddressID,
			uint dwAPIVersion,
			uint dwExtVersion,
			IntPtr lpAddressCaps);

		/// <summary>
		/// release a call from a line
		/// </summary>
		/// <param name="hCall">call handle</param>
		/// <param name="UserInfo">passable info</param>
		/// <param name="dwSize">size of user info</param>
		/// <returns>possible error information (0 on success)</returns>
		[DllImport("Tapi32.dll", EntryPoint = "lineDrop", CharSet = CharSet.Auto, SetLastError=true)]
		internal static extern int lineDrop(IntPtr hCall,string UserInfo, uint dwSize);
		/// <summary>
		/// Looks up a device identifier associated with a line, address or call, chosen by
		/// dwSelect. The answer is written to a VarString buffer at DeviceID, which GetVarStruct
		/// can supply.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineGetID", CharSet = CharSet.Auto, SetLastError=true)]
		internal static extern LineErrReturn lineGetID(
			IntPtr hLine,
			uint dwAddressID,
			IntPtr hCall,
			LineCallSelect dwSelect,
			IntPtr DeviceID,
			string DeviceClass);

		/// <summary>
		/// Handler shape for receiving the final result of an asynchronous request.
		/// </summary>
		internal delegate void LineReplyCallback(LineErrReturn retVale);

		/// <summary>
		/// Windows Wait functionality to wait for a TAPI Callback.
		/// </summary>
		/// <param name="hHandle">Handle to the event the callback uses to signal.</param>
		/// <param name="dwMilliseconds">Elapsed time to wait in milliseconds.</param>
		/// <returns>Signaled state of the given event.</returns>
		[DllImport("kernel32", EntryPoint = "WaitForSingleObject")]
		internal static extern WaitReturn WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);

		/// <summary>
		/// Extended wait function that allows waiting for multiple handles.
		/// </summary>
		/// <param name="nCount">The number of handles in the array.</param>
		/// <param name="lpHandles">An array of handles.</param>
		/// <param name="bWaitAll">Wait for all of the handles.</param>
		/// <param name="dwMilliseconds">The number of milliseconds to wait, 1000 is one second, 60000 is one minute.</param>
		/// <returns>Wait return.</returns>
		[DllImport("kernel32.dll", EntryPoint = "WaitForMultipleObjects")]
		internal static extern WaitReturn
			WaitForMultipleObjects(uint nCount, IntPtr[] lpHandles, bool bWaitAll, uint dwMilliseconds);

		/// <summary>
		/// WaitForMultipleObjects returns WAIT_OBJECT_0 + i when handle i is signaled. So for i
		/// greater than 0 the result is a plain number with no named member here.
		/// </summary>
		internal enum WaitReturn: uint
		{
			WAIT_OBJECT_0 = 0x00000000,
			WAIT_ABANDONED = 0x00000080,
			WAIT_FAILED = 0xFFFFFFFF,
			/// <summary>
			/// WAIT_TIMEOUT means the interval ran out with no handle signaled. A dwMilliseconds of
			/// -1 (0xFFFFFFFF) waits without limit.
			/// </summary>
			WAIT_TIMEOUT = 0x00000102
		}

		/// <summary>
		/// Passed to native code, which calls it back later. The caller must keep a reference to
		/// the delegate instance for as long as TAPI may invoke it, because the marshaler only
		/// keeps it alive during the call that passed it.
		/// </summary>
		internal delegate void LineCallBack(
					uint dwDevice,
					uint dwMessage,
					uint dwInstance,
					uint dwParam1,
					uint dwParam2,
					uint dwParam3
				);
		/// <summary>
		/// A value type, so it is embedded inline in LineCallParams and LineDevCaps with its four
		/// uints in native order. The timings are in milliseconds.
		/// </summary>
		public struct LineDialParams
		{
			public uint dwDialPause;
			public uint dwDialSpeed;
			public uint dwDigitDuration;
			public uint dwWaitForDialtone;
		}
		/// <summary>
		/// Four uints (16 bytes) that LineNegotiateAPIVersion fills with the provider's extension
		/// identifier.
		/// </summary>
		public struct LineExtensionId
		{
			public uint dwExtensionID0;
			public uint dwExtensionID1;
			public uint dwExtensionID2;
			public uint dwExtensionID3;
		}
		/// <summary>
		/// Chooses how to decode string bytes that TAPI reports along with a StringFormat.
		/// </summary>
		internal static System.Text.Encoding GetEncoding(StringFormat sf)
		{
			switch (sf)
			{
				case StringFormat.STRINGFORMAT_ASCII:
					return System.Text.Encoding.ASCII;
				case StringFormat.STRINGFORMAT_UNICODE:
					return System.Text.Encoding.Unicode;
				case StringFormat.STRINGFORMAT_DBCS:
					// DBCS text is decoded with code page 1252.
					return System.Text.Encoding.GetEncoding(1252);
				case StringFormat.STRINGFORMAT_BINARY:
					// Binary data and any unrecognised format fall back to ASCII, where each byte
					// above 0x7F decodes as '?'.
					return System.Text.Encoding.ASCII;
				default:
					return System.Text.Encoding.ASCII;
			}
		}
		#endregion

		/// <summary>
		/// Repeats getData with a larger native buffer until TAPI reports the result fits. It
		/// returns the last TAPI result, the fixed part parsed into data, and the used bytes copied
		/// into bytes, so Offset fields index bytes directly.
		/// </summary>
		internal static LineErrReturn GetVarStruct<T>(GetVarStructFunction getData, out T data, out byte[] bytes) where T : VarLenStructHeaderEx, new()
		{
			LineErrReturn retVal = LineErrReturn.LINEERR_OPERATIONFAILED;
			// A header-only probe sized to T. Both sizes start at Marshal.SizeOf(T), so the first
			// pass asks for just the fixed part and TAPI answers with the real size it needs.
			var devCapTapi= new VarLenStructHeaderEx {dwTotalSize = (uint) Marshal.SizeOf(typeof (T)), dwNeededSize = (uint) Marshal.SizeOf(typeof (T))};
			data = new T();
			// Defaults returned when TAPI fills no more than the fixed part or reports an error:
			// data keeps every field at zero and bytes is empty.
			bytes = new byte[0];
			bool bDoLoop = true;
			while (bDoLoop)
			{
				// A new buffer of exactly dwNeededSize bytes is allocated on every pass, and the
				// previous one is freed at the end of its pass.
				IntPtr ptrDevCaps = Marshal.AllocHGlobal((int) devCapTapi.dwNeededSize);
				// dwTotalSize must equal the real allocation so TAPI knows how far it may write.
				devCapTapi.dwTotalSize = devCapTapi.dwNeededSize;
				// Only the 12-byte header is written before the call. TAPI reads dwTotalSize from
				// it.
				Marshal.StructureToPtr(devCapTapi, ptrDevCaps, true);
				retVal = getData(ptrDevCaps);
				// Reads the header back to learn what TAPI filled in for dwNeededSize and
				// dwUsedSize.
				Marshal.PtrToStructure(ptrDevCaps, devCapTapi);
				// Retry when the call succeeded but needs more room, or failed with
				// STRUCTURETOOSMALL. For example, the first pass with 236 bytes reports needed
				// 500, so the second pass allocates 500 and reports needed 500, which ends the
				// loop. Any other error ends the loop immediately.
				bDoLoop = ((int)retVal == 0 && devCapTapi.dwNeededSize > devCapTapi.dwTotalSize) || retVal == LineErrReturn.LINEERR_STRUCTURETOOSMALL;

				if (!bDoLoop)
				{
					// Data is copied only when TAPI used more than the fixed part. With dwUsedSize
					// equal to Marshal.SizeOf(T), data and bytes keep their defaults.
					if (devCapTapi.dwUsedSize > Marshal.SizeOf(typeof (T)))
					{
						// The typed fields are read from the same buffer before it is freed.
						Marshal.PtrToStructure(ptrDevCaps, data);
						bytes = new byte[data.dwUsedSize];
						// The copy starts at the header, so bytes[0] is the start of the structure
						// and an Offset field such as dwLineNameOffset indexes bytes directly.
						Marshal.Copy(ptrDevCaps,bytes, 0, (int) data.dwUsedSize);
					}
				}
				// The native buffer is released on every pass, including the last. Callers receive
				// only the managed copies in data and bytes.
				Marshal.FreeHGlobal(ptrDevCaps);
			}
			return retVal;
		}

		/// <summary>
		/// Builds one native block: the marshaled structure followed immediately by varData.
		/// Offsets inside the structure must therefore count from its start, so the first data byte
		/// sits at Marshal.SizeOf(structure). The block comes from AllocHGlobal and is released
		/// with Marshal.FreeHGlobal.
		/// </summary>
		public static IntPtr VarStructToPtr<T>(T structure, byte[] varData) where T : VarLenStructHeader
		{
			int cb = Marshal.SizeOf(structure);
			// One allocation holds both parts, so the structure and its trailing data are
			// contiguous.
			IntPtr ptrStruct = Marshal.AllocHGlobal(cb + varData.Length);
			// fDeleteOld is false because the memory is freshly allocated and holds no earlier
			// structure.
			Marshal.StructureToPtr(structure, ptrStruct, false);
			// ToInt64 keeps the pointer arithmetic correct on both 32-bit and 64-bit processes.
			IntPtr ptrDataAdress = new IntPtr(ptrStruct.ToInt64() + cb);
			Marshal.Copy(varData, 0, ptrDataAdress, varData.Length);
			return ptrStruct;
		}

		/// <summary>
		/// Address feature bits reported in LineAddressCaps.dwAddressFeatures. Several can be set
		/// at once, so test them with a bitwise AND.
		/// </summary>
		[Flags]
		public enum LineAddrFeature : uint
		{
			LINEADDRFEATURE_FORWARD = 0x00000001,
			LINEADDRFEATURE_MAKECALL = 0x00000002,
			LINEADDRFEATURE_PICKUP = 0x00000004,
			LINEADDRFEATURE_SETMEDIACONTROL = 0x00000008,
			LINEADDRFEATURE_SETTERMINAL = 0x00000010,
			LINEADDRFEATURE_SETUPCONF = 0x00000020,
			LINEADDRFEATURE_UNCOMPLETECALL = 0x00000040,
			LINEADDRFEATURE_UNPARK = 0x00000080,
			LINEADDRFEATURE_PICKUPHELD = 0x00000100,
			LINEADDRFEATURE_PICKUPGROUP = 0x00000200,
			LINEADDRFEATURE_PICKUPDIRECT = 0x00000400,
			LINEADDRFEATURE_PICKUPWAITING = 0x00000800,
			LINEADDRFEATURE_FORWARDFWD = 0x00001000,
			LINEADDRFEATURE_FORWARDDND = 0x00002000
		}
		// ReSharper restore InconsistentNaming
		#endregion Enums
	}

}
