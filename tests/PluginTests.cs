/*
 * Checks the Plugin loader and the post-processor it loads. When the folder or the DLL is missing,
 * Plugin stays unloaded and answers each call with false or an empty string instead of throwing.
 * PostProcessorPlugInTests load the plug-in from the test output folder and listen on its
 * OutputTextEvent and ProgressEvent. They run RunCmd with an ObjectOptions holding two marks, then
 * check the .cam files, the messages and the last progress value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Examples;
using TALLENEX.Interfaces;
using TALLENEX.StruCam;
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
            // The first path is never created and the second exists but is empty, so both a
            // missing folder and a missing DLL are covered.
            foreach (string folder in new[] { emptyFolder + "-missing", emptyFolder })
            {
                var plugin = new Plugin(folder, "TALLENEX.StruCam");
                Assert.False(plugin.PostProcessedLoaded);
                // RunCmd and RunOptions return false on an unloaded plug-in even with a null
                // argument.
                Assert.False(plugin.RunCmd(this, new DoWorkEventArgs(null)));
                Assert.False(plugin.RunOptions(this, new DoWorkEventArgs(null)));
                Assert.Equal(string.Empty, plugin.Version());
                Assert.Equal(string.Empty, plugin.Title());
            }
        }

        [Fact]
        public void LoadsFromAFolderGivenRelativeToTheCurrentOne()
        {
            // The trailing "/" makes MakeRelativeUri treat the current directory as a folder
            // rather than a file. UnescapeDataString turns escapes such as %20 back into
            // characters before the path is used.
            string relative = new Uri(Environment.CurrentDirectory + "/").MakeRelativeUri(new Uri(AppDomain.CurrentDomain.BaseDirectory)).ToString();
            var plugin = new Plugin(Path.Combine(".", Uri.UnescapeDataString(relative)), "TALLENEX.StruCam");
            // LoadError is shown as the failure message when loading fails.
            Assert.True(plugin.PostProcessedLoaded, plugin.LoadError);
        }
    }

    public class PostProcessorPlugInTests
    {
        /// <summary>
        /// The caller passes in the progress list so it can inspect it afterwards. A null plate
        /// falls back to Pieces.Plate().
        /// </summary>
        private static List<string> Run(string outputDirectory, List<int> progress, Piece plate = null)
        {
            var plugin = new Plugin(AppDomain.CurrentDomain.BaseDirectory, "TALLENEX.StruCam");
            var texts = new List<string>();
            plugin.InternalPlugIn.OutputTextEvent += (sender, e) => texts.Add(e.Text);
            plugin.InternalPlugIn.ProgressEvent += (sender, e) => progress.Add(e.Porcentage);
            var options = new ObjectOptions
            {
                OutputDirectory = outputDirectory,
                MarkRecordList = new List<MarkRecord>
                {
                    new MarkRecord { Mark = "B1", Piece = Pieces.Beam() },
                    new MarkRecord { Mark = "P1", Piece = plate ?? Pieces.Plate() }
                }
            };
            // RunCmd returns true even when marks fail, because failures are counted and reported
            // as messages.
            Assert.True(plugin.RunCmd(null, new DoWorkEventArgs(options)));
            return texts;
        }

        [Fact]
        public void RunCmdWritesACamFilePerMarkAndReports()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var progress = new List<int>();
            List<string> texts = Run(folder, progress);

            foreach (string mark in new[] { "B1", "P1" })
            {
                // The first line of each .cam file names its mark followed by a space.
                Assert.Contains("Mark : " + mark + " ", File.ReadAllLines(Path.Combine(folder, mark + ".cam"))[0]);
                Assert.Contains("Processing Mark " + mark, texts);
            }
            Assert.Contains("No errors or warnings found", texts);
            // The last message is "Processing complete" and the last progress value is 100.
            Assert.Equal("Processing complete", texts[texts.Count - 1]);
            Assert.Equal(100, progress[progress.Count - 1]);
        }

        [Fact]
        public void MissingOutputDirectoryCountsEveryMarkAsAnError()
        {
            // The output directory is never created, so both marks fail and each error message
            // starts with the mark and ": ".
            List<string> texts = Run(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), new List<int>());

            Assert.Contains("Number of errors found: 2", texts);
            Assert.Equal(2, texts.FindAll(text => text.StartsWith("B1: ") || text.StartsWith("P1: ")).Count);
        }

        [Fact]
        public void MarkThatFailsWhileWritingIsAnErrorAndLeavesNoFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Piece plate = Pieces.Plate();
            // With its section parameters cleared, P1 fails while being written. B1 is still
            // written, and no partial P1.cam is left behind.
            plate.Section.Parameters.Clear();
            List<string> texts = Run(folder, new List<int>(), plate);

            Assert.Contains("Number of errors found: 1", texts);
            Assert.Contains(texts, text => text.StartsWith("P1: CAM file not written: "));
            Assert.True(File.Exists(Path.Combine(folder, "B1.cam")));
            Assert.False(File.Exists(Path.Combine(folder, "P1.cam")));
        }
    }
}
