/*
 * Exposes an InvoiceObject's number, date, localized status and a status colour for an invoice
 * list row, with the click command supplied at construction.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Extensions;
using System.Drawing;
using System.Windows.Input;

namespace Selnoren.Core.Models.List.Rows
{
	public class InvoiceRowModel
	{
		public InvoiceObject InvoiceObject { get; }

		public InvoiceRowModel(InvoiceObject invoiceObject, ICommand clickCommand)
		{
			InvoiceObject = invoiceObject;
			ClickCommand = clickCommand;
		}

		public string InvoiceNumber => InvoiceObject.Number;
		/// <summary>
		/// Shows day, month and year only, without the time.
		/// </summary>
		public string Date => InvoiceObject.DateTime.ToString("dd-MM-yyyy");

		public string StatusLabel => "Status".Localize();
		public string Status => InvoiceObject.ReceivableStatus.Translation;
		/// <summary>
		/// Completed, Expired and Cancelled statuses show red. Every other status, including any
		/// not listed here, shows green.
		/// </summary>
		public Color StateColor => InvoiceObject.ReceivableStatus.ValueEnum == InvoiceReceivableStatus.Completed ||
								   InvoiceObject.ReceivableStatus.ValueEnum == InvoiceReceivableStatus.Expired ||
								   InvoiceObject.ReceivableStatus.ValueEnum == InvoiceReceivableStatus.Cancelled ? Color.Red : Color.Green;

		public ICommand ClickCommand { get; set; }
	}
}
