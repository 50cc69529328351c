using Xunit;

// Auth, Session and the app share one static service container, so tests that register services
// in it must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
