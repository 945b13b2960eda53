/*
 * Carries one job operation to the server as a command code and job number, each a big-endian
 * 32-bit integer, then reads a two-integer reply. SendOperationCommand comes first.
 * ReceiveReplyMessage then reads back a command value, which replaces m_Command, and the server's
 * answer into m_ServerReply. Socket errors are rethrown to the caller in both directions.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

namespace printQueueUI
{
	/// <summary>
	/// Summary description for JobOperationCMD.
	/// </summary>
    public class JobOperationCMD
	{
        public int m_Command;
        public int m_JobNumber;
        public int m_ServerReply;

		public JobOperationCMD()
		{
			m_Command = 0;
			m_JobNumber = 0;
			m_ServerReply = 0;
		}
		public JobOperationCMD( int cmd, int jobNum)
		{
			m_Command = cmd;
			m_JobNumber = jobNum;
			m_ServerReply = 0;
		}
		
		public int GetCommand()
		{
			return m_Command;
		}

		public void SetCommand( int cmd )
		{
			m_Command = cmd;
		}

		public int GetJobNumber()
		{
			return m_JobNumber;
		}
		public void SetJobNumber( int cmdPara)
		{
			m_JobNumber = cmdPara;
		}


		/// <summary>
		/// Returns false only when the socket is not connected; otherwise it returns true after
		/// both sends.
		/// </summary>
		public bool SendOperationCommand(Socket MySocket )
		{
			if(!MySocket.Connected)
				return false;

            byte[] m_buf = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(m_Command));
			try 
			{
				MySocket.Send(m_buf, 4, SocketFlags.None);
                m_buf = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(m_JobNumber));
                MySocket.Send(m_buf, 4, SocketFlags.None);
			}
			catch (SocketException ex)
			{
				ex.GetType();
				throw;
			}

			return true;
		}

		public bool ReceiveReplyMessage(Socket MySocket)
		{
			byte[] m_buf = new byte[4];

			if(!MySocket.Connected)
				return false;

			try
			{
				if(MySocket.ReceiveAll(m_buf, 4, SocketFlags.Partial) == 4 )
				{
					// m_Command is overwritten before the second read. A false return after this
					// point therefore leaves the new command paired with the old reply.
					m_Command  = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(m_buf, 0));
					if(MySocket.ReceiveAll(m_buf, 4, SocketFlags.Partial) == 4)
					{
						m_ServerReply = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(m_buf, 0));
					}
					else return false;

				}
				else return false;
			}
			catch(SocketException ex)
			{
				ex.GetType();
				throw;
			}
			
			return true;
		}

	}
}
