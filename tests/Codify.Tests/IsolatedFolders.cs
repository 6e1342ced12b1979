using System;
using System.IO;
using Xunit;

// The tests share G's settings and log, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Codify.Tests
{
    /// <summary>
    /// Points Mono's ApplicationData and LocalApplicationData at a new temporary folder before any
    /// test touches them, so tests never read or write the user's own settings and passwords.
    /// </summary>
    public abstract class IsolatedFolders
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "codify-tests-" + Guid.NewGuid().ToString("N"));

        static IsolatedFolders()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
        }
    }
}
