using Xunit;

// Windows Forms wants one thread: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
