/*
 * Shows a printer's status and offers buttons for the functions that printer supports, using a
 * queue server reached over TCP. At construction the form asks the server for the printer's
 * function codes on a short-lived command socket and builds one button for each supported code. It
 * then fills a two-column list view and starts a background worker. The worker polls a separate
 * status connection and hands each status string to the UI thread, which rebuilds the rows. Each
 * button sends its function code on a new thread, and closing the form cancels the worker and
 * tells the server to stop sending status.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

using MultiLangNet;

using Briverix.Easylabel.Language;
using Briverix.Easylabel.Initialize;


namespace printQueueUI
{
    /// <summary>
    /// Only PrinterStatusUpdate is used in this form, for the status connection that
    /// receivePrtStatus opens.
    /// </summary>
    enum PORT
    {
        QueueOperation = 49501,
        JobStatusUpdate = 49503,
        PrinterStatusUpdate = 49502
    }
    
/// <summary>
/// Shows the status of a printer and offers its printer functions.
/// </summary>
    public class prtrStatusForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListView StatusView;
        private System.Windows.Forms.ColumnHeader Parameter;
        private System.Windows.Forms.ColumnHeader Status;
        /// <summary>
        /// Set to functionText's length (12); addListView uses it as the list view's tab index.
        /// </summary>
        private int mNumOfFun;
        private string mPrtrName;
        private string mPrtrModel;
        /// <summary>
        /// Holds the last status string shown, so a repeated report does not rebuild the rows; it
        /// starts as "" and empty reports are ignored.
        /// </summary>
        private string mPrtStatus;
        private int mPrtrIndex; // the index of printer in printerlist
        /// <summary>
        /// Pause between polls in receivePrtStatus, taken after every reply from the server.
        /// </summary>
        const int mQUEUEREFRESH = 1600; // ms

        /// <summary>
        /// Protocol codes. Each is exchanged as a 4-byte integer, and receivePrtStatus converts
        /// them from network byte order before comparing.
        /// </summary>
        const int PE_CMD_GETPRINTERFUNCTIONS = 17;
        const int PE_CMD_GETPRINTERSTATUS = 18;
        const int PE_CMD_PRINTERFUNCTION = 19;
        const int PE_CMD_NOMOREPRINTERSTATUS = 20;
        const int PE_CMD_STATUSSTRING = 57;
        const int PE_CMD_FUNCTIONLIST = 58;
        const int PE_CMD_READYTOSENDPRTSTATUS = 60;

        /// <summary>
        /// Values start at 1 and rise by one (PFN_PRINTHEADMILEAGE is 20), so no function has the
        /// value 0, which lets 0 end prtrFunctionList.
        /// </summary>
        enum prtrModelFun : byte
        {
            PFN_ONE = 1,
            PFN_CANCELPRINT,
            PFN_CANCELPRINTER, //()0x03

            PFN_GETSTATUS,
            PFN_RECALIBRATE,//()0x05

            PFN_PAUSE,
            PFN_UNPAUSE,//()0x07

            PFN_PRINTTEST,
            PFN_ENTERDUMP,//()0x09

            PFN_EXITDUMP,
            PFN_RESETPRINTER,//()0x0b

            PFN_SETPRINTERCLOCK,
            PFN_MEMORYCARD,//()0x0d

            PFN_FORMFEED,
            PFN_SECONDCANCEL,//()0x0f

            PFN_PRINTERSTATUS,
            PFN_HARDWARERESET,//()0x11

            PFN_READSTATUS,
            PFN_SENDDATA,//()0x13

            PFN_PRINTHEADMILEAGE
        };

        /// <summary>
        /// Parallel to functionText by index: entry i is the code sent for the button labelled
        /// functionText[i]. The list runs 1,2,3,4,5,6,7,16,17,12,9,20 and ends with a 0 sentinel
        /// that stops the loops. The PFN_ONE entry at index 0 pairs with the Quit label.
        /// </summary>
        private byte[] prtrFunctionList = new byte[]{(byte)prtrModelFun.PFN_ONE, (byte)prtrModelFun.PFN_CANCELPRINT,
        (byte)prtrModelFun.PFN_CANCELPRINTER, (byte)prtrModelFun.PFN_GETSTATUS, (byte)prtrModelFun.PFN_RECALIBRATE,
        (byte)prtrModelFun.PFN_PAUSE, (byte)prtrModelFun.PFN_UNPAUSE, (byte)prtrModelFun.PFN_PRINTERSTATUS,
        (byte)prtrModelFun.PFN_HARDWARERESET, (byte)prtrModelFun.PFN_SETPRINTERCLOCK, (byte)prtrModelFun.PFN_ENTERDUMP,
        (byte)prtrModelFun.PFN_PRINTHEADMILEAGE, 0};
        /// <summary>
        /// Twelve labels, one for each nonzero entry of prtrFunctionList; index 0 labels the Quit
        /// button.
        /// </summary>
        private Briverix.Easylabel.Language.MessageStrings.MessageID[] functionText = new Briverix.Easylabel.Language.MessageStrings.MessageID[]{
        MessageStrings.MessageID.TEXT_FUNCTION,
        MessageStrings.MessageID.TEXT_CANCELPRINTJOB,
        MessageStrings.MessageID.TEXT_CANCELPRINTER,
        MessageStrings.MessageID.TEXT_GETSTATUS,
	    MessageStrings.MessageID.TEXT_RECALIBRATE,
        MessageStrings.MessageID.TEXT_PAUSE,
        MessageStrings.MessageID.TEXT_UNPAUSE,
        MessageStrings.MessageID.TEXT_PRINTERSTATUS,
        MessageStrings.MessageID.TEXT_HARDWARERESET,
        MessageStrings.MessageID.TEXT_SETPRINTERCLOCK,
        MessageStrings.MessageID.TEXT_ENTERDUMP,
        MessageStrings.MessageID.TEXT_PRINTHEADMILEAGE
        };
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.ComponentModel.BackgroundWorker backgroundWorker_PrtStatus;

        /// <summary>
        /// Passes nulls and -1, so name and model stay null (shown as empty cells) and the printer
        /// index keeps its default of 0.
        /// </summary>
        public prtrStatusForm() : this(null, null, -1)
        {
        }

        public prtrStatusForm(string prtrName, string prtrModel, int prtrIndex)
        {
            if (prtrName != null)
                this.mPrtrName = prtrName;
            if( prtrModel != null)
                this.mPrtrModel = prtrModel;
            this.mPrtStatus = "";
            // A negative index leaves mPrtrIndex at 0.
            if (prtrIndex >= 0)
                this.mPrtrIndex = prtrIndex;
            
            this.mNumOfFun = this.functionText.Length;

            //
            // Required for Windows Form Designer support
            //
            if (StartUp.MSGStrings == null)
                StartUp.StartEasy();

            InitializeComponent();

            // Order matters. The buttons must exist before addListView, because the list view's
            // height is measured from the lowest button. setLanguage and addPrtrInfoToListView
            // need the columns and list view that addListView creates. The worker starts last,
            // once the list view can take rows.
            this.addFunctionButton();
            this.addListView();
            this.setLanguage();

            this.addPrtrInfoToListView();

            this.backgroundWorker_PrtStatus.RunWorkerAsync();
        }

        /// <summary>
        /// Linear scan; a null list is treated as containing nothing.
        /// </summary>
        private bool isElementOf(byte bVal, byte[] list)
        {
            if (list == null)
                return false;
            foreach (byte b in list)
                if (b == bVal)
                    return true;

            return false;
        }

        /// <summary>
        /// Measures every translated label up to the 0 sentinel with an unparented button, so all
        /// function buttons share one size and the flow panel lines them up evenly. The kept size
        /// is the whole preferred size of the widest label, including its height.
        /// </summary>
        private Size funButtonSize()
        {
            Button buttontest = new Button();
            Size maxSize = new Size(1, 1);
            Size currentSize;

            for (int i = 0; this.prtrFunctionList[i] != 0; i++)
            {
                buttontest.Text = StartUp.MSGStrings.GetTranslation(this.functionText[i]);
                currentSize = buttontest.GetPreferredSize(maxSize);
                if (currentSize.Width > maxSize.Width)
                    maxSize = currentSize;
            }

            return maxSize;
        }

        /// <summary>
        /// Asks the server which functions this printer supports: it sends the command code and the
        /// printer index, then expects PE_CMD_FUNCTIONLIST, a byte count and that many function
        /// codes. If the socket cannot be created or any reply differs, no buttons are added, not
        /// even Quit. For example, a reply of {2,6,7} yields Quit plus buttons for indexes 1, 5 and
        /// 6.
        /// </summary>
        private void addFunctionButton() 
        {
          
            CommandSocket commandSocket;
            int recvLength;
            byte[] recvData;
            Size funSize;

            funSize = this.funButtonSize();
            commandSocket = new CommandSocket();
            if (!commandSocket.Create_commandSocket())
                return;

            commandSocket.SendCommandToServer(PE_CMD_GETPRINTERFUNCTIONS);
            commandSocket.SendCommandToServer(mPrtrIndex);
            if (commandSocket.ReceiveResponse() == PE_CMD_FUNCTIONLIST)
            {
                if ((recvLength = commandSocket.ReceiveResponse()) != 0)
                {
                    if ((recvData = commandSocket.ReceiveData(recvLength)) != null)
                    {
                        // Index 0 belongs to the Quit button, so the function buttons start at 1.
                        int i = 1;
                        int j = 0;
                        this.flowLayoutPanel1.SuspendLayout();
                        Button tmpButton = new Button();
                        tmpButton.Size = funSize;
                        // Names matter: listViewControlHeight finds buttons by "FunButton" in the
                        // name, and enableFunButton skips names containing "Quit".
                        tmpButton.Name = "FunButtonQuit";
                        tmpButton.Text = StartUp.MSGStrings.GetTranslation(this.functionText[0]);
                        tmpButton.Tag = 0;
                        tmpButton.TabIndex = 0;
                        tmpButton.Click += new System.EventHandler(this.funQuit_click);
                        flowLayoutPanel1.Controls.Add(tmpButton);
                        tmpButton.Focus();

                        for (; this.prtrFunctionList[i] != 0; i++)
                        {
                            if (this.isElementOf(this.prtrFunctionList[i], recvData))
                            {
                                tmpButton = new Button();
                                tmpButton.Size = funSize;
                                tmpButton.Name = "FunButton" + i.ToString();
                                tmpButton.Text = StartUp.MSGStrings.GetTranslation(this.functionText[i]);
                                // Tag holds the array index, not the protocol code;
                                // funButton_click maps it back through prtrFunctionList.
                                tmpButton.Tag = i;
                                tmpButton.TabIndex = j;
                                tmpButton.Click += new System.EventHandler(this.funButton_click);
                                flowLayoutPanel1.Controls.Add(tmpButton);
                                if (j == 0)
                                    tmpButton.Focus();
                                j++;
                            }
                        }
                        flowLayoutPanel1.ResumeLayout();
                    }
                }
            }
            commandSocket.Close_commandSocket();
        }

        
        private void addListView()
        {
            this.StatusView = new System.Windows.Forms.ListView();
            this.Parameter = new System.Windows.Forms.ColumnHeader();
            this.Status = new System.Windows.Forms.ColumnHeader();
            this.StatusView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Parameter,
            this.Status});
            this.StatusView.Name = "StatusView";
            // Fills the panel's width less two frame borders and the height left below the
            // buttons; each column takes half the width less 5.
            this.StatusView.Size = new System.Drawing.Size(this.flowLayoutPanel1.ClientSize.Width - 
                2 * SystemInformation.FixedFrameBorderSize.Width, this.listViewControlHeight());
            this.StatusView.TabIndex = 0;
            this.StatusView.UseCompatibleStateImageBehavior = false;
            this.StatusView.View = System.Windows.Forms.View.Details;
            this.StatusView.FullRowSelect = true;

            this.Parameter.Text = "Paramter";
            this.Parameter.Width = StatusView.Size.Width / 2 - 5;
            this.Status.Text = "Status";
            this.Status.Width = StatusView.Size.Width / 2 - 5;

            this.StatusView.TabIndex = this.mNumOfFun;

            this.flowLayoutPanel1.Controls.Add(StatusView);

        }

        private void setLanguage()
        {
            // Replaces the column texts set in addListView, so it must run after it.
            this.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.TEXT_PRINTER_STATUS_FUNCTION);
            this.Status.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.TEXT_STATUS);
            this.Parameter.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.TEXT_PRINTER_STATUS_ITEM);
        }
        /// <summary>
        /// Returns the panel height left under the lowest button, less three frame border heights.
        /// For example, a 365-pixel panel, a lowest button bottom of 120 and a border height of 3
        /// give 365 - 120 - 9 = 236. The Quit button counts because its name contains "FunButton",
        /// and the list view's name does not.
        /// </summary>
        private int listViewControlHeight()
        {
            int maxButtonBottom = 0;
            try
            {
                
                foreach (Control c in this.flowLayoutPanel1.Controls)
                {
                    if (c.Name.Contains("FunButton") && (c.Bottom > maxButtonBottom))
                        maxButtonBottom = c.Bottom;
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
            return (this.flowLayoutPanel1.ClientSize.Height - maxButtonBottom - 
                SystemInformation.FixedFrameBorderSize.Height * 3);
        }

        private void flowLayoutPanel1_Resize(object sender, System.EventArgs e)
        {
            // Skips resizes that arrive before addListView has created the list view.
            if (this.StatusView != null)
            {
                this.StatusView.Size = new System.Drawing.Size(flowLayoutPanel1.ClientSize.Width - 2 * SystemInformation.FixedFrameBorderSize.Width,
                    this.listViewControlHeight());
                this.Parameter.Width = StatusView.Size.Width / 2 - 5;
                this.Status.Width = StatusView.Size.Width / 2 - 5;

            }
        }
        /// <summary>
        /// Null text becomes an empty string, so the default constructor still shows name and model
        /// rows with empty values.
        /// </summary>
        private void addItemToListview(string head, string value)
        {
            if(head== null)
                head = string.Empty;
            ListViewItem newItem = new ListViewItem(head);
            if(value == null)
                value = string.Empty;
            newItem.SubItems.Add(value);
            StatusView.Items.Add(newItem);
        }

        private void deleteStatusFromListView()
        {
            // A copy is walked, since removing an item from the list being walked skips the next one.
            foreach (ListViewItem item in new System.Collections.ArrayList(StatusView.Items))
            {
                // Keeps only the name and model rows, comparing against the current translations
                // of their labels, so those two rows survive every status refresh.
                if ( !(item.Text == StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.TEXT_PRINTER_STATUS_NAME)) &&
                     !(item.Text == StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.TEXT_PRINTER_STATUS_MODEL) ) )
                    item.Remove();
            }
        }

      
        private void enableFunButton(bool enable)
        {
            foreach (Control c in this.flowLayoutPanel1.Controls)
            {
                if ((c.Name.Contains("FunButton")) && (!c.Name.Contains("Quit")))
                    c.Enabled = enable;
            }
        }

        /// <summary>
        /// Runs on its own thread. It sends the function command, the printer index and the code,
        /// then reads a 4-byte reply and discards it. Only a SocketException is reported, and the
        /// command socket is closed either way.
        /// </summary>
        private void sendFunctionCommand(int command)
        {
            CommandSocket commandSocket = new CommandSocket();
            if (!commandSocket.Create_commandSocket())
                return;

            try
            {
                commandSocket.SendCommandToServer(PE_CMD_PRINTERFUNCTION);
                commandSocket.SendCommandToServer(mPrtrIndex);
                commandSocket.SendCommandToServer(command);
                commandSocket.ReceiveData(4);
            }
            catch (SocketException e)
            {
                System.Windows.Forms.MessageBox.Show( string.Format("Error occurs in sending printer function! {0}", 
                                                        e.Message));
            }
            commandSocket.Close_commandSocket();
        }

        private void addPrtrInfoToListView()
        {
            addItemToListview(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.TEXT_PRINTER_STATUS_NAME), this.mPrtrName);
            addItemToListview(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.TEXT_PRINTER_STATUS_MODEL), this.mPrtrModel);
        }

        private void funQuit_click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Sends on a separate thread so the dialog does not block on the socket. Each thread gets
        /// its own copy of the code, so a second click cannot change the first one's.
        /// </summary>
        private void funButton_click(object sender, System.EventArgs e)
        {
            int i = (int)((Button)sender).Tag;
            // For example, Tag 7 selects prtrFunctionList[7], which is PFN_PRINTERSTATUS, code 16.
            int command = this.prtrFunctionList[i];
            Thread sendCommandThread = new Thread(() => this.sendFunctionCommand(command));
            sendCommandThread.Start();
        }
         
        private void prtrStatusForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Returns at once if cancellation was already requested, so the stop command is not
            // sent twice.
            if (this.backgroundWorker_PrtStatus.CancellationPending == true)
                return;

            if (this.backgroundWorker_PrtStatus.IsBusy)
                this.backgroundWorker_PrtStatus.CancelAsync();
            CommandSocket commandSocket = new CommandSocket();

            if (commandSocket.Create_commandSocket())
            {
                // Goes over a new command connection, not the status socket the worker holds.
                commandSocket.SendCommandToServer(PE_CMD_NOMOREPRINTERSTATUS);
                commandSocket.Close_commandSocket();
            }
        }

        private void backgroundWorker_PrtStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            this.receivePrtStatus(worker, e);
        }

        private void backgroundWorker_PrtStatus_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // This runs on the UI thread, so the rows can be changed here.
            string strStatus = (string)e.UserState;
            if (strStatus == string.Empty)
                return;
            if (this.mPrtStatus != strStatus)
            {
                this.mPrtStatus = strStatus;
                this.deleteStatusFromListView();
                // Each line is split at its first colon, and the colon stays in the first column:
                // "Paper:OK" gives "Paper:" and "OK". A line with no colon gets IndexOf -1, so the
                // first cell is empty and the whole line goes in the second. A trailing '\n' adds
                // one empty row.
                string[] arrStatus = strStatus.Split('\n');
                int index;
                string head;
                string value;
                foreach(string s in arrStatus)
                {
                    index = s.IndexOf(":");
                    head = s.Substring(0, index + 1);
                    value = s.Substring(index + 1);
                    this.addItemToListview(head, value);
                }
            }
        }

        /// <summary>
        /// Polling loop on the worker thread. Each pass sends the printer index as a 4-byte
        /// big-endian integer and reads a 4-byte reply code. Only a PE_CMD_STATUSSTRING reply is
        /// followed by a 4-byte length and a status text of that many bytes. Other codes are
        /// skipped and the loop sleeps and polls again.
        /// </summary>
        private void receivePrtStatus(BackgroundWorker worker, DoWorkEventArgs e)
        {
            int recvVariable;
            byte[] recvBuffer = new byte[4];
            Socket recvSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
            try
            {
                // Connects to the default server address on port 49502. If it fails, the worker
                // ends after a message and never enters the loop.
                System.Net.IPEndPoint IPPt = new IPEndPoint(System.Net.IPAddress.Parse(ServerIPAddress.m_DefaultIPAddr), (int)PORT.PrinterStatusUpdate);
                recvSocket.Connect(IPPt);
            }
            catch (System.Net.Sockets.SocketException e1)
            {
                System.Windows.Forms.MessageBox.Show(e1.Message);
                recvSocket.Close();
                return;
            }

            // Cancellation is only checked here, so after CancelAsync the worker can still finish
            // a pending receive or a 1600 ms sleep first.
            while (!worker.CancellationPending)
            {

                try
                {
                    // send my printer index to queue server to get the printer status
                    byte[] sendBuffer = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.mPrtrIndex));
                    recvSocket.Send(sendBuffer, 4, 0);
                    // A connection closed inside a 4-byte header ends the worker without a message,
                    // unlike a SocketException.
                    if (recvSocket.ReceiveAll(recvBuffer) != 4)
                        break;
                    recvVariable = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(recvBuffer, 0));
                    if (recvVariable == PE_CMD_STATUSSTRING)
                    {
                        int receiveLength;
                        byte[] recvStatusBuffer = new byte[4];
                        if (recvSocket.ReceiveAll(recvStatusBuffer) != 4)
                            break;
                        receiveLength = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(recvStatusBuffer, 0));
                        // A length of 0 or less reads no text and reports nothing.
                        if (receiveLength > 0)
                        {
                            byte[] recvData = new byte[receiveLength];
                            if (recvSocket.ReceiveAll(recvData, receiveLength, SocketFlags.Partial) != 0)
                            {
                                // Encoding.Unicode is UTF-16 little-endian, so the length counts
                                // bytes, two for most characters.
                                string strPrtStatus = Encoding.Unicode.GetString(recvData);
                                // ReportProgress raises ProgressChanged on the thread that started
                                // the worker, the UI thread here. The progress value is the reply
                                // code 57, which the handler ignores.
                                this.backgroundWorker_PrtStatus.ReportProgress(recvVariable, strPrtStatus);

                            }
                        }
                    }
                    Thread.Sleep(mQUEUEREFRESH);
                }
                catch (SocketException e1)
                {
                    System.Windows.Forms.MessageBox.Show("Printer status receive error: " + e1.Message);
                    break;
                }
            }

            // However the loop ended, the status connection is closed.
            recvSocket.Close();

            // Marks the run as cancelled when cancellation, rather than an error or a closed
            // connection, ended the loop.
            e.Cancel = worker.CancellationPending;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.backgroundWorker_PrtStatus = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(334, 365);
            this.flowLayoutPanel1.TabIndex = 1;
            this.flowLayoutPanel1.Resize += new System.EventHandler(this.flowLayoutPanel1_Resize);
            // 
            // backgroundWorker_PrtStatus
            // 
            this.backgroundWorker_PrtStatus.WorkerReportsProgress = true;
            this.backgroundWorker_PrtStatus.WorkerSupportsCancellation = true;
            this.backgroundWorker_PrtStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_PrtStatus_DoWork);
            this.backgroundWorker_PrtStatus.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_PrtStatus_ProgressChanged);
            // 
            // prtrStatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 389);
            this.Controls.Add(this.flowLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "prtrStatusForm";
            this.Text = "Printer Status and Function";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.prtrStatusForm_FormClosing);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
