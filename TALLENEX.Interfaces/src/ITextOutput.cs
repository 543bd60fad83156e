using System.Drawing;

namespace TALLENEX.Interfaces
{
    /// <summary>
    /// A class for passing a string colour and text to an event.
    /// </summary>
    public class OutputTextEventArgs
    {
        /// <summary>
        /// Initialize a new OutputTextEventArgs.
        /// </summary>
        /// <param name="text">The string this event is passing.</param>
        /// <param name="textColor">Colour of the string.</param>
        public OutputTextEventArgs(string text, Color textColor)
        {
            // Both values are stored as given; a null text is passed through unchanged.
            Text = text;
            // Color is a struct, so the args hold their own copy and a later change to the
            // caller's variable does not reach them.
            TextColour = textColor;
        }

        /// <summary>
        /// String value to pass to output window.
        /// </summary>
        public string Text
        {
            // Setters are public, so a handler can replace the text before later handlers on the
            // same event see it.
            get { return mText; }
            set { mText = value; }
        }

        /// <summary>
        /// String value to pass to output window.
        /// </summary>
        private string mText;

        /// <summary>
        /// Colour of string to pass to output window.
        /// </summary>
        public Color TextColour
        {
            // A handler can also recolour the text for handlers that run after it.
            get { return mTextColour; }
            set { mTextColour = value; }
        }

        /// <summary>
        /// Colour of string to pass to output window.
        /// </summary>
        private Color mTextColour;
    }

    /// <summary>
    /// A delegate for an Output Text Event.
    /// </summary>
    /// <param name="sender">Who is sending the event.</param>
    /// <param name="e">What string value is being passed.</param>
    public delegate void OutputTextEventHandler(object sender, OutputTextEventArgs e);

    /// <summary>
    /// An interface to support processing text.
    /// </summary>
    public interface ITextOutput
    {
        /// <summary>
        /// Event for passing out text for display.
        /// </summary>
        event OutputTextEventHandler OutputTextEvent;
    }
}
