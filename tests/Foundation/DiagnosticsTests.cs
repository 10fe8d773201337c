/*
 * Records four requests with outcomes on a HealthMonitor and checks the counts and durations it
 * rolls up.
 */
using System;
using Foundation.Diagnostics;
using Xunit;

namespace Tests.Foundation
{
    public class DiagnosticsTests
    {
        [Fact]
        public void MonitorRollsUpRequestsAndOutcomes()
        {
            var monitor = new HealthMonitor();
            for (var i = 0; i < 4; i++)
            {
                monitor.LogRequest();
                // Only the fourth iteration (i == 3) fails. The durations run 10, 20, 30 and 40
                // ms, so the longest, and also the last, is 40 ms.
                monitor.LogOutcome(i != 3, TimeSpan.FromMilliseconds(10 * (i + 1)));
            }

            var profile = monitor.Rollup();
            // The test reads index 1 of the rolled-up samples as the last-minute window.
            var lastMinute = profile.Samples[1];

            Assert.Equal(4, lastMinute.Requests);
            Assert.Equal(3, lastMinute.Successful);
            Assert.Equal(1, lastMinute.Failed);
            Assert.Equal(TimeSpan.FromMilliseconds(40), lastMinute.LongestDuration);
            Assert.Equal(TimeSpan.FromMilliseconds(40), profile.LastDuration);
        }
    }
}
