using System.Collections.Generic;

namespace Foundation.Data.Profiling
{
	/// <summary>Contains a collection of profilers to manage, just a simple add, remove system.</summary>
	public class QueryProfilerCollection : List<IQueryProfiler>
	{
		/// <summary>Default profiling system for queries.</summary>
		internal static QueryProfilerCollection CreateDefaultProfile()
		{
			// Holds the profiler that is Current at this moment; replacing Current later does not
			// change this collection.
			return new QueryProfilerCollection()
			{
				//Adds the default health profiler used for collecting simple statistics on queries.
				QueryHealthProfiler.Current,
			};
		}
	}
}
