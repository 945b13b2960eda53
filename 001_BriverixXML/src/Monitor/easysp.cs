using System;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;

namespace Briverix.XML.Monitor
{
	/// <summary>
	/// Accepts TCP connections and writes each client's bytes to its own randomly named .xml file
	/// in directoryToWrite. A file is closed when its client disconnects, or when no client has
	/// sent data for timeoutInterval milliseconds.
	/// </summary>
	public class EasyXMLPortWatcher
	{
		#region private data
		private System.Timers.Timer myTimer;
		private string directoryToWrite;
		private EventLog theLog;
		private int timeoutInterval;

		private Socket listener;
		private System.Collections.ArrayList m_aryClients = new ArrayList();
		#endregion private data
		/// <summary>
		/// Defaults to port 9100, not listening, c:\ and a 600 ms timeout.
		/// </summary>
		public EasyXMLPortWatcher() : this(9100, false, @"c:\", 600, null)
		{

		}
        public EasyXMLPortWatcher(EventLog LogToUse) : this(9100, false, @"c:\", 600, LogToUse)
        {

        }
		public EasyXMLPortWatcher(int PortToListenOn, bool Listening, string DirectoryToWrite, int TimeoutInterval, EventLog LogToUse)
		{
			directoryToWrite = DirectoryToWrite;
			// File names are appended straight to the directory, so "c:\out" becomes "c:\out\".
			if (!directoryToWrite.EndsWith(@"\"))
				directoryToWrite += @"\";
			theLog = LogToUse;
			timeoutInterval = TimeoutInterval;
			myTimer = new System.Timers.Timer();
			// A value of 0 keeps the timer's own default interval of 100 ms.
			if (timeoutInterval!=0)
				myTimer.Interval = timeoutInterval;

			myTimer.Elapsed += new System.Timers.ElapsedEventHandler(myTimer_Elapsed);
			// Fires once per quiet period; OnReceivedData arms it again.
			myTimer.AutoReset = false;
			myTimer.Stop();

			if (Listening)
				CreateListenerSocket(PortToListenOn);
		}
		/// <summary>
		/// Open clients and their files are kept; only the listener is replaced. The new timeout
		/// takes effect on the next received data.
		/// </summary>
		public void SetXMLPortWatcher(int PortToListenOn, bool Listening, string DirectoryToWrite, int TimeoutInterval)
		{
			directoryToWrite = DirectoryToWrite;
			if (!directoryToWrite.EndsWith(@"\"))
				directoryToWrite += @"\";
			timeoutInterval = TimeoutInterval;
			CloseListenerSocket();
			if (Listening)
				CreateListenerSocket(PortToListenOn);
		}
		private void CloseListenerSocket()
		{
			if (listener != null)
			{
				try
				{
					if (listener.Connected)
						listener.Shutdown(SocketShutdown.Both);
				}
				catch (System.Exception)
				{
				}
				listener.Close();
				listener = null;
			}
		}
		private void CreateListenerSocket(int PortToListenOn)
		{
			IPAddress[] addrs = null;
			CloseListenerSocket();

			try
			{
				// Obtain the IP address of the machine
				IPHostEntry IPHost = Dns.GetHostEntry(Dns.GetHostName());
				addrs = IPHost.AddressList;
			}
			catch (Exception e)
			{
				theLog?.WriteEntry("Error trying to get local address {0}: " + e.Message, EventLogEntryType.Error);
			}
			// With no address, listener stays null and nothing listens until SetXMLPortWatcher is
			// called again.
			if ((addrs == null) || (addrs.Length < 1))
			{
				theLog?.WriteEntry("Unable to get local address", EventLogEntryType.Error);
				return;
			}

			// Creates the Socket to receive data over a TCP connection
			listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

			// Set some options
			listener.Blocking = false;

			// Allow the socket to be reused after we exit
			listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);

			// Binds to the first IPv4 address
			for (int i=0; i<addrs.Length; i++)
			{
				// Only the first IPv4 address of the host name is bound, not every interface.
				if (addrs[i].AddressFamily == AddressFamily.InterNetwork)
				{
					listener.Bind(new IPEndPoint(addrs[i], PortToListenOn));
					break;
				}
			}
			// This is the "official" starting point of the server
			listener.Listen(10);

			// when someone tries to connect now, the AsyncCallback "OnConnectRequest"
			// will get invoked
			listener.BeginAccept(new AsyncCallback(OnConnectRequest), listener);
		}
		/// <summary>
		/// Takes the locks in the same order as OnReceivedData, clients first and then the timer,
		/// so the two can't deadlock.
		/// </summary>
		private void myTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			lock (m_aryClients)
			lock (myTimer)
			{
				// Each client's file is closed; data that comes later starts a new one.
				foreach (SocketChatClient client in m_aryClients)
				{
					client.Writer?.Close();
					client.Writer = null;
				}
				myTimer.Stop();
			}
		}
		// This is the method to run when a connection is accepted
		public void OnConnectRequest(IAsyncResult ar)
		{
			// The socket comes from the state, not the field, because SetXMLPortWatcher may
			// already have replaced the field.
			Socket listener = (Socket)ar.AsyncState;
			try
			{
				// A connection that fails is logged, and the next one is still accepted.
				try
				{
					NewConnection(listener.EndAccept(ar));
				}
				catch (Exception e) when (listener == this.listener)
				{
					theLog?.WriteEntry("XML Port Listener error: " + e.Message, EventLogEntryType.Error);
				}
				// Each callback accepts one connection, so the accept is posted again. On a
				// listener that has been closed, this throws, the outer catch swallows it and that
				// accept loop ends.
				listener.BeginAccept(new AsyncCallback(OnConnectRequest), listener);
			}
			catch (Exception)
			{
			}
		}
		public void NewConnection(Socket sockClient)
		{
			lock(m_aryClients)
			{
				SocketChatClient client = new SocketChatClient(sockClient, theLog);
				m_aryClients.Add(client);
			
				// Tell this new sockClient what to do when it recieves data.
				// We don't want to block so we use Beginxxx.
				client.SetupReceiveCallback(this);
			}
		}

		// This method is like the application's Main Loop or WndProc.  All data recieved will 
		// be handled here.
		public void OnReceivedData (IAsyncResult ar)
		{
			// One timer serves every client, so data from any client postpones closing all open
			// files.
			lock(m_aryClients)
			{
				lock(myTimer)
				{
					myTimer.Enabled = false;
					if (directoryToWrite!=null)
					{
						// Act on the data which has been received and parse it
						SocketChatClient client = (SocketChatClient) ar.AsyncState;
						char[] szReceived = client.GetReceivedData(ar);
						// Zero bytes means the peer closed the connection. A failed EndReceive
						// also returns zero, so it is handled as a disconnect too.
						if (szReceived.Length < 1)
						{
							theLog?.WriteEntry("XML Port Listener: Client {0} disconnected" + client.Sock.RemoteEndPoint);
							// Client disconnected, so remove him from the list.
							client.Sock.Close();
							m_aryClients.Remove(client);
							client.Writer?.Close();
                            client.Writer = null;
                            // The other clients' files still close after the timeout.
                            myTimer.Enabled = m_aryClients.Count > 0;
							return;
						}
						string newString = new string(szReceived);
						// Either the first data, or the first after a timeout closed the last
						// file.
						if (client.Writer == null)
						{
							// A random name, as a temp file's would be, without leaving an empty file
							// in the temp folder. The chars are the received bytes, which Latin-1
							// writes back unchanged, whatever encoding the document uses.
							string fileName = directoryToWrite + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".xml";
							client.Writer = new StreamWriter(fileName, false, System.Text.Encoding.GetEncoding(28591));
						}
						client.Writer.Write(newString);

						// Let the app setup to receive new data
						client.SetupReceiveCallback(this);
					}
					myTimer.Enabled = true;
					if (timeoutInterval != 0)
						myTimer.Interval = timeoutInterval;
				}
			}
		}
	}

	/// <summary>
	/// One per accepted connection. The 10000-byte buffer is reused, so only one receive may be
	/// pending at a time.
	/// </summary>
	internal class SocketChatClient
	{
		private byte[] m_byBuff = new byte[10000]; // Recieved data buffer
		private System.Net.Sockets.Socket m_sock;
		private EventLog myLog;

		/// <summary>
		/// The file this client's data goes to; null until data comes, and again after the timeout.
		/// </summary>
		public StreamWriter Writer;

		public SocketChatClient(Socket sock, EventLog LogToUse)
		{
			m_sock = sock;
			myLog = LogToUse;
		}

		public Socket Sock
		{
			get
			{
				return m_sock;
			}
		}

		// This method is setup this "client" up to recieve data.  We use this
		// to specify a callback method to execute when data is recieved to this
		// client.
		public void SetupReceiveCallback(EasyXMLPortWatcher app)
		{
			try
			{
				AsyncCallback receiveData = new AsyncCallback(app.OnReceivedData);
				// Passes itself as the state so OnReceivedData can find the client and its file.
				m_sock.BeginReceive(m_byBuff, 0, m_byBuff.Length, SocketFlags.None, receiveData, this);
			}
			catch(Exception e)
			{
				myLog?.WriteEntry("XML Port Listener error: " + e.Message, EventLogEntryType.Error);
				m_sock.Close();
			}
		}

		// This method is called when this user's socket has recieved data.  It gets
		// how much data came in and copies it out of the byte[] buffer.
		public char[] GetReceivedData(IAsyncResult ar)
		{
			int nBytesRec = 0;
			try
			{
				nBytesRec = m_sock.EndReceive(ar);
			}
			catch{}
			// recopy the buffer, into one of the correct size; each byte becomes the char of the same
			// code, which the Latin-1 writer turns back into that byte
			char[] szReceived = new char[nBytesRec];
			System.Array.Copy(m_byBuff, szReceived, nBytesRec);
			return szReceived;
		}
	}
}
