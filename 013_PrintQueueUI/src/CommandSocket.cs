using System;
using System.Net;
using System.Net.Sockets;

namespace printQueueUI
{
    /// <summary>
    /// A receive returns what has arrived so far, which is only part of a field when the data
    /// comes in several TCP segments.
    /// </summary>
    internal static class SocketReceive
    {
        /// <summary>
        /// Receives until size bytes have come or the peer has closed; returns how many came.
        /// </summary>
        public static int ReceiveAll(this Socket socket, byte[] buffer, int size, SocketFlags flags)
        {
            int received = 0, count;
            while (received < size && (count = socket.Receive(buffer, received, size - received, flags)) > 0)
                received += count;
            return received;
        }

        public static int ReceiveAll(this Socket socket, byte[] buffer)
        {
            return socket.ReceiveAll(buffer, buffer.Length, SocketFlags.None);
        }
    }

    // class that is reponsible for between CLient and Server
    internal class CommandSocket
    {
        private string m_IPAddress;            // IP address of the server
        private Int32 m_PortNumber;            // Port Number of the socket
        private Socket m_commandSocket = null; // socket that is used for command

        // Constructor
        public CommandSocket(string IPAddr, Int32 port)
        {
            this.m_IPAddress = IPAddr;
            this.m_PortNumber = port;
        }

        /// <summary>
        /// The queue operation port is used whenever no port is given.
        /// </summary>
        public CommandSocket(string IPAddr)
            : this(IPAddr, (int)PORT.QueueOperation)
        {
        }

        public CommandSocket(Int32 port)
            : this(ServerIPAddress.m_DefaultIPAddr, port)
        {
        }

        public CommandSocket()
            : this(ServerIPAddress.m_DefaultIPAddr, (int)PORT.QueueOperation)
        {
        }

        ~CommandSocket()
        {
            // Closes the connection on collection if the caller never did.
            this.Close_commandSocket();
        }

        // Function to create command socket connection
        public bool Create_commandSocket()
        {
            try
            {
                this.m_commandSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
                // Only SocketException becomes false; an address string that cannot be parsed
                // escapes as FormatException, once the socket is closed.
                IPEndPoint serverAddress = new IPEndPoint(IPAddress.Parse(this.m_IPAddress), this.m_PortNumber);

                this.m_commandSocket.Connect(serverAddress);
            }
            catch (SocketException)
            {
                this.m_commandSocket.Close();

                return false;
            }
            catch (FormatException)
            {
                this.m_commandSocket.Close();
                throw;
            }

            return true;

        }
        // Function to close the socket
        public void Close_commandSocket()
        {
            // A socket the server has dropped is no longer Connected but still has to be closed.
            if (this.m_commandSocket != null)
            {
                this.m_commandSocket.Close();
            }
        }

        // Function to send command to the socket
        public void SendCommandToServer(Int32 Command)
        {
            // Converting to network order first makes the bytes big-endian, so command 1 goes out
            // as 00 00 00 01.
            byte[] commandArray = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(Command));

            try
            {
                // A command is always exactly the four bytes of one Int32.
                this.m_commandSocket.Send(commandArray, 4, SocketFlags.None);
            }
            catch
            {
                throw;
            }
        }

        // Function to receive response from command socket
        public Int32 ReceiveResponse()
        {
            Int32 response;
            byte[] bytes = new byte[4];

            // No read is attempted once the socket reports itself disconnected.
            if (this.m_commandSocket.Connected == false)
            {
                return -1;
            }

            try
            {
                // Get the response for the command
                if (this.m_commandSocket.ReceiveAll(bytes) != 4)
                {
                    // A connection closed before four bytes came returns -1, the same value as
                    // when disconnected, so callers cannot tell it from a server reply of -1.
                    return -1;
                }

                // Get the response value
                response = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(bytes, 0));
            }
            catch
            {
                throw;
            }

            return response;
        }

        public byte[] ReceiveData(Int32 length)
        {
            byte[] buffer = new byte[length];

            if (this.m_commandSocket.Connected == false)
            {
                return null;
            }

            try
            {
                // A connection closed before length bytes came returns null; a length of zero
                // returns an empty array.
                if (this.m_commandSocket.ReceiveAll(buffer, length, SocketFlags.None) != length)
                {
                    return null;
                }
            }
            catch
            {
                throw;
            }

            return buffer;
        }
    }
}
