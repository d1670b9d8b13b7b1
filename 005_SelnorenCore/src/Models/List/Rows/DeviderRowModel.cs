/*
 * Holds no data or behaviour; only the row's type sets it apart from other rows.
 */
namespace Selnoren.Core.Models.List.Rows
{
	public class DeviderRowModel : BaseModel
	{
		public DeviderRowModel()
		{
		}
	}
}
