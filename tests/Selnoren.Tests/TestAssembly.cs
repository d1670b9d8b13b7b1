using Xunit;

// The app keeps its IoC container, settings and console in process-wide state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
