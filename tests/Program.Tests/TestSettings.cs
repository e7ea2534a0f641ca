// The tests share the platform's one Core.Instance (its connections, orders and loggers), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
