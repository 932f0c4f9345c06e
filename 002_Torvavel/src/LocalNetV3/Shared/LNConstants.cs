/*
 * Collects the byte codes of the LocalNet layer as named constants: groups of node (NT) numbers as
 * arrays, device-type (DT) numbers, and the data IDs and function codes that belong to each device
 * type. The class only names values and computes nothing. Most blocks are a Dt constant followed
 * by the Ln codes listed under it, and those codes restart at 1 for each device, so a single byte
 * such as 1 stands for dozens of different things. Device-type numbers are reused between blocks
 * too: DtPrinter, DtTr4000, DtSr40 and DtFp25 are all 0. A value therefore has meaning only inside
 * the block it is read from.
 */
using System;

namespace Torvavel.LocalNetV3.Shared
{
	#region NT-Numbers
	
	/// <summary>
	/// Has no instance members and no methods. The const fields are compiled into the code that
	/// uses them, while the static readonly arrays are real objects read at run time.
	/// </summary>
	internal class LNConstants
	{
		/// <summary>
		/// NtOff, NtNoTarget and the single entry of NtCommon are all 0, so a 0 on its own cannot
		/// tell these three apart.
		/// </summary>
		public const byte NtOff = 0;
		/// <summary>
		/// A one-element array, so the common number has the same shape as the multi-number groups
		/// that follow.
		/// </summary>
		public static readonly byte[] NtCommon = { 0 };
		public const byte NtNoTarget = 0;

		/// <summary>
		/// Busmaster and busslave each own exactly one node number, 1 and 2.
		/// </summary>
		public static readonly byte[] NtBusmaster = { 1 };

		public static readonly byte[] NtBusslave = { 2 };

		/// <summary>
		/// Four numbers, 5 to 8. Numbers 3 and 4 belong to no group in this class.
		/// </summary>
		public static readonly byte[] NtFernregler = { 5, 6, 7, 8 };

		public static readonly byte[] NtInterface = { 9, 10, 11, 12, 13 };

		/// <summary>
		/// Windows PC node numbers are split over two arrays: 14–15 here and 71–74 in NtWindowsPc2.
		/// Covering all six takes both arrays.
		/// </summary>
		public static readonly byte[] NtWindowsPc = { 14, 15 };

		public static readonly byte[] NtWinpcPrg = { 16, 17, 18, 19, 20 };

		/// <summary>
		/// 21 to 24. Numbers 25 to 27 appear in no group before NtGate begins at 28.
		/// </summary>
		public static readonly byte[] NtPeripherie = { 21, 22, 23, 24 };

		public static readonly byte[] NtGate = { 28, 29, 30, 31 };

		public static readonly byte[] NtVorschub = { 32, 33, 34, 35 };

		/// <summary>
		/// Eleven numbers, 51 to 61, the widest of the ordinary groups. Numbers 36 to 50 between
		/// NtVorschub and here are in no group.
		/// </summary>
		public static readonly byte[] NtBedienfeld = { 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61 };

		/// <summary>
		/// Starts at 67, so 62 to 66 after NtBedienfeld are in no group.
		/// </summary>
		public static readonly byte[] NtAdmin = { 67, 68, 69, 70 };

		public static readonly byte[] NtWindowsPc2 = { 71, 72, 73, 74 };

		/// <summary>
		/// Fifteen numbers, 240 to 254. Nothing from 75 to 239 is grouped, and 255 is not in this
		/// list.
		/// </summary>
		public static readonly byte[] NtSpecialdevices = { 240, 241, 242, 243, 244, 245, 246, 247, 248, 249, 250, 251, 252, 253, 254 };
		#endregion    //Constants for NT-Numbers

		#region DT-Numbers
		public const byte DtInvalid = (byte)255;			// New Device Type, do not cobfuse with "DtNotused" only for unailiable device Type numbers
		/// <summary>
		/// These device-type numbers are not contiguous: 0, 10, 20, 32 and 33 are the only values
		/// defined in this block.
		/// </summary>
		public const byte DtPowerMigMag = (byte)0;
		public const byte DtMigMag = (byte)10;
		public const byte DtWinpcAutobusmaster = (byte)20;

		public const byte DtSel7000 = (byte)32;
		public const byte DtElLast = (byte)33;

		#endregion    //Constants for DT-Numbers

		#region LNDataID

		/// <summary>
		/// From here on, each device type is followed by the data IDs listed under it. LnPrtStatus
		/// and LnGasGasflowMl are both 1, and only the device type they come with separates them.
		/// </summary>
		public const byte DtPrinter = (byte)0;
		public const byte LnPrtStatus = (byte)1;

		/// <summary>
		/// DtGassensor reuses 1 as a device type. LnPrtStatus is also 1, but it is a data ID, so
		/// the two never compete.
		/// </summary>
		public const byte DtGassensor = (byte)1;
		public const byte LnGasGasflowMl = (byte)1;
		public const byte LnGasStatus = (byte)2;

		public const byte DtRobIo = (byte)2;
		public const byte LnRobioSetDigidata = (byte)1;

		/// <summary>
		/// DtTc1000 and DtTc2000 define no data IDs in this block.
		/// </summary>
		public const byte DtTc1000 = (byte)3;

		public const byte DtTc2000 = (byte)4;

		/// <summary>
		/// DtGas10 repeats the gas sensor layout: flow is 1 and status is 2.
		/// </summary>
		public const byte DtGas10 = (byte)5;
		public const byte LnGas10GasflowMl = (byte)1;
		public const byte LnGas10Status = (byte)2;


		#endregion    //Constants for LNDataID

		#region DataIDFunctions
		/// <summary>
		/// Seven different devices all use function code 1 here. The number names the function only
		/// once the target device type is known.
		/// </summary>
		public const byte LnTr40Setdisp = (byte)1;
		public const byte LnTr3000Setdisp = (byte)1;
		public const byte LnTr40vrSetdisp = (byte)1;
		public const byte LnTr3000ElPulsSetrange = (byte)1;
		public const byte LnTr2200fSetbound = (byte)1;
		public const byte LnTr2100Setdisp = (byte)1;
		public const byte LnTr2100RcSetdisp = (byte)1;
		//Constants for WelderDataID functions

		public const byte LnBkGetDigidata = (byte)1;
		/// <summary>
		/// These four belong to one code space, 1, 2, 3, then 5. Code 4 is not defined here for
		/// this device, while the Valvivia variant below does use 4 for sensor data. Do not assume
		/// one Beckhoff variant accepts what another does.
		/// </summary>
		public const byte LnBkGetAnalogdata1 = (byte)2;
		public const byte LnBkGetAnalogdata2 = (byte)3;
		public const byte LnBkGetDigidata1 = (byte)5;
		
		//constants for RBusIO functions

