/*
 * Turns a byte stream into framed messages and queues one event for each complete frame or error.
 * Each byte goes through Add, which dispatches on a three-state machine. A frame opens with '1',
 * closes with '2', and uses 0x1b as an escape. When a frame closes, its last byte is taken as a
 * CRC over the bytes before it. Every outcome is queued as an LnDecoderEvent. Callers check Count
 * and then Dequeue.
 */
using System.Collections;
using Torvavel.LocalNetV3.Shared.Algorithms;

namespace Torvavel.LocalNetV3.Shared {
    internal class LnMessageDecoder {
        private enum State {
            Start = 0,
            Data = 1,
            Escape
        };

        /// <summary>
        /// Number of unescaped bytes collected for the current frame, including the trailing CRC
        /// byte.
        /// </summary>
        private int index;
        private State state;
        /// <summary>
        /// Snapshot of the collected bytes, or null when none were appended. It is read inside
        /// enqueue, so every enqueue has to run before Restart sets index back to 0.
        /// </summary>
        private LnMessage message {
            get {
                LnMessage msg = null;
                if (index > 0) {
                    msg = new LnMessage(data, 0, index - 1);
                }
                return msg;
            }
        }
        /// <summary>
        /// The queue is non-generic, so Dequeue casts each item back to LnDecoderEvent.
        /// </summary>
        private readonly Queue queue = new Queue();

        /// <summary>
        /// A frame may hold at most 14 unescaped bytes, CRC included. One more byte raises
        /// LengthError in Append.
        /// </summary>
        private byte[] data = new byte[14];

        public LnMessageDecoder() {
            Restart();
        }

        public void AddRange(byte[] data, int offset, int count) {
            for (int i = 0; i < count; i++) {
                Add(data[offset + i]);
            }
        }

        public void AddRange(byte[] data) {
            AddRange(data, 0, data.Length);
        }

        public void Add(byte data) {
            switch (state) {
                case State.Start:
                    StateStart(data);
                    break;
                case State.Data:
                    StateData(data);
                    break;
                case State.Escape:
                    StateEscape(data);
                    break;
            }
        }

        public int Count {
            get {
                return queue.Count;
            }
        }

        /// <summary>
        /// Queue.Dequeue throws InvalidOperationException when the queue is empty, so check Count
        /// first.
        /// </summary>
        public LnDecoderEvent Dequeue() {
            return (LnDecoderEvent)queue.Dequeue();
        }

        private void enqueue(LnDecoderEvent.Events e) {
            queue.Enqueue(new LnDecoderEvent(e, message));
        }

        private void StateStart(byte b) {
            if (b == '1') {
                state = State.Data;
            } else {
                enqueue(LnDecoderEvent.Events.SyncError);
            }
        }

        private void StateData(byte b) {
            if (b == 0x1b) {
                state = State.Escape;
            } else if (b == '1') {
                enqueue(LnDecoderEvent.Events.EscapeError);
                Restart();
            } else if (b == '2') {
                // A frame needs at least two payload bytes plus the CRC.
                if (index < 3) {
                    enqueue(LnDecoderEvent.Events.LengthError);
                } else {
                    // Example: the bytes '1', 0x05, 0x1b, 28, c, '2' leave data = {0x05, '1', c}
                    // and index = 3. The CRC is then computed over the first 2 bytes and compared
                    // with c.
                    byte msgCrc = data[index - 1];
                    if (CheckCrc(msgCrc, data, index - 1)) {
                        enqueue(LnDecoderEvent.Events.NewMessage);
                    } else {
                        enqueue(LnDecoderEvent.Events.CrcError);
                    }
                }
                Restart();
            } else {
                Append(b);
            }

        }
        /// <summary>
        /// Only three escape codes are valid. 0x1b gives a literal 0x1b, 28 gives '1', and 29 gives
        /// '2'. Any other byte drops the frame.
        /// </summary>
        private void StateEscape(byte b) {
            state = State.Data;
            if (b == 0x1b) {
                Append(0x1b);
            } else if (b == 28) {
                Append((byte)'1');
            } else if (b == 29) {
                Append((byte)'2');
            } else {
                enqueue(LnDecoderEvent.Events.EscapeError);
                Restart();
            }
        }

        private void Restart() {
            state = State.Start;
            index = 0;
        }

        private void Append(byte b) {
            if (index >= data.Length) {
                enqueue(LnDecoderEvent.Events.LengthError);
                Restart();
                return;
            }
            data[index] = b;
            index++;
        }

        private bool CheckCrc(byte msgCrc, byte[] data, int length) {
            byte crc = Crc8.GetCrc(data, length);
            return crc == msgCrc;
        }
    }
}
