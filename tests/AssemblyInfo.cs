using Xunit;

// The engine stand-in, the server's fixed ports and the game's managers are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
