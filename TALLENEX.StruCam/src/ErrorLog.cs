/*
 * Holds one log entry: a mark name, a severity level and an optional message. Entries sort by mark
 * name through CompareTo.
 */
using System;

namespace TALLENEX.StruCam
{
    public class ErrorLog : IComparable<ErrorLog>
    {
        #region Enums

        public enum ErrorLevel
        {
            Success,
            Warning,
            Error
        }

        #endregion

        private ErrorLevel mLevel; // "ERROR", "WARNING"
        private string mMark;      // "Mark"
        private string mMessage;   // "message"

        #region Constructors
        /// <summary>
        /// Leaves Message null.
        /// </summary>
        public ErrorLog(string markName, ErrorLevel errorLevel)
        {
            this.Mark = markName;
            this.Level = errorLevel;
        }

        public ErrorLog(string markName, ErrorLevel errorLevel, string message)
        {
            this.Mark = markName;
            this.Level = errorLevel;
            this.Message = message;
        }

        #endregion

        public string Mark
        {
            get                 { return this.mMark; }
            set                 { this.mMark = value; }
        }

        public ErrorLevel Level
        {
            get                 { return this.mLevel; }
            set                 { this.mLevel = value; }
        }
        public string Message
        {
            get
            {
                return this.mMessage;
            }
            set
            {
                this.mMessage = value;
            }
        }

        #region IComparable<ErrorLog> Members

        /// <summary>
        /// Orders by Mark alone, using culture-sensitive string comparison, so two entries with the
        /// same mark compare equal whatever their levels or messages. A null other throws.
        /// </summary>
        public int CompareTo(ErrorLog other)
        {
            return mMark.CompareTo(other.mMark);
        }
        #endregion

    }

}
