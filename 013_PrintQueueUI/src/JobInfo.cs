/*
 * Holds one print-job record from the server as raw fixed-size byte fields and turns some of them
 * into display text. ReceiveJob fills every buffer in wire order; JobStatusMessage and
 * EligiblePrinters then decode the cancel, status, hold and printer fields. Integers are decoded
 * with BitConverter in the machine's own byte order, and text is UTF-16 at two bytes per
 * character.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace printQueueUI
{
	/// <summary>
	/// Summary description for JobInfo.
	/// </summary>
    public class JobInfo
	{
        /// <summary>
        /// These are lengths in characters. Each text buffer is sized at twice its length when an
        /// instance is created, and ReceiveJob reads the same byte counts.
        /// </summary>
        public static int labelNameLen = 256;
        public static int jobDescLen = 128;
        public static int statusMSGLen = 30;

        public byte[] m_jobnumber = new byte[4];
        public byte[] m_holdflag = new byte[4]; 
        public byte[] m_cancel = new byte[4];
        public byte[] m_error = new byte[4];
        public byte[] m_ondisk = new byte[4];
        public byte[] m_commandrun = new byte[4];
        public byte[] m_intervention = new byte[4];
        public byte[] m_notified = new byte[4];
        public byte[] m_automation = new byte[4];
        public byte[] m_status = new byte[4];
        public byte[] m_printer = new byte[4];
        /// <summary>
        /// Holds four 32-bit printer numbers at byte offsets 0, 4, 8 and 12.
        /// </summary>
        public byte[] m_usep = new byte[16]; //4*byte[4]
        public byte[] m_batsize = new byte[4];
        public byte[] m_totalformats = new byte[4];
        public byte[] m_formatsleft = new byte[4];

        public byte[] lname = new byte[labelNameLen * 2];
        public byte[] jdesc = new byte[jobDescLen * 2];
        public byte[] statusmessage = new byte[statusMSGLen * 2];
        public byte[] m_errorID = new byte[4];

        public byte[] m_busy = new byte[4];
        
        public JobInfo()
        {

        }

        /// <summary>
        /// A cancel flag of 1 wins. After that, any server text is used, and only text starting
        /// with a NUL lets the status and hold flag pick a fixed word.
        /// </summary>
        public string JobStatusMessage()
        {
            string msg;

            if (BitConverter.ToInt32(m_cancel, 0) == 1)
                msg = "Cancelled";
            else
                msg = Encoding.Unicode.GetString(statusmessage);

            // Example: with empty text, m_status 0 and m_holdflag 1 give "FROZEN", and m_status 1
            // gives "PRINTING". Any other status, such as 2, gives "ERROR".
            if (msg.ToCharArray()[0] == 0)  
                if (BitConverter.ToInt32(m_status, 0) == 0) //waiting
                    if (BitConverter.ToInt32(m_holdflag, 0) == 1)
                        msg = "FROZEN";
                    else
                        msg = "WAITING";
                else if (BitConverter.ToInt32(m_status, 0) == 1)
                    msg = "PRINTING";
                else
                    msg = "ERROR";

            return msg;
        }

        /// <summary>
        /// With m_printer 0 and m_usep holding 3,0,5,0, the result is "3,5". All zeros give an
        /// empty string, and m_printer 7 gives "7" alone.
        /// </summary>
        public string EligiblePrinters()
        {
            string retStr;
            int printerNum;

            if ((printerNum = BitConverter.ToInt32(m_printer, 0)) > 0)
                retStr = printerNum.ToString();
            else
            {
                retStr = "";
                for (int i = 0; i < 4; i++)
                {
                    if ((printerNum = BitConverter.ToInt32(m_usep, i * 4)) != 0)
                    {
                        // A comma goes only between printers, e.g. 0,2 gives "2".
                        if (retStr != "")
                            retStr += ",";
                        retStr += printerNum.ToString();
                    }
                }
            }

            return retStr;
        }

        //******************************************************************
        // Received the job info data on total 20 items
        //******************************************************************
        public void ReceiveJob(Socket MySocket)
        {
            // A closed socket leaves the previous record's bytes in every buffer.
            if (!MySocket.Connected)
            {
                return;
            }

            // The order and sizes here must match the server's record exactly; any shift misaligns
            // every later field. Each field is read whole, however the record is split on the way.
            try
            {
                // Twenty fields, 908 bytes in all: 44 for the first eleven integers, then 16, then
                // 12, then 512, 256 and 60 for the texts, and 8 for the last two.
                MySocket.ReceiveAll(m_jobnumber, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_holdflag, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_cancel, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_error, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_ondisk, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_commandrun, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_intervention, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_notified, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_automation, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_status, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_printer, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_usep, 16, SocketFlags.Partial);
                MySocket.ReceiveAll(m_batsize, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_totalformats, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_formatsleft, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(lname, labelNameLen * 2, SocketFlags.Partial);
                MySocket.ReceiveAll(jdesc, jobDescLen * 2, SocketFlags.Partial);
                MySocket.ReceiveAll(statusmessage, statusMSGLen * 2, SocketFlags.Partial);
                MySocket.ReceiveAll(m_errorID, 4, SocketFlags.Partial);
                MySocket.ReceiveAll(m_busy, 4, SocketFlags.Partial);
            }
            catch (SocketException ex)
            {
                ex.GetType();
                // A socket error reaches the caller. Fields read before it keep their new bytes,
                // and later ones keep the old data.
                throw;
            }
            
            return;
        }

    }
}
