using SYS = System;

namespace Foundation
{
    using System.Diagnostics;
    using System.Threading;
    
    /// <summary>
    /// Provides the methods to create a millisecond-based and 16-bit offset sequence of identifiers.
    /// </summary>
    public class TemporalSequence
    {
        private Stopwatch _timer;
        private ulong _startFrom;
        /// <summary>
        /// MaxValue marks that no identifier has been issued yet.
        /// </summary>
        private ulong _lastTimestamp = ulong.MaxValue;
        private ushort _lastOffset;

        public TemporalSequence() : this(DefaultEpoch) { }

        private object _syncRoot = new object();

        public static SYS.DateTime DefaultEpoch { get { return new SYS.DateTime(2018, 1, 1, 0, 0, 0, SYS.DateTimeKind.Utc); } }

        private SYS.DateTime _epoch = DefaultEpoch;
        /// <summary>
        /// Gets a value indicating the date-time point the sequence is based from.
        /// </summary>
        public SYS.DateTime Epoch { get { return _epoch; } }

        /// <summary>
        /// Initializes a new instance of the TemporalSequence class with the specified epoch date.
        /// </summary>
        /// <param name="epoch">The date-time of the millisecond element of the sequence.</param>
        public TemporalSequence(SYS.DateTime epoch)
        {
            _epoch     = epoch;
            // The epoch offset is read once from the wall clock; later times come from the
            // stopwatch, so clock changes do not move the sequence.
            _startFrom = (ulong)SYS.Math.Floor((SYS.DateTime.UtcNow - _epoch).TotalMilliseconds);
            _timer     = Stopwatch.StartNew();
        }

        /// <summary>
        /// Creates the next distributed identifier value.
        /// </summary>
        /// <param name="node">The node number to use.</param>
        public DistributedIdentifier Next(uint node)
        {
            NextParts(out ulong timestamp, out ushort offset);
            return new DistributedIdentifier
            {
                Node     = node,
                Sequence = timestamp,
                Offset   = offset
            };
        }

        /// <summary>
        /// Creates the next long value equivalent to a distributed identifier value with a node number of zero (0).
        /// </summary>
        public long Next()
        {
            NextParts(out ulong timestamp, out ushort offset);
            // The timestamp is cut to 47 bits so that the shifted result stays a positive long.
            return (((long)timestamp & 0x7FFFFFFFFFFFL) << 16) | offset;
        }

        /// <summary>
        /// Creates the next decimal value in the sequence for a given node.
        /// </summary>
        /// <param name="node">The node number to apply to the sequence value.</param>
        public decimal NextDecimal(uint node)
        {
            NextParts(out ulong timestamp, out ushort offset);
            return DistributedIdentifier.ToDecimal(node, timestamp, offset);
        }

        /// <summary>
        /// Creates the next sequence value in an equivalent format to a distirbuted identifier's parts.
        /// </summary>
        /// <param name="timestamp">The unsigned 48-bit sequence value of the next.</param>
        /// <param name="offset">The unsigned 16-bit offset value of the next.</param>
        public void NextParts(out ulong timestamp, out ushort offset)
        {
            lock (_syncRoot)
            {
                long elapsed = _timer.ElapsedMilliseconds;
                if(elapsed < 0)
                {
                    // A short negative reading is waited out, but only before the first identifier
                    // is issued.
                    if((elapsed < -10000) || (_lastTimestamp != ulong.MaxValue))
                    {
                        throw new SynchronizationLockException("The timers for the sequence is currently negative, process may need to be restarted.");
                    }
                }

                while(elapsed < 0)
                {
                    Thread.Sleep((int)System.Math.Abs(elapsed));
                    elapsed = _timer.ElapsedMilliseconds;
                }

                timestamp = (ulong)_timer.ElapsedMilliseconds;
                // A new millisecond resets the offset to zero; the same millisecond raises it by
                // one.
                if((timestamp != _lastTimestamp) || (_lastTimestamp == ulong.MaxValue))
                {
                    _lastTimestamp = timestamp;
                    offset = _lastOffset = 0;
                }
                else
                {
                    // Once 65536 identifiers share one millisecond, the call blocks until the next
                    // millisecond.
                    if(_lastOffset == ushort.MaxValue)
                    {
                        do
                        {
                            Thread.Sleep(1);
                            timestamp = (ulong)_timer.ElapsedMilliseconds;
                        } while (timestamp == _lastTimestamp);
                        _lastTimestamp = timestamp;
                        offset = _lastOffset = 0;
                    }
                    else
                    {
                        _lastOffset++;
                        offset = _lastOffset;
                    }
                }
            }

            // The epoch offset is added outside the lock; it is set once in the constructor and
            // never changes.
            timestamp = _startFrom + timestamp;
        }

        /// <summary>
        /// Converts an existing representation of an sequence value into its sequence (or millisecond) part, and its offset (or sub-millisecond) part.
        /// </summary>
        /// <param name="id">The sequence value to convert.</param>
        /// <param name="occurred">The date-time of the sequence (millisecond) value.</param>
        /// <param name="offset">The unsigned 16-bit offset (sub-millisecond) value.</param>
        public void GetParts(long id, out SYS.DateTime occurred, out ushort offset)
        {
            GetParts(id, out ulong timestamp, out offset);
            occurred = Epoch.AddMilliseconds(timestamp);
        }

        /// <summary>
        /// Converts an existing representation of an sequence value into its sequence (or millisecond) part, and its offset (or sub-millisecond) part.
        /// </summary>
        /// <param name="id">The sequence value to convert.</param>
        /// <param name="timestamp">The unsigned 48-bit sequence (millisecond) value.</param>
        /// <param name="offset">The unsigned 16-bit offset (sub-millisecond) value.</param>

        public static void GetParts(long id, out ulong timestamp, out ushort offset)
        {
            // This reverses the 48/16 split used by Next(); the timestamp is counted from the
            // epoch.
            timestamp = (ulong)id >> 16;
            offset = (ushort)(id & 0xFFFF);
        }
    }
}