		public const byte LnBkValviviaGetDigidata = (byte)1;
		/// <summary>
		/// Valvivia uses the first three codes just as the plain Beckhoff device does, plus 4 for
		/// sensor data.
		/// </summary>
		public const byte LnBkValviviaGetAnalogdata1 = (byte)2;
		public const byte LnBkValviviaGetAnalogdata2 = (byte)3;
		public const byte LnBkValviviaGetDigidataSensorik = (byte)4;

		/// <summary>
		/// Libo stops at 3 and has neither a 4 nor a 5.
		/// </summary>
		public const byte LnBkLiboGetDigidata = (byte)1;
		public const byte LnBkLiboGetAnalogdata1 = (byte)2;
		public const byte LnBkLiboGetAnalogdata2 = (byte)3;
		
		//constants for Robot functions

		public const byte LnAiGetDigidata = (byte)1;
		/// <summary>
		/// The automat and robot interfaces share one layout: 1 is digital, 2 and 3 are the two
		/// analog blocks, and 4 is system data.
		/// </summary>
		public const byte LnAiGetAnalogdata1 = (byte)2;
		public const byte LnAiGetAnalogdata2 = (byte)3;
		public const byte LnAiSystemdata = (byte)4;

		public const byte LnRiGetDigidata = (byte)1;
		public const byte LnRiGetAnalogdata1 = (byte)2;
		public const byte LnRiGetAnalogdata2 = (byte)3;
		public const byte LnRiSystemdata = (byte)4;

		/// <summary>
		/// Rob3000 has only two codes, and its 2 is a filter request, not analog data as it is for
		/// the other interfaces.
		/// </summary>
		public const byte LnRob3000GetDigidata = (byte)1;
		public const byte LnRob3000GetFilter = (byte)2;

		/// <summary>
		/// Same 1–3 layout as the Beckhoff and automat blocks, without a code 4.
		/// </summary>
		public const byte LnRobcrcGetDigidata = (byte)1;
		public const byte LnRobcrcGetAnalogdata1 = (byte)2;
		public const byte LnRobcrcGetAnalogdata2 = (byte)3;

		public const byte LnRgwGetDigidata = (byte)1;
		public const byte LnRgwGetAnalogdata1 = (byte)2;
		public const byte LnRgwGetAnalogdata2 = (byte)3;

		public const byte LnPcGettime = (byte)1;

		//constants for calibrator functions
		public const byte LnCalSendistwerte = (byte)1;

		//Constants for JobDB/RCU5000 functions
		public const byte LnJobdbSendjobconfig = (byte)1;
		/// <summary>
		/// Config, job data and value config are sent as 1, 2 and 3. LnJobdbRcuSendjobconfig,
		/// LnJobdbRcuSendjobdata and LnJobdbRcuSendvalconfig, listed under DtRcu5000, carry the
		/// same three numbers.
		/// </summary>
		public const byte LnJobdbSendjobdata = (byte)2;
		public const byte LnJobdbSendvalconfig = (byte)3;

		//Constants for Printer functions
		public const byte LnPrtData = (byte)1;
		/// <summary>
		/// The printer sets time with 2 and gets it with 3. In the Winpc PRG block, LnPcPrtSettime
		/// and LnPcPrtGettime use 1 and 2 for the same pair, so the numbers differ by block.
		/// </summary>
		public const byte LnPrtSettime = (byte)2;
		public const byte LnPrtGettime = (byte)3;

		//Constants for GasSensor functions
		public const byte LnGasStartCal = (byte)1;
		/// <summary>
		/// Function 2 here and data ID LnGasStatus are both 2; one is a function code and the other
		/// a data ID.
		/// </summary>
		public const byte LnGasSollwertKfaktor = (byte)2;

		//Constants for RobIO functions
		public const byte LnRobioGetDigidata = (byte)1;
		public const byte LnRobioGetFilter = (byte)2;

		//Constants for Telediag functions
		public const byte LnGas10StartCal = (byte)1;
		/// <summary>
		/// The Gas10 functions mirror the gas sensor ones: start calibration is 1 and setpoint is
		/// 2.
		/// </summary>
		public const byte LnGas10SollwertKfaktor = (byte)2;

		//Constants for SR40 functions
		public const byte LnSr40Setvd = (byte)1;
		/// <summary>
		/// SR40 uses twelve contiguous function codes, 1 to 12.
		/// </summary>
		public const byte LnSr40Digout = (byte)2;
		public const byte LnSr40Getistwerte1 = (byte)3;
		public const byte LnSr40Getistwerte2 = (byte)4;
		public const byte LnSr40Debugdata = (byte)5;
		public const byte LnSr40Adjustcontrol = (byte)6;
		public const byte LnSr40Getpmdata = (byte)7;
		public const byte LnSr40Setpmvalue = (byte)8;
		public const byte LnSr40Dspdata = (byte)9;
		public const byte LnSr40Getvrdata = (byte)10;
		public const byte LnSr40Getmmdata = (byte)11;
		public const byte LnSr40Setmmvalue = (byte)12;

		//Constants for SR43 functions
		public const byte LnSr43Setvd = (byte)1;
		/// <summary>
		/// SR43 keeps a subset at the SR40 numbers, so 7 and 10 mean pm data and vr data on both.
		/// Codes 5, 6, 8, 9, 11 and 12 are not defined for SR43.
		/// </summary>
		public const byte LnSr43Digout = (byte)2;
		public const byte LnSr43Getistwerte1 = (byte)3;
		public const byte LnSr43Getistwerte2 = (byte)4;
		public const byte LnSr43Getpmdata = (byte)7;
		public const byte LnSr43Getvrdata = (byte)10;

		//Constants for SRCRC function
		public const byte LnSrcrcSetvd = (byte)1;
		/// <summary>
		/// SRCRC repeats the SR40 numbering code for code, from Setvd = 1 to Setmmvalue = 12.
		/// </summary>
		public const byte LnSrcrcDigout = (byte)2;
		public const byte LnSrcrcGetistwerte1 = (byte)3;
		public const byte LnSrcrcGetistwerte2 = (byte)4;
		public const byte LnSrcrcDebugdata = (byte)5;
		public const byte LnSrcrcAdjustcontrol = (byte)6;
		public const byte LnSrcrcGetpmdata = (byte)7;
		public const byte LnSrcrcSetpmvalue = (byte)8;
		public const byte LnSrcrcDspdata = (byte)9;
		public const byte LnSrcrcGetvrdata = (byte)10;
		public const byte LnSrcrcGetmmdata = (byte)11;
		public const byte LnSrcrcSetmmvalue = (byte)12;

