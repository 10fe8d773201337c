/*
 * Flags for read and write access. All is -1, so every bit is set, and None is zero.
 */
using System;
using Foundation.Collections;
using Foundation.Discovery;
using Foundation.Reflection;

namespace Foundation.Serialization
{
    [Flags]
    public enum DataAccessMode
    {
        All = -1,
        None = 0,

        Read       = (1 <<0),
        Write      = (1 <<1)
    }
}
