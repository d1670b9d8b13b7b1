using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Selnoren.Droid.Shared;

namespace Selnoren.Walstroom.Android
{
    /// <summary>
    /// The app's MvvmCross setup: BaseSetup with Selnoren.Core.App. The screens live in
    /// Selnoren.Droid.Shared, next to BaseSetup, so views are looked up there as well.
    /// </summary>
    public class Setup : BaseSetup
    {
        protected override IEnumerable<Assembly> AndroidViewAssemblies => base.AndroidViewAssemblies.Append(typeof(BaseSetup).Assembly);

        public override IEnumerable<Assembly> GetViewAssemblies()
        {
            return base.GetViewAssemblies().Append(typeof(BaseSetup).Assembly);
        }
    }
}
