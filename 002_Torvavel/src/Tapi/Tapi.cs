using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using System.Diagnostics;

using System.Collections.Generic;

using Torvavel.Tapi.Threading;


namespace Torvavel.Tapi
{

/// <summary>
/// Tapi Klasse
/// Abtraktion von TelephonyApplicationInterface
/// Ermoeglicht Zugriff auf TapiDevices
/// </summary>
public class Tapi : IDisposable
{
	/// <summary>
	/// Globales TapiHandle zum Aufruf von Tapi-Functions
	/// </summary>
	IntPtr hLineApp = IntPtr.Zero;

	/// <summary>
	/// Wird in extra Thread ausgefuehrt, Tapi Events werden hier abgefangen und aufbereitet
	/// </summary>
	Thread tapiThread;

	/// <summary>
	/// Liste der TapiDevices
	/// </summary>
	List<Line> lines;

	/// <summary>
	/// Sollen wir uns beenden
	/// </summary>
	bool stop = false;

	/// <summary>
	/// Threading fuer folgendes Objekt
	/// </summary>
	object lockObject = new object();

	/// <summary>
	/// Jobqueue zum tapiThread
	/// </summary>
	internal SyncQueue<SimpleDelegate> Jobs = new SyncQueue<SimpleDelegate>();


	#region Kontruktor
	/// <summary>
	/// Konstruktor, uebernimmt Applicationsname
	/// Startet tapiThread, der Tapi prueft und initialisiert
	/// </summary>
	/// <param name="appName">Name der Application
	/// wird an LineInitializeEx uebergeben</param>
	public Tapi(string appName)
	{
		// Returns at once. hLineApp and the lines are set up later on the TAPI thread.
		StartTapiThread(appName);
	}
	#endregion



	#region Properties
	internal IntPtr HLineApp
	{
		get { return hLineApp; }
	}

	/// <summary>
	/// Uebergibt Liste mit TapiDevices
	/// </summary>
	/// <returns></returns>

	public List<Line> Lines
	{
		get
		{
			List<Line> lines = null;

			// Jobs only run after initialization succeeded; if it failed, this throws. The list
			// itself is returned, not a copy.
			EnqueueAndWait(delegate { lines = this.lines; });

			return lines;
		}
	}
	#endregion

	#region events
	internal delegate void LineReplyHandler(Int32 reqId, TapiWrapper.LineErrReturn retVal, int userData);
	/// <summary>
	/// All these events are raised on the TAPI thread.
	/// </summary>
	internal event LineReplyHandler LineReplyEvent;

	internal delegate void LineCallStateHandler(IntPtr hCall, TapiWrapper.LineCallState state, int stateParam, TapiWrapper.LineCallPrivilege? callPrivilege, int userData);
	internal event LineCallStateHandler LineCallStateEvent;

	internal delegate void LineCloseHandler(IntPtr hLine);
	internal event LineCloseHandler LineCloseEvent;

	internal delegate void LineDevStateHandler(IntPtr hLine, TapiWrapper.LineDevState state, UInt32 data1, UInt32 data2);
	internal event LineDevStateHandler LineDevStateEvent;


	#endregion



	internal delegate void SimpleDelegate();


	/// <summary>
	/// Prueft, initialisiert; gibt hEvent...
	/// </summary>
	/// <returns></returns>
	private bool Initialize(string appName, out IntPtr hTapiEvent)
	{
		bool ret;
		UInt32 deviceNum;

		ret = InitializeTapi(appName, out deviceNum, out hTapiEvent);
		if (ret) InitializeLines(deviceNum);

		return ret;
	}

	/// <summary>
	/// Bool Fehlermeldung, LineInit, numDecives und hEvent auf Ausgabe
	/// </summary>
	/// <returns></returns>
	private bool InitializeTapi(string appName, out UInt32 numberOfDevices, out IntPtr hEvent)
	{
		// Einstellung API Version, etc.
		TapiWrapper.LineInitializeExParams LIParams = new TapiWrapper.LineInitializeExParams();
		// TAPI reads dwTotalSize to know how much of the structure it may fill.
		LIParams.dwTotalSize = LIParams.dwUsedSize = LIParams.dwNeededSize = (UInt32)Marshal.SizeOf(LIParams);

		TapiWrapper.LineErrReturn ret;
		UInt32 apiVersion;

		LIParams.hEvent = IntPtr.Zero;
		// TAPI signals hEvent for pending messages, and the loop fetches each with lineGetMessage.
		LIParams.dwOptions = TapiWrapper.LineInitializeExOptions.LINEINITIALIZEEXOPTION_USEEVENT;

		try
		{
			//TAPI-Version 2.0
			apiVersion = 0x00020000;
			// hLine wird benoetigt
			// "Calls the lineInitializeEx function to initialize application use of Telephony API (TAPI) line devices, select the method by which the application is notified of events occurring on those devices, and obtain the number of line devices available to the application."
			ret=TapiWrapper.LineInitializeEx(out hLineApp, IntPtr.Zero, null, appName, out numberOfDevices, ref apiVersion, LIParams);

			Debug.Assert(LIParams.dwNeededSize <= LIParams.dwTotalSize);

			//ist ein Event-Handle verfuegbar
			hEvent = LIParams.hEvent;
		}
		catch (Exception e)
		{
			Trace.WriteLine(String.Format("LineInitializeEx Exception: {0}", e));
			numberOfDevices = 0;
			hEvent = IntPtr.Zero;
			return false;
		}

		if (ret != TapiWrapper.LineErrReturn.LINEERR_OK)
		{
			Trace.WriteLine(String.Format("LineInitializeEx Error {0}", ret));
			return false;
		}

		return true;
	}

