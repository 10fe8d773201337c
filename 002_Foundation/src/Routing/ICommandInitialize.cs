/*
 * Lets a command receive its argument list through Initialize.
 */
using System.Collections.Generic;

namespace Foundation.Routing {
    public interface ICommandInitialize
    {
        void Initialize(IList<object> args);
    }
}
