/*
 * Base shared by the view kinds here, adding nothing to DocumentComponent.
 */
using Xamarin.Forms;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Views
{
	public abstract class ViewBase : DocumentComponent
	{
	}
}
