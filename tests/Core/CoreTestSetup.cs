// Shared set-up of the core-layer tests: they drive the engine stand-in's one frame loop, so they run one at a time from a clean scene.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    [CollectionDefinition("Core", DisableParallelization = true)]
    public class CoreCollection
    {
    }

    public abstract class CoreTestBase : IDisposable
    {
        protected CoreTestBase()
        {
            EngineLoop.Reset();
            EngineLoop.RethrowExceptions = true;
        }

        public virtual void Dispose()
        {
            EngineLoop.Reset();
        }

        // A Resources folder of its own holding the given files (path relative to Resources -> text).
        protected static string MakeResources(params (string path, string text)[] files)
        {
            string root = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"), "Resources");
            foreach (var file in files)
            {
                string full = Path.Combine(root, file.path);
                Directory.CreateDirectory(Path.GetDirectoryName(full));
                File.WriteAllText(full, file.text);
            }
            Directory.CreateDirectory(root);
            return root;
        }
    }
}
