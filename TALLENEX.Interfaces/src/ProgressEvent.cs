namespace TALLENEX.Interfaces
{
    /// <summary>
    /// A class for passing a percentage across to an event.
    /// </summary>
    public class OutputProgressEventArgs
    {
        /// <summary>
        /// Parse in a integer to a property.
        /// </summary>
        /// <param name="percent">Integer value from 1 - 100.</param>
        public OutputProgressEventArgs(int percent)
        {
            // The value is stored without range checks, so values outside 0 to 100 reach handlers
            // unchanged.
            Porcentage = percent;
        }

        /// <summary>
        /// Integer value for passing a percentage handle to progress bar.
        /// </summary>
        public int Porcentage
        {
            // Handlers can overwrite the value before later subscribers see it.
            get { return mPercentage; }
            // No clamping here either; a progress bar control may reject values outside its own
            // range.
            set { mPercentage = value; }
        }

        /// <summary>
        /// Integer value for passing a percentage handle to progress bar.
        /// </summary>
        private int mPercentage;
    }

    /// <summary>
    /// A delegate for a Progress Bar Event.
    /// </summary>
    /// <param name="sender">Who is sending the event.</param>
    /// <param name="e">What handle is being passed.</param>
    public delegate void ProgressEventHandler(object sender, OutputProgressEventArgs e);
}
