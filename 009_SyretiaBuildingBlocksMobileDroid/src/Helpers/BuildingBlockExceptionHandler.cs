using System;

namespace Syretia.BuildingBlocks.Mobile.Droid.Helpers
{
    /// <summary>
    /// Hands errors that the building blocks catch to whoever listens, such as the application.
    /// </summary>
    public class BuildingBlockExceptionHandler
    {
        public static BuildingBlockExceptionHandler Instance { get; } = new BuildingBlockExceptionHandler();

        public event EventHandler<Exception> ExceptionLog;

        private BuildingBlockExceptionHandler()
        {
        }

        public void LogException(object sender, Exception exception)
        {
            ExceptionLog?.Invoke(sender, exception);
        }
    }
}
