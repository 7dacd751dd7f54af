// Mono's runtime can crash when test classes load types on several threads at once: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
