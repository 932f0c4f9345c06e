using System;
using Torvavel.Tapi;
using System.Diagnostics;

namespace Torvavel.Tapi
{
	/// <summary>
	/// This class offers wrappers to access the Telephony Api and represents a telephony Line 
	/// with its addresses and active calls.
	/// </summary>
	public class Address
	{
		private uint addressId;
		private Line line;

		private bool			isValid = false;
		private string			addressString;
		private TapiWrapper.LineCallInfoState	callInfoStates;
		private TapiWrapper.LineCallState		callStates;

		/// <summary>
		/// Initializes a new instance of the <see cref="Address"/> class.
		/// </summary>
		/// <param name="line">Parent <see cref="Torvavel.Tapi.Line"/> of the <see cref="Address"/>.</param>
		/// <param name="addressId">Index of the address in the Line.</param>
		public Address(Line line, uint addressId)
		{
			this.line = line;
			this.addressId = addressId;

			// Failure is never thrown here; it leaves IsValid false and AddressString null.
			GetAddrCaps();
		}

		/// <summary>
		/// Gets the <see cref="Line"/> this address belongs to.
		/// </summary>
		public Line Line
		{
			get { return this.line; }
		}

		/// <summary>
		/// Gets the address ID.
		/// </summary>
		public uint AddressId
		{
			get { return this.addressId; }
		}

		/// <summary>
		/// returns wether the <see cref="Address"/> supports all API functions.
		/// </summary>
		public bool IsValid 
		{
			get { return this.isValid; }
		}

		/// <summary>
		/// Gets the address of the <see cref="Address"/>.
		/// </summary>
		public string AddressString
		{
			get { return this.addressString; }
		}

		/// <summary>
		/// Gets the <see cref="Torvavel.Tapi.TapiWrapper.LineCallInfoState"/>.
		/// </summary>
		public TapiWrapper.LineCallInfoState CallInfoStates
		{
			get { return this.callInfoStates; }
		}

		/// <summary>
		/// Gets the <see cref="Torvavel.Tapi.TapiWrapper.LineCallState"/>.
		/// </summary>
		public TapiWrapper.LineCallState CallStates
		{
			get { return this.callStates; } 
		}
		

		/// <summary>
		/// Gets the capabilities for the indicated address on the open line device. These include the address, types of calls the address supports, 
		/// available bearer modes and rates, and applicable generic digit types. 
		/// </summary>
		/// <returns>
		/// Returns zero if the request is successful; LINEERR_INCOMPATIBLEAPIVERSION if the Telephony API library or the service provider's Telephony SPI implementation
		/// does not support any of the valid versions expressed in the range described by dwAPIVersion, dwAPIHighVersion, dwAPILowVersion, dwExtVersion, dwExtHighVersion, or dwExtLowVersion; 
		/// LINEERR_INVALADDRESSID if dwAddressID is not in the valid range as defined by the dwNumAddresses member in the LINEDEVCAPS structure under the negotiated API version, dwAPIVersion; 
		/// LINEERR_NODRIVER if no Telephony service provider for the requested service has been installed or configured; 
		/// LINEERR_OPERATIONFAILED if there are no resources to complete the operation; 
		/// LINEERR_RESOURCEUNAVAIL if the resources required to complete the operation are busy or have not been configured; 
		/// or LINEERR_OPERATIONUNAVAIL if the service provider does not support this function as indicated by the linedevcaps structure.
		/// </returns>
		private TapiWrapper.LineErrReturn GetAddrCaps()
		{			
			TapiWrapper.LineAddressCaps addrcaps;
			byte[] addrcapsbytes;

			// Uses the parent line's app handle, line ID and negotiated versions, so these must be
			// set before an Address is built.
			TapiWrapper.GetVarStructFunction GetFun =
				new TapiWrapper.GetVarStructFunction((IntPtr data) =>
				{ return TapiWrapper.lineGetAddressCaps(this.line.Tapi.HLineApp, line.LineId, addressId, line.NegotiatedVersion, line.ExtVersion, data); });

			// The constructor discards this result; only IsValid reflects the outcome.
			TapiWrapper.LineErrReturn Result =
				TapiWrapper.GetVarStruct<TapiWrapper.LineAddressCaps>(GetFun, out addrcaps, out addrcapsbytes);

			if (Result == TapiWrapper.LineErrReturn.LINEERR_OK)
			{
				// Any result other than LINEERR_OK leaves isValid false.
				isValid = FillAddressCaps(addrcaps, addrcapsbytes);
			}

			return Result;
		}

		private bool FillAddressCaps(TapiWrapper.LineAddressCaps addrcaps, byte[] addrcapsbytes)
		{					
			try
			{
				TapiWrapper.StringFormat strFormat = line.StringFormat;
				System.Text.Encoding Encoding = TapiWrapper.GetEncoding(strFormat);

				// Offset and size are in bytes within the variable-size buffer; in a two-byte
				// encoding, size 8 yields 4 characters. Out-of-range values throw and are caught
				// below.
				addressString = Encoding.GetString(addrcapsbytes, (int)addrcaps.dwAddressOffset, (int)addrcaps.dwAddressSize);
				callInfoStates = addrcaps.dwCallInfoStates;
				callStates = addrcaps.dwCallStates;
			
				return true;
			}
			catch (Exception E)
			{
				// GetString is the only step that can throw, so on failure none of the fields is
				// set and the error is only traced.
				System.Diagnostics.Trace.WriteLine(E);
				return false;
			}	
		}
	}
}