		//Constants for SR40KD functions
		public const byte LnSr40kdSetvd = (byte)1;
		/// <summary>
		/// SR40KD uses the same twelve numbers again, in the same order.
		/// </summary>
		public const byte LnSr40kdDigout = (byte)2;
		public const byte LnSr40kdGetistwerte1 = (byte)3;
		public const byte LnSr40kdGetistwerte2 = (byte)4;
		public const byte LnSr40kdDebugdata = (byte)5;
		public const byte LnSr40kdAdjustcontrol = (byte)6;
		public const byte LnSr40kdGetpmdata = (byte)7;
		public const byte LnSr40kdSetpmvalue = (byte)8;
		public const byte LnSr40kdDspdata = (byte)9;
		public const byte LnSr40kdGetvrdata = (byte)10;
		public const byte LnSr40kdGetmmdata = (byte)11;
		public const byte LnSr40kdSetmmvalue = (byte)12;

		//Constants for FP25 functions
		public const byte LnFp25Setdisp1 = (byte)1;
		/// <summary>
		/// Most front panels below follow this pattern: display 1 is 1, display 2 is 2, and
		/// increment/decrement is 3.
		/// </summary>
		public const byte LnFp25Setdisp2 = (byte)2;
		public const byte LnFp25Setincdec = (byte)3;

		//Constants for FPSP1 functions
		public const byte LnFpsp1Setdisp = (byte)1;

		//Constants for FPJOBMASTER functions
		public const byte LnJobmasterSetdisp = (byte)1;

		//Constants for FPTP1 functions
		public const byte LnFptp1Setdisp = (byte)1;

		//Constants for FP40 functions
		public const byte LnFp40Setdisp1 = (byte)1;
		/// <summary>
		/// FP40 has two display codes and no increment/decrement code.
		/// </summary>
		public const byte LnFp40Setdisp2 = (byte)2;

		//Constants for FPK1A functions
		public const byte LnFpk1aSetdisp = (byte)1;

		//Constants for FPVD1 functions
		public const byte LnFpvd1Setdisp1 = (byte)1;
		public const byte LnFpvd1Setdisp2 = (byte)2;
		public const byte LnFpvd1Setincdec = (byte)3;

		//Constants for CDT2L8C functions
		public const byte LnCdt2l8cInitdisplay = (byte)1;
		/// <summary>
		/// Nine codes, 1 to 9, with no gaps.
		/// </summary>
		public const byte LnCdt2l8cClrscr = (byte)2;
		public const byte LnCdt2l8cPutchar = (byte)3;
		public const byte LnCdt2l8cGotoxy = (byte)4;
		public const byte LnCdt2l8cCursor = (byte)5;
		public const byte LnCdt2l8cScharPointer = (byte)6;
		public const byte LnCdt2l8cScharLoad = (byte)7;
		public const byte LnCdt2l8cQuickSchar = (byte)8;
		public const byte LnCdt2l8cIo = (byte)9;

		//Constants for FPTIPAZ functions
		public const byte LnTipazSetdisp = (byte)1;

		//Constants for FPTC functions
		public const byte LnFptcSetdisp1 = (byte)1;
		/// <summary>
		/// FPTC has two increment/decrement codes, 3 and 4, so its layout runs to 4 rather than 3.
		/// </summary>
		public const byte LnFptcSetdisp2 = (byte)2;
		public const byte LnFptcSetincdec1 = (byte)3;
		public const byte LnFptcSetincdec2 = (byte)4;

		//Constants for FPVD1RC functions
		public const byte LnFpvd1RcSetdisp1 = (byte)1;
		public const byte LnFpvd1RcSetdisp2 = (byte)2;
		public const byte LnFpvd1RcSetincdec = (byte)3;

		//Constants for FPTCRC functions
		public const byte LnFptcRcSetdisp1 = (byte)1;
		public const byte LnFptcRcSetdisp2 = (byte)2;
		public const byte LnFptcRcSetincdec1 = (byte)3;
		public const byte LnFptcRcSetincdec2 = (byte)4;

		//Constants for FPEL functions
		public const byte LnFpelSetdisp = (byte)1;
		/// <summary>
		/// FPEL has one display code, so its increment/decrement moves down to 2.
		/// </summary>
		public const byte LnFpelSetincdec = (byte)2;

		//Constants for FP25RC functions
		public const byte LnFp25RcSetdisp1 = (byte)1;
		public const byte LnFp25RcSetdisp2 = (byte)2;
		public const byte LnFp25RcSetincdec = (byte)3;

		//Constants for FP22 functions
		public const byte LnFp22Setdisp1 = (byte)1;
		public const byte LnFp22Setdisp2 = (byte)2;
		public const byte LnFp22Setincdec = (byte)3;

		//Constants for FP22RC functions
		public const byte LnFp22rcSetdisp1 = (byte)1;
		public const byte LnFp22rcSetdisp2 = (byte)2;
		public const byte LnFp22rcSetincdec = (byte)3;

		//Constants for TIGJOBMASTER functions
		public const byte LnTigjobmasterSetdisp = (byte)1;

		//Constants for FP25USA functions
		public const byte LnFp25usaSetdisp1 = (byte)1;
		public const byte LnFp25usaSetdisp2 = (byte)2;
		public const byte LnFp25usaSetincdec = (byte)3;

		//Constants for FP25USARC functions
		public const byte LnFp25usaRcSetdisp1 = (byte)1;
		public const byte LnFp25usaRcSetdisp2 = (byte)2;
		public const byte LnFp25usaRcSetincdec = (byte)3;

		//Constants for FPC22 functions
		public const byte LnFpc22Setdisp1 = (byte)1;
		public const byte LnFpc22Setdisp2 = (byte)2;
		public const byte LnFpc22Setincdec = (byte)3;

		//Constants for FPC22RC functions
		public const byte LnFpc22RcSetdisp1 = (byte)1;
		public const byte LnFpc22RcSetdisp2 = (byte)2;
		public const byte LnFpc22RcSetincdec = (byte)3;

		//Constants for FPC21 functions
		public const byte LnFpc21Setdisp1 = (byte)1;
		public const byte LnFpc21Setdisp2 = (byte)2;
		public const byte LnFpc21Setincdec = (byte)3;

		//Constants for FPC21RC functions
		public const byte LnFpc21RcSetdisp1 = (byte)1;
		public const byte LnFpc21RcSetdisp2 = (byte)2;
		public const byte LnFpc21RcSetincdec = (byte)3;

		//Constants for FP50 functions
		public const byte LnFp50Setdisp1 = (byte)1;
		public const byte LnFp50Setdisp2 = (byte)2;
		public const byte LnFp50Setincdec = (byte)3;

		//Constants for FP50RC functions
		public const byte LnFp50rcSetdisp1 = (byte)1;
		public const byte LnFp50rcSetdisp2 = (byte)2;
		public const byte LnFp50rcSetincdec = (byte)3;

