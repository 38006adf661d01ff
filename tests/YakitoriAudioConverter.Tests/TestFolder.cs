using System;
using System.IO;
using Xunit;

// Trns, AppOptions and the temp files are static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace YakitoriAudioConverter.Tests
{
    /// <summary>
    /// A fresh folder under the system temp folder, deleted on Dispose.
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        public string Path { get; private set; }

        public TestFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "yac-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string File(string name, byte[] data = null)
        {
            var path = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            if (data != null)
            {
                System.IO.File.WriteAllBytes(path, data);
            }
            return path;
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
