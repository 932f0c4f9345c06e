using System;
using System.Text;
using System.Threading;
using log4net;

namespace Torvavel.LocalNetV3.Shared.IO.FTDI
{
    /// <summary>
    /// FTDIDevice wraps and ftdi device, managing all the mechanisms to communicate with it
    /// </summary>
    public class FTDIDevice : IDisposable
    {
        /// <summary>
        /// Close() puts the handle back to this value once the driver handle is released.
        /// </summary>
        const int InvalidHandle = 0;
        FTDIDeviceInfo info;
        int handle;
        Thread ftdiThread;
        ManualResetEvent stopEvent;
        AutoResetEvent readEvent;
        ILog logger;

        public delegate void EvtHandler(FTDIDevice sender, byte[] data);

        private bool disposed = false;

        /// <summary>
        /// Creates and initializes an FTDIDevice for a device connected. Opens the device using the specified baud rate.
        /// </summary>
        /// <param name="deviceIndex"> Index in the device enumeration</param>
        /// <param name="speed"></param>
        public FTDIDevice(int deviceIndex, int baudRate,  Consts.WordLength wordLength, Consts.StopBits stopBits, Consts.Partity parity)
        {

            this.info = FTDIDriver.GetDeviceInfo(deviceIndex);
            // The logger is named "ftdi." plus the serial number, so logging can be configured for
            // each device on its own.
            this.logger = LogManager.GetLogger("ftdi." + info.SerialNumber);

            // Open
            Consts.Status status = _Driver.Open(deviceIndex, out this.handle);
            // Any failed step throws FTDIException, so no device object is returned from a partly
            // configured open.
            CheckStatus(status, String.Format("Error opening device {0}", this.info));

            // Config            
            status = _Driver.SetBaudRate(this.handle, baudRate);
            CheckStatus(status, String.Format("Error opening device {0}", this.info));
            status = _Driver.SetChars(this.handle, 50, 1, 0x00, 0x00);
            CheckStatus(status, String.Format("Error opening device {0}", this.info));
            status = _Driver.SetDataCharacteristics(this.handle, (byte)wordLength, (byte)stopBits, (byte)parity);
            CheckStatus(status, String.Format("Error opening device {0}", this.info));
            status = _Driver.SetTimeouts(this.handle, 20, 1000);
            CheckStatus(status, String.Format("Error opening device {0}", this.info));

        }

        /// <summary>
        /// Creates an FTDI device using the serial number of the FTDI
        /// </summary>
        /// <remarks>
        /// This enumerates all FTDI devices to obtain the index of the FTDI with the
        /// given serial number.
        /// </remarks>
        /// <param name="serialNumber">SerialNumber</param>
        /// <param name="baudRate">Baud rate</param>
        /// <returns>FTDIDevice</returns>
        public static FTDIDevice FromSerialNumber(string serialNumber, int baudRate, Consts.WordLength wordLength, Consts.StopBits stopBits, Consts.Partity parity)
        {

            // The listed serial number is lower-cased before the compare, so only a lower-case
            // serialNumber argument can match.
            foreach (FTDIDeviceInfo deviceInfo in FTDIDriver.FTDIDevices)
            {
                if (deviceInfo.SerialNumber.ToLower() == serialNumber)
                {
                    return new FTDIDevice(deviceInfo.Index, baudRate, wordLength, stopBits, parity);
                }
            }
            // Reached when the list is empty or no entry matches.
            throw new ArgumentException(string.Format("Device with serialNumber {0} not connected.", serialNumber));
        }


        /// <summary>
        /// Informations about the device
        /// </summary>
        public FTDIDeviceInfo Info
        {
            get
            {
                return info;
            }
        }

        /// <summary>
        /// Reads and returns the first available data
        /// </summary>
        /// <returns></returns>
        public byte[] Read(int available)
        {
            // At most 1024 bytes are read per call; with 3000 bytes queued, Run reads 1024 now and
            // gets the rest on later passes of its drain loop.
            int toRead = Math.Min(available, 1024);
            int len = Math.Min(toRead, 1024);

            Byte[] buffer = new Byte[len];
            int read;
            Consts.Status status = _Driver.Read(handle, buffer, len, out read);
            CheckStatus(status, String.Format("Error reading from device {0}", this.info));
            if (logger.IsDebugEnabled)
            {
                logger.Debug(String.Format("Available/Readed: {0}/{1}", available, read));
                StringBuilder msg = new StringBuilder();
                AddBuffer(msg, buffer, buffer.Length);

                logger.Debug(msg.ToString());
            }

            return buffer;
        }

        /// <summary>
        /// Number of bytes in the queue waiting to be read
        /// </summary>
        /// <returns></returns>
        private int GetAvailableBytes()
        {
            int queued;
            Consts.Status status = _Driver.GetQueueStatus(handle, out queued);
            CheckStatus(status, String.Format("Error reading from device {0}", this.info));
            return queued;
        }

        /// <summary>
        /// Helper method to add buffer contents to a log message.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="buffer"></param>
        /// <param name="count"></param>
        private static void AddBuffer(StringBuilder msg, byte[] buffer, int count)
        {
            for (int i = 0; i < count; i++)
            {
                msg.Append(buffer[i].ToString("X2"));
                msg.Append(" ");
            }
        }