		//Constants for FP50EASY functions
		public const byte LnFp50easySetdisp1 = (byte)1;
		public const byte LnFp50easySetdisp2 = (byte)2;
		public const byte LnFp50easySetincdec = (byte)3;

		//Constants for FP50EASYRC functions
		public const byte LnFp50easyRcSetdisp1 = (byte)1;
		public const byte LnFp50easyRcSetdisp2 = (byte)2;
		public const byte LnFp50easyRcSetincdec = (byte)3;

		//Constants for FP22EASY functions
		public const byte LnFp22easySetdisp1 = (byte)1;
		public const byte LnFp22easySetdisp2 = (byte)2;
		public const byte LnFp22easySetincdec = (byte)3;

		//Constants for FP22EASYRC functions
		public const byte LnFp22easyRcSetdisp1 = (byte)1;
		public const byte LnFp22easyRcSetdisp2 = (byte)2;
		public const byte LnFp22easyRcSetincdec = (byte)3;

		//Constants for FPM10 functions
		public const byte LnFpm10Setdisp1 = (byte)1;
		public const byte LnFpm10Setdisp2 = (byte)2;
		public const byte LnFpm10Setincdec = (byte)3;

		//Constants for FPM10RC functions
		public const byte LnFpm10RcSetdisp1 = (byte)1;
		public const byte LnFpm10RcSetdisp2 = (byte)2;
		public const byte LnFpm10RcSetincdec = (byte)3;

		//Constants for CFU functions
		public const byte LnCfuGetSetup = (byte)1;
		/// <summary>
		/// CFU has two functions, get setup as 1 and impulse measure as 2.
		/// </summary>
		public const byte LnCfuImpulseMeasure = (byte)2;

		//Constants for UNIIO functions
		public const byte LnUniIoSetup = (byte)1;
		/// <summary>
		/// The input side, LnUniIoDigiIn and LnUniIoAnalogIn under DtUniversalIo, counts from 1
		/// again. Digital out is 2 here, while digital in is 1 there.
		/// </summary>
		public const byte LnUniIoDigiOut = (byte)2;
		public const byte LnUniIoAnalogOut = (byte)3;

		//Constants for PLI10 functions
		public const byte LnPli10Outputs = (byte)1;

		//Constants for WIGBRENNER1 functions
		public const byte LnWigbrenner1Flags = (byte)1;

		//Constants for MMARC functions
		public const byte LnMmArcSetParameter = (byte)1;

		//Constants for BSPC function
		public const byte LnBsPcGettime = (byte)1;


		#endregion

		/// <summary>
		/// The welder device types here are 0–4, 6, 7, 10, 11 and 13–15. Numbers 5, 8, 9 and 12 are
		/// not used in this block.
		/// </summary>
		public const byte DtTr4000 = (byte)0;
		public const byte LnTr40Stdmeld = (byte)1;
		/// <summary>
		/// The 16-bit form of the standard message is 2, after the plain form at 1.
		/// </summary>
		public const byte LnTr40Stdmeld16bit = (byte)2;

		public const byte DtTr3000 = (byte)1;
		public const byte LnTr3000Stdmeld = (byte)1;

		public const byte DtTr4000vr = (byte)2;
		/// <summary>
		/// Tr4000vr defines only the 16-bit code 2 and has no code 1.
		/// </summary>
		public const byte LnTr40vrStdmeld16bit = (byte)2;

		public const byte DtTr2000 = (byte)3;
		public const byte LnTr20Stdmeld = (byte)1;
		public const byte LnTr20Stdmeld16bit = (byte)2;

		public const byte DtTr2000vr = (byte)4;
		public const byte LnTr20vrStdmeld = (byte)1;
		public const byte LnTr20vrStdmeld16bit = (byte)2;

		public const byte DtPuls = (byte)6;
		public const byte LnPulsfrStdmeld = (byte)1;

		public const byte DtTr12001600 = (byte)7;
		public const byte LnTr12001600Stdmeld = (byte)1;

		public const byte DtMigJob = (byte)10;
		public const byte LnMigjobfrStdmeld = (byte)1;

		/// <summary>
		/// No data ID follows this device type. Its only code in this class is the function
		/// LnTr3000ElPulsSetrange, which is 1.
		/// </summary>
		public const byte DtTr3000ElPuls = (byte)11;
		

		public const byte DtTr2200f = (byte)13;
		public const byte LnTr2200fStdmeld = (byte)1;

		public const byte DtTr2100 = (byte)14;
		public const byte LnTr2100Value116bit = (byte)1;
		public const byte LnTr2100Value216bit = (byte)2;

		/// <summary>
		/// Tr2100Rc has the same two 16-bit value codes as Tr2100.
		/// </summary>
		public const byte DtTr2100Rc = (byte)15;
		public const byte LnTr2100RcValue116bit = (byte)1;
		public const byte LnTr2100RcValue216bit = (byte)2;

		public const byte DtRemoteElLast = (byte)32;

		#region RBusIO
		public const byte DtStandard = (byte)0;			//Device-Type for outport
		/// <summary>
		/// On the set side, the Beckhoff device has codes 1 to 4, including 4 for a special
		/// function.
		/// </summary>
		public const byte DtBeckhoff = (byte)1;
		public const byte LnBkSetDigidata = (byte)1;
		public const byte LnBkSetAnalogdata = (byte)2;
		public const byte LnBkSetDigidata2 = (byte)3;
		public const byte LnBkSetSpecialFunction = (byte)4;

		/// <summary>
		/// Valvivia and Libo each accept only digital 1 and analog 2 on the set side.
		/// </summary>
		public const byte DtBeckhoffValvivia = (byte)2;
		public const byte LnBkValviviaSetDigidata = (byte)1;
		public const byte LnBkValviviaSetAnalogdata = (byte)2;

		public const byte DtBeckhoffLibo = (byte)3;
		public const byte LnBkLiboSetDigidata = (byte)1;
		public const byte LnBkLiboSetAnalogdata = (byte)2;
		#endregion

		#region Automaten and robot interface
		/// <summary>
		/// Interface types are 20, 21 and 22, then 32 to 34; 23 to 31 are not assigned here.
		/// </summary>
		public const byte DtAutomatenInterface = (byte)20;
		/// <summary>
		/// On the set side, 3 is a second digital block. On the get side, 3 is the second analog
		/// block (LnAiGetAnalogdata2), so the same number changes meaning with direction.
		/// </summary>
		public const byte LnAiSetDigidata1 = (byte)1;
		public const byte LnAiSetAnalogdata = (byte)2;
		public const byte LnAiSetDigidata2 = (byte)3;

		public const byte DtRoboterInterface = (byte)21;
		public const byte LnRiSetDigidata1 = (byte)1;
		public const byte LnRiSetAnalogdata = (byte)2;
		public const byte LnRiSetDigidata2 = (byte)3;

