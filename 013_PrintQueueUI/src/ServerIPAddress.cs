/*
 * Holds a server address string; new instances and CommandSocket constructors given no address
 * both take the shared default below.
 */
namespace printQueueUI
{
    public class ServerIPAddress
    {
        private string m_IPAddress;

        /// <summary>
        /// Reassigning this changes the default only for objects created afterwards; existing ones
        /// keep their address.
        /// </summary>
        public static string m_DefaultIPAddr="127.0.0.1";

        public ServerIPAddress()
        {
            this.m_IPAddress = m_DefaultIPAddr;
        }

        public ServerIPAddress(string IPAddress)
        {
            this.m_IPAddress = IPAddress;
        }
        public string IPAddress
        {
            get { return this.m_IPAddress; }
            set { this.m_IPAddress = value; }
        }

    }
}
