/*
 * Pairs a 4-byte change code with the JobInfo it applies to; getIntValOfStatus turns that code
 * into the action number listed below.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;

namespace printQueueUI
{
    public class JobUpdateInfo
    {
        public byte[] m_jobStatus;
        public JobInfo jobInformation;

        public JobUpdateInfo()
        {
            m_jobStatus = new byte[4];
            jobInformation = new JobInfo();
        }

        //******************************************
        // function: convert datas type
        // output:
        //           1:   AddJob
        //           2:   UpdateJob
        //           3:   DeleteJob
        //           -1:  Error from convert
        //*******************************************
        public int getIntValOfStatus()
        {        
            // The code is read in machine byte order. An out-of-range error is shown in a message
            // box and becomes -1.
            try
            {
                return BitConverter.ToInt32(m_jobStatus, 0);
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
                MessageBox.Show(ex.Message);
                return -1;
            }
        }

    }
}