		public const byte DtRob3000 = (byte)22;
		public const byte LnRob3000SetDigidata = (byte)1;

		public const byte DtNotused2 = (byte)32;

		public const byte DtRobcrc = (byte)33;
		public const byte LnCrcrobSetDigidata1 = (byte)1;
		public const byte LnRobcrcSetAnalogdata = (byte)2;
		public const byte LnRobcrcSetDigidata2 = (byte)3;

		public const byte DtGateway = (byte)34;
		public const byte LnRgwSetDigidata1 = (byte)1;
		public const byte LnRgwSetAnalogdata = (byte)2;
		public const byte LnRgwSetDigidata2 = (byte)3;

		#endregion

		#region Winpc PRG

		/// <summary>
		/// DtLnsvr opens the Winpc PRG block at 0, and DtDspDebug below is also 0.
		/// </summary>
		public const byte DtLnsvr = (byte)0;
		public const byte LnPcPrtSettime = (byte)1;
		public const byte LnPcPrtGettime = (byte)2;
		public const byte LnLnskGetntmsg = (byte)1;
		/// <summary>
		/// 200 is also the value of LnWinpcDebugassertion further down.
		/// </summary>
		public const byte LnWinpcAssertacknowledge = (byte)200;

		public const byte DtDspDebug = (byte)0;
		/// <summary>
		/// Send and get data share the number 1.
		/// </summary>
		public const byte LnDspdbSenddata = (byte)1;
		public const byte LnDspdbGetdata = (byte)1;

		/// <summary>
		/// Test start codes are offset by one: StartTestN is N + 1 for tests 1 to 8, so test 5
		/// starts with 6. After 9–15, test 12 is 16 and test 9 is 17.
		/// </summary>
		public const byte DtPruef = (byte)1;
		public const byte LnPruefStartSystemcheck = (byte)1;
		public const byte LnPruefStartTest1 = (byte)2;
		public const byte LnPruefStartTest2 = (byte)3;
		public const byte LnPruefStartTest3 = (byte)4;
		public const byte LnPruefStartTest4 = (byte)5;
		public const byte LnPruefStartTest5 = (byte)6;
		public const byte LnPruefStartTest6 = (byte)7;
		public const byte LnPruefStartTest7 = (byte)8;
		public const byte LnPruefStartTest8 = (byte)9;
		public const byte LnPruefPollTest8 = (byte)10;
		public const byte LnPruefEndTest = (byte)11;
		public const byte LnPruefSetvalue = (byte)12;
		public const byte LnPruefSetcfgmem = (byte)13;
		public const byte LnPruefChkcfgmem = (byte)14;
		public const byte LnPruefGetvalue = (byte)15;
		public const byte LnPruefStartTest12 = (byte)16;
		public const byte LnPruefStartTest9 = (byte)17;
		/// <summary>
		/// These three restart at 1 inside the Pruef block and overlap LnPruefStartSystemcheck and
		/// LnPruefStartTest1.
		/// </summary>
		public const byte LnPruefSr40Adjustcontrol = (byte)1;
		public const byte LnBshpruefSet = (byte)1;
		public const byte LnBshpruefGet = (byte)2;
		/// <summary>
		/// 18 is the highest code in this block and follows the two out-of-order test codes at 16
		/// and 17.
		/// </summary>
		public const byte LnPruefMmarcSetcfgmemSmall = (byte)18;

		/// <summary>
		/// Repeats the start-code numbers under shorter names: LnPruefTest5 and LnPruefStartTest5
		/// are both 6, and LnPruefTest9 and LnPruefStartTest9 are both 17.
		/// </summary>
		public const byte LnPruefSystemcheck = (byte)1;
		public const byte LnPruefTest1 = (byte)2;
		public const byte LnPruefTest2 = (byte)3;
		public const byte LnPruefTest3 = (byte)4;
		public const byte LnPruefTest4 = (byte)5;
		public const byte LnPruefTest5 = (byte)6;
		public const byte LnPruefTest6 = (byte)7;
		public const byte LnPruefTest7 = (byte)8;
		public const byte LnPruefTest8Start = (byte)9;
		public const byte LnPruefTest8Poll = (byte)10;
		public const byte LnPruefTestEnd = (byte)11;
		public const byte LnPruefTest12 = (byte)16;
		public const byte LnPruefTest9 = (byte)17;

		/// <summary>
		/// Device type 2 in this block carries only this name and has no codes.
		/// </summary>
		public const byte DtNotused0 = (byte)2;

		/// <summary>
		/// Five general config reads use 1 to 5. The SR40-specific reads jump to 16–18, leaving 6
		/// to 15 undefined.
		/// </summary>
		public const byte DtCfgview = (byte)3;
		public const byte LnCfgviewGetustcfgmem = (byte)1;
		public const byte LnCfgviewGetbpscfgmem = (byte)2;
		public const byte LnCfgviewGetaltcfgmem = (byte)3;
		public const byte LnCfgviewGetmachinecfgmem = (byte)4;
		public const byte LnCfgviewGetcoolercfgmem = (byte)5;
		public const byte LnCfgviewSr40Getvrxxxxcfg = (byte)16;
		public const byte LnCfgviewSr40Getsr4xacfg = (byte)17;
		public const byte LnCfgviewSr40Getpm25acfg = (byte)18;

		/// <summary>
		/// Only two codes are defined here, 1 and 90.
		/// </summary>
		public const byte DtUstspy = (byte)4;
		public const byte LnUstspySettimebase = (byte)1;
		public const byte LnUstspyTrace1 = (byte)90;

		/// <summary>
		/// Codes start at 2 and skip 10 to 18. Each setter has a matching getter at a fixed offset:
		/// Setuipar1 2 pairs with Getuipar1 6 (+4), and Setmotpar1 19 pairs with Getmotpar1 21
		/// (+2).
		/// </summary>
		public const byte DtSr4xregset = (byte)5;
		public const byte LnSr4xregsetSr40Setuipar1 = (byte)2;
		public const byte LnSr4xregsetSr40Setvdpar1 = (byte)3;
		public const byte LnSr4xregsetSr40Setuipar2 = (byte)4;
		public const byte LnSr4xregsetSr40Setvdpar2 = (byte)5;
		public const byte LnSr4xregsetSr40Getuipar1 = (byte)6;
		public const byte LnSr4xregsetSr40Getvdpar1 = (byte)7;
		public const byte LnSr4xregsetSr40Getuipar2 = (byte)8;
		public const byte LnSr4xregsetSr40Getvdpar2 = (byte)9;
		public const byte LnSr4xregsetSr40Setmotpar1 = (byte)19;
		public const byte LnSr4xregsetSr40Setmotpar2 = (byte)20;
		public const byte LnSr4xregsetSr40Getmotpar1 = (byte)21;
		public const byte LnSr4xregsetSr40Getmotpar2 = (byte)22;
		public const byte LnSr4xregsetSr40Getregout = (byte)23;
		public const byte LnSr4xregsetSr40Getadjustdata = (byte)24;
		public const byte LnSr4xregsetSr40Simdspdata = (byte)25;

