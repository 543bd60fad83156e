using System.ComponentModel;

namespace TALLENEX.Interfaces
{
    /// <summary>
    /// The interface simply is for having defined entry point in an TALLENEX PlugIn.
    /// Use this as a guide of further development.
    /// </summary>
    public interface IPlugIn : ITextOutput
    {
        /// <summary>
        /// Use this interface to handle the progress bar in the form when a process
        /// is run.
        /// </summary>
        event ProgressEventHandler ProgressEvent;

        /// <summary>
        /// Called when process is run.
        /// </summary>
        /// <param name="sender">sender calling this method.</param>
        /// <param name="eventArgs">Any arguments that need to be passed to this method.</param>
        void RunCmd(object sender, DoWorkEventArgs eventArgs);

        /// <summary>
        /// Called when plug in is to run options set up.
        /// </summary>
        /// <param name="sender">sender calling this method.</param>
        /// <param name="eventArgs">Any arguments that need to be passed to this method.</param>
        void RunOptions(object sender, DoWorkEventArgs eventArgs);
    }
}
