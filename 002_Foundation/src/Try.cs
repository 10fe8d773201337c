/*
 * Carries an operation's outcome as a success flag, a result and optional anomaly messages. It
 * converts implicitly from a result, and to bool and to the result type. A null Try converts to
 * false and to default(TResult), so callers can test it directly in a condition.
 */
using Foundation.ServiceModel;
using System.Collections.Generic;

namespace Foundation
{

    public class Try<TResult>
    {
        public static Try<TResult> Failed { get { return new Try<TResult>(false, default); } }

        public Try() { }
        public Try(TResult result)
        {
            Success = true;
            Result = result;
        }
        public Try(bool success, TResult result = default)
        {
            Success = success;
            Result = result;
        }
        public Try(IAnomalyDetail anomaly)
        {
            Success = false;
            Messages = new AnomalyDetailCollection { anomaly };
        }
        public Try(IEnumerable<IAnomalyDetail> anomalies)
        {
            // An existing collection is kept by reference. Success is derived from the messages,
            // so null or empty anomalies count as success.
            if (anomalies is IAnomalyDetailCollection col) { Messages = col; }
            else if (anomalies != null) { Messages = new AnomalyDetailCollection(anomalies); }
            Success = Messages == null || ((ICollection<IAnomalyDetail>)Messages).Count == 0;
        }

        public bool Success { get; set; }
        public TResult Result { get; set; }

        public IAnomalyDetailCollection Messages { get; set; }

        /// <summary>
        /// Hands out Result even on failure, so callers must check the return value first.
        /// </summary>
        public bool To(out TResult result)
        {
            result = Result;
            return Success;
        }

        public static implicit operator Try<TResult>(TResult right) => new Try<TResult>(right);
        public static implicit operator bool(Try<TResult> right) => (right == null) ? false : right.Success;
        public static implicit operator TResult(Try<TResult> right) => (right == null) ? default : right.Result;
    }

}
