/*
 * Async hooks around a service client task: before it runs, after it returns a response, and when
 * it throws. Each hook yields a Try of the response. TAnomaly must be a response type that carries
 * anomalies and has a parameterless constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
namespace Foundation.ServiceModel
{
    public interface IServiceClientAsyncEvents
    {
        Task<Try<TResponse>> BeforeTaskExecutionAsync<TResponse, TAnomaly>(Object behavior) where TAnomaly : TResponse, IAnomalyContainer, new();
        Task<Try<TResponse>> AfterTaskExecutionAsync<TResponse, TAnomaly>(Object behavior, TResponse response) where TAnomaly : TResponse, IAnomalyContainer, new();
        Task<Try<TResponse>> OnTaskExceptionAsync<TResponse, TAnomaly>(Object behavior, Exception thrown) where TAnomaly : TResponse, IAnomalyContainer, new();
    }
}