        /// <summary>
        /// Writes to the device
        /// </summary>
        /// <param name="buffer">Buffer to write</param>
        /// <param name="count">Number of bytes to write</param>
        /// <returns></returns>
        public int Write(byte[] buffer, int count)
        {
            int written;
            Consts.Status status = _Driver.Write(handle, buffer, count, out written);
            CheckStatus(status, String.Format("Error writing to device {0}", this.info));
            // A short write is logged but not thrown; callers must check the returned count.
            if (written != count)
                logger.Error(String.Format("Error. Should wrote {0}, written {1}", count, written));
            if (logger.IsDebugEnabled)
            {
                StringBuilder msg = new StringBuilder();
                msg.Append("....");
                AddBuffer(msg, buffer, count);
                logger.Debug(msg.ToString());
            }

            return written;
        }

        /// <summary>
        /// Closes the device 
        /// </summary>
        /// <remarks>
        /// Has to wait to the FTDIThread to stop.
        /// </remarks>
        public void Close()
        {
            // The listening thread is stopped and joined before the handle is closed, so Run never
            // queries a closed handle.
            Shutdown();
            // Closing the handle will interprupt any reading
            _Driver.Close(handle);

            handle = InvalidHandle;
        }

        /// <summary>
        ///  Receives events from the other side (usually Response)
        /// </summary>
        private event EvtHandler rxEvt;

        /// <summary>
        /// Receives events from the other side (usually Response)
        /// </summary>
        /// <remarks>
        /// If the first subscriber adds an event handler to the RxEvent, starts a thread monitoring for incoming data.
        /// </remarks>
        public event EvtHandler RxEvt
        {
            add
            {
                // A null readEvent means no listener is running; it is set only between a
                // successful Startup and Shutdown.
                if (this.readEvent == null)
                    Startup();
                this.rxEvt += value;
            }
            remove
            {
                this.rxEvt -= value;
    	        // Removing the last handler stops and joins the listening thread.
    	        if (this.rxEvt == null)
                    Shutdown();
            }
        }

        /// <summary>
        /// Starts the thread that checks for incoming data
        /// </summary>
        /// <remarks>
        /// It will check for incoming characters, and send events to be processed by RxEvent consumer.
        /// </remarks>
        private void Startup()
        {
            this.stopEvent = new ManualResetEvent(false);
            this.readEvent = new AutoResetEvent(false);
            Consts.Status status = _Driver.SetEventNotification(this.handle, 3u, this.readEvent.SafeWaitHandle);
            // Both events are closed and nulled before CheckStatus throws, so the next subscriber
            // finds readEvent null and retries Startup.
            if (status != Consts.Status.Ok)
            {
                this.readEvent.Close();
                this.readEvent = null;
                this.stopEvent.Close();
                this.stopEvent = null;
            }
            CheckStatus(status, "Error setting Event Notification");

            this.ftdiThread = new Thread(new ThreadStart(Run));
            this.ftdiThread.Name = "FTDI Thread";
            // As a background thread it does not keep the process alive if Close is never called.
            this.ftdiThread.IsBackground = true;
            this.ftdiThread.Start();
        }

        /// <summary>
        /// Stops the thread checking for incoming data
        /// </summary>
        private void Shutdown()
        {
            if (this.ftdiThread != null)
            {
                // The thread is joined before the events are closed, so WaitAny never runs on a
                // closed handle.
                this.stopEvent.Set();
                this.ftdiThread.Join();
                this.ftdiThread = null;
                this.readEvent.Close();
                this.stopEvent.Close();
                this.stopEvent = null;
                this.readEvent = null;
            }
        }

        /// <summary>
        /// Main method of the FTDIThread.
        /// </summary>
        private void Run()
        {

            while (true)
            {
                WaitHandle[] handles = { this.stopEvent, readEvent };
                // WaitAny returns the lowest signalled index, so a stop request wins over pending
                // data.
                int i = WaitHandle.WaitAny(handles);

                if (i == 0)  // Stop Signaled
                    return;

                // Read all the available data
                int available;
                // The queue is drained until empty, because readEvent is an AutoResetEvent and a
                // single signal can stand for several arrivals.
                while ((available = GetAvailableBytes()) > 0)
                {
                    byte[] buffer = Read(available);
                    if (buffer.Length > 0)
                        FireRxEvent(buffer);
                }
            }
        }
        /// <summary>
        /// Fires an event to the Rx event consumer
        /// </summary>
        /// <param name="data"></param>
        private void FireRxEvent(byte[] data)
        {
            // Handlers run on the listening thread, so a slow handler delays every later read.
            if (rxEvt != null)
                rxEvt(this, data);
        }


        #region IDisposable Members

        /// <summary>
        /// Destroys this object finalizing the underlying driver.
        /// </summary>
        ~FTDIDevice()
        {
            // From the finalizer only the disposed flag is set; the device is closed only through
            // Dispose().
            Dispose(false);
        }

        /// <summary>
        /// Closes this device releasing all the resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls do nothing once disposed is set.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    // Close the device etc.
                    this.Close();
                }
            }
            disposed = true;
        }
        #endregion

        /// <summary>
        /// Every driver call funnels through here; any status other than Ok becomes an
        /// FTDIException carrying the status.
        /// </summary>
        private static void CheckStatus(Consts.Status status, string error)
        {
            if (status != Consts.Status.Ok)
                throw new FTDIException(string.Format("{0}. ErrorCode {1}", error, status));
        }
    }
}