	/// <summary>
	/// TapiThread in extra thread auslagern, thread benamen
	/// </summary>
	private void StartTapiThread(string appName)
	{
		tapiThread = new Thread(delegate() { TapiThread(appName); });
		tapiThread.Name = "TAPI Event Thread";
		tapiThread.Start();
	}

	/// <summary>
	/// Fuegt Lines Device "Devices" zu, die Liste enthaelt Devices
	/// </summary>
	/// <param name="numberOfDevices"></param>
	private void InitializeLines(UInt32 numberOfDevices)
	{
		lines = new List<Line>();

		for (UInt32 i = 0; i < numberOfDevices; ++i)
		{
			lines.Add(new Line(this, i));
		}
	}

	/// <summary>
	/// TapiThread - Eventloop
	/// </summary>
	private void TapiThread(string appName)
	{
		IntPtr hTapiEvent;
		bool ret;

		ret = Initialize(appName, out hTapiEvent);

		if (!ret)
		{
			// Wakes callers waiting in EnqueueAndWait so they fail instead of waiting for ever.
			lock (lockObject)
			{
				stop = true;
				Monitor.PulseAll(lockObject);
			}
		}
		else
		{
			WaitOnlyEvent hEvent = new WaitOnlyEvent(hTapiEvent);
			WaitHandle[] handles = { hEvent, Jobs.WaitHandle };

			while (!stop)
			{
				// WaitAny returns the lowest signaled index, so TAPI events are handled before
				// queued jobs.
				switch (WaitHandle.WaitAny(handles))
				{
					case 0:
						OnTapiEvent();
						break;
					case 1:
						DoJob();
						break;
				}
			}
		}
	}

	/// <summary>
	/// arbeitet Jobs ab
	/// </summary>
	private void DoJob()
	{
		SimpleDelegate job = Jobs.Dequeue();

		try
		{
			if (job != null)
			{
				Trace.WriteLine("DoJob");
				job();
			}
		}
		catch (Exception e)
		{
			// Exceptions are logged and swallowed so the event loop keeps running.
			Trace.WriteLine(e);
		}
	}

	/// <summary>
	/// Falls Event abgefeuert wird, soll diese Methode drauf reagieren
	/// </summary>
	private void OnTapiEvent()
	{
		TapiWrapper.LineMessage lm;

		Trace.WriteLine("OnTapiEvent");

		TapiWrapper.LineErrReturn ret = GetLineMessage(out lm);
		if (ret != TapiWrapper.LineErrReturn.LINEERR_OK)
		{
			Trace.WriteLine("TapiError: " + ret);
		}

		TapiWrapper.TapiEvent lineEvent = (TapiWrapper.TapiEvent)(int)lm.dwMessageID;

		Trace.WriteLine(String.Format("TapiEvent: {0}, {1}, {2}, {3}, {4}, {5}", lineEvent, lm.hDevice, lm.dwParam1, lm.dwParam2, lm.dwParam3, lm.dwCallbackInstance));

		switch (lineEvent)
		{
			// call status
			case TapiWrapper.TapiEvent.LINE_REPLY:
				// Handlers run later as jobs, so their exceptions are caught in DoJob instead of
				// ending the event loop.
				Jobs.Enqueue(delegate { OnLineReply(lm); });
				break;

			case TapiWrapper.TapiEvent.LINE_LINEDEVSTATE:
				Jobs.Enqueue(delegate { OnLineDevState(lm); });
				break;

			case TapiWrapper.TapiEvent.LINE_CLOSE:
				Jobs.Enqueue(delegate { OnLineClose(lm); });
				break;

			case TapiWrapper.TapiEvent.LINE_CALLSTATE:
				Jobs.Enqueue(delegate { OnCallState(lm); });
				break;
		}
	}

