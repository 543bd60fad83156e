/*
 * Acts as the host of each part, chosen by the first argument: Main dispatches to one runner, and
 * that runner's return value is the process exit code. The codes are 0 for success, 1 for a failed
 * run and 2 from Usage. The strucam runner loads the plug-in, hooks its text and progress events
 * to the console, and runs it on Plugin's static background worker. The main thread blocks on an
 * event until that worker completes. The options runner calls the plug-in's options entry directly
 * on the calling thread. The solidworks runner builds a part or an assembly from STL files,
 * connects the add-in, clicks its export item and disconnects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using LorviVia.BIMReview.SolidWorks2013Addin;
using SolidWorks.Interop.sldworks;
using TALLENEX.Interfaces;
using TALLENEX.StruCam;

namespace Examples
{
    /// <summary>
    /// Plays the host of each part: `strucam OUTDIR` runs the post-processor plug-in on two pieces,
    /// `strucam-options` opens its options window, `solidworks A.stl [B.stl ...]` plays SolidWorks
    /// with the stand-in and clicks the add-in's export.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the main thread in a single-threaded apartment, which window and COM interop code
        /// requires of the thread that calls it.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // With no arguments the verb is empty, so it falls to the default case and prints
            // usage.
            string verb = args.Length > 0 ? args[0] : string.Empty;
            switch (verb)
            {
                case "strucam":
                    // Exactly one further argument, the output folder, is required. For example,
                    // "strucam out extra" has three arguments, so it prints usage and returns 2.
                    return args.Length == 2 ? RunStruCam(args[1]) : Usage();
                case "strucam-options":
                    return RunStruCamOptions();
                case "solidworks":
                    // Every argument after the verb is passed on as an STL path, and at least one
                    // is required.
                    return args.Length > 1 ? RunSolidWorks(args.Skip(1).ToArray()) : Usage();
                default:
                    return Usage();
            }
        }

        /// <summary>
        /// Returns 2, which keeps bad arguments apart from failed runs, which return 1.
        /// </summary>
        private static int Usage()
        {
            Console.Error.WriteLine("usage: Examples.exe strucam OUTDIR | strucam-options | solidworks A.stl [B.stl ...]");
            return 2;
        }

        /// <summary>
        /// Loads the post-processor from this program's folder by its role, as a host does.
        /// </summary>
        private static Plugin LoadStruCam()
        {
            // The app domain's base directory is this program's folder, so the plug-in is found
            // beside the executable whatever the current directory is.
            var plugin = new Plugin(AppDomain.CurrentDomain.BaseDirectory, "TALLENEX.StruCam");
            Console.WriteLine("Plug-in: " + plugin.Title() + " " + plugin.Version());
            return plugin;
        }

        /// <summary>
        /// Builds the input both StruCam runners hand to the plug-in. It pairs marks B1 and P1 with
        /// a beam and a plate from Pieces, under the model name and the given output folder.
        /// </summary>
        private static ObjectOptions Options(string outputDirectory)
        {
            return new ObjectOptions
            {
                ModelName = "Example",
                OutputDirectory = outputDirectory,
                MarkRecordList = new List<MarkRecord>
                {
                    new MarkRecord { Mark = "B1", Piece = Pieces.Beam() },
                    new MarkRecord { Mark = "P1", Piece = Pieces.Plate() }
                }
            };
        }

        private static int RunStruCam(string outputDirectory)
        {
            Plugin plugin = LoadStruCam();
            // If loading failed, LoadError is printed and the run stops before any handler is
            // hooked or work starts.
            if (!plugin.PostProcessedLoaded)
            {
                Console.Error.WriteLine("Plug-in not loaded " + plugin.LoadError);
                return 1;
            }
            // The handlers are attached before the worker starts, so nothing written or reported
            // during the run is missed.
            plugin.InternalPlugIn.OutputTextEvent += (sender, e) => Console.WriteLine(e.Text);
            plugin.InternalPlugIn.ProgressEvent += (sender, e) => Console.WriteLine("Progress: " + e.Porcentage + "%");

            // RunWorkerAsync returns at once, so the main thread waits here; otherwise Main would
            // return before the work finished. A console thread has no synchronization context, so
            // BackgroundWorker raises RunWorkerCompleted on a pool thread, and blocking here
            // cannot deadlock.
            var finished = new ManualResetEvent(false);
            // BackgroundWorker catches an exception thrown in DoWork and passes it to
            // RunWorkerCompleted as e.Error. It reaches the exit code only through this variable.
            Exception error = null;
            Plugin.PostProcessorWorker.DoWork += (sender, e) => plugin.RunCmd(sender, e);
            Plugin.PostProcessorWorker.RunWorkerCompleted += (sender, e) => { error = e.Error; finished.Set(); };
            // GetFullPath resolves a relative argument against the current directory now, so the
            // plug-in receives an absolute folder.
            Plugin.PostProcessorWorker.RunWorkerAsync(Options(Path.GetFullPath(outputDirectory)));
            finished.WaitOne();
            if (error != null)
            {
                Console.Error.WriteLine(error);
                return 1;
            }
            return 0;
        }

        private static int RunStruCamOptions()
        {
            Plugin plugin = LoadStruCam();
            // No worker is used here. The options travel as the Argument of a hand-built
            // DoWorkEventArgs, and the plug-in's answer comes back in its Result.
            var e = new DoWorkEventArgs(Options(Directory.GetCurrentDirectory()));
            // The sender is null because no worker is involved. A false return exits with 1 before
            // the result is printed.
            if (!plugin.RunOptions(null, e))
            {
                return 1;
            }
            Console.WriteLine("Options window closed with " + e.Result);
            return 0;
        }
    
        /// <summary>
        /// Opens one STL file as a part, or several as an assembly of them, connects the add-in as
        /// SolidWorks does and clicks its menu item.
        /// </summary>
        private static int RunSolidWorks(string[] stlFiles)
        {
            ModelDoc2 document;
            // A single file is opened as a part on its own. Two or more files each become a
            // component of one new assembly.
            if (stlFiles.Length == 1)
            {
                document = PartDoc.OpenStl(stlFiles[0]);
            }
            else
            {
                var assembly = new AssemblyDoc("Assembly");
                foreach (string stlFile in stlFiles)
                {
                    // The nine values are an identity rotation and the zero-filled array is a zero
                    // translation, so every part is placed at the origin unrotated.
                    assembly.AddComponent(PartDoc.OpenStl(stlFile), new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, new double[3], 1);
                }
                document = assembly;
            }
            // The document is made active before the add-in is connected and its item is clicked,
            // so it is already in place when the export runs.
            var solidWorks = new SldWorks { ActiveDoc = document };
            var addin = new SwAddin();
            // Passes 1 as the add-in cookie.
            addin.ConnectToSW(solidWorks, 1);
            solidWorks.ClickMenuItem(SwAddin.ExportMenuItem);
            // The add-in is disconnected once the click returns. This runner always returns 0, and
            // nothing in it reports a failed export.
            addin.DisconnectFromSW();
            return 0;
        }
    }
}
