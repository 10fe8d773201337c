/*
 * Discoverable service exposing health profiles per service and per operation, plus a system
 * profile of a service's operations. Each query has a WithSamples twin that takes an optional
 * sample rate and start time.
 */
using System;
using Foundation.Diagnostics;
using Foundation.Discovery;
using Foundation.Documentation;

namespace Foundation.Routing.Performance
{
    [ServiceDiscovery("Foundation.Routing.Performance", DefaultType = typeof(ApiPerformanceService))]
    public interface IApiPerformanceService
    {
        IHealthProfileCollection ListServices();
        /// <summary>
        /// rate and since both default to null, so either can be omitted.
        /// </summary>
        IHealthProfileCollection ListServicesWithSamples(ProfileSampleRate? rate = default, DateTime? since = default);
        
        IHealthProfile GetService(string service);
        IHealthProfile GetServiceWithSamples(string service, ProfileSampleRate? rate = default, DateTime? since = default);

        ISystemProfile GetServiceOperations(string service);
        ISystemProfile GetServiceOperationsWithSamples(string service, ProfileSampleRate? rate = default, DateTime? since = default);

        IHealthProfile GetOperation(string service, string operation);
        IHealthProfile GetOperationWithSamples(string service, string operation, ProfileSampleRate? rate = default, DateTime? since = default);
    }
}
