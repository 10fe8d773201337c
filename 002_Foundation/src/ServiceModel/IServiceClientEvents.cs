/*
 * Synchronous hooks before, after and on exception of a service client task. Each returns a
 * Boolean and hands back a response through an out parameter, with the same TAnomaly constraint as
 * the async hooks.
 */
using System;
using System.Collections.Concurrent;

namespace Foundation.ServiceModel
{
    public interface IServiceClientEvents
    {
        Boolean BeforeTaskExecution<TResponse, TAnomaly>(Object behavior, out TResponse response) where TAnomaly : TResponse, IAnomalyContainer, new();
        Boolean AfterTaskExecution<TResponse, TAnomaly>(Object behavior, TResponse response, out TResponse changeTo) where TAnomaly : TResponse, IAnomalyContainer, new();
        Boolean OnTaskException<TResponse, TAnomaly>(Object behavior, Exception thrown, out TResponse response) where TAnomaly : TResponse, IAnomalyContainer, new();
    }
}
