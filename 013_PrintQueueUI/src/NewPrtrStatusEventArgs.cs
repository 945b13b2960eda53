using System;

namespace printQueueUI
{
    /// <summary>
    /// printer status event class
    /// </summary>
    public class NewPrtrStatusEventArgs : System.EventArgs
    {
        /// <summary>
        /// Carries one printer status text to event handlers.
        /// </summary>
        public string prtrStatus;
        public NewPrtrStatusEventArgs(string status)
        {
            this.prtrStatus = status;
        }
    }
}
