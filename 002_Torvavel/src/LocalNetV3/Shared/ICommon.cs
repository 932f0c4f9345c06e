/*
 * Declares the shared contract for reaching a local network. A server hands out nets by URL, a net
 * hands out nodes by interface type and offers version, option and property reads, and a node
 * answers a request message with a reply within a timeout. Every event on these interfaces uses
 * the untyped RemotingEventHandler, not the typed delegates declared here. The file also holds the
 * enums for status flags, connection state, return codes and licence status that these calls use.
 */
using System;
using System.Collections;
using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// These are bit flags sharing one byte, so several can be set at once: PowerSourceReady plus
	/// ProcessActive is 1 + 4 = 5. Test each flag with a bitwise AND rather than equality.
	/// </summary>
	[Flags]
	public enum StatusStreamValue : byte
	{
		PowerSourceReady = 1,
		DataDocumentationReady = 2,
		ProcessActive = 4,
		ArcStable = 8
	}

	public delegate void BytesHandler(byte[] bytes);

	public delegate void MessageHandler(object sender, LnMessageHandlerArgs msg);

	public delegate void StatusChangedHandler(object sender, StatusChangedArgs args);

	public delegate void BusConfigChangedHandler(object sender, BusConfigChangedArgs args);

	public delegate void NodeTypeChangedHandler(object sender, NodeTypeChangedArgs args);

	public delegate void OptionsChangedHandler(object sender, OptionsChangedArgs args);

	public delegate void CountChangedHandler(object sender, CountChangedArgs args);

	public delegate void BigDataFinishedHandler(object sender, BigDataFinishedArgs args);

	public delegate void BigDataProgressHandler(object sender, BigDataProgressArgs args);

	public delegate void ReallyBigDataFinishedHandler(object sender, ReallyBigDataFinishedArgs args);

	public delegate void LocalNetServerChangedHandler(ILnServer lnServer);

	public delegate void DisposedHandler(IDisposable sender);

	public delegate void SimpleDelegate();

	public delegate void SimpleDelegate<TArg1>(TArg1 arg1);

	public interface ILnServer
	{
		string[] NetUrls
		{
			get;
		}

		ILnNet GetNet(string netUrl, IDictionary netOptions, IDictionary routerOptions);

		ILnNet GetNet(string netUrl, IDictionary options);

		ILnNet GetNet(string netUrl);

		WibuStatus GetWibuStatus();

		string[] GetLicenceKeys();

		void SetLicenceKeyBindings(string[] bindings);
	}

	public interface ILnNet : IDisposable
	{
		string NetUrl
		{
			get;
		}

		ILnNode GetNode(Type nodeInterface);

		ILnNode CreateNode(Type nodeInterface);

		ILnV2Router GetV2Router();

		IWindowsPcNode CommonNode
		{
			get;
		}

		ILnNode[] LocalNodes
		{
			get;
		}

		LnNodeInfo[] Nodes
		{
			get;
		}

		/// <summary>
		/// The Rv reads return their value wrapped in ReturnValue, while GetDeviceVersion,
		/// ReadOptions and ReadProperty further down return the bare value. Only ReadOptionsRv has
		/// an overload taking a timeout.
		/// </summary>
		ReturnValue<DeviceVersion> GetDeviceVersionRv(byte nodeType);

		ReturnValue<DeviceVersion> GetDeviceVersionRv(byte nodeType, byte subNodeType);

		ReturnValue<ulong> ReadOptionsRv(byte nodeType);

		ReturnValue<ulong> ReadOptionsRv(byte nodeType, TimeSpan timeout);

		ReturnValue<int> ReadPropertyRv(byte nodeType, ushort property);

		DeviceVersion GetDeviceVersion(byte nodeType);

		ulong ReadOptions(byte nodeType);

		int ReadProperty(byte nodeType, ushort property);

		bool IsActive
		{
			get;
		}

		void StartDummyBusMaster(int busInitInterval, int busInitTimeout);

		void StopDummyBusMaster();

		event RemotingEventHandler StatusChanged;

		event RemotingEventHandler BusConfigChanged;

		event RemotingEventHandler OptionsChanged;

		event RemotingEventHandler ConnectStateChanged;

		event RemotingEventHandler DebugEvents;

		ConnectStateChangedArgs GetCurrentConnectState();
	}

	public enum ConnectState
	{
		Disconnected,
		Connecting,
		Connected
	}

	/// <summary>
	/// None is the only member and has the value 0, so it is also what any uninitialised field of
	/// this type holds.
	/// </summary>
	public enum ConnectStateDetail
	{
		None = 0
	}

	public interface ILnV2Router
	{
		void WriteBytes(byte[] bytes);

		event RemotingEventHandler OnReadBytes;
	}

	public interface ILnNode : IDisposable
	{
		LnNodeInfo NodeInfo
		{
			get;
		}

		event RemotingEventHandler NodeTypeChanged;

		event RemotingEventHandler StatusChanged;

		LnMessage SimpleTransfer(LnMessage request, TimeSpan timeout);

		ILnMessageProcessor[] MessageProcessors
		{
			get;
		}

		bool IsActive
		{
			get;
		}
	}

	public interface IWindowsPcNode : ILnNode, IDisposable
	{
		bool EnableStatusStream();

		bool DisableStatusStream();

		event RemotingEventHandler StatusStream;
	}

	public interface ILicenceManager : ILnNode, IDisposable
	{
		LicenceEntry[] GetLicenses(byte nodeType);

		void SetLicenseCode(byte nodeType, string code);

		event RemotingEventHandler LicenceCodeSet;
	}

	public interface IPluginInit
	{
		void OnStart(LnServer server);
	}

	/// <summary>
	/// Unknown is -1 and the following names count up from 0: Ok 0, Timeout 1, CrcError 2,
	/// SyntaxError 3, Canceled 4, Offline 5, Running 6, Error 7. Because the aliases below share
	/// these values, a switch cannot list both Ok and Success as case labels, and ToString on such
	/// a value may return any of its names.
	/// </summary>
	public enum ReturnCode
	{
		Unknown = -1,
		Ok,
		Timeout,
		CrcError,
		SyntaxError,
		Canceled,
		Offline,
		Running,
		Error,

		// Names the callers use for the codes above; they compare equal to them.
		OK = Ok, Success = Ok, SUCCESS = Ok, RC_OK = Ok, RETURN_OK = Ok, Complete = Ok, NoError = Ok,
		ERROR = Error, RC_Error = Error, Exception = Error, Fail = Error, NotOk = Error, GenericError = Error,
		CommFailed = Error, FailField = Error, FailField0 = Error,
		TIMEOUT = Timeout, RETURN_NO_ANSWER = Timeout,
		Busy = Running, Aborted = Canceled
	}

	/// <summary>
	/// The values are Error 0, Ok 1 and Busy 2, stored in one byte. They differ from ReturnCode,
	/// where Ok is 0.
	/// </summary>
	public enum LicenceStatus : byte
	{
		Error,
		Ok,
		Busy
	}
}
