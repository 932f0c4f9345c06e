/*
 * Places one outgoing TAPI call on a Line and follows it through its life. Dial runs on the line's
 * Tapi job queue, translates the address with lineTranslateAddress and then issues LineMakeCall.
 * The asynchronous reply comes to Tapi_OnLineReply, is matched by request id, and moves the call
 * to Active or Disposed. Drop queues lineDrop in the same way, and the matching reply ends the
 * call at Disposed. The call handle lives in unmanaged memory that TAPI fills, and lockObject
 * guards it together with state and reqId. Event handlers on the Tapi and the Line are attached
 * once LineMakeCall is accepted and removed when the call ends.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;

using static Torvavel.Tapi.TapiWrapper;

#pragma warning disable 169

namespace Torvavel.Tapi {
	/// <summary>
	/// Plain exception with the usual constructors; the SerializationInfo one lets instances be
	/// rebuilt after serialization.
	/// </summary>
	[Serializable]
	public class TapiException : Exception {
		public TapiException()
		{
		}

		public TapiException(SerializationInfo info, StreamingContext context) : base(info, context)
		{}

		public TapiException(string message) : base(message) {}

		public TapiException(string message, Exception innerException) : base(message, innerException) {}
	}

	public class Call : IDisposable {
		public delegate void CallStateChangedHandler(Call sender, States state);
		public delegate void TapiCallStateChangedHandler(Call sender, TapiWrapper.LineCallState state);

		/// <summary>
		/// Life cycle: NotInitialized, then CreatingHandle once LineMakeCall is accepted, Active on
		/// an OK reply, DisposingHandle once lineDrop is accepted, Disposed after its reply; a
		/// failed request or reply goes straight to Disposed.
		/// </summary>
		[Flags]
		public enum States : uint {
			NotInitialized		= 0x00000000,	// Call not initialized
			CreatingHandle		= 0x00000001,	// Call handle is created in the moment, is not set yet
			Active				= 0x00000002,	// Call is created and active
			DisposingHandle		= 0x00000003,	// Call handle is disposing in the moment
			Disposed			= 0x00000004,	// Call handler is disposed
		}

		/// <summary>
		/// Pointer-sized unmanaged slot whose address is handed to LineMakeCall, so TAPI can store
		/// the call handle there when the request completes.
		/// </summary>
		private IntPtr phCall							= Marshal.AllocHGlobal(IntPtr.Size);
		private Line line								= null;
		/// <summary>
		/// Last call state TAPI reported for this call; UNAVAIL until the first state event
		/// arrives.
		/// </summary>
		private TapiWrapper.LineCallState tapiCallState	= TapiWrapper.LineCallState.LINECALLSTATE_UNAVAIL;
		private States state							= States.NotInitialized;
		/// <summary>
		/// Guards state, reqId, tapiCallState and the handle slot, which TAPI callbacks and the job
		/// thread both touch.
		/// </summary>
		private object lockObject						= new object();	// This also used to lock phCall
		private string address							= null;
		private bool disposed							= false;
		/// <summary>
		/// Id of the pending LineMakeCall or lineDrop request; Tapi_OnLineReply acts only on a
		/// reply carrying this id.
		/// </summary>
		private int reqId;

		public event CallStateChangedHandler CallStateChanged;
		public event TapiCallStateChangedHandler TapiCallStateChanged;

		/// <summary>
		/// Reads and writes go through phCall rather than a managed field, so the handle TAPI wrote
		/// into that memory is always the one seen.
		/// </summary>
		private IntPtr hCall {
			get {
				return (IntPtr)Marshal.PtrToStructure(phCall, typeof(IntPtr));
			}
			set {
				Marshal.StructureToPtr(value, phCall, true);
			}
		}

		public States State {
			get {
				return state;
			}
		}
		public Line Line {
			get {
				return line;
			}
		}
		public IntPtr HCall {
			get {
				return hCall;
			}
		}

		public string Address {
			get {
				return address;
			}
		}

		/// <summary>
		/// Dial phone number.
		/// </summary>
		/// <param name="address">Address to dial, can be a phone number or text.</param>
		/// <returns>True if dialing has begun successfully. False if dialing has not yet begun.</returns>
		public bool Dial(Line line, string address, LineMediaMode mediaMode) {
			// The closure sets retVal on the Tapi job thread; it is read after EnqueueAndWait
			// returns, once the job has run.
			bool retVal = false;
			line.Tapi.EnqueueAndWait(delegate() {
				retVal = DialSync(address, line, mediaMode);
			});
			return retVal;
		}

		private bool DialSync(string address, Line line, LineMediaMode mediaMode) {
			// A Call can dial only once: after the first attempt state is never NotInitialized
			// again, so a second Dial throws InvalidOperationException.
			if (state == States.NotInitialized) {
				if (line == null) {
					throw new ArgumentNullException("line");
				}
				if (address == null) {
					throw new ArgumentNullException("address");
				}
				this.line = line;
				this.address = address;
				return DialInternal(mediaMode);
			}
			else {
				throw new InvalidOperationException("Call is not in created state");
			}
		}

		/// <summary>
		/// Drops call.
		/// </summary>
		public void Drop() {
			// Only queues DropSync on the Tapi jobs and returns before the drop is issued.
			line.Tapi.Jobs.Enqueue(new Tapi.SimpleDelegate(DropSync));
		}
		private void DropSync() {
			Trace.WriteLine("Drop called: " + state + ", " + tapiCallState);
			// Drop does nothing unless the call is Active, e.g. while LineMakeCall is still
			// pending.
			if (State == States.Active) {
				int reqId;
				lock (lockObject) {
					reqId = TapiWrapper.lineDrop(hCall, null, 0);
					// A positive value is an accepted request whose result comes later through
					// Tapi_OnLineReply; a negative value is a LINEERR code, and state stays Active
					// so Drop can be called again.
					if (reqId > 0) {
						Trace.WriteLine("Drop reqId: " + reqId);
						this.reqId = reqId;
						// Set state as DisposingHandle
						state = States.DisposingHandle;
					}
					else {
						Trace.WriteLine("Drop error: " + (TapiWrapper.LineErrReturn)reqId);
					}
				}
			}
		}

		~Call() {
			Dispose(false);
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer path (disposing false) touches no other object, since the Line and Tapi
		/// may already be finalized.
		/// </summary>
		private void Dispose(bool disposing) {
			// Check to see if Dispose has already been called.
			if(!this.disposed) {
				// If disposing equals true, dispose all managed 
				// and unmanaged resources.
				if(disposing && line != null) {
					// An explicit Dispose drops a call that has not reached Disposed and detaches
					// from the Line and Tapi events.
					if (state != States.Disposed) {
						// Drop the call
						Drop();
					}
					UnregisterEventHandlers();
				}
			}
			// Set on both paths, so a later Dispose or the finalizer does nothing.
			disposed = true;
		}

		private void OnCallStateChanged(States state) {
			if (CallStateChanged != null) {
				CallStateChanged(this, state);
			}
		}

		private void OnTapiCallStateChanged(TapiWrapper.LineCallState state) {
			if (TapiCallStateChanged != null) {
				TapiCallStateChanged(this, state);
			}
		}

		/// <summary>
		/// Clearing the handle when the line closes stops later state events from matching this
		/// call.
		/// </summary>
		private void Line_LineClosed(object sender, System.EventArgs e) {
			lock (lockObject) {
				hCall = IntPtr.Zero;
			}
		}

		private void Tapi_OnLineCallStateEvent(IntPtr hCall, TapiWrapper.LineCallState state, int stateParam, LineCallPrivilege? callPrivilege, int userData) {
			// The Tapi raises state events for every call it manages; only those for this call's
			// handle pass.
			if (hCall != this.hCall) {
				return;
			}
			if (callPrivilege != null) {
				Trace.WriteLine("CallPrivilege: " + callPrivilege);
			}
			if (CallStateChanged != null) {
				switch (state) {
					case LineCallState.LINECALLSTATE_DIALING:
						Trace.WriteLine("Dialing: " + (LineDialToneMode)stateParam);
						break;
					case LineCallState.LINECALLSTATE_PROCEEDING:
						Trace.WriteLine("Proceeding");
						break;
					case LineCallState.LINECALLSTATE_DISCONNECTED:
						Trace.WriteLine("Disconnected: " + (LineDisconnectedMode)stateParam);
						break;
					case LineCallState.LINECALLSTATE_IDLE:
						Trace.WriteLine("Idle");
						break;
				}
				// Stored under the lock because Drop and the reply handler read state-related
				// fields from other threads.
				lock (lockObject) {
					tapiCallState = state;
				}
				OnTapiCallStateChanged(state);
			}
		}

		/// <summary>
		/// TAPI's asynchronous completion of LineMakeCall or lineDrop.
		/// </summary>
		private void Tapi_OnLineReply(int reqId, TapiWrapper.LineErrReturn retVal, int userData) {
			bool fireStateChanged = false;
			lock (lockObject) {
				Trace.WriteLine(string.Format("Tapi_OnLineReply: {0}, retVal: {1}", reqId, retVal));
				// Replies to other requests, e.g. from other Call objects on the same Tapi, are
				// ignored.
				if (reqId == this.reqId) {
					if (state == States.CreatingHandle) {
						fireStateChanged = true;
						if (retVal == TapiWrapper.LineErrReturn.LINEERR_OK) {
							state = States.Active;
							Trace.WriteLine("Created Handle hCall: " + hCall);
						}
						else {
							// LineMakeCall was rejected asynchronously: detach, clear the handle
							// and end in Disposed so the call cannot be reused.
							UnregisterEventHandlers();
							hCall = IntPtr.Zero;
							state = States.Disposed;
						}
					}
					else if (state == States.DisposingHandle) {
						fireStateChanged = true;
						UnregisterEventHandlers();
						hCall = IntPtr.Zero;
						state = States.Disposed;
					}
				}
				// CallStateChanged handlers run while lockObject is held, on the thread that
				// delivered the reply.
				if (fireStateChanged) {
					OnCallStateChanged(state);
				}
			}
		}

		private void UnregisterEventHandlers() {
			Trace.WriteLine("Removing event handlers");
			line.Tapi.LineReplyEvent		-= new Tapi.LineReplyHandler(Tapi_OnLineReply);
			line.Tapi.LineCallStateEvent	-= new Tapi.LineCallStateHandler(Tapi_OnLineCallStateEvent);
			line.LineClosed					-= new System.EventHandler(Line_LineClosed);
		}

		/// <summary>
		/// Do LineMakeCall.
		/// </summary>
		private bool DialInternal(LineMediaMode mediaMode) {
			string dialablePhoneNumber;
			string displayablePhoneNumber;
			uint currentCountry;
			uint destCountry;
			// The number is translated first; MakeCall runs only when that succeeded, and the
			// first error code found is the result.
			int retVal = (int)TranslatePhoneNumber(out dialablePhoneNumber, out displayablePhoneNumber, out currentCountry, out destCountry);
			if (retVal == (int)LineErrReturn.LINEERR_OK) {
				retVal = (int)MakeCall(mediaMode, dialablePhoneNumber, displayablePhoneNumber, destCountry);
			}
			return retVal == (int)LineErrReturn.LINEERR_OK;
		}

		/// <summary>
		/// LineTranslateAddress
		/// </summary>
		/// <param name="dialablePhoneNumber">Phone number which can be dialed.</param>
		private LineErrReturn TranslatePhoneNumber(out string dialablePhoneNumber, out string displayablePhoneNumber, out uint currentCountry, out uint destCountry) {
			LineErrReturn retVal;
			// GetVarStruct calls this with a data pointer and returns the fixed
			// LineTranslateOutput and the raw bytes it filled.
			GetVarStructFunction getVarStructFunction = delegate(IntPtr pData) {
				return lineTranslateAddress(line.Tapi.HLineApp, line.LineId, line.NegotiatedVersion, address, 0, 0, pData);
			};
			LineTranslateOutput lto;
			byte[] buffer;
			retVal = GetVarStruct(getVarStructFunction, out lto, out buffer);
			if (retVal == LineErrReturn.LINEERR_OK) {
				Encoding enc = line.Encoding;
				// The offsets and sizes in lto count bytes from the start of buffer, and the
				// strings are decoded with the line's encoding.
				dialablePhoneNumber = enc.GetString(buffer, (int)lto.dwDialableStringOffset, (int)lto.dwDialableStringSize);
				displayablePhoneNumber = enc.GetString(buffer, (int)lto.dwDisplayableStringOffset, (int)lto.dwDisplayableStringSize);
				currentCountry = lto.dwCurrentCountry;
				destCountry = lto.dwDestCountry;
			}
			else {
				currentCountry = destCountry = 0;
				dialablePhoneNumber = displayablePhoneNumber = null;
			}

			return retVal;		// may be LineErrReturn.LINEERR_OK
		}

		private LineErrReturn MakeCall(LineMediaMode mediaMode, string dialablePhoneNumber, string displayablePhoneNumber, uint countryCode) {
			LineErrReturn retVal = LineErrReturn.LINEERR_OK;
			lock (lockObject) {
				Trace.WriteLine("LineMakeCall");

				var linecallparams					= new LineCallParams();
				// The displayable number travels as bytes after the fixed parameters.
				var buffer							= line.Encoding.GetBytes(displayablePhoneNumber);
				linecallparams.dwBearerMode			= LineBearerMode.LINEBEARERMODE_VOICE;
				linecallparams.dwMediaMode			= mediaMode;
				linecallparams.dwCallParamFlags		= LineCallParamFlags.LINECALLPARAMFLAGS_IDLE;
				linecallparams.dwAddressMode		= LineAddressMode.LINEADDRESSMODE_ADDRESSID;
				// The call always uses the line's first address.
				linecallparams.dwAddressID			= line.Addresses[0].AddressId;
				linecallparams.dwDisplayableAddressSize = (uint)buffer.Length;
				// The displayable bytes start right after the fixed part: if the marshaled struct
				// were 176 bytes long, a 10-byte number would occupy bytes 176 to 185.
				linecallparams.dwDisplayableAddressOffset = (uint)Marshal.SizeOf(linecallparams);
				// phCall is passed so TAPI writes the new call handle into the slot hCall reads.
				reqId								= TapiWrapper.LineMakeCall(line.HLine, phCall, dialablePhoneNumber, countryCode, linecallparams, buffer);

				// A positive id means the request is pending; handlers are attached now so its
				// reply and state events reach this call.
				if (reqId > 0) {
					// Set state as CreatingHandle
					state = States.CreatingHandle;
					Trace.WriteLine("Call reqId: " + reqId);
					RegisterEventHandlers();
				}
				else {
					// A non-positive return is the LINEERR code itself.
					retVal = (LineErrReturn)reqId;
					Trace.WriteLine(string.Format("Dial error: {0}", retVal));
					// A synchronous failure leaves the call Disposed, and it cannot dial again.
					state = States.Disposed;
				}
			}
			return retVal;
		}

		private void RegisterEventHandlers() {
			Trace.WriteLine("RegisterEventHandlers");
			line.LineClosed					+=new System.EventHandler(Line_LineClosed);
			line.Tapi.LineReplyEvent		+=new Tapi.LineReplyHandler(Tapi_OnLineReply);
			line.Tapi.LineCallStateEvent	+=new Tapi.LineCallStateHandler(Tapi_OnLineCallStateEvent);
		}

		/// <summary>
		/// Get comm id.
		/// </summary>
		public LineErrReturn GetId(uint addressId, out IntPtr hComm, out string deviceName) {
			LineErrReturn retVal;
			GetVarStructFunction getVarStructFunction = null;
			VarString varString;
			byte[] buffer;
			lock (lockObject) {
				// Asks TAPI for the call's device under the comm/datamodem class.
				if (getVarStructFunction == null) getVarStructFunction = (data => lineGetID(this.Line.HLine, addressId, this.hCall, LineCallSelect.LINECALLSELECT_CALL, data, "comm/datamodem"));
				retVal = GetVarStruct(getVarStructFunction, out varString, out buffer);
			}
			if (retVal == LineErrReturn.LINEERR_OK) {
				int stringOffset = (int)varString.dwStringOffset;
				// The result holds a 4-byte comm handle at dwStringOffset followed by the device
				// name: with offset 24 and used size 40, the handle is bytes 24 to 27 and the name
				// is the 12 bytes from 28.
				hComm = new IntPtr(BitConverter.ToInt32(buffer, stringOffset));
				stringOffset += 4;
				int size = (int)(varString.dwUsedSize - stringOffset);
				deviceName = Encoding.ASCII.GetString(buffer, stringOffset, size);
			}
			else {
				hComm = IntPtr.Zero;
				deviceName = null;
			}

			return retVal;	// may be LineErrReturn.LINEERR_OK
		}
	}
}
