/*
 * Base for API clients, holding the page that their requests report to.
 */
using Xamarin.Forms;

namespace RalreLia.Services
{
	abstract class ApiClientBase
	{
		public Page Caller { get; protected set; }
	}
}
