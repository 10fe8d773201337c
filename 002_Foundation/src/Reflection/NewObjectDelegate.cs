/*
 * Factory callback that returns a new object and takes no arguments.
 */
namespace Foundation.Reflection {
    public delegate object NewObjectDelegate();
}
