using System.Collections;

namespace TALLENEX.StruCam
{
	/// <summary>
	/// Contains collection of error messages presented to the user.
	/// </summary>
	public class ErrorMessage
	{
        private Hashtable errorList = new Hashtable();

        public ErrorMessage()
		{
			errorList.Add(ErrorType.Positive,"Value should be positive");
			errorList.Add(ErrorType.UnexpectedLine,"Unexpected Line");			
		}

        /// <summary>
        /// Returns the error string assosiated with the error type
        /// </summary>
        public string this[ErrorType key]
        {
            // An ErrorType that has no entry here makes the indexer throw NullReferenceException.
            get { return errorList[key].ToString(); }
        }
	}
}
