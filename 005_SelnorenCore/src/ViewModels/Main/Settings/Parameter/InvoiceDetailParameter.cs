/*
 * Wraps a single invoice object in a public field, with no logic of its own.
 */
using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.ViewModels.Main.Settings.Parameter
{
	public class InvoiceDetailParameter
	{
		public InvoiceObject InvoiceObject;
	}
}