		public const byte DtGasmixersetup = (byte)6;
		public const byte LnGmsuGmSetgasmix = (byte)1;

		public const byte DtPrgedit = (byte)7;
		public const byte LnPrgeditSenddata = (byte)1;

		/// <summary>
		/// Seven contiguous codes, 1 to 7.
		/// </summary>
		public const byte DtQmiset = (byte)8;
		public const byte LnQmisetupGetfronum = (byte)1;
		public const byte LnQmisetupGetsernum = (byte)2;
		public const byte LnQmisetupSettime = (byte)3;
		public const byte LnQmisetupSetcode1 = (byte)4;
		public const byte LnQmisetupSetcode2 = (byte)5;
		public const byte LnQmisetupSetsernum = (byte)6;
		public const byte LnQmisetupEnd = (byte)7;

		/// <summary>
		/// DtUstpruefconf has no codes listed in this class.
		/// </summary>
		public const byte DtUstpruefconf = (byte)9;

		public const byte DtCalibrate = (byte)10;
		public const byte LnCalGetItest = (byte)1;
		public const byte LnCalGetUtest = (byte)2;
		public const byte LnCalGetVdtest = (byte)3;
		public const byte LnCalSetflags = (byte)4;
		public const byte LnCalGetvalue = (byte)5;

		/// <summary>
		/// Six contiguous codes, 1 to 6.
		/// </summary>
		public const byte DtFbc = (byte)11;
		public const byte LnFbcGetcount = (byte)1;
		public const byte LnFbcGetdata = (byte)2;
		public const byte LnFbcSetdata = (byte)3;
		public const byte LnFbcGetserial = (byte)4;
		public const byte LnFbcGetppu = (byte)5;
		public const byte LnFbcSetpputype = (byte)6;

		/// <summary>
		/// Ten job database codes, 1 to 10.
		/// </summary>
		public const byte DtJobdb = (byte)12;
		public const byte LnJobdbGetjobconfig = (byte)1;
		public const byte LnJobdbGetjobdata = (byte)2;
		public const byte LnJobdbSetjobdata = (byte)3;
		public const byte LnJobdbGetjobdirtyflag = (byte)4;
		public const byte LnJobdbSetjobdirtyflag = (byte)5;
		public const byte LnJobdbGetvalconfig = (byte)6;
		public const byte LnJobdbDeljob = (byte)7;
		public const byte LnJobdbDelGroup = (byte)8;
		public const byte LnJobdbGetGroupDirtyflags = (byte)9;
		public const byte LnJobdbGetvalconfigversion = (byte)10;
		/// <summary>
		/// The Rcu list repeats 1–10 in the same order, so LnJobdbRcuDeljob and LnJobdbDeljob are
		/// both 7.
		/// </summary>
		public const byte LnJobdbRcuGetjobconfig = (byte)1;
		public const byte LnJobdbRcuGetjobdata = (byte)2;
		public const byte LnJobdbRcuSetjobdata = (byte)3;
		public const byte LnJobdbRcuGetjobdirtyflag = (byte)4;
		public const byte LnJobdbRcuSetjobdirtyflag = (byte)5;
		public const byte LnJobdbRcuGetvalconfig = (byte)6;
		public const byte LnJobdbRcuDeljob = (byte)7;
		public const byte LnJobdbRcuDelGroup = (byte)8;
		public const byte LnJobdbGetRcuGroupDirtyflags = (byte)9;
		public const byte LnJobdbRcuGetvalconfigversion = (byte)10;

		public const byte DtLicenseManager = (byte)13;
		/// <summary>
		/// LnLmRequestliclist and LnLmSendliclist are both 1.
		/// </summary>
		public const byte LnLmRequestliclist = (byte)1;
		public const byte LnLmSetliccode = (byte)2;
		public const byte LnLmLiccodeacknowledge = (byte)3;
		public const byte LnLmSendliclist = (byte)1;

		public const byte DtOpcServer = (byte)14;
		/// <summary>
		/// The Gas, Sr40 and Pdl OPC tag codes all use 32, 33 and 34 in the same order: config
		/// version, request, send.
		/// </summary>
		public const byte LnOpcGasTagconfigVersion = (byte)32;
		public const byte LnOpcGasRequesttag = (byte)33;
		public const byte LnOpcGasSendtag = (byte)34;
		
		public const byte LnOpcSr40TagconfigVersion = (byte)32;
		public const byte LnOpcSr40Requesttag = (byte)33;
		public const byte LnOpcSr40Sendtag = (byte)34;
		
		public const byte LnOpcPdlTagconfigVersion = (byte)32;
		public const byte LnOpcPdlRequestTag = (byte)33;
		public const byte LnOpcPdlSendtag = (byte)34;
		
		/// <summary>
		/// The generic OPC codes use 1 to 3, and LnOpcSendtagconfig shares 1 with
		/// LnOpcRequesttagconfig.
		/// </summary>
		public const byte LnOpcRequesttagconfig = (byte)1;
		public const byte LnOpcRequesttag = (byte)2;
		public const byte LnOpcSendtag = (byte)3;
		public const byte LnOpcSendtagconfig = (byte)1;

		/// <summary>
		/// Config-module codes run 100 to 106. The LnCm list at the end runs 100 to 112, so the two
		/// lists overlap: LnCmResourceRequest and LnCmResource are both 100, and LnCmGroupLogin and
		/// LnCmSetTitle are both 105.
		/// </summary>
		public const byte DtConfigmodule = (byte)15;
		public const byte LnCmResourceRequest = (byte)100;
		public const byte LnCmRefreshRequest = (byte)101;
		public const byte LnCmMsgboxResult = (byte)102;
		public const byte LnCmNumitemValueChanged = (byte)103;
		public const byte LnCmStritemValueChanged = (byte)104;
		public const byte LnCmGroupLogin = (byte) 105;
		public const byte LnCmResourceVersion = (byte)106;

		/// <summary>
		/// The Weldoffice OPC server uses 2 and 3, the same numbers as LnOpcRequesttag and
		/// LnOpcSendtag.
		/// </summary>
		public const byte DtWeldofficeOpcServer = (byte)16;
		public const byte LnWoOpcRequesttag = (byte)2;
		public const byte LnWoOpcSendtag = (byte)3;

