/*
 * Event data that carries one CreditScoreEnrollmentSignal, set at construction and still settable
 * afterwards.
 */
using System;
namespace RalreLia.CreditScore
{
    public class CreditScoreEnrollmentEventArgs : EventArgs
    {
        public CreditScoreEnrollmentSignal Signal { get; set; }

        public CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal signal)
        {
            Signal = signal;
        }
    }
}
