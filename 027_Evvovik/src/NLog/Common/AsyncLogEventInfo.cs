namespace NLog.Common
{
    //
    // Summary:
    //     Asynchronous log event which combines LogEventInfo
    //     and AsyncContinuation.
    internal struct AsyncLogEventInfo
    {
        //
        // Summary:
        //     Initializes a new instance of the AsyncLogEventInfo
        //     structure.
        //
        // Parameters:
        //   logEvent:
        //     The log event.
        //
        //   continuation:
        //     The continuation.
        public AsyncLogEventInfo(LogEventInfo logEvent, AsyncContinuation continuation)
            : this()
        {
            LogEvent = logEvent;
            // Continuation stays settable inside the assembly. Because this is a struct, setting
            // it changes only the copy it is set on.
            Continuation = continuation;
        }

        //
        // Summary:
        //     Gets the log event.
        public LogEventInfo LogEvent { get; private set; }
        //
        // Summary:
        //     Gets the continuation.
        public AsyncContinuation Continuation { get; internal set; }


        public static bool operator ==(AsyncLogEventInfo eventInfo1, AsyncLogEventInfo eventInfo2)
        {
            // Equality is by reference identity of both members, not by the contents of the log
            // event.
            return object.ReferenceEquals(eventInfo1.Continuation, eventInfo2.Continuation) && object.ReferenceEquals(eventInfo1.LogEvent, eventInfo2.LogEvent);
        }
        public static bool operator !=(AsyncLogEventInfo eventInfo1, AsyncLogEventInfo eventInfo2)
        {
            return !object.ReferenceEquals(eventInfo1.Continuation, eventInfo2.Continuation) || !object.ReferenceEquals(eventInfo1.LogEvent, eventInfo2.LogEvent);
        }
        //
        // Summary:
        //     Compares the specified instance with another.
        //
        // Parameters:
        //   obj:
        //     The other object.
        //
        // Returns:
        //     Result of the comparison.
        public override bool Equals(object obj)
        {
            var eventInfo = (AsyncLogEventInfo)obj;
            return this == eventInfo;
        }
        public override int GetHashCode()
        {
            // Reference-equal members give equal hashes, so values that are equal under == hash
            // alike.
            return LogEvent.GetHashCode() ^ Continuation.GetHashCode();
        }
    }

}
