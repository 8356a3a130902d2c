using System;

namespace ICSharpCode.SharpZipLib.Core
{
    /// <summary>
    /// Arguments passed when a scan failure occurs
    /// </summary>
    public class ScanFailureEventArgs : EventArgs
    {
        private string name_;
        private Exception exception_;
        private bool continueRunning_;

        /// <summary>
        /// Initialise a new instance
        /// </summary>
        /// <param name="name">the name of the entry that failed</param>
        /// <param name="e">the exception that was raised</param>
        public ScanFailureEventArgs(string name, Exception e)
        {
            // Name and exception are stored as passed, without checks, so either may be null.
            name_ = name;
            exception_ = e;
            // Scanning continues by default. A handler sets ContinueRunning to false to ask the
            // scanner to stop.
            continueRunning_ = true;
        }

        /// <summary>
        /// The applicable name
        /// </summary>
        public string Name
        {
            get { return name_; }
        }

        /// <summary>
        /// The applicable exception
        /// </summary>
        public Exception Exception
        {
            get { return exception_; }
        }

        /// <summary>
        /// Whether scanning should continue
        /// </summary>
        public bool ContinueRunning
        {
            get { return continueRunning_; }
            set { continueRunning_ = value; }
        }
    }
}
