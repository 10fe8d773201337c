/*
 * Read-only sample serialized as "sample": counts of requests, successes and failures, total,
 * longest, shortest and average durations, and a decimal failure rate.
 */
using System;
using Foundation.Serialization;

namespace Foundation.Diagnostics {
    [DataObject("sample")]
    public interface IHealthProfileSample
    {
        TimeSpan Mark { get; }
        int Requests { get; }
        int Successful { get; }
        int Failed { get; }
        TimeSpan TotalDuration { get; }
        TimeSpan LongestDuration { get; }
        TimeSpan ShortestDuration { get; }
        TimeSpan AverageDuration { get; }
        decimal FailureRate { get; }
    }
}