		/// <summary>
		/// DtRcuDataReceiver and DtSr43Debug have no device-specific codes listed here.
		/// </summary>
		public const byte DtRcuDataReceiver = (byte)17;
		public const byte DtSr43Debug = (byte)18;
		public const byte LnBusinit = (byte)0;
		/// <summary>
		/// Read tag and write tag are 224 and 225, the highest values below the 240–255 range at
		/// the end of the class.
		/// </summary>
		public const byte LnReadtag = (byte)224;
		public const byte LnWritetag = (byte)225;
		public const byte LnWinpcDebugassertion = (byte)200;
		#endregion

		/// <summary>
		/// Transport device types are 0, 1 and 2.
		/// </summary>
		public const byte DtRs232localnet = (byte)0;
		public const byte DtTcpiplocalnet = (byte)1;
		public const byte DtNotused1 = (byte)2;

		/// <summary>
		/// SR40 data IDs share numbers with its functions: LnSr40Getistwerte1 and LnSr40Istwerte1
		/// are both 3.
		/// </summary>
		public const byte DtSr40 = (byte)0;
		public const byte LnSr40Digin = (byte)1;
		public const byte LnSr40Parameter = (byte)2;
		public const byte LnSr40Istwerte1 = (byte)3;
		public const byte LnSr40Istwerte2 = (byte)4;
		public const byte LnSr40Adjustready = (byte)5;

		/// <summary>
		/// SR43 has data IDs 1 to 4 and no adjust-ready code 5.
		/// </summary>
		public const byte DtSr43 = (byte)1;
		public const byte LnSr43Digin = (byte)1;
		public const byte LnSr43Parameter = (byte)2;
		public const byte LnSr43Istwerte1 = (byte)3;
		public const byte LnSr43Istwerte2 = (byte)4;

		public const byte DtSrcrc = (byte)2;
		public const byte LnSrcrcDigin = (byte)1;
		public const byte LnSrcrcParameter = (byte)2;
		public const byte LnSrcrcIstwerte1 = (byte)3;
		public const byte LnSrcrcIstwerte2 = (byte)4;
		public const byte LnSrcrcAdjustready = (byte)5;

		/// <summary>
		/// SR40KD repeats the SRCRC data ID layout, 1 to 5.
		/// </summary>
		public const byte DtSr40kd = (byte)3;
		public const byte LnSrkdDigin = (byte)1;
		public const byte LnSr40kdParameter = (byte)2;
		public const byte LnSr40kdIstwerte1 = (byte)3;
		public const byte LnSr40kdIstwerte2 = (byte)4;
		public const byte LnSr40kdAdjustready = (byte)5;

		/// <summary>
		/// Front-panel device types run 0 to 33 with 13 unassigned. Most pair keyboard = 1 with an
		/// ID value at 2.
		/// </summary>
		public const byte DtFp25 = (byte)0;
		public const byte LnFp25Keyboard = (byte)1;
		public const byte LnFp25Idvalue = (byte)2;

		public const byte DtFpsp1 = (byte)1;
		public const byte LnFpsp1Digin = (byte)1;

		/// <summary>
		/// Jobmaster sends keyboard as 1 and temperature as 2; TIGJobmaster uses the same two
		/// numbers.
		/// </summary>
		public const byte DtJobmaster = (byte)2;
		public const byte LnJobmasterKeyboard = (byte)1;
		public const byte LnJobmasterTemperature = (byte)2;

		public const byte DtFptp1 = (byte)3;
		public const byte LnFptp1Stdmeld = (byte)1;

		public const byte DtFp40 = (byte)4;
		public const byte LnFp40Keyboard = (byte)1;

		/// <summary>
		/// DtFpk1a has no data IDs in this block.
		/// </summary>
		public const byte DtFpk1a = (byte)5;

		public const byte DtFpvd1 = (byte)6;
		public const byte LnFpvd1Keyboard = (byte)1;
		public const byte LnFpvd1Idvalue = (byte)2;

		public const byte DtCdt2l8c = (byte)7;
		public const byte LnCdt2l8cKeystate = (byte)1;

		public const byte DtTipaz = (byte)8;
		public const byte LnTipazKeyboard = (byte)1;
		public const byte LnTipazAnalog = (byte)2;

		/// <summary>
		/// FPTC and FPTC RC add a second ID value at 3.
		/// </summary>
		public const byte DtFptc = (byte)9;
		public const byte LnFptcKeyboard = (byte)1;
		public const byte LnFptcIdvalue1 = (byte)2;
		public const byte LnFptcIdvalue2 = (byte)3;

		public const byte DtFpvd1Rc = (byte)10;
		public const byte LnFpvd1RcKeyboard = (byte)1;
		public const byte LnFpvd1RcIdvalue = (byte)2;

		public const byte DtFptcRc = (byte)11;
		public const byte LnFptcRcKeyboard = (byte)1;
		public const byte LnFptcRcIdvalue1 = (byte)2;
		public const byte LnFptcRcIdvalue2 = (byte)3;

		public const byte DtFpel = (byte)12;
		public const byte LnFpelKeyboard = (byte)1;
		public const byte LnFpelIdvalue = (byte)2;

		public const byte DtFp25Rc = (byte)14;
		public const byte LnFp25RcKeyboard = (byte)1;
		public const byte LnFp25RcIdvalue = (byte)2;

		/// <summary>
		/// FPWS1 sends only inputs, as 1.
		/// </summary>
		public const byte DtFpws1 = (byte)15;
		public const byte LnFpws1Inputs = (byte)1;

		public const byte DtFp22 = (byte)16;
		public const byte LnFp22Keyboard = (byte)1;
		public const byte LnFp22Idvalue = (byte)2;

		public const byte DtFp22Rc = (byte)17;
		public const byte LnFp22rcKeyboard = (byte)1;
		public const byte LnFp22rcIdvalue = (byte)2;

		public const byte DtTigjobmaster = (byte)18;
		public const byte LnTigjobmasterKeyboard = (byte)1;
		public const byte LnTigjobmasterTemperature = (byte)2;

		public const byte DtFp25usa = (byte)19;
		public const byte LnFp25usaKeyboard = (byte)1;
		public const byte LnFp25usaIdvalue = (byte)2;

		public const byte DtFp25usaRc = (byte)20;
		public const byte LnFp25usaRcKeyboard = (byte)1;
		public const byte LnFp25usaRcIdvalue = (byte)2;

		/// <summary>
		/// The Rcu5000 send codes match LnJobdbSendjobconfig, LnJobdbSendjobdata and
		/// LnJobdbSendvalconfig, 1 to 3.
		/// </summary>
		public const byte DtRcu5000 = (byte)21;
		public const byte LnJobdbRcuSendjobconfig = (byte)1;
		public const byte LnJobdbRcuSendjobdata = (byte)2;
		public const byte LnJobdbRcuSendvalconfig = (byte)3;

