// Tests share the engine stand-in's static host: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
