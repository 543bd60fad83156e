using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace TALLENEX.Interfaces
{
    /// <summary>
    /// A simple class to check a plugIn class to see it if meets requirements
    /// as plugin class exposing an entry point.
    /// </summary>
    public class Plugin
    {
        /// <summary>
        /// File extension to check for a plugin assembly.
        /// </summary>
        private const string DllExtension = ".dll";

        /// <summary>
        /// Allows a BackgroundWorker to be associated with every instance.
        /// </summary>
        public static BackgroundWorker PostProcessorWorker = new BackgroundWorker();

        /// <summary>
        /// Interface access to plugin.
        /// </summary>
        public IPlugIn InternalPlugIn;

        /// <summary>
        /// Set an attribute based on the plug-in targeting assembly.
        /// </summary>
        private string mPlugInAttribute;

        /// <summary>
        /// Why the plug-in assembly could not be loaded, if it failed with an exception.
        /// </summary>
        private string mLoadError;

        /// <summary>
        /// Initialize path of this plugin.
        /// </summary>
        /// <param name="path">Path to be initialized with.</param>
        /// <param name="strPlugInType">What type of plug-in.</param>
        public Plugin(string path, string strPlugInType)
        {
            // Set this plugin to be a valid ACPlugIn.
            SetPlugIn(path, strPlugInType);
        }

        /// <summary>
        /// Call this to run an TALLENEX plugin.
        /// </summary>
        /// <param name="sender">Who is calling this for run.</param>
        /// <param name="e">Any arguments to be passed to plugin.</param>
        public bool RunCmd(object sender, DoWorkEventArgs e)
        {
            // Check that plugin is valid.
            if (InternalPlugIn == null)
            {
                // No object to run.
                return false;
            }

            // Run the plugin.
            InternalPlugIn.RunCmd(sender, e);
            // True only says the call was made; any outcome of the work travels back through the
            // event arguments.
            return true;
        }

        /// <summary>
        /// This will spawn the options window to setup a plugin.
        /// </summary>
        /// <param name="sender">Who is calling this for run.</param>
        /// <param name="e">Any arguments to be passed to plugin.</param>
        public bool RunOptions(object sender, DoWorkEventArgs e)
        {
            // Check that plugin is valid.
            if (InternalPlugIn == null)
            {
                // No object to run.
                return false;
            }

            // Run the plugin options.
            InternalPlugIn.RunOptions(sender, e);
            // Returns false without calling anything when no plug-in was loaded.
            return true;
        }

        /// <summary>
        /// Access to a plugin version property.
        /// </summary>
        public string Version()
        {
            // Starting empty means a missing plug-in gives an empty string, never null.
            string strVer = string.Empty;

            // Is plugin valid.
            if (InternalPlugIn == null)
            {
                strVer = string.Empty;
            }
            else
            {
                // Get the version associated to this plugin.
                strVer = InternalPlugIn.GetType().Assembly.GetName().Version.ToString();
            }
            return strVer;
        }

        /// <summary>
        /// Get the title of a plugin. This matches the assembly title.
        /// </summary>
        public string Title()
        {
            // Stays empty when there is no plug-in or the assembly carries no title attribute.
            string strTitle = string.Empty;

            // Is plugin valid.
            if (InternalPlugIn == null)
            {
                // Return empty string.
                strTitle = string.Empty;
            }
            else
            {
                // Get the assembly for this plugin.
                var assembly = InternalPlugIn.GetType().Assembly;

                // Check the assembly to see if it has attributes.
                if (Attribute.IsDefined(assembly, typeof(AssemblyTitleAttribute)))
                {
                    // Use title to display.
                    var titleAttribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));

                    // The assembly name is not used as a fallback, so an untitled assembly still
                    // yields an empty title.
                    if (titleAttribute != null)
                        strTitle = titleAttribute.Title;
                }
            }

            // Return the title of the plugin.
            return strTitle;
        }

        /// <summary>
        /// Check the passed in assembly to see if it is a valid ACPlugIn.
        /// </summary>
        /// <param name="path">Path of file being worked on.</param>
        /// <param name="strPlugInType">Type of plug-ing being set.</param>
        private void SetPlugIn(string path, string strPlugInType)
        {
            // Every failure below leaves InternalPlugIn null, so the constructor never throws for
            // a bad folder or file.
            try
            {
                // Check to see if there is a Post Processed folder in directory to use.
                if (!Directory.Exists(path))
                    return;

                // The file name comes from the role string, so the role "Report" loads
                // "Report.dll" from the folder.
                Assembly PlugInAssembly;

                string strPname = strPlugInType + DllExtension;
                strPname = Path.Combine(path, strPname);
                // A missing folder or file returns quietly and the instance stays unloaded.
                if (!File.Exists(strPname))
                    return;

                // LoadFile loads by exact, full path, so two folders holding the same assembly give
                // two separate loads.
                PlugInAssembly = Assembly.LoadFile(Path.GetFullPath(strPname));

                // Minor error checking to make sure this IPlugIn exists.
                if (PlugInAssembly != null)
                {
                    // Look at each type in the assembly to test for the PluginAttribute.
                    foreach (Type pluginType in PlugInAssembly.GetTypes())
                    {
                        // Is this Type a class and not an interface or anything else?
                        if (!pluginType.IsAbstract)
                        {
                            // This type matches. Now, test for the required class attribute
                            var attributes = pluginType.GetCustomAttributes(typeof(PluginAttribute), true);
                            // Abstract classes and interfaces are skipped above because they
                            // cannot be created.
                            if (attributes.Length > 0)
                            {
                                foreach (Attribute attr in attributes)
                                {
                                    string strPlugInAttribute = ((PluginAttribute)attr).PType;

                                    // The role match is case-sensitive and ordinal; "report" does
                                    // not match "Report".
                                    if (strPlugInAttribute !=strPlugInType)
                                        continue;
                                    // A class with the matching attribute that does not implement
                                    // IPlugIn gives null here, and the search still stops.
                                    InternalPlugIn = Activator.CreateInstance(pluginType) as IPlugIn;
                                    mPlugInAttribute = strPlugInAttribute;
                                    // The first matching type wins; other matching types in the
                                    // same assembly are ignored.
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                // More than likely a interface class from interface class.
                foreach (var item in ex.LoaderExceptions)
                {
                    // A partly loadable assembly ends up unloaded; each loader exception is kept
                    // for LoadError.
                    mLoadError += item.Message + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                // Any other exception, including a failing plug-in constructor, also ends with no
                // plug-in, and its message is kept for LoadError.
                mLoadError = ex.GetBaseException().Message;
            }
        }

        /// <summary>
        /// Why the plug-in failed to load with an exception, or null.
        /// </summary>
        public string LoadError
        {
            get { return mLoadError; }
        }

        /// <summary>
        /// Returns true if the plugin loaded successfully.
        /// </summary>
        public bool PostProcessedLoaded
        {
            get
            {
                // Mirrors the null checks in RunCmd and RunOptions: false here means both return
                // false.
                bool bLoad = false;
                if (InternalPlugIn != null)
                    bLoad = true;
                return bLoad;
            }
        }

        /// <summary>
        /// Throws if the file cannot be opened or is too short to read at the computed position.
        /// </summary>
        private static bool IsAssembly(string filename)
        {
            using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // Reads a 32-bit offset stored in the file and jumps to a fixed distance past
                    // it.
                    stream.Position = 0x3C;
                    stream.Position = reader.ReadUInt32() + 4 + 20 + 0x60 + 0x70;
                    // True when the 32-bit value found there is non-zero.
                    return reader.ReadUInt32() > 0;
                }
            }
        }
    }

    /// <summary>
    /// A simple sealed class that requires any plugins for ACBox to 
    /// have the same attribute set up so that we know the class is a plugin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginAttribute : Attribute
    {
        /// <summary>
        /// Create access to attribute property.
        /// </summary>
        /// <param name="str">What value to set for attribute property.</param>
        public PluginAttribute(string str)
        {
            // The role string given here must equal the plug-in file name without ".dll" for the
            // loader to pick the class.
            mType = str;
        }

        /// <summary>
        /// Check a plugin class for this attribute signifying that it matches ACBox Require
        /// interface but is actually a plugin class in itself.
        /// </summary>
        public string PType
        {
            // Read-only after construction, so one class keeps a single role per attribute.
            get { return mType; }
        }

        /// <summary>
        /// Set an attribute given a string to identify the type of plugin.
        /// </summary>
        private readonly string mType;
    }
}
