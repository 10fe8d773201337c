/*
 * Contract exposing the dependencies a container holds; the sequence may include nulls.
 */
namespace Foundation
{
    using System.Collections.Generic;

    public interface IDependencyContainer
    {
        IEnumerable<object?> GetContainerDependencies();
    }
}
