using System.Collections.Generic;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A mark to be processed and its piece.
    /// </summary>
    public class MarkRecord
    {
        public string Mark { get; set; }
        public Piece Piece { get; set; }
    }

    /// <summary>
    /// The standard flats of a run.
    /// </summary>
    public class StandardFlats
    {
    }

    /// <summary>
    /// The stock sizes of a run.
    /// </summary>
    public class StocksizeCatalog
    {
    }

    /// <summary>
    /// Kinds of error that ErrorMessage has a text for.
    /// </summary>
    public enum ErrorType
    {
        Positive,
        UnexpectedLine
    }
}
