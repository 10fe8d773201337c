// Stand-in for the crash and analytics SDK's entry point (see README): records which services were
// started; nothing leaves the process.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly object Gate = new object();
        static readonly List<Type> StartedServices = new List<Type>();

        /// <summary>
        /// Starts each service once; a service started again stays as it is. The app secret is not
        /// kept, as there is no service to send it to.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (Gate)
            {
                foreach (var service in services)
                {
                    if (service != null && !StartedServices.Contains(service))
                        StartedServices.Add(service);
                }
            }
        }

        public static void SetUserId(string userId)
        {
        }

        internal static bool IsStarted(Type service)
        {
            lock (Gate) return StartedServices.Contains(service);
        }
    }
}