	private void OnLineDevState(TapiWrapper.LineMessage lm)
	{
		IntPtr hLine = new IntPtr(lm.hDevice);
		TapiWrapper.LineDevState state = (TapiWrapper.LineDevState)lm.dwParam1;

		if (LineDevStateEvent != null)
		{
			LineDevStateEvent(hLine, state, lm.dwParam2, lm.dwParam3);
		}
	}

	private void OnLineClose(TapiWrapper.LineMessage lm)
	{
		IntPtr hLine = new IntPtr(lm.hDevice);

		if (LineCloseEvent != null)
		{
			LineCloseEvent(hLine);
		}
	}

	private void OnCallState(TapiWrapper.LineMessage lm)
	{
		IntPtr hCall = new IntPtr(lm.hDevice);
		int userData = (int)lm.dwCallbackInstance;
		int param = (int)lm.dwParam2;
		TapiWrapper.LineCallState state = (TapiWrapper.LineCallState)lm.dwParam1;

		// A zero dwParam3 is passed on as null.
		TapiWrapper.LineCallPrivilege? privilege = (lm.dwParam3 == 0 ? default(TapiWrapper.LineCallPrivilege?) : (TapiWrapper.LineCallPrivilege)lm.dwParam3);

		if (LineCallStateEvent != null)
		{
			LineCallStateEvent(hCall, state, param, privilege, userData);
		}
	}

	private void OnLineReply(TapiWrapper.LineMessage lm)
	{
		int reqId = (int)lm.dwParam1;
		TapiWrapper.LineErrReturn retVal = (TapiWrapper.LineErrReturn)(int)lm.dwParam2;

		int userData = (int)lm.dwCallbackInstance;
		Trace.WriteLine(String.Format("LineReply ReqId={0}, ReturnValue={1}", reqId, retVal));

		if (LineReplyEvent != null)
		{
			LineReplyEvent(reqId, retVal, userData);
		}
	}

	private TapiWrapper.LineErrReturn GetLineMessage(out TapiWrapper.LineMessage lm)
	{
		lm = new TapiWrapper.LineMessage();

		// A timeout of 0 makes the call return at once instead of blocking.
		TapiWrapper.LineErrReturn ret = TapiWrapper.LineGetMessage(hLineApp, lm, 0);

		return ret;
	}

	#region Finalizer/Dispose
	~Tapi()
	{
		Dispose(false);
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	bool disposed = false;
	private void Dispose(bool disposing)
	{
		// Only an explicit Dispose shuts TAPI down. The finalizer leaves the handle alone.
		if (!disposed)
		{
			if (disposing)
			{
				if (hLineApp != IntPtr.Zero)
				{
					EnqueueAndWait(delegate
					{
						// Setting stop inside the job ends the loop right after it. LineShutdown
						// runs on the same thread that uses the handle.
						stop = true;
						TapiWrapper.LineErrReturn t = TapiWrapper.LineShutdown(hLineApp);
						Trace.WriteLine("Shutdown ErrCode: " + t);
					});

					// Join before disposing the queue, so the thread no longer waits on its
					// handle.
					tapiThread.Join();
					Jobs.Dispose();
				}
			}
		}

		disposed = true;
	}
	#endregion

	/// <summary>
	/// Fuegt Job zur Queue hinzu, blockiert bis der Job abgearbeitet wurde
	/// </summary>
	internal void EnqueueAndWait(SimpleDelegate job)
	{
		// Blocks the caller until the job has run on the TAPI thread. Calling this from that
		// thread waits until stop is set, because no other thread runs jobs. A job exception, or a
		// stop before the job ran, is rethrown wrapped in ApplicationException.
		if (job == null)
		{
			throw new ArgumentNullException("job");
		}

		Exception ex = null;
		bool jobFinished = false;

		lock (lockObject)
		{
			if (!stop)
			{
				Jobs.Enqueue(delegate
				{
					try
					{
						job();
					}
					catch (Exception e)
					{
						ex = e;
					}

					lock (lockObject)
					{
						jobFinished = true;
						Monitor.PulseAll(lockObject);
					}
				});
			}

			// PulseAll also wakes callers waiting for other jobs, so each waiter rechecks its own
			// flag.
			while (!stop && !jobFinished)
			{
				Monitor.Wait(lockObject);
			}

			if (stop && !jobFinished)
			{
				ex = new InvalidOperationException("Tapi disposed.");
			}
		}

		if (ex != null)
		{
			throw new ApplicationException("Job throwed exception.", ex);
		}
	}
}
}
