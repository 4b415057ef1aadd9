using Xunit;

// The protocol classes are singletons shared by every test, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
