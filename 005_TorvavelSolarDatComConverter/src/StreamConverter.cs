/*
 * Turns a raw byte stream into a text hex dump whose row length is read from the stream's third
 * and fourth bytes, then passes that text to a new LogDataReader whose Header, Values and
 * ValuesDataset the class exposes. startDataConvert runs the conversion on a thread-pool delegate,
 * raising ConverterProgressEvent as bytes are processed. It ends by raising
 * ConverterFinishedEvent, either with the reader's results and a true flag or with empty
 * collections and a false flag when any exception occurs. startConvertDelegate stays non-null
 * while work runs, which isConvertRunning reports and Callback clears; CreaeLogfile builds the
 * same dump synchronously without events.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Reflection;

namespace Torvavel.Solar.DatCom.Converter
{
    public class StreamConverter
    {
        private static readonly log4net.ILog log =
                       log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set only after a successful ConvertData, so the three data properties and Close throw
        /// NullReferenceException until then.
        /// </summary>
        private LogDataReader m_DataReader;
        private byte[] m_ByteStream;
        private string m_currentStreamName;
        /// <summary>
        /// Holds the running delegate; non-null means a conversion is in progress.
        /// </summary>
        startConvert startConvertDelegate;


        public delegate void startConvert();
        public delegate void StreamConverterProgressHandler(object sender, Torvavel.Solar.DatCom.Converter.Args.StreamConverterProgressEventArgs e);
        public event StreamConverterProgressHandler ConverterProgressEvent;

        public delegate void StreamConverterFinishedHandler(object sender, Torvavel.Solar.DatCom.Converter.Args.StreamConverterFinishedEventArgs e);
        public event StreamConverterFinishedHandler ConverterFinishedEvent;

        private Torvavel.Solar.DatCom.Converter.Args.StreamConverterProgressEventArgs converterProgressArgs;
        private Torvavel.Solar.DatCom.Converter.Args.StreamConverterFinishedEventArgs converterFinishedArgs;

        // Data holen
        public Torvavel.Solar.DatCom.Converter.Common.LogFileDataset ValuesDataset
        {
            get
            {
                return this.m_DataReader.ValuesDataset;
            }
        }

        // Data holen
        public ArrayList Header
        {
            get
            {
                return this.m_DataReader.Header;
            }
        }

        // Data holen
        public Hashtable Values
        {
            get
            {
                return this.m_DataReader.Values;
            }
        }

        /// <summary>
        /// Only stores the bytes and name; nothing is read until a conversion is started.
        /// </summary>
        public StreamConverter(byte[] byteStream, string currentStreamName)
        {
            this.m_ByteStream = byteStream;
            this.m_currentStreamName = currentStreamName;
        }

        /// <summary>
        /// Both events are raised without a null check, so ConverterProgressEvent and
        /// ConverterFinishedEvent need subscribers before this call.
        /// </summary>
        public void startDataConvert()
        {
            startConvertDelegate = new startConvert(this.StartConvert);
            // BeginInvoke runs StartConvert on a thread-pool thread and calls Callback when it
            // returns; the events therefore fire on that thread.
            startConvertDelegate.BeginInvoke(new AsyncCallback(Callback), null);
        }

        /// <summary>
        /// Clearing the reference only makes isConvertRunning return false; the worker keeps
        /// running and may still raise its own progress and finished events after this failure
        /// notice.
        /// </summary>
        public void CancelConvert()
        {
            if (this.startConvertDelegate != null)
            {
                this.startConvertDelegate = null;
            }
            converterFinishedArgs = new Torvavel.Solar.DatCom.Converter.Args.StreamConverterFinishedEventArgs(
                                                                                                            new ArrayList(), 
                                                                                                            new Hashtable(), 
                                                                                                            new Common.LogFileDataset(),
                                                                                                            false, 
                                                                                                            new StringBuilder());
            this.ConverterFinishedEvent(this, converterFinishedArgs);
        }

        public bool isConvertRunning()
        {
            return !(this.startConvertDelegate == null);
        }

        /// <summary>
        /// Runs when the worker finishes, successful or not, marking the conversion as no longer
        /// running.
        /// </summary>
        private void Callback(IAsyncResult ar)
        {
            if (this.startConvertDelegate != null)
            {
                this.startConvertDelegate = null;
            }
        }

        private void StartConvert()
        {
            this.ConvertData();
        }

        private void ConvertData()
        {
            StringBuilder stringBuilder = new StringBuilder();
            String logMsg = "";
            try
            {
                // Bytes 2 and 3 form a big-endian 16-bit sector size, for example 0x01 and 0x00
                // give "0100" and 256; a stream shorter than four bytes throws here and takes the
                // failure path.
                string hex = string.Format("{0:X2}{1:X2}", m_ByteStream[2], m_ByteStream[3]);
                int num = Convert.ToInt32(hex, 16);
                int num2 = 0;
                logMsg = String.Format("-----------------\r\nStart Konvertieren Stream {0} <Sektorgrösse: {1}> \r\n--------------------", this.m_currentStreamName, num);
                if (log.IsInfoEnabled) log.Info("\r\n" + logMsg);

                int CSTart = 1;
                // Chooses the progress total and step interval by length: for 50000 bytes the
                // total is 501 and progress rises at i = 0, 100, …, 49900, giving 500 steps; up to
                // 20000 bytes every byte is one step.
                if (m_ByteStream.Length <= 20000)
                { converterProgressArgs = new Torvavel.Solar.DatCom.Converter.Args.StreamConverterProgressEventArgs(this.m_ByteStream.Length, 0); }
                else if (m_ByteStream.Length > 20000 && m_ByteStream.Length <= 100000)
                {
                    converterProgressArgs = new Torvavel.Solar.DatCom.Converter.Args.StreamConverterProgressEventArgs(this.m_ByteStream.Length / 100 + 1, 0);
                    CSTart = 100;
                }
                else
                {
                    converterProgressArgs = new Torvavel.Solar.DatCom.Converter.Args.StreamConverterProgressEventArgs(this.m_ByteStream.Length / 1000 + 1, 0);
                    CSTart = 1000;
                }
                this.ConverterProgressEvent(this, converterProgressArgs);
                for (int i = 0; i < this.m_ByteStream.Length; i++)
                {
                    // A new row starts at every multiple of the sector size, prefixed with a
                    // four-digit decimal row number; a sector size of 0 makes this modulo throw
                    // DivideByZeroException, which ends in the failure event.
                    if (i % num == 0 || num2 == 0)
                    {
                        if (num2 == 0)
                        {
                            stringBuilder.Append(string.Format("{0:d4}:   ", num2++));
                        }
                        else
                        {
                            stringBuilder.Append(string.Format("\r\n{0:d4}:   ", num2++));
                        }
                    }
                    // Each byte becomes two uppercase hex digits and a space, so 0x0a is written
                    // "0A ".
                    stringBuilder.Append(string.Format("{0:x2} ", this.m_ByteStream[i]).ToUpper());

                    if (i % CSTart == 0)
                    {
                        converterProgressArgs.progress++;
                        this.ConverterProgressEvent(this, converterProgressArgs);
                    }

                }
                // The whole dump is built in memory before the reader receives it.
                this.m_DataReader = new LogDataReader(stringBuilder.ToString());
            }
            catch (Exception)
            {
                // Any exception, including one thrown by an event handler, discards the partial
                // dump and reports failure with empty results.
                stringBuilder = new StringBuilder();
                converterFinishedArgs = new Torvavel.Solar.DatCom.Converter.Args.StreamConverterFinishedEventArgs(
                                                                                                            new ArrayList(),
                                                                                                            new Hashtable(),
                                                                                                            new Common.LogFileDataset(),
                                                                                                            false,
                                                                                                            new StringBuilder());
                this.ConverterFinishedEvent(this, converterFinishedArgs);
                return;
            }
            // Success reports the reader's Header, Values and ValuesDataset together with the raw
            // dump text.
            converterFinishedArgs = new Torvavel.Solar.DatCom.Converter.Args.StreamConverterFinishedEventArgs(this.Header, this.Values, this.ValuesDataset,
                                                                                                            true, stringBuilder);
            this.ConverterFinishedEvent(this, converterFinishedArgs);
        }

        /// <summary>
        /// Produces the same row-numbered hex dump as ConvertData but on the calling thread, with
        /// no progress or finished events and no LogDataReader; exceptions propagate to the caller.
        /// </summary>
        public string CreaeLogfile()
        {
            StringBuilder stringBuilder = new StringBuilder();
            String logMsg = "";
            try
            {
                string hex = string.Format("{0:X2}{1:X2}", m_ByteStream[2], m_ByteStream[3]);
                int num = Convert.ToInt32(hex, 16);
                int num2 = 0;
                // logMsg is still empty here, so only the timestamp and ": " are written.
                Console.WriteLine(DateTime.Now + ": " + logMsg);
                if (log.IsInfoEnabled) log.Info("\r\n" + logMsg);
               
                for (int i = 0; i < this.m_ByteStream.Length; i++)
                {
                    if (i % num == 0 || num2 == 0)
                    {
                        if (num2 == 0)
                        {
                            stringBuilder.Append(string.Format("{0:d4}:   ", num2++));
                        }
                        else
                        {
                            stringBuilder.Append(string.Format("\r\n{0:d4}:   ", num2++));
                        }
                    }   
                    stringBuilder.Append(string.Format("{0:x2} ", this.m_ByteStream[i]).ToUpper());

                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Requires a completed successful conversion, since m_DataReader is otherwise null; the
        /// byte array is dropped first.
        /// </summary>
        public void Close()
        {
            m_ByteStream = null;
            m_DataReader.Close();
        }

    }
}
