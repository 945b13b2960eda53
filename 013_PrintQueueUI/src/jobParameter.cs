/*
 * Encodes and decodes job settings exchanged with the server as a fixed sequence of binary
 * records. JobStatusParameter carries an on/off flag and a text value, and JobStateParameter a
 * flag with minimum, maximum and current integers. jobParameter reads or sends fifteen of these in
 * one set order. Each record starts with three padding bytes and a one-byte flag, text is a
 * 520-byte UTF-16 field, and integers are big-endian. Errors are shown in a message box rather
 * than thrown, so callers see at most a false result.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Net;

namespace printQueueUI
{
    /// <summary>
    /// Summary description for JobStatusParameter.
    /// </summary>
    public class JobStatusParameter
    {
        public bool m_Active;
        public string m_Status;
        private const int MAX_PATH = 260;

        public JobStatusParameter(bool active, string status)
        {
            m_Active = active;
            m_Status = status;
        }
        public JobStatusParameter()
        {
        }

        /// <summary>
        /// Reads 524 bytes: 3 padding bytes that are discarded, the flag byte (any nonzero value
        /// means active), and the 520-byte text.
        /// </summary>
        public bool receiveJobStatusParam(Socket socket)
        {
            byte[] m_buf = new byte[1];
            byte[] m_active = new byte[3];
            byte[] buff520 = new byte[520];

            if(!socket.Connected)
            {
                return false;
            }

            try
            {
                socket.ReceiveAll(m_active, 3, SocketFlags.Partial);
                socket.ReceiveAll(m_buf, 1, SocketFlags.Partial);
                if(m_buf[0] != 0)
                    m_Active = true;
                else
                    m_Active = false;
                socket.ReceiveAll(buff520, 520, SocketFlags.Partial);
                UnicodeEncoding unicode = new UnicodeEncoding();
                // The whole field is decoded, so the string always has 260 characters. For
                // example, "ABC" arrives as 3 letters followed by 257 NUL characters, which are
                // not trimmed.
                m_Status   =  unicode.GetString(buff520);          
            }
            catch(Exception e)
            {
                // Any exception, from the socket or not, ends as a message box and false. m_Active
                // may already hold the new flag by then.
                MessageBox.Show("error in funtion receiveJobStatusParam. " + e.Message);
                return false;
            }
         
            
            return true;
        }

        /// <summary>
        /// Writes the mirror of receiveJobStatusParam: 3 zero bytes, the flag byte, then the
        /// 520-byte text. A null m_Status goes out as 520 zero bytes.
        /// </summary>
        public void sendJobStatusParam(Socket socket)
        {
            byte[] m_buf       = new byte[3];
            byte[] m_strBuf    = new byte[520];

            
            if(!socket.Connected)
            {
                return;
            }
            
            try
            {
                // m_buf is still all zeros at this point. The flag is stored only after this send,
                // so the padding goes out as zeros and only m_buf[0] is reused for the flag.
                socket.Send(m_buf, 3, SocketFlags.Partial);
                if(m_Active == true)
                    m_buf[0] = 1;
                else
                    m_buf[0] = 0;
                socket.Send(m_buf, 1, SocketFlags.Partial);
                //convert from .Net string to bytes
                UnicodeEncoding unicode = new UnicodeEncoding();
                byte[] _strBuf = unicode.GetBytes(m_Status ?? "");
                // Copies the UTF-16 bytes into the zeroed 520-byte field so the rest stays NUL;
                // text over 260 chars is cut to the field, so the fields after it stay in place.
                for(int i = 0; i<_strBuf.Length && i<520 ; i++)
                    m_strBuf[i] = _strBuf[i];
            
                socket.Send(m_strBuf, 520, SocketFlags.Partial);      
            }
            catch(Exception e)
            {
                // The method returns nothing either way, so a failure is visible only through this
                // message box.
                MessageBox.Show("In function sendJobStatusParam: "+e.Message);
            }
            return;
        }
        
    }

    /// <summary>
    /// Summary description for JobStateParameter.
    /// </summary>
    public class JobStateParameter
    {
        public bool m_Active;
        public int m_Minimal;
        public int m_Maximal;
        public int m_State;

        public JobStateParameter()
        {
        }

        public JobStateParameter(bool active, int minimal, int maximal, int state)
        {
            m_Active  = active;
            m_Minimal = minimal;
            m_Maximal = maximal;
            m_State = state;
        }

        //receive job state parameters
        public bool receiveJobStateParam(Socket socket)
        {
            // Reads 16 bytes: 3 discarded padding bytes, the flag byte, then minimum, maximum and
            // state. For example, bytes 00 00 00 0A decode to 10 on any host.
            byte[] m_buf = new byte[1];
            byte[] m_active = new byte[3];
            byte[] state = new byte[4];
            byte[] minimal = new byte[4];
            byte[] maximal = new byte[4];
            
            if(!socket.Connected)
            {
                return false;
            }
 
            try
            {
                socket.ReceiveAll(m_active, 3, SocketFlags.Partial);
                socket.ReceiveAll(m_buf, 1, SocketFlags.Partial);

                if(m_buf[0] != 0)
                    m_Active = true;
                else
                    m_Active = false;

                // All three integers are read before any is decoded, so a failure partway leaves
                // all three at their previous values.
                socket.ReceiveAll(minimal, 4, SocketFlags.Partial);
                socket.ReceiveAll(maximal, 4, SocketFlags.Partial);
                socket.ReceiveAll(state, 4, SocketFlags.Partial);
                // Big-endian, as sendJobStateParam writes them.
                m_Minimal = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(minimal, 0));
                m_Maximal = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(maximal, 0));
                m_State   = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(state, 0));
            }
            catch(Exception e)
            {
                // Any exception is shown and turned into false.
                MessageBox.Show("error in funtion receiveJobParam. " + e.Message);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Sends the 16 bytes receiveJobStateParam expects: zero padding, the flag, then minimum,
        /// maximum and state, each converted to big-endian.
        /// </summary>
        public void sendJobStateParam(Socket socket)
        {
            byte[] m_buf = new byte[3];
            byte[] m_para;
    
            if(!socket.Connected)
            {
                return;
            }
    
            try
            {
                // As in sendJobStatusParam, the zero padding is sent before m_buf[0] is set to the
                // flag.
                socket.Send(m_buf, 3, SocketFlags.Partial);
                if(m_Active == true)
                    m_buf[0] = 1;
                else
                    m_buf[0] = 0;
                socket.Send(m_buf, 1, SocketFlags.Partial);
                m_para = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(m_Minimal));
                socket.Send(m_para, 4, SocketFlags.Partial);
                m_para = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(m_Maximal));
                socket.Send(m_para, 4, SocketFlags.Partial);
                m_para = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(m_State));
                socket.Send(m_para, 4, SocketFlags.Partial);
            }
            catch(Exception e)
            {
                MessageBox.Show("In function sendJobStateParam: "+e.Message);
            }
            return;
        }
    }

    /// <summary>
    /// Summary description for jobParameter.
    /// </summary>
    public class jobParameter
    {
        /// <summary>
        /// These are declared in wire order: three text records and twelve integer records, so 3 ×
        /// 524 + 12 × 16 = 1764 bytes per transfer.
        /// </summary>
        public JobStatusParameter m_formatName;
        public JobStateParameter  m_quantity;
        public JobStateParameter  m_batchSize;
        public JobStateParameter  m_numOfBatches;
        public JobStateParameter  m_numOfFormats;
        public JobStateParameter  m_startPosition;
        public JobStateParameter  m_primaryPrinter;
        public JobStateParameter  m_alternateprinter1;
        public JobStateParameter  m_alternateprinter2;
        public JobStatusParameter m_printOutFile;
        public JobStateParameter  m_holdJob;
        public JobStatusParameter m_jobDescription;
        public JobStateParameter  m_configedPrtFamily;
        public JobStateParameter  m_configedPrtModel;
        public JobStateParameter  m_printFileNumber;
        
        public jobParameter()
        {
            m_formatName        = new JobStatusParameter();
            m_quantity          = new JobStateParameter();
            m_batchSize         = new JobStateParameter();
            m_numOfBatches      = new JobStateParameter();
            m_numOfFormats      = new JobStateParameter();
            m_startPosition     = new JobStateParameter();
            m_primaryPrinter    = new JobStateParameter();
            m_alternateprinter1 = new JobStateParameter();
            m_alternateprinter2 = new JobStateParameter();
            m_printOutFile      = new JobStatusParameter();
            m_holdJob           = new JobStateParameter();
            m_jobDescription    = new JobStatusParameter();
            m_configedPrtFamily = new JobStateParameter();
            m_configedPrtModel  = new JobStateParameter();
            m_printFileNumber   = new JobStateParameter();
        }

        public bool receiveJobParameter(Socket socket)
        {
            if(!socket.Connected)
            {
                return false;
            }

            // The non-short-circuit & makes every read run even after one fails. The result is
            // true only if all fifteen succeed; for example, a failed m_quantity read still lets
            // the other fourteen run but returns false.
            return m_formatName.receiveJobStatusParam(socket) &
                m_quantity.receiveJobStateParam(socket) &
                m_batchSize.receiveJobStateParam(socket) &
                m_numOfBatches.receiveJobStateParam(socket) &
                m_numOfFormats.receiveJobStateParam(socket) &
                m_startPosition.receiveJobStateParam(socket) &
                m_primaryPrinter.receiveJobStateParam(socket) &
                m_alternateprinter1.receiveJobStateParam(socket) &
                m_alternateprinter2.receiveJobStateParam(socket) &
                m_printOutFile.receiveJobStatusParam(socket) &
                m_holdJob.receiveJobStateParam(socket) &
                m_jobDescription.receiveJobStatusParam(socket) &
                m_configedPrtFamily.receiveJobStateParam(socket) &
                m_configedPrtModel.receiveJobStateParam(socket) &
                m_printFileNumber.receiveJobStateParam(socket);
        }

        /// <summary>
        /// Must send the fields in the same order receiveJobParameter reads them.
        /// </summary>
        public void sendJobParameter(Socket socket)
        {
            // There is no connection check here. Each parameter's send returns quietly on a closed
            // socket and shows its own errors, so sending continues past a failure.
            m_formatName.sendJobStatusParam(socket);
            m_quantity.sendJobStateParam(socket);
            m_batchSize.sendJobStateParam(socket);
            m_numOfBatches.sendJobStateParam(socket);
            m_numOfFormats.sendJobStateParam(socket);
            m_startPosition.sendJobStateParam(socket);
            m_primaryPrinter.sendJobStateParam(socket);
            m_alternateprinter1.sendJobStateParam(socket);
            m_alternateprinter2.sendJobStateParam(socket);        
            m_printOutFile.sendJobStatusParam(socket);
            m_holdJob.sendJobStateParam(socket);
            m_jobDescription.sendJobStatusParam(socket);
            m_configedPrtFamily.sendJobStateParam(socket);
            m_configedPrtModel.sendJobStateParam(socket);
            m_printFileNumber.sendJobStateParam(socket);
        }
    }

}//end of QueueUI
