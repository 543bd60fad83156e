using System.ComponentModel;
using System.IO;
using TALLENEX.Interfaces;
using Xunit;

namespace Tests
{
    public class PluginTests
    {
        [Fact]
        public void MissingFolderOrDllLeavesThePlugInUnloaded()
        {
            string emptyFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(emptyFolder);
            foreach (string folder in new[] { emptyFolder + "-missing", emptyFolder })
            {
                var plugin = new Plugin(folder, "TALLENEX.StruCam");
                Assert.False(plugin.PostProcessedLoaded);
                Assert.False(plugin.RunCmd(this, new DoWorkEventArgs(null)));
                Assert.False(plugin.RunOptions(this, new DoWorkEventArgs(null)));
                Assert.Equal(string.Empty, plugin.Version());
                Assert.Equal(string.Empty, plugin.Title());
            }
        }
    }
}
