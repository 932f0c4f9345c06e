/*
 * Wraps one TAPI line device, chosen by lineId. The constructor subscribes to the Tapi object's
 * close and device-state events. It then negotiates the API version, then the extension version,
 * and reads the device capabilities into fields. IsCompatible and IsValid record whether
 * negotiation and the capability query succeeded. Open and Close pass their native calls to
 * tapi.EnqueueAndWait. A non-zero hLine marks the line as open, and both Close and a matching
 * close event clear it and raise LineClosed.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;

namespace Torvavel.Tapi {
	public class Line {
		/// <summary>
		/// These bounds go to LineNegotiateAPIVersion, and the version it agrees on is stored in
		/// negotiatedVersion and used by every later native call.
		/// </summary>
		public const uint TAPILOWVERSION = 0x10003;
		public const uint TAPIHIVERSION = 0x20002;

		/// <summary>
		/// The low and high bounds are equal, so only that one extension version can be agreed on;
		/// otherwise extVersion falls back to 0.
		/// </summary>
		public const uint TSPLOWEXTVERSION = 0x10001;
		public const uint TSPHIEXTVERSION = 0x10001;

		private Tapi tapi;
		/// <summary>
		/// Native handle filled by lineOpen; IntPtr.Zero means the line is not open, which is
		/// exactly what IsOpen tests.
		/// </summary>
		private IntPtr hLine;

		private uint negotiatedVersion;
		private TapiWrapper.LineExtensionId extensionId;
		private uint extVersion;

		private bool isCompatible;

		private uint lineId;

		private bool isValid;

		private string providerInfo;
		private string switchInfo;

		private uint permanentLineID;
		private string lineName;
		private TapiWrapper.LineAddressMode addressModes;
		/// <summary>
		/// Stays null until FillDeviceCaps runs, so an incompatible line or a failed capability
		/// query leaves Addresses null.
		/// </summary>
		private List<Address> addresses;
		private TapiWrapper.LineBearerMode bearerModes;
		private uint maxRate;
		private TapiWrapper.LineMediaMode mediaModes;
		private List<Call> calls = new List<Call>();
		private TapiWrapper.LineFeature lineFeatures;

		private TapiWrapper.StringFormat stringFormat;

		// Locker
		private object lockObject = new object();


		internal Line(Tapi tapi, uint lineId) {
			this.tapi = tapi;
			this.lineId = lineId;

			// The handlers compare the event's handle with this line's own, so events for other
			// lines are ignored.
			this.tapi.LineCloseEvent+=new Tapi.LineCloseHandler(Tapi_OnLineCloseEvent);
			this.tapi.LineDevStateEvent+=new Tapi.LineDevStateHandler(Tapi_OnLineDevStateEvent);

			TapiWrapper.LineErrReturn lnVerRet = TapiWrapper.LineNegotiateAPIVersion(tapi.HLineApp, lineId, TAPILOWVERSION, TAPIHIVERSION, out this.negotiatedVersion, out this.extensionId);
			isCompatible = lnVerRet == TapiWrapper.LineErrReturn.LINEERR_OK;

			// When API negotiation fails, the extension negotiation and capability query are
			// skipped, leaving isValid false.
			if(isCompatible) {
				TapiWrapper.LineErrReturn extVer = TapiWrapper.LineNegotiateExtVersion(this.tapi.HLineApp, lineId, this.negotiatedVersion, TSPLOWEXTVERSION, TSPHIEXTVERSION, out extVersion);
				if(extVer != TapiWrapper.LineErrReturn.LINEERR_OK) {
					// A failed extension negotiation is not fatal; 0 is then passed to lineOpen as
					// the extension version.
					extVersion = 0;
				}

				TapiWrapper.LineErrReturn devCapRet = this.GetDeviceCaps();
				isValid = devCapRet == TapiWrapper.LineErrReturn.LINEERR_OK;
			}
		}

		public TapiWrapper.LineErrReturn Open(TapiWrapper.LineCallPrivilege lineCallPrivilege, TapiWrapper.LineMediaMode mediaMode) {
			// The method returns this value unless the delegate runs and overwrites it.
			TapiWrapper.LineErrReturn retVal = TapiWrapper.LineErrReturn.LINEERR_OPERATIONFAILED;
			this.tapi.EnqueueAndWait(delegate(){
				TapiWrapper.LineCallParams dummy = new TapiWrapper.LineCallParams();
				// hLine is written through out, so after success IsOpen becomes true.
				retVal = TapiWrapper.lineOpen(this.tapi.HLineApp, this.lineId, out hLine, this.negotiatedVersion, this.extVersion, null, lineCallPrivilege, mediaMode, dummy);
			});

			return retVal;
		}

		public TapiWrapper.LineErrReturn Close() {
			// Calling Close on a line that is not open returns OK without calling lineClose.
			TapiWrapper.LineErrReturn ret = TapiWrapper.LineErrReturn.LINEERR_OK;

			this.tapi.EnqueueAndWait(delegate(){
				if(this.IsOpen) {
					ret = TapiWrapper.lineClose(hLine);
					if(ret != TapiWrapper.LineErrReturn.LINEERR_OK) {
						Trace.WriteLine("Error closing line: " + ret);
					}
					// The handle is cleared and LineClosed is raised even when lineClose reports
					// an error, so the object treats the line as closed either way.
					hLine = IntPtr.Zero;
					OnLineClosed();
				}
			});

			return ret;
		}

		#region Public methods
		// Event
		public event EventHandler LineClosed;

		// Events
		private void OnLineClosed() {
			if (LineClosed != null) {
				LineClosed(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Public properties
		public Tapi Tapi { get { return tapi; } }

		public IntPtr HLine { get { return hLine; } }

		public List<Address> Addresses { get { return addresses; } }
		public List<Call> Calls { get { return calls; } }

		public bool IsOpen { get { return hLine != IntPtr.Zero; } }
		public bool IsCompatible { get { return this.isCompatible; } }

		public bool IsValid { get { return this.isValid; } }

		public uint NegotiatedVersion { get { return negotiatedVersion; } }
		public TapiWrapper.LineExtensionId ExtensionId { get { return extensionId; } }
		public uint ExtVersion { get { return extVersion; } }

		public uint LineId { get { return lineId; } }

		public string ProviderInfo { get { return providerInfo; } }
		public string SwitchInfo { get { return switchInfo; } }

		public uint PermanentLineID { get { return permanentLineID; } }
		public string LineName { get { return lineName; } }
		public TapiWrapper.LineAddressMode AddressModes { get { return addressModes; } }
		public TapiWrapper.LineBearerMode BearerModes { get { return bearerModes; } }
		public uint MaxRate { get { return maxRate; } }
		public TapiWrapper.LineMediaMode MediaModes { get { return mediaModes; } }
		public TapiWrapper.LineFeature LineFeatures { get { return lineFeatures; } }

		public TapiWrapper.StringFormat StringFormat { get { return this.stringFormat; } }
		public Encoding Encoding { get { return TapiWrapper.GetEncoding(stringFormat); } }
		#endregion

		#region Event handlers
		private void Tapi_OnLineCloseEvent(IntPtr hLine) {
			// The flag lets LineClosed be raised after the lock is released.
			bool closed = false;
			lock(lockObject) {
				// After Close has already zeroed hLine, a later close event with the old handle no
				// longer matches, so LineClosed is not raised twice.
				if(hLine == this.hLine) {
					this.hLine = IntPtr.Zero;
					closed = true;
				}
			}
			if(closed) {
				OnLineClosed();
			}
		}

		private void Tapi_OnLineDevStateEvent(IntPtr hLine, TapiWrapper.LineDevState state, uint data1, uint data2) {
			lock(lockObject) {
				if(hLine == this.hLine) {
					Trace.WriteLine(String.Format("LineState Changed: {0}",state.ToString()));
				}
			}
		}
		#endregion

		#region Helpers
		private TapiWrapper.LineErrReturn GetDeviceCaps() {
			// GetVarStruct supplies the buffer to this delegate. devCapsBytes keeps the raw bytes,
			// which FillDeviceCaps needs for the offset-based strings.
			TapiWrapper.GetVarStructFunction getDevCaps = new TapiWrapper.GetVarStructFunction(delegate(IntPtr data){
				return  TapiWrapper.lineGetDevCaps(this.tapi.HLineApp, this.lineId, this.negotiatedVersion, 0, data);
			});

			TapiWrapper.LineDevCaps devCaps;
			byte[] devCapsBytes;
			TapiWrapper.LineErrReturn ret = TapiWrapper.GetVarStruct<TapiWrapper.LineDevCaps>(getDevCaps, out devCaps, out devCapsBytes);
			if(ret == TapiWrapper.LineErrReturn.LINEERR_OK) {
				FillDeviceCaps(devCaps, devCapsBytes);
			}

			return ret;
		}

		private bool FillDeviceCaps(TapiWrapper.LineDevCaps devcaps, byte[] devcapsbytes) {
			try {
				Encoding enc = TapiWrapper.GetEncoding(devcaps.dwStringFormat);

				this.stringFormat = devcaps.dwStringFormat;
				// Offsets are counted from the start of the returned structure. For example,
				// offset 200 with size 10 decodes bytes 200 to 209 using the line's own string
				// encoding.
				this.providerInfo = enc.GetString(devcapsbytes, (int)devcaps.dwProviderInfoOffset, (int)devcaps.dwProviderInfoSize);
				this.switchInfo = enc.GetString(devcapsbytes, (int)devcaps.dwSwitchInfoOffset, (int)devcaps.dwSwitchInfoSize);
				this.permanentLineID = devcaps.dwPermanentLineID;
				this.lineName = enc.GetString(devcapsbytes, (int)devcaps.dwLineNameOffset, (int)devcaps.dwLineNameSize);
				this.addressModes = devcaps.dwAddressModes;
				// Creates one Address per index from 0 up to dwNumAddresses minus 1; a count of 3
				// gives indexes 0, 1 and 2.
				this.addresses = new List<Address>();
				for(uint i=0;i<devcaps.dwNumAddresses;i++) {
					this.addresses.Add(new Address(this, i));
				}
				this.bearerModes = devcaps.dwBearerModes;
				this.maxRate = devcaps.dwMaxRate;
				this.mediaModes = devcaps.dwMediaModes;
				this.lineFeatures = devcaps.dwLineFeatures;
				return true;
			} catch(Exception) {
				return false;
			}
		}
		#endregion

	}
}