		public const byte DtFpc22 = (byte)22;
		public const byte LnFpc22Keyboard = (byte)1;
		public const byte LnFpc22Idvalue = (byte)2;

		public const byte DtFpc22Rc = (byte)23;
		public const byte LnFpc22RcKeyboard = (byte)1;
		public const byte LnFpc22RcIdvalue = (byte)2;

		public const byte DtFpc21 = (byte)24;
		public const byte LnFpc21Keyboard = (byte)1;
		public const byte LnFpc21Idvalue = (byte)2;

		public const byte DtFpc21Rc = (byte)25;
		public const byte LnFpc21RcKeyboard = (byte)1;
		public const byte LnFpc21RcIdvalue = (byte)2;

		public const byte DtFp50 = (byte)26;
		public const byte LnFp50Keyboard = (byte)1;
		public const byte LnFp50Idvalue = (byte)2;

		public const byte DtFp50Rc = (byte)27;
		public const byte LnFp50rcKeyboard = (byte)1;
		public const byte LnFp50rcIdvalue = (byte)2;

		public const byte DtFp50easy = (byte)28;
		public const byte LnFp50easyKeyboard = (byte)1;
		public const byte LnFp50easyIdvalue = (byte)2;

		public const byte DtFp50easyRc = (byte)29;
		public const byte LnFp50easyRcKeyboard = (byte)1;
		public const byte LnFp50easyRcIdvalue = (byte)2;

		public const byte DtFp22easy = (byte)30;
		public const byte LnFp22easyKeyboard = (byte)1;
		public const byte LnFp22easyIdvalue = (byte)2;

		public const byte DtFp22easyRc = (byte)31;
		public const byte LnFp22easyRcKeyboard = (byte)1;
		public const byte LnFp22easyRcIdvalue = (byte)2;

		public const byte DtFpm10 = (byte)32;
		public const byte LnFpm10Keyboard = (byte)1;
		public const byte LnFpm10Idvalue = (byte)2;

		public const byte DtFpm10Rc = (byte)33;
		public const byte LnFpm10RcKeyboard = (byte)1;
		public const byte LnFpm10RcIdvalue = (byte)2;

		/// <summary>
		/// DtUbst defines only code 3, with no 1 or 2.
		/// </summary>
		public const byte DtUbst = (byte)0;
		public const byte LnSendInterfaceError = (byte)3;

		/// <summary>
		/// Each of the values 1 to 3 is used by more than one name in this block.
		/// </summary>
		public const byte DtExternlicense = (byte)1;
		public const byte LnExlSendliclist = (byte)1;
		public const byte LnExlOptioncode = (byte)1;
		public const byte LnExlTransmissionkey = (byte)2;
		public const byte LnExlLiccodeacknowledge = (byte)2;
		public const byte LnExlChecklicenseid = (byte)3;
		public const byte LnCryptedOptioncode = (byte)2;
		public const byte LnExlReadOptions = (byte)3;

		public const byte DtLnsvrTcpip = (byte)0;
		public const byte LnTcpipGetntmsg = (byte)1;

		public const byte DtLnsvrGlobalnet = (byte)1;

		/// <summary>
		/// These device types are contiguous, 0 to 9, from DtGasmixer to DtProductionDataLogger.
		/// </summary>
		public const byte DtGasmixer = (byte)0;
		public const byte LnGmGmsuGaslevel = (byte)1;

		public const byte DtBshpruef = (byte)1;

		public const byte DtConvertfu = (byte)2;
		public const byte LnCfuImpulseResult = (byte)1;

		public const byte DtUstdsppruef = (byte)3;

		/// <summary>
		/// Get and set codes interleave. Getflags and Settemp are 1, Gettemp and Setcfg are 2, the
		/// analog-2 pair is 3, Getvccs and Get24lc64 are 4, and Set24lc64 is 5.
		/// </summary>
		public const byte DtFme = (byte)4;
		public const byte LnFmeGetflags = (byte)1;
		public const byte LnFmeSettemp = (byte)1;
		public const byte LnFmeGettemp = (byte)2;
		public const byte LnFmeSetcfg = (byte)2;
		public const byte LnFmeGetanalog2 = (byte)3;
		public const byte LnFmeSetanalog2 = (byte)3;
		public const byte LnFmeGetvccs = (byte)4;
		public const byte LnFmeGet24lc64 = (byte)4;
		public const byte LnFmeSet24lc64 = (byte)5;

		public const byte DtUniversalIo = (byte)5;
		public const byte LnUniIoDigiIn = (byte)1;
		public const byte LnUniIoAnalogIn = (byte)2;

		public const byte DtPli10 = (byte)6;
		public const byte LnPli10Inputs = (byte)1;

		public const byte DtWigbrenner1 = (byte)7;
		public const byte LnWigbrenner1Keyboard = (byte)1;

		public const byte DtPlasmaarcmanagement = (byte)8;
		/// <summary>
		/// LnMmArcStatus and LnMmArcGetvalues are both 2.
		/// </summary>
		public const byte LnMmArcCounter = (byte)1;
		public const byte LnMmArcStatus = (byte)2;
		public const byte LnMmArcGetvalues = (byte)2;

		public const byte DtProductionDataLogger = (byte)9;
		
		/// <summary>
		/// These codes sit at the top of the byte range, 240 and 250–255, above every
		/// device-specific code in the class.
		/// </summary>
		public const byte LnReadCfgvalues = (byte)240;
		public const byte LnCfgmemsRequest = (byte)250;
		public const byte LnCfgmems = (byte)251;
		public const byte LnCfgmemsXl = (byte)252;
		public const byte LnReadProperties = (byte)253;
		public const byte LnReadOptions = (byte)254;
		public const byte LnGetdeviceversion = (byte)255;

		/// <summary>
		/// Thirteen contiguous codes, 100 to 112. Values 100 to 106 overlap the config-module
		/// request codes listed under DtConfigmodule.
		/// </summary>
		public const byte LnCmResource = (byte)100;
		public const byte LnCmResourceXl = (byte)101;
		public const byte LnCmRefreshData = (byte)102;
		public const byte LnCmRefreshReady = (byte)103;
		public const byte LnCmBeep = (byte)104;
		public const byte LnCmSetTitle = (byte)105;
		public const byte LnCmShowDefMsgbox = (byte)106;
		public const byte LnCmShowMsgbox = (byte)107;
		public const byte LnCmSetNumitemValue = (byte)108;
		public const byte LnCmSetStritemValue = (byte)109;
		public const byte LnCmSetFlags = (byte)110;
		public const byte LnCmSetDispText = (byte)111;
		public const byte LnCmSetNumitemExponent = (byte)112;
	}
}
