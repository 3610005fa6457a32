// Mono 6.8 can crash (SIGSEGV in a thread pool worker) when an app domain unloads while other tests run; several
// jobs unload domains (UnloadApp in 014 and 019, the script host of 003, the ASP.NET host of the SOAP stand-ins),
// so the suite's test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
