/*
 * Acts as the licence-key node on the LocalNet bus: it reads a Wibu key through WibuCache, sends
 * the key's serial and options to node type LM (1), and relays licence lists and licence codes
 * between LM and WinPcPrg nodes. Once the node gets a node type it arms receivers for the licence
 * list, the transmission key and licence codes. A transmission key triggers SendOptionCode, whose
 * finish starts ReadLicenceStatus. A licence code from WinPcPrg is checked, kept in tryCode and
 * sent as the option text; the acknowledge then writes it to the key, polls again or resends the
 * key's own text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using Torvavel.LocalNetV3.Shared.Threading;
using Torvavel.Wibukey;
using Torvavel.LocalNetV3.Shared.Algorithms;
using Torvavel.LocalNetV3.Shared.Timers;

namespace Torvavel.LocalNetV3.Shared
{
    class ExternalLicence : LnNode
    {
        #region CheckLicenseId Service
        /// <summary>
        /// Answers a CheckLicenseId request by echoing it with a random number appended, followed
        /// by the serial number scrambled with that number.
        /// </summary>
        class CheckLicenseIdService : LnService
        {
            readonly WibuCache wibu;
            readonly Random rand = new Random();
            #region C'tor
            public CheckLicenseIdService(LnNode node, WibuCache wibu) : base(node, "CheckLicenseId Service")
            { this.wibu = wibu; }
            #endregion
            #region LnService members
            /// <summary>
            /// Only messages from LM (1) to this node's current type with id 3 are handled here.
            /// </summary>
            protected override bool isMyMessage(LnMessage msg)
            { return msg.Sender == LM && msg.Receiver == node.NodeType && msg.MsgId == LN_EXL_CHECKLICENSEID; }
            protected override void processMessage(LnMessage msg)
            {
                WibuInfo wibuInfo = wibu.WibuInfo;
                // Send back the message with additional RndNr.
                LnMessage reply = msg.Clone();
                // BitConverter gives the int as four bytes in machine byte order; the same four
                // bytes are sent and used in the XOR below.
                byte[] rndNr = BitConverter.GetBytes(rand.Next());
                // Append the random number.
                reply.Data.Add(rndNr);
                int serNr = wibuInfo.TorvavelSerialNumber;
                byte[] serNrWord = BitConverter.GetBytes(serNr);
                byte[] torvavelAscii = Encoding.ASCII.GetBytes("NFWM");
                // We will not encrypt the serial number but xor it with the
                // random number and the ascii sequence 'NFWM'. If the LM does
                // not know the id number, it is not possible to decrypt serNr.
                for (int i = 0; i < serNrWord.Length; i++)
                {
                    // Each of the four serial bytes is XORed with the matching random byte and
                    // ASCII letter; e.g. serial byte 0x10, random byte 0x05 and 'N' (0x4E) give
                    // 0x5B. The reply is the request data plus four random and four scrambled
                    // bytes.
                    byte scr = (byte)(serNrWord[i] ^ (rndNr[i] ^ torvavelAscii[i]));
                    reply.Data.Add(new byte[] { scr });
                }
                send(reply);
            }
            #endregion
        }
        #endregion

        #region WibuCache
        /// <summary>
        /// Holds the last WibuInfo read from the key for one serial number and reads it again on a
        /// five-second cycle; after construction, reads, writes and refreshes are queued as jobs on
        /// jobQueue.
        /// </summary>
        class WibuCache : IDisposable
        {
            #region Fields
            /// <summary>
            /// Static, so the lock and the elapsed-time timer are shared by every WibuCache
            /// instance.
            /// </summary>
            static readonly object lockObject = new object();
            static readonly HiPerfTimer timer = new HiPerfTimer();
            static readonly TimeSpan CachePeriod = TimeSpan.FromSeconds(5);
            static readonly ILog logger = LogManager.GetLogger(typeof(WibuCache));
            readonly int torvavelSerialNumber;
            SimpleDelegate dl;
            readonly Wibu wibu = new Wibu();
            WibuInfo wibuInfo = WibuInfo.Empty;
            readonly JobQueue jobQueue = new JobQueue();
            #endregion
            #region C'tor
            public WibuCache(int torvavelSerialNumber)
            {
                this.torvavelSerialNumber = torvavelSerialNumber;
                // The first read runs synchronously, so WibuInfo and IsPresent are filled before
                // the constructor returns; it also starts the periodic refresh.
                RefreshCache(true);
            }
            #endregion
            #region Public members
            public int TorvavelSerialNumber
            { get { return torvavelSerialNumber; } }
            public WibuInfo WibuInfo
            { get { lock (lockObject) return wibuInfo; } }
            /// <summary>
            /// Present means the last read returned something other than WibuInfo.Empty.
            /// </summary>
            public bool IsPresent
            { get { lock (lockObject) return wibuInfo != WibuInfo.Empty; } }
            /// <summary>
            /// Queues a forced read, then starts callback with BeginInvoke so the queued job does
            /// not wait for it.
            /// </summary>
            public void Refresh(SimpleDelegate callback)
            {
                jobQueue.Enqueue(delegate
                {
                    RefreshCache(true);
                    callback.BeginInvoke(null, null);
                });
            }
            /// <summary>
            /// Queues the write and passes true to callback only if the key was present and the
            /// write threw nothing.
            /// </summary>
            public void WriteCode(string optionsText, SimpleDelegate<bool> callback)
            {
                jobQueue.Enqueue(delegate
                {
                    bool ok = WriteCode(optionsText);
                    callback.Invoke(ok);
                });
            }
            private bool WriteCode(string optionsText)
            {
                try
                {
                    // Rereads first so the presence check below reflects the key now, not a value
                    // up to five seconds old.
                    RefreshCache(true);
                    if (!IsPresent)
                        throw new WibuException("Wibu key not connected.");
                    lock (lockObject)
                        wibu.WriteOptionsText(torvavelSerialNumber, optionsText);
                }
                catch (Exception e)
                {
                    logger.Debug(e);
                    return false;
                }
                return true;
            }
            public event SimpleDelegate WibuInfoChanged
            {
                // Synchronized accessors keep concurrent subscribe and unsubscribe calls from
                // losing a delegate.
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { dl += value; }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove { dl -= value; }
            }
            #endregion
            #region Private members
            private void RaiseWibuInfoChanged()
            {
                if (dl != null)
                    dl();
            }
            /// <summary>
            /// With force false the read is skipped until five seconds have passed since the last
            /// one. Either way a timer is started for the rest of the period, e.g. 5000 ms right
            /// after a read, and its job calls back here with force false, which keeps the cycle
            /// going.
            /// </summary>
            private void RefreshCache(bool force)
            {
                if (force || timer.ElapsedMilliseconds >= CachePeriod.TotalMilliseconds)
                {
                    WibuInfo info;
                    lock (lockObject)
                    {
                        // Read and timer reset share one lock so the elapsed time counts from this
                        // read.
                        info = wibu.ReadWibuInfo(torvavelSerialNumber);
                        timer.Reset();
                    }
                    bool changed;
                    lock (lockObject)
                    {
                        // Only the options code and options text count as a change; other WibuInfo
                        // fields do not raise WibuInfoChanged.
                        changed = info.OptionsCode != wibuInfo.OptionsCode || info.OptionText != wibuInfo.OptionText;
                        wibuInfo = info;
                    }
                    // Raised after the lock is released, so handlers run without holding it.
                    if (changed)
                        RaiseWibuInfoChanged();
                }
                Timer.Start((int)(CachePeriod.TotalMilliseconds - timer.ElapsedMilliseconds), delegate
                {
                    jobQueue.Enqueue(delegate { RefreshCache(false); });
                });
            }
            #endregion
            #region IDisposable Members
            public void Dispose()
            { jobQueue.Dispose(); }
            #endregion
        }
        #endregion

        const string deviceName = "LicenceKey";
        public const byte DeviceType = 1;
        /// <summary>
        /// Node type 1, the peer that sends the transmission key, the licence list and the
        /// acknowledge, and receives the option code.
        /// </summary>
        private const byte LM = 1;
        /// <summary>
        /// Several ids share the values 1 and 2; handlers tell them apart by sender and receiver as
        /// well as id.
        /// </summary>
        private const byte LN_EXL_OPTIONCODE = 1;
        private const byte LN_EXL_LICCODEACKNOWLEDGE = 2;
        private const byte LN_EXL_SENDLICLIST = 1;
        private const byte LN_EXL_TRANSMITIONKEY = 2;
        private const byte LN_EXL_CHECKLICENSEID = 3;
        private const byte LN_LM_REQUESTLICLIST = 1;
        private const byte LN_LM_SENDLICLIST = 1;
        private const byte LN_LM_SETLICCODE = 2;
        private static readonly Encoding encoding = Encoding.GetEncoding(1252);
        /// <summary>
        /// Second key used by Encode, stored as NUL-terminated bytes in code page 1252.
        /// </summary>
        private static readonly byte[] extlic_code = encoding.GetBytes("EXTLIC_CODE_PLACEHOLDER\0");

        /// <summary>
        /// Node types this node may claim in a bus init; LnNode takes the first free one.
        /// </summary>
        public static readonly byte[] NodeTypes = { 67, 68, 69, 70 };
        readonly LicenceStatusService licStatusService;
        readonly BigDataSenderAsync optionCodeSender;
        readonly ReadOptionsService optionsService;
        readonly SimpleService reqLicListService;
        readonly WibuCache wibu;

        internal LicenceEntry[] Licences
        { get { return licences; } }

        LicenceEntry[] licences;
        CheckLicenseIdService licenseIdService;
        BigDataReceiverAsync licListReceiver;
        readonly Random random = new Random();
        BigDataReceiverAsync setLicenceCodeService;
        /// <summary>
        /// Last key data from LM; null until the first one arrives, which SendTryCode checks before
        /// sending.
        /// </summary>
        byte[] transmitionKey;
        SimpleService transmitionKeyService;
        readonly object lockObject = new object();
        /// <summary>
        /// Set once an option code transfer finished OK; SendOptionCode does nothing while it is
        /// true. Cleared on key change, new licence list, loss of node type, try and revert, so the
        /// next key or call sends again.
        /// </summary>
        bool optionCodeSent = false;
        /// <summary>
        /// Licence code from WinPcPrg awaiting LM's acknowledge; while non-null it is sent instead
        /// of the key's options text.
        /// </summary>
        string tryCode = null;

        internal ExternalLicence(LnNet net, int torvavelSerialNumber) : base(net, NodeTypes, DeviceType)
        {
            wibu = new WibuCache(torvavelSerialNumber);
            wibu.WibuInfoChanged += OnWibuInfoChanged;
            DeviceVersion.Version = 1;
            DeviceVersion.SubVersion = 0;
            DeviceVersion.Build = 0;
            SetDeviceName();

            optionCodeSender = new BigDataSenderAsync(this);
            optionCodeSender.Finished += OptionCodeSender_OnFinished;

            optionsService = new ReadOptionsService(this);
            optionsService.WibuPresent = wibu.IsPresent;
            optionsService.Start();

            licStatusService = new LicenceStatusService(this);
            licStatusService.SetStatus(0);
            licStatusService.Start();

            // Answers licence list requests from WinPcPrg nodes; the reply goes to the request's
            // sender.
            reqLicListService = new SimpleService(this, "REQ_LIC_LIST", WinPcPrgNode.NodeTypes, new byte[] { LM });
            reqLicListService.MessageReceived += ReqLicList_MessageReceived;
            reqLicListService.Start();
        }

        void ReqLicList_MessageReceived(object sender, LnMessageHandlerArgs args)
        {
            // Sending moves off the message thread onto the job pool; the requester's node type
            // travels as the job parameter.
            JobQueuePool.Enqueue(this, SendLicList, args.Message.Sender);
        }

        void SendLicList(Job job)
        {
            byte receiver = (byte)job.Param;
            BigDataSender sender = new BigDataSender(this);
            // Sends the list last received from LM, encoded by LicensesToBytes, with message id 1.
            sender.Start(receiver, 1, LicensesToBytes(licences));
        }

        void SetLicenceCodeService_OnBigDataFinished(object sender, BigDataFinishedArgs args)
        {
            // Trailing NULs of the received block are dropped before TryCode checks the length.
            string code = Encoding.ASCII.GetString(args.Data).TrimEnd('\0');
            licStatusService.SetStatus(2);
            // The code is checked only after a forced key read, so the "no usb key" result
            // reflects the current state.
            wibu.Refresh(delegate
            {
                TryCode(code);
            });
            // A new receiver is armed after each transfer so the next code can arrive.
            ExpectLicenceCode();
        }

        private void TryCode(string code)
        {
            byte error;
            // A code must be exactly 17 characters; its content is not checked here.
            if (17 != code.Length)
                error = 0; // Syntax error
            else if (!wibu.IsPresent)
                error = 4; // No usb key
            else
                error = 2;

            licStatusService.SetStatus(error);
            if (error == 2) // Good Syntax
                SendTryCode(code);
        }

        private void OnWibuInfoChanged()
        {
            // Called when options code or text change; clearing optionCodeSent lets the next
            // transmission key send the new values.
            optionsService.WibuPresent = wibu.IsPresent;
            optionCodeSent = false;
            SetDeviceName();
        }

        /// <summary>
        /// E.g. a present key with serial 12345 gives "LicenceKey (12345)"; an absent one gives
        /// "LicenceKey (12345 - not connected)" using the serial given to the constructor.
        /// </summary>
        private void SetDeviceName()
        {
            string fro;
            if (wibu.IsPresent)
                fro = string.Format("{0}", wibu.WibuInfo.TorvavelSerialNumber);
            else
                fro = string.Format("{0} - not connected", wibu.TorvavelSerialNumber);
            DeviceVersion.Name = string.Format("{0} ({1})", deviceName, fro);
        }

        void transmitionKey_MessageReceived(object sender, LnMessageHandlerArgs msg)
        {
            lock (lockObject)
            {
                // The key is kept for later try and revert sends and triggers a send right away
                // under the same lock.
                transmitionKey = msg.Message.Data.ToArray();
                SendOptionCode();
            }
        }

        private void SendOptionCode()
        {
            try
            {
                // Avoids a second transfer while one runs or after one succeeded.
                if (optionCodeSent || optionCodeSender.ReturnCode == ReturnCode.Running)
                    return;
                // Two random bytes, value 0 to 65534, start the block.
                byte[] rand = BitConverter.GetBytes((ushort)random.Next(65535));
                WibuInfo wibuInfo = wibu.WibuInfo;
                // A pending try code replaces the key's own options text.
                string optionsText = tryCode ?? wibuInfo.OptionText;
                byte[] optionCode = Encode(transmitionKey, GetOptionCode(rand, wibuInfo.TorvavelSerialNumber, wibuInfo.OptionsCode, optionsText));
                optionCodeSender.Start(LM, LN_EXL_OPTIONCODE, optionCode);
            }
            catch (Exception e) { logger.Debug("SendOptionCode failed: " + e); }
        }

        private static string ToString(byte[] bytes)
        { return string.Join(", ", Array.ConvertAll<byte, string>(bytes, delegate(byte b) { return b.ToString("X2"); })); }

        void OptionCodeSender_OnFinished()
        {
            optionCodeSent = optionCodeSender.IsOk;
            ReadLicenceStatus();
        }

        /// <summary>
        /// Layout: rand (2 bytes as called), serial (4), options code (8), one length byte, then
        /// the text in code page 1252 with a trailing NUL. E.g. text "AB" gives length 3 and an
        /// 18-byte block; blank or whitespace-only text is sent as just the NUL, length 1.
        /// </summary>
        static byte[] GetOptionCode(IEnumerable<byte> rand, int torvavelSerialNumber, long optionsCode, string optionsText)
        {
            List<byte> optionCode = new List<byte>();
            optionCode.AddRange(rand);
            optionCode.AddRange(BitConverter.GetBytes(torvavelSerialNumber));
            optionCode.AddRange(BitConverter.GetBytes(optionsCode));
            string extOptionsText = optionsText.Trim() == string.Empty ? string.Empty : optionsText;
            byte[] coptionsText = encoding.GetBytes(extOptionsText + '\0');
            optionCode.Add((byte)coptionsText.Length);
            optionCode.AddRange(coptionsText);
            return optionCode.ToArray();
        }

        /// <summary>
        /// The transmission key is encrypted with extlic_code and the result is the key for the
        /// data, so both are needed to decode.
        /// </summary>
        static byte[] Encode(byte[] transmitionKey, byte[] data)
        {
            byte[] key1 = ZipCrypt.Encrypt(transmitionKey, extlic_code);
            return ZipCrypt.Encrypt(key1, data);
        }

        protected override void OnNodeTypeChanged(NodeTypeChangedArgs args)
        {
            base.OnNodeTypeChanged(args);
            // A real node type starts the ID service and arms the three receivers; losing the type
            // (255) clears optionCodeSent so the code is sent again after the next key.
            if (args.NodeInfo.NodeType != 255)
            {
                licenseIdService = new CheckLicenseIdService(this, wibu);
                licenseIdService.Start();
                ExpectLicList();
                ExpectTransmitionKey();
                ExpectLicenceCode();
            }
            else
                optionCodeSent = false;
        }

        void ExpectLicenceCode()
        {
            // Accepts licence codes from WinPcPrg nodes sent to the current node type with message
            // id 2.
            setLicenceCodeService = new BigDataReceiverAsync(this, "SET_LICCODE", WinPcPrgNode.NodeTypes, NodeType, LN_LM_SETLICCODE);
            setLicenceCodeService.BigDataFinished += SetLicenceCodeService_OnBigDataFinished;
            setLicenceCodeService.Start(false);
        }

        void ExpectTransmitionKey()
        {
            // The previous service is disposed so only one handles keys after a node type change.
            if (transmitionKeyService != null)
            {
                transmitionKeyService.Dispose();
                transmitionKeyService = null;
            }
            transmitionKeyService = new SimpleService(
              this, "TransmitionKey Service", new byte[] { 1 }, new byte[] { LN_EXL_TRANSMITIONKEY });
            transmitionKeyService.MessageReceived += transmitionKey_MessageReceived;
            transmitionKeyService.Start();
        }

        void ExpectLicList()
        {
            if (licListReceiver != null)
            {
                licListReceiver.Dispose();
                licListReceiver = null;
            }
            // Receives the list from LM with id 1 addressed to the current node type.
            licListReceiver = new BigDataReceiverAsync(this, "License list receiver", LM, NodeType, LN_LM_REQUESTLICLIST);
            licListReceiver.BigDataFinished += LicListReceiver_OnBigDataFinished;
            licListReceiver.Start(false);
        }

        void LicListReceiver_OnBigDataFinished(object sender, BigDataFinishedArgs args)
        {
            LicenceEntry[] lics;
            // A failed transfer or unparsable data keeps the previous list.
            if (args.Ok && ((lics = ParseLicenses(args.Data)) != null))
            {
                ConvertVisibility(lics);
                lock (lockObject)
                    licences = lics;
                // A new list makes the option code go out again with the next key.
                optionCodeSent = false;
            }
            ExpectLicList();
        }

        /// <summary>
        /// Replaces each entry with a copy whose usage is 1 for masks 8, 9, 15 and 21 and 0
        /// otherwise; the received usage is discarded.
        /// </summary>
        private static void ConvertVisibility(LicenceEntry[] licenses)
        {
            List<int> usages = new List<int>(new int[] { 1 << 8, 1 << 9, 1 << 15, 1 << 21 });
            for (int i = 0; i < licenses.Length; i++)
            {
                LicenceEntry licence = licenses[i];
                int usage = usages.Contains(1 << licence.Mask) ? 1 : 0;
                licenses[i] = new LicenceEntry(licence.Mask, licence.Data, licence.Name, licence.OrderNo, usage);
            }
        }

        /// <summary>
        /// Text format: "0", the count, one CR-terminated line per entry, then a NUL. E.g. one
        /// entry (8, 3, "A", "B", 1) gives "0\r1\r8,3,\"A\",\"B\",1\r\0".
        /// </summary>
        public static byte[] LicensesToBytes(LicenceEntry[] licences)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("0\r");
            sb.AppendFormat("{0}\r", licences.Length);
            foreach (LicenceEntry le in licences)
            {
                sb.AppendFormat("{0},{1},\"{2}\",\"{3}\",{4}\r", le.Mask, le.Data, le.Name, le.OrderNo, le.Usage);
            }
            sb.Append('\0');
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        public static LicenceEntry[] ParseLicenses(byte[] data)
        {
            List<LicenceEntry> licenses = new List<LicenceEntry>();
            try
            {
                string s = Encoding.ASCII.GetString(data);
                // For the example above the split yields four parts: "0", the count "1", the entry
                // line and the trailing NUL.
                string[] l = s.Split('\r');
                if (l.Length >= 2)
                {
                    int maxLines = int.Parse(l[1].Trim());
                    // The count must be below the parts minus two, so a part after the last CR
                    // must exist; otherwise an empty array, not null, is returned.
                    if (maxLines < (l.Length - 2))
                    {
                        // Lines that do not match are skipped; Usage takes exactly one digit.
                        Regex licExp = new Regex(@"(?<Mask>\d+),(?<Field>\d+),""(?<Name>.+)"",""(?<OrderNo>.+)"",(?<Usage>\d)");
                        for (int i = 0; i < maxLines; i++)
                        {
                            string line = l[i + 2];
                            Match match = licExp.Match(line);
                            if (match.Success)
                            {
                                int mask = int.Parse(match.Groups["Mask"].Value);
                                int field = int.Parse(match.Groups["Field"].Value);
                                string name = match.Groups["Name"].Value;
                                string orderNo = match.Groups["OrderNo"].Value;
                                int usage = int.Parse(match.Groups["Usage"].Value);
                                licenses.Add(new LicenceEntry(mask, field, name, orderNo, usage));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any parse error, e.g. a count that is not a number, yields null, which the list
                // receiver treats as failure.
                return null;
            }
            return licenses.ToArray();
        }

        static Predicate<LnMessage> IsMessage(byte sender, byte receiver, byte msgId)
        {
            return delegate(LnMessage msg)
            { return msg.Sender == sender && msg.Receiver == receiver && msg.MsgId == msgId; };
        }

        private void ReadLicenceStatus()
        {
            try
            {
                // Empty request with id 2 to LM; the answer is expected within one second.
                LnMessage req = new LnMessage(NodeType, LM, LN_EXL_LICCODEACKNOWLEDGE, new byte[0]);
                SimpleTransferAsync transfer = SimpleTransferAsync.Start(this, "LicCodeAcknowledge", req,
                  IsMessage(NodeType, LM, LN_EXL_LICCODEACKNOWLEDGE), TimeSpan.FromMilliseconds(1000));
                transfer.Finished += delegate { LicCodeAcknowledge_Finished(transfer); };
            }
            catch (Exception e) { logger.Debug(e); }
        }

        private void LicCodeAcknowledge_Finished(SimpleTransferAsync transfer)
        {
            try
            {
                byte ack;
                if (transfer.IsOk)
                {
                    // The first data byte is the acknowledge code.
                    ack = transfer.Reply.Data[0];
                    if (ack == 1) // Successful
                    {
                        if (tryCode != null)
                            wibu.WriteCode(tryCode, delegate(bool ok)
                            {
                                if (!ok)
                                    licStatusService.SetStatus(5);
                                tryCode = null;
                            });
                    }
                    else if (ack == 2)
                        RetryLicCodeAcknowledgeTransfer();
                    else
                        RevertOptionCode();
                    // Every ack value becomes the licence status: 2 polls again, any other value
                    // except 1 drops the try code and resends the key's own text.
                    licStatusService.SetStatus(ack);
                }
                else
                    RetryLicCodeAcknowledgeTransfer();
            }
            catch (Exception e) { logger.Debug(e); }
        }

        private void RetryLicCodeAcknowledgeTransfer()
        {
            // Polls again after 250 ms; also used when the transfer itself fails.
            Timer.Start(250, delegate { ReadLicenceStatus(); });
        }

        void SendTryCode(string code)
        {
            lock (lockObject)
            {
                tryCode = code;
                // Without a transmission key the code waits and goes out when the next key
                // arrives.
                if (transmitionKey != null)
                {
                    optionCodeSent = false;
                    SendOptionCode();
                }
            }
        }

        void RevertOptionCode()
        {
            lock (lockObject)
            {
                tryCode = null;
                optionCodeSent = false;
                SendOptionCode();
            }
        }

        public override string ToString()
        { return base.ToString() + " - " + wibu.WibuInfo.TorvavelSerialNumber; }

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first, then the cache's job queue is disposed.
            base.Dispose(disposing);
            wibu.Dispose();
        }

        public override string Name
        { get { return "External licence"; } }
    }
}
