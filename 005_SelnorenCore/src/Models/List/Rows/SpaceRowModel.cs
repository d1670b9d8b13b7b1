/*
 * Row model with no state of its own beyond BaseModel.
 */
using Selnoren.Core.Models.List.Rows.Interfaces;

namespace Selnoren.Core.Models.List.Rows
{
    public class SpaceRowModel : BaseModel
    {
        public SpaceRowModel()
        {
        }
    }
}
