namespace TALLENEX.StruCam
{
    /// <summary>
    /// Class which holds all of the command options for the application.
    /// </summary>
    public class CommandOptions
    {
        /// <summary>
        /// Gets or sets the name of the model.
        /// </summary>
        /// <value>The name of the model.</value>
        public string ModelName
        {
            get { return mModelName; }
            set { mModelName = value; }
        }

        /// <summary>
        /// Gets or sets the output directory.
        /// </summary>
        /// <value>The output directory.</value>
        public string OutputDirectory
        {
            get { return mOutputDirectory; }
            set { mOutputDirectory = value; }
        }

        /// <summary>
        /// Gets or sets the CAM file location.
        /// </summary>
        /// <value>The CAM file location.</value>
        public string CamFileLocation
        {
            get { return mCamFileLocation; }
            set { mCamFileLocation = value; }
        }

        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        /// <value>The token.</value>
        public string Token
        {
            get { return mToken; }
            set { mToken = value; }
        }

        /// <summary>
        /// Gets or sets the name of the par file.
        /// </summary>
        /// <value>The name of the par file.</value>
        public string ParFileName
        {
            get { return mParFileName; }
            set { mParFileName = value; }
        }

        /// <summary>
        /// These are plain backing fields with no checks. Each option stays null until it is set.
        /// </summary>
        private string mModelName;
        private string mOutputDirectory;
        private string mCamFileLocation;
        private string mParFileName;
		/// <summary>
		/// The token is held as given. It is not checked or changed here.
		/// </summary>
		private string mToken;
    }
}
