/*
 * Main window of a print-queue viewer that talks over TCP to a separate print engine at the
 * address ServerIPAddress supplies. Each user action opens a short-lived connection to the
 * engine's queue-operation port, sends a command as a 4-byte network-order integer (often followed
 * by a job or printer number), reads any reply and closes it; m_clientSocket holds whichever
 * connection is current. A BackgroundWorker listens on the job-status port, reads one notification
 * per accepted connection and passes it through ReportProgress to the UI thread, which adds,
 * moves, removes or rewrites rows in listView1. Startup connects, loads the printer and job lists
 * and asks for status updates; closing saves window and column sizes to the registry, turns
 * updates off and disconnects.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Win32;

using Briverix.Easylabel.Initialize;
using Briverix.Easylabel.Language;
using static Briverix.Easylabel.Initialize.StartUp;

namespace printQueueUI
{
	/// <summary>
	/// The form is both a client of the engine's operation port and a server for the engine's
	/// status notifications; both sockets use the single address in m_IPAddress.
	/// </summary>
	public class queueForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Command codes this form sends to the engine, each written as a 4-byte big-endian
		/// integer; for example PE_COMMAND_GETJOBLIST (3) goes out as the bytes 00 00 00 03.
		/// </summary>
		private const int PE_COMMAND_CONNECT = 1;
		private const int PE_COMMAND_DISCONNECT = 2;
		private const int PE_COMMAND_GETJOBLIST = 3;
		private const int PE_COMMAND_GETPRINTERLIST = 4;
		private const int PE_COMMAND_STATUSENABLE = 5;
		private const int PE_COMMAND_STATUSDISABLE = 6;
		private const int PE_CMD_MOVEJOBUP = 7;
		private const int PE_CMD_MOVEJOBDOWN = 8;
		private const int PE_CMD_CANCELJOB = 9;
		private const int PE_CMD_CANCELALL = 10;
		private const int PE_CMD_FREEZEJOB = 11;
		private const int PE_CMD_UNFREEZEJOB = 12;
		private const int PE_CMD_FREEZEALL = 13;
		private const int PE_CMD_UNFREEZEALL = 14;
		private const int PE_CMD_PAUSE = 15;
		private const int PE_CMD_RESUME = 16;
		private const int PE_CMD_EDITJOB = 21;
		private const int PE_CMD_UPDATEJOB = 22;
		private const int PE_CMD_CANCELUPDATE = 23;

		/// <summary>
		/// Codes the engine sends back, either as the first word of a reply or as the first word of
		/// a pushed notification that AcceptConnections reads.
		/// </summary>
		private const int PE_COMMAND_STATUSUPDATE = 50;
		private const int PE_COMMAND_PAUSESTATE = 51;
		private const int PE_COMMAND_CLOSING = 52;
		private const int PE_COMMAND_PRINTERLIST = 53;
		private const int PE_COMMAND_JOBLIST = 54;
		private const int PE_CMD_STARTING = 55;
		private const int PE_CMD_STATUSSTRING = 57;
		private const int PE_CMD_JOBDATA = 61;

		/// <summary>
		/// Kinds of job change carried inside a PE_COMMAND_STATUSUPDATE notification, read through
		/// JobUpdateInfo.getIntValOfStatus; UpdateExistingJobStatus switches on them.
		/// </summary>
		private const int SE_STARTJOB = 1;
		private const int SE_ENDJOB = 2;
		private const int SE_BUSYSTATE = 3;
		private const int SE_REMAINCOUNT = 4;
		private const int SE_STATUSUPDATE = 5;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem printerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printerStatusToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem freezeAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unfreezeAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cancelAllToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem jobToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem freezeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unFreezeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem statusBarToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnJob;
		private System.Windows.Forms.ColumnHeader columnFormat;
		private System.Windows.Forms.ColumnHeader columnPrtr;
		private System.Windows.Forms.ColumnHeader columnStatus;
		private System.Windows.Forms.ColumnHeader columnTotal;
		private System.Windows.Forms.ColumnHeader columnTodo;

		/// <summary>
		/// Each list row's Tag holds one of these values; SetListviewItemTag sets it from the job
		/// flags and MenuItemEnable reads it to choose which commands to enable.
		/// </summary>
		private enum JobStatus { FROZEN, CANCELLED, ERROR, WAITING };
		/// <summary>
		/// SE_ADDJOB is handled in ProgressChanged by appending a row; the other values here are
		/// matched against an existing row by job number.
		/// </summary>
		private const int SE_ADDJOB = 7;
		private const int SE_MOVEJOBUP = 8;
		private const int SE_MOVEJOBDOWN = 9;
		private const int SE_FREEZEJOB = 10;
		private const int SE_UNFREEZEJOB = 11;

		private const int SE_JOBCANCEL = 6;

		/// <summary>
		/// Used both to bind the listening socket and as the engine's address for outgoing
		/// connections, so the engine and this form share one host address.
		/// </summary>
		private string m_IPAddress;
		/// <summary>
		/// Listening socket for engine notifications; created on the worker thread in
		/// SetupServerSocket and closed in FormClosed, which also makes the blocking Accept loop
		/// end.
		/// </summary>
		private Socket m_serverSocket = null;
		/// <summary>
		/// Replaced by every Create_ClientSocket call; each operation creates, uses and closes it
		/// before the next one starts, so only one outgoing connection is in use at a time.
		/// </summary>
		private Socket m_clientSocket = null;
		private ColumnHeader columnDescription;
		/// <summary>
		/// Filled by GetPrinterList; index is the engine's 1-based printer number minus one,
		/// including print-to-file printers that the combo box leaves out.
		/// </summary>
		private PrinterInfo [] m_printerList;

		private ToolStrip toolStrip2;
		private ToolStripButton toolStripBtn_EDJob;
		private ToolStripButton toolStripBtn_cancel;
		private ToolStripButton toolStripBtn_MvDown;
		private ToolStripButton toolStripBtn_MVUP;
		private ToolStripButton toolStripBtn_Freeze;
		private ToolStripButton toolStripBtn_unFreeze;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton toolStripBtn_PrtrStatus;
		private ToolStripButton toolStripBtn_canAll;
		private ToolStripButton toolStripBtn_FZAll;
		private ToolStripButton toolStripBtn_UnFZAll;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripComboBox toolStripComboBox_Printer;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem toolBarToolStripMenuItem;
		/// <summary>
		/// Opened or created in queueForm_Load and written to in queueForm_FormClosed, so the form
		/// must have loaded before it closes.
		/// </summary>
		private RegistryKey theKey;
		private const string locationX_Key = "locationX", locationY_Key = "locationY";
		private const string formWidth_Key = "width", formHeight_Key = "height";
		private const string column1Width_Key = "column1Width", column2Width_Key = "column2Width", column3Width_Key = "column3Width", column4Width_Key = "column4Width";
		private const string column5Width_Key = "column5Width", column6Width_Key = "column6Width", column7Width_Key = "column7Width";
		/// <summary>
		/// Fallback geometry for a first run with no saved key; the size is half the primary
		/// screen, for example 1920 by 1080 gives a 960 by 540 window.
		/// </summary>
		private int defaultLocationX = 100, defaultLocationY = 100, formWidth = Screen.PrimaryScreen.Bounds.Width / 2, formHeight = Screen.PrimaryScreen.Bounds.Height / 2;
		private ToolStripContainer toolStripContainer1;
		/// <summary>
		/// Runs AcceptConnections on a worker thread; its ProgressChanged events carry each
		/// notification back to the UI thread.
		/// </summary>
		private System.ComponentModel.BackgroundWorker backgroundWorker_Listener;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ContextMenuStrip contextMenuStrip_Job;
		private ToolStripMenuItem editToolStripMenuItem1;
		private ToolStripMenuItem cancelToolStripMenuItem1;
		private ToolStripMenuItem moveDownToolStripMenuItem1;
		private ToolStripMenuItem moveUpToolStripMenuItem1;
		private ToolStripMenuItem freezeToolStripMenuItem1;
		private ToolStripMenuItem unFreezeToolStripMenuItem1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public queueForm()
		{
			// The server address object is created before StartEasy runs, but its IPAddress is
			// read only after the form and language setup are done.
			ServerIPAddress myServer = new ServerIPAddress();				

			// Program start-up runs before the controls exist.
			Briverix.Easylabel.Initialize.StartUp.StartEasy();

			InitializeComponent();
			// Must follow InitializeComponent, since it sets text on controls that method creates.
			initLanguage();

			m_IPAddress = myServer.IPAddress;

			// The greeting doubles as a check that the engine is reachable; if it fails, the lists
			// stay empty until a PE_CMD_STARTING notification repeats this sequence.
			if(	GreetServer(PE_COMMAND_CONNECT))	//check whether they are running	
			{
				// Printers are loaded before jobs, and status updates are enabled last, so
				// notifications arrive only after the initial job list is in place.
				GetPrinterList();
				GetJobList();

				requireStatusUpdate();
			}

			// Started whether or not the engine answered, so a later start of the engine can still
			// be reported through the listener.
			backgroundWorker_Listener.RunWorkerAsync(null);
		 }

			/// <summary>
			/// MSB-LSB  Host-input   Reverse-output  NetworkOuput
			/// </summary>
		public static byte [] HostIntOrderByteToNetworkIntOrderByte( byte [] data )
		{ 
			// Only a 4-byte array holds one Int32; any other length returns null.
			if(data.GetLength(0) !=4){
				return null;
			}
			else
			{
				// Reads the bytes as a host-order Int32, swaps to network order and writes them
				// back; on a little-endian host {1,0,0,0} (value 1) becomes {0,0,0,1}.
				return BitConverter.GetBytes(	IPAddress.HostToNetworkOrder( BitConverter.ToInt32(data, 0)) );
			}
		}

		/// <summary>
		/// Inverse of HostIntOrderByteToNetworkIntOrderByte, with the same null result for arrays
		/// that are not 4 bytes long.
		/// </summary>
		public static byte [] NetworkOrderIntByteToHostIntOrderByte( byte [] data )
		{ 
			if(data.GetLength(0) !=4){
				return null;
			}
			else
			{
				// On a little-endian host {0,0,0,1} read from the wire becomes {1,0,0,0}, the
				// bytes of the integer 1.
				return BitConverter.GetBytes(	IPAddress.NetworkToHostOrder( BitConverter.ToInt32(data, 0)) );
			}
		}
		/// <summary>
		/// Replaces the designer's English text with translations from MSGStrings; controls not
		/// listed here keep their designer text.
		/// </summary>
		private void initLanguage()
		{
			cancelAllToolStripMenuItem1.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueCancelAllMenu);
			exitToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueExitMenu);
			exitToolStripMenuItem.ToolTipText = MSGStrings.GetTranslation(MessageStrings.MessageID.queueExitMenu);
			jobToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueJobMenu);
			editToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueEditMenu);
			cancelToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueCancelMenu);
			moveDownToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueMoveDownMenu);
			moveUpToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueMoveUpMenu);
			freezeToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueFreezeMenu);
			unFreezeToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueUnFreezeMenu);
			freezeAllToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueFreezeAllMenu);
			unfreezeAllToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueUnFreezeAllMenu);

			printerToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.printer);
			printerStatusToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queuePrinterStatusMenu);
			viewToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueViewMenu);
			statusBarToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueStatusBarMenu);
			// The toolbar menu entry keeps fixed English text instead of a translation.
			toolBarToolStripMenuItem.Text = "Tool Bar";
			helpToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.helpMenu);
			aboutToolStripMenuItem.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueAboutMenu);

			columnJob.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueJobMenu);
			columnFormat.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueFormat);
			columnDescription.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueDescription);
			columnPrtr.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queuePrtr);
			columnStatus.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.status);
			columnTotal.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.total);
			columnTodo.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueTodo);

			editToolStripMenuItem1.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueEditMenu);
			cancelToolStripMenuItem1.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueCancelMenu);
			moveDownToolStripMenuItem1.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueMoveDownToolTip);
			moveUpToolStripMenuItem1.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueMoveUpToolTip);
			freezeToolStripMenuItem1.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueFreezeMenu);
			unFreezeToolStripMenuItem1.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueUnFreezeMenu);

			toolStripBtn_EDJob.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueEditJobTooltip);
			toolStripBtn_cancel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueCancelTooltip); 
			toolStripBtn_MvDown.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueMoveDown);
			toolStripBtn_MVUP.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueMoveUp);
			toolStripBtn_Freeze.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueFreezeMenu);
			toolStripBtn_unFreeze.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueUnFreezeMenu); 
			// The printer-status button also keeps fixed English text.
			toolStripBtn_PrtrStatus.Text = "Printer Status";
			toolStripBtn_canAll.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueCancelAllMenu);
			toolStripBtn_FZAll.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueFreezeAllMenu);
			toolStripBtn_UnFZAll.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.queueUnFreezeAllMenu)	;
			toolStripComboBox_Printer.ToolTipText = MSGStrings.GetTranslation(MessageStrings.MessageID.printerList);
		}

		/// <summary>
		/// Flips the check mark first, then shows or hides the toolbar to match, so the check state
		/// and visibility stay in step.
		/// </summary>
		private void toolBarToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolBarToolStripMenuItem.Checked = !toolBarToolStripMenuItem.Checked;
			if(toolBarToolStripMenuItem.Checked)
			{
				this.toolStrip2.Show();
			}
			else
			{
				this.toolStrip2.Hide();
			}
			this.Refresh();
		}
		
		#region BackgroundWorker Private
		/// <summary>
		/// Runs on the worker thread: if the port cannot be bound the program exits, otherwise
		/// AcceptConnections blocks here until the listening socket is closed.
		/// </summary>
		private void backgroundWorker_Listener_DoWork(object sender, DoWorkEventArgs e)
		{
			if(!SetupServerSocket())
			{
				System.Windows.Forms.MessageBox.Show("The application cannot listen to the specified port. Restart your system and try it again!");
				Application.Exit();
				return;
			}
			
			AcceptConnections();

		}

		/// <summary>
		/// Runs on the UI thread with the command code from ReportProgress in ProgressPercentage
		/// and the notification payload in UserState.
		/// </summary>
		private void backgroundWorker_Listener_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			int command=e.ProgressPercentage;
			// The engine reports a restart: repeat the constructor's connect, load and
			// enable-updates sequence so the window matches the new engine state.
			if(	command==PE_CMD_STARTING )		//Restart
			{
				GreetServer(PE_COMMAND_CONNECT);

				GetPrinterList();
				GetJobList();

				requireStatusUpdate();
				this.Invalidate();
			}
			else if(command==PE_COMMAND_CLOSING)	//Shut down
			{
				// The engine is shutting down, so rows and printer choices are cleared; they come
				// back with the next PE_CMD_STARTING.
				listView1.Items.Clear();
				toolStripComboBox_Printer.Items.Clear();
				toolStripComboBox_Printer.Text = "";
			}
			else if( command == PE_COMMAND_STATUSUPDATE )
			{
				// UserState is the JobUpdateInfo that AcceptConnections filled for this command.
				JobUpdateInfo updateInfo = (JobUpdateInfo)e.UserState;
				// A new job is appended to the end of the list; every other status kind is matched
				// against an existing row.
				if(updateInfo.getIntValOfStatus() == SE_ADDJOB)	// add a job
				{
					this.InsertJobToListview(updateInfo.jobInformation, -1);
				}
				else
				{
					UpdateExistingJobStatus(updateInfo);
				}
			}
			// Runs for every command, including ones with no branch above such as
			// PE_CMD_STATUSSTRING, so the job count always follows the current row count.
			UpdateStatusBar();		
		}
		#endregion
		#region Event Handler
		/// <summary>
		/// Saves geometry first, then stops the listener, disables updates and disconnects from the
		/// engine in that order.
		/// </summary>
		private void queueForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Integers are stored as registry DWORD values, which is why queueForm_Load can cast
			// them straight back to int.
			theKey.SetValue(locationX_Key, this.Location.X);
			theKey.SetValue(locationY_Key, this.Location.Y);
			theKey.SetValue(formWidth_Key, this.Width);
			theKey.SetValue(formHeight_Key, this.Height);

			// Widths are saved by column position 0 to 6, matching the order queueForm_Load
			// restores them in.
			theKey.SetValue(column1Width_Key, this.listView1.Columns[0].Width);
			theKey.SetValue(column2Width_Key, this.listView1.Columns[1].Width);
			theKey.SetValue(column3Width_Key, this.listView1.Columns[2].Width);
			theKey.SetValue(column4Width_Key, this.listView1.Columns[3].Width);
			theKey.SetValue(column5Width_Key, this.listView1.Columns[4].Width);
			theKey.SetValue(column6Width_Key, this.listView1.Columns[5].Width);
			theKey.SetValue(column7Width_Key, this.listView1.Columns[6].Width);

			// If a cancel was already requested, the shutdown steps below are skipped entirely.
			if(backgroundWorker_Listener.CancellationPending == true)
				return;
			else
			{
				if(backgroundWorker_Listener.IsBusy == true)
					backgroundWorker_Listener.CancelAsync();
			}

			// Tells the engine to stop pushing status updates before the listening socket goes
			// away.
			disableStatusUpdate();

			// A listening socket is never Connected; closing it also ends the accept loop.
			if(m_serverSocket != null)
			{
				m_serverSocket.Close();
			}
			// Closes the field's last connection before GreetServer replaces it with a new one.
			Close_clientSocket();
			// GreetServer opens its own connection, sends the disconnect code and closes it again.
			GreetServer(PE_COMMAND_DISCONNECT);
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Closing the main window ends the program through FormClosed, which saves the window.
			this.Close();
		}	
		#endregion
		/// <summary>
		/// Builds a row with seven columns in the header order (job, format, description, printers,
		/// status, total, to-do); index -1 appends, any other value inserts at that position.
		/// </summary>
		private void InsertJobToListview(JobInfo job, int index)
		{
			ListViewItem item;
			try
			{
				// The job number is converted with BitConverter as stored in JobInfo, with no
				// network-order swap here; its text is later the key UpdateExistingJobStatus and
				// the command handlers use.
				item = new ListViewItem(BitConverter.ToInt32(job.m_jobnumber,0).ToString());
				item.SubItems.Add(Encoding.Unicode.GetString(job.lname));
				item.SubItems.Add(Encoding.Unicode.GetString(job.jdesc));
				item.SubItems.Add(job.EligiblePrinters());
				item.SubItems.Add(job.JobStatusMessage());
				item.SubItems.Add(BitConverter.ToInt32(job.m_totalformats, 0).ToString());
				item.SubItems.Add(BitConverter.ToInt32(job.m_formatsleft, 0).ToString());
				// GetJobList passes positions 0, 1, 2 and so on, while new-job notifications pass
				// -1 to append.
				if(index==-1)
				{
					listView1.Items.Add(item);
				}
				else
				{
					listView1.Items.Insert(index, item);
				}
				// The tag is set after the row is in the list, and decides which commands
				// MenuItemEnable offers.
				SetListviewItemTag(item, job);
			}
			catch(ArgumentOutOfRangeException  e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Finds the row whose first column equals the job number and applies one status change to
		/// it; if no row matches, nothing happens.
		/// </summary>
		private void UpdateExistingJobStatus(JobUpdateInfo updateInfo)
		{
			int intValOfStatus = updateInfo.getIntValOfStatus();
			// Matching is by text, so the number must format the same way it did in
			// InsertJobToListview.
			string jobID = BitConverter.ToInt32(updateInfo.jobInformation.m_jobnumber, 0).ToString();

			foreach(ListViewItem item in listView1.Items)
			{
				if( item.SubItems[0].Text == jobID)
				{
					listView1.BeginUpdate();
					switch(intValOfStatus)
					{
						// A started job is removed from its current position and inserted again at
						// the top, then selected and focused.
						case SE_STARTJOB:
							int index = item.Index;
							listView1.Items.Remove(item);
							index = 0;
							InsertJobToListview(updateInfo.jobInformation, index);
							listView1.Items[0].Selected = true;
							listView1.Items[0].Focused = true;
							break;
						case SE_ENDJOB:
							// A finished job simply leaves the list.
							listView1.Items.Remove(item);
							break;
						case SE_MOVEJOBUP:
						{
							index = item.Index;
							// The top row cannot move up, so the request is ignored for index 0.
							if(index != 0)
							{
								// A clone is inserted one position higher after the original is
								// removed; for a job at index 3 the clone lands at index 2.
								ListViewItem newItem = (ListViewItem)item.Clone();
								listView1.Items.RemoveAt(index);
								--index;
								listView1.Items.Insert(index, newItem);
								listView1.Items[index].EnsureVisible();
								listView1.Items[index].Focused = true;
								listView1.Items[index].Selected = true;
							}
							break;
						}
						case SE_MOVEJOBDOWN:
						{
							index = item.Index;
							// The last row cannot move down; with 5 rows a job at index 4 stays
							// put.
							if(index < (listView1.Items.Count-1))
							{
								ListViewItem newItem = (ListViewItem)item.Clone();
								listView1.Items.RemoveAt(index);
								++index;
								listView1.Items.Insert(index, newItem);
								listView1.Items[index].EnsureVisible();
								listView1.Items[index].Focused = true;
								listView1.Items[index].Selected = true;
							}
							break;
						}
						// Freeze and unfreeze change only the status text and the tag, not the
						// other columns.
						case SE_FREEZEJOB:
							item.SubItems[4].Text = "FROZEN";
							item.Tag = JobStatus.FROZEN;
							break;
						case SE_UNFREEZEJOB:
							item.SubItems[4].Text = "WAITING";
							item.Tag = JobStatus.WAITING;
							break;
						// A general status update rewrites every column except the job number.
						case SE_STATUSUPDATE:
							item.SubItems[1].Text = Encoding.Unicode.GetString(updateInfo.jobInformation.lname);
							item.SubItems[2].Text = Encoding.Unicode.GetString(updateInfo.jobInformation.jdesc);
							item.SubItems[3].Text = updateInfo.jobInformation.EligiblePrinters();
							item.SubItems[4].Text = updateInfo.jobInformation.JobStatusMessage();
							item.SubItems[5].Text = BitConverter.ToInt32(updateInfo.jobInformation.m_totalformats, 0).ToString();
							item.SubItems[6].Text = BitConverter.ToInt32(updateInfo.jobInformation.m_formatsleft, 0).ToString();
							break;
						// Other status kinds, such as SE_BUSYSTATE or SE_REMAINCOUNT, refresh only
						// the status text and the remaining-format count.
						default:
							item.SubItems[4].Text = updateInfo.jobInformation.JobStatusMessage();
							item.SubItems[6].Text = BitConverter.ToInt32(updateInfo.jobInformation.m_formatsleft, 0).ToString();
							break;
					}
					listView1.Refresh();
					// BeginUpdate and EndUpdate bracket the change so the list redraws once.
					listView1.EndUpdate();
					// The tag is taken again from the received job flags, which can override the
					// tag set by the freeze cases above.
					SetListviewItemTag(item, updateInfo.jobInformation);
					// The selection or row order may have changed, so the enabled state of the
					// commands is recalculated.
					MenuItemEnable();
					// Job numbers are unique in the list, so the search stops at the first match.
					break;
				}
			}
		}

		/// <summary>
		/// Only the first selected row is acted on; a failed connection ends the click silently.
		/// </summary>
		private void freezeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection items = this.listView1.SelectedItems;
			if(items.Count == 0)	return;
			
			if(Create_ClientSocket() == false)	return;

			string jobNum = items[0].SubItems[0].Text;
			// JobOperationCMD carries the command code together with the job number parsed from
			// the first column.
			JobOperationCMD operation = new JobOperationCMD(PE_CMD_FREEZEJOB, int.Parse(jobNum));
			try
			{
				if(operation.SendOperationCommand(m_clientSocket))
				{
					bool success = operation.ReceiveReplyMessage(m_clientSocket);
					if(success)
					{
						// A reply that arrived but is not 1 is shown as a communication error; a
						// missing reply shows nothing.
						if(operation.m_ServerReply != 1)
						{
							System.Windows.Forms.MessageBox.Show("No response from printer engine for freezing job!", "Communication Error");
						}
					}
				}
			}
			catch(Exception ee)
			{
				System.Windows.Forms.MessageBox.Show("freezeToolStripMenuItem_Click: " + ee.Message );
			}

			// Runs after both success and a caught exception, so each click leaves no connection
			// open.
			Close_clientSocket();
		}

		/// <summary>
		/// Same request and reply steps as freezeToolStripMenuItem_Click, with PE_CMD_UNFREEZEJOB.
		/// </summary>
		private void unFreezeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection items = this.listView1.SelectedItems;
			if(items.Count == 0)	return;
			
			if(Create_ClientSocket() == false)	return;
			
			string jobNum = items[0].SubItems[0].Text;
			JobOperationCMD operation = new JobOperationCMD(PE_CMD_UNFREEZEJOB, int.Parse(jobNum));
			try
			{
				if(operation.SendOperationCommand(m_clientSocket))
				{
					bool success = operation.ReceiveReplyMessage(m_clientSocket);
					if(success)
					{
						if(operation.m_ServerReply != 1)
						{
							System.Windows.Forms.MessageBox.Show("No response from printer engine for unfreezing job!", "Communication Error");
						}
					}
				}
			}
			catch(Exception ee)
			{
				System.Windows.Forms.MessageBox.Show("unFreezeToolStripMenuItem_Click: " + ee.Message);
			}
			Close_clientSocket();
		}

		/// <summary>
		/// Same request and reply steps as freezeToolStripMenuItem_Click, with PE_CMD_MOVEJOBDOWN;
		/// the row itself moves only when the engine later sends SE_MOVEJOBDOWN.
		/// </summary>
		private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection items = this.listView1.SelectedItems;
			if(items.Count == 0)	return;
			
			if(Create_ClientSocket() == false)	return;

			string jobNum = items[0].SubItems[0].Text;
			JobOperationCMD operation = new JobOperationCMD(PE_CMD_MOVEJOBDOWN, int.Parse(jobNum));
			try
			{
				if(operation.SendOperationCommand(m_clientSocket))
				{
					bool success = operation.ReceiveReplyMessage(m_clientSocket);
					if(success)
					{
						if(operation.m_ServerReply != 1)
						{
							System.Windows.Forms.MessageBox.Show("No response from Print engine for moving down!", "Communication Error");
						}
					}
				}
			}
			catch(Exception ee)
			{
				System.Windows.Forms.MessageBox.Show("moveDownToolStripMenuItem_Click: " + ee.Message);
			}
			Close_clientSocket();
		}

		/// <summary>
		/// The toolbar button shares the menu handler.
		/// </summary>
		private void toolStripBtn_MvDown_Click(object sender, EventArgs e)
		{
			moveDownToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// Same request and reply steps as the move-down handler, with PE_CMD_MOVEJOBUP; the list
		/// changes when SE_MOVEJOBUP arrives.
		/// </summary>
		private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection items = this.listView1.SelectedItems;
			if(items.Count == 0)	return;
			
			if(Create_ClientSocket() == false)	return;

			string jobNum = items[0].SubItems[0].Text;
			JobOperationCMD operation = new JobOperationCMD(PE_CMD_MOVEJOBUP, int.Parse(jobNum));
			try
			{
				if(operation.SendOperationCommand(m_clientSocket))
				{
					bool success = operation.ReceiveReplyMessage(m_clientSocket);
					if(success)
					{
						if(operation.m_ServerReply != 1)
						{
							System.Windows.Forms.MessageBox.Show("No response from Print engine for moving up!", "Communication Error");
						}
					}
				}
			}
			catch(Exception ee)
			{
				System.Windows.Forms.MessageBox.Show("moveUpToolStripMenuItem_Click " + ee.Message);
			}
			Close_clientSocket();
		}

		private void toolStripBtn_MVUP_Click(object sender, EventArgs e)
		{
			moveUpToolStripMenuItem_Click(sender, e);
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			MenuItemEnable();
		}

		/// <summary>
		/// Keeps the Job menu, the context menu and the toolbar buttons in step with the selection
		/// and the selected row's tag.
		/// </summary>
		private void MenuItemEnable()
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = this.listView1.SelectedItems;
			bool upEnabled = false;
			bool isFrozen = false;
			bool isCancelled = false;

			// With no selection every per-job command in all three places is disabled and nothing
			// else is checked.
			if(selectedItems.Count == 0)
			{
				this.editToolStripMenuItem.Enabled = false;
				this.cancelToolStripMenuItem.Enabled = false;
				this.moveDownToolStripMenuItem.Enabled = false;
				this.moveUpToolStripMenuItem.Enabled = false;
				this.freezeToolStripMenuItem.Enabled = false;
				this.unFreezeToolStripMenuItem.Enabled = false;

				this.editToolStripMenuItem1.Enabled = false;
				this.cancelToolStripMenuItem1.Enabled = false;
				this.moveDownToolStripMenuItem1.Enabled = false;
				this.moveUpToolStripMenuItem1.Enabled = false;
				this.freezeToolStripMenuItem1.Enabled = false;
				this.unFreezeToolStripMenuItem1.Enabled = false;

				toolStripBtn_EDJob.Enabled = false;
				toolStripBtn_cancel.Enabled = false;
				toolStripBtn_MvDown.Enabled = false;
				toolStripBtn_MVUP.Enabled = false;
				toolStripBtn_Freeze.Enabled = false;
				toolStripBtn_unFreeze.Enabled = false;
				return;
			}

			// Edit and cancel start enabled for any selection; cancel may be turned off again
			// below.
			this.editToolStripMenuItem.Enabled = this.editToolStripMenuItem1.Enabled = true;
			this.cancelToolStripMenuItem.Enabled = this.cancelToolStripMenuItem1.Enabled = true;
			this.toolStripBtn_EDJob.Enabled = true;
			this.toolStripBtn_cancel.Enabled = true;

			// With several rows selected, the last one in the collection decides; selecting rows 0
			// and 3 of 5 leaves move-up enabled because row 3 is not the top.
			foreach(ListViewItem item in selectedItems)
			{
				upEnabled = (item.Index > 0);
				// Rows whose Tag is ERROR or WAITING count as neither frozen nor cancelled here.
				isFrozen = (item.Tag.Equals(JobStatus.FROZEN));
				isCancelled = (item.Tag.Equals(JobStatus.CANCELLED));
			}

			this.moveUpToolStripMenuItem.Enabled = this.moveUpToolStripMenuItem1.Enabled = upEnabled;
			toolStripBtn_MVUP.Enabled = upEnabled;

			// Freeze and unfreeze are always opposite, so exactly one of them is enabled.
			this.freezeToolStripMenuItem.Enabled = this.freezeToolStripMenuItem1.Enabled = !isFrozen;
			this.unFreezeToolStripMenuItem.Enabled = this.unFreezeToolStripMenuItem1.Enabled = isFrozen;
			this.toolStripBtn_Freeze.Enabled = !isFrozen;
			this.toolStripBtn_unFreeze.Enabled = isFrozen;

			// A cancelled job cannot be cancelled again.
			this.toolStripBtn_cancel.Enabled = !isCancelled;
			this.cancelToolStripMenuItem.Enabled = this.cancelToolStripMenuItem1.Enabled= !isCancelled;

			// The same variable is reused for move-down: enabled unless the deciding row is the
			// last, so with 5 rows index 4 disables it.
			foreach(ListViewItem item in selectedItems)
			{
				upEnabled = (item.Index < (listView1.Items.Count-1));
			}

			this.moveDownToolStripMenuItem.Enabled = this.moveDownToolStripMenuItem1.Enabled = upEnabled;
			this.toolStripBtn_MvDown.Enabled = upEnabled;
		}

		private void listView1_Click(object sender, EventArgs e)
		{
			MenuItemEnable();
		}

		private void listView1_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			MenuItemEnable();
		}

		private void listView1_Enter(object sender, System.EventArgs e)
		{
			MenuItemEnable();
		}

		/// <summary>
		/// Leaving the list disables the main-menu items and toolbar buttons but not the
		/// context-menu items.
		/// </summary>
		private void listView1_Leave(object sender, System.EventArgs e)
		{
			this.editToolStripMenuItem.Enabled = false;
			this.cancelToolStripMenuItem.Enabled = false;
			this.moveDownToolStripMenuItem.Enabled = false;
			this.moveUpToolStripMenuItem.Enabled = false;
			this.freezeToolStripMenuItem.Enabled = false;
			this.unFreezeToolStripMenuItem.Enabled = false;

			toolStripBtn_EDJob.Enabled = false;
			toolStripBtn_cancel.Enabled = false;
			toolStripBtn_MvDown.Enabled = false;
			toolStripBtn_MVUP.Enabled = false;
			toolStripBtn_Freeze.Enabled = false;
			toolStripBtn_unFreeze.Enabled = false;
		}

		private void toolStripBtn_Freeze_Click(object sender, EventArgs e)
		{
			freezeToolStripMenuItem_Click(sender, e);
		}

		private void toolStripBtn_unFreeze_Click(object sender, EventArgs e)
		{
			unFreezeToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// Needs a printer chosen in the combo box; the request is the command code followed by the
		/// printer number, each as a separate 4-byte write.
		/// </summary>
		private void freezeAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.toolStripComboBox_Printer.SelectedItem == null) {return;}
			if(Create_ClientSocket() == false)	 {return;}

			try
			{
				// The engine's 4-byte reply is read but its value is not checked.
				SendCommandToServer(PE_CMD_FREEZEALL, m_clientSocket);
				// The number comes from the combo text, not its index, because print-to-file
				// printers are left out of the combo.
				SendCommandToServer(SelectedPrinterNumber(), m_clientSocket);	//1-based at server side
				ReceiveCommand(m_clientSocket);
			}
			catch(SocketException ee)
			{
				System.Windows.Forms.MessageBox.Show("Error when freezing all jobs. " + ee.Message);
			}
			Close_clientSocket();
			
		}

		/// <summary>
		/// Same steps as freezeAllToolStripMenuItem_Click with PE_CMD_CANCELALL.
		/// </summary>
		private void cancelAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.toolStripComboBox_Printer.SelectedItem == null) {return;}
			if(Create_ClientSocket() == false)	 {return;}

			try
			{
				SendCommandToServer(PE_CMD_CANCELALL, m_clientSocket);
				SendCommandToServer(SelectedPrinterNumber(), m_clientSocket);	//1-based at server side
				ReceiveCommand(m_clientSocket);
			}
			catch(SocketException ee)
			{
				System.Windows.Forms.MessageBox.Show("Error when cancelling all jobs. " + ee.Message);
			}
			Close_clientSocket();
		}

		/// <summary>
		/// Same steps as freezeAllToolStripMenuItem_Click with PE_CMD_UNFREEZEALL.
		/// </summary>
		private void unfreezeAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.toolStripComboBox_Printer.SelectedItem == null) {return;}
			if(Create_ClientSocket() == false)	 {return;}

			try
			{
				SendCommandToServer(PE_CMD_UNFREEZEALL, m_clientSocket);
				SendCommandToServer(SelectedPrinterNumber(), m_clientSocket);	//1-based at server side
				ReceiveCommand(m_clientSocket);
			}
			catch(SocketException ee)
			{
				System.Windows.Forms.MessageBox.Show("Error when unfreezing all jobs. " + ee.Message);
			}
			Close_clientSocket();
		}

		/// <summary>
		/// Shared by the toolbar button and both Cancel menu items; it sends the code and the job
		/// number as two raw words instead of using JobOperationCMD.
		/// </summary>
		private void toolStripBtn_cancel_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection items = this.listView1.SelectedItems;
			if(items.Count == 0)	return;
            	
			if(Create_ClientSocket() == false)	return;
			
			try
			{
				// Only SocketException is caught here, so a job number that fails int.Parse
				// escapes this handler.
				SendCommandToServer(PE_CMD_CANCELJOB, m_clientSocket);
				int jobID = int.Parse(items[0].SubItems[0].Text);
				SendCommandToServer(jobID, m_clientSocket);
				ReceiveCommand(m_clientSocket);
			}
			catch(SocketException ee)
			{
				System.Windows.Forms.MessageBox.Show("Error when cancel job. " + ee.Message);
			}
			Close_clientSocket();		
		}


		/// <summary>
		/// Chooses one tag from the job's flags in fixed priority: cancelled, then error, then
		/// frozen, else waiting; a job flagged both cancelled and frozen is tagged CANCELLED.
		/// </summary>
		private void SetListviewItemTag(ListViewItem item, JobInfo jobInformation)
		{
			if(item==null || jobInformation==null)return;

			// Each flag is a 4-byte field that counts as set only when it equals exactly 1.
			if( BitConverter.ToInt32( jobInformation.m_cancel, 0 ) == 1 )
			{
				item.Tag = JobStatus.CANCELLED;
			}
			else if( BitConverter.ToInt32( jobInformation.m_error, 0 ) == 1 )
			{
				item.Tag = JobStatus.ERROR;
			}
			else if( BitConverter.ToInt32( jobInformation.m_holdflag, 0 ) == 1 )
			{
				item.Tag = JobStatus.FROZEN;
			}
			else
			{
				item.Tag = JobStatus.WAITING;
			}
		}

		/// <summary>
		/// Opens a modal status window for the chosen printer, with name and model decoded as
		/// UTF-16.
		/// </summary>
		private void printerStatusToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.toolStripComboBox_Printer.SelectedItem == null) {return;}

			// For the combo entry "4: ..." this is 4, and the printer details come from
			// m_printerList[3].
			int printerIndex = SelectedPrinterNumber();	//1-based at server side
			prtrStatusForm statusform = new prtrStatusForm(	Encoding.Unicode.GetString(m_printerList[printerIndex-1].name),
				Encoding.Unicode.GetString(m_printerList[printerIndex-1].model),	
				printerIndex );
			statusform.ShowDialog();
		}

		private void toolStripBtn_PrtrStatus_Click(object sender, EventArgs e)
		{
			printerStatusToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// Edit is a three-step exchange: fetch the job's parameters, let the user edit them, then
		/// send either the new parameters or a cancel-update notice, each step on its own
		/// connection.
		/// </summary>
		private void editToolStripMenuItem_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection items = this.listView1.SelectedItems;
			jobParameter newPara = new jobParameter();
			string jobNum;
			byte [] cmdBuff=new byte[4];

			if(items.Count == 0)	return;
			if(Create_ClientSocket() == false)	return;

			try
			{
				jobNum = items[0].SubItems[0].Text;
				JobOperationCMD operation = new JobOperationCMD(PE_CMD_EDITJOB, int.Parse(jobNum));
				operation.SendOperationCommand(m_clientSocket);

				// The first reply word tells whether job data follows; any other code ends the
				// exchange without a dialog.
				m_clientSocket.ReceiveAll( cmdBuff, 4, SocketFlags.Partial );
				if(  IPAddress.NetworkToHostOrder(  BitConverter.ToInt32( cmdBuff, 0 ) ) ==  PE_CMD_JOBDATA )
				{
					// If the parameters cannot be read, the connection is closed and no dialog
					// appears.
					if( newPara.receiveJobParameter( m_clientSocket ) )
					{
						// The connection is closed before the modal dialog, so no socket stays
						// open while the user edits.
						Close_clientSocket();
						Form_EditJob jobDlg = new Form_EditJob(newPara, this.m_printerList);
						if(jobDlg.ShowDialog()==DialogResult.OK)
						{
							if(Create_ClientSocket() == false)	return;
							newPara = jobDlg.m_jobPara;
							// A new connection carries PE_CMD_UPDATEJOB and then the edited
							// parameters.
							JobOperationCMD operationUpdate = new JobOperationCMD(PE_CMD_UPDATEJOB, int.Parse(jobNum));
							operationUpdate.SendOperationCommand(m_clientSocket);
							newPara.sendJobParameter( m_clientSocket );
							Close_clientSocket();
						}
						else
						{
							if(Create_ClientSocket() == false)	return;
							// When the dialog is dismissed the engine still receives
							// PE_CMD_CANCELUPDATE for the job, so the edit that PE_CMD_EDITJOB
							// started is ended either way.
							JobOperationCMD operationUpdate = new JobOperationCMD(PE_CMD_CANCELUPDATE, int.Parse(jobNum));
							operationUpdate.SendOperationCommand(m_clientSocket);
							Close_clientSocket();
						}
					}
					else
					{
						Close_clientSocket();
					}
				}
				else
				{
					Close_clientSocket();
				}
			}
			catch(Exception ee)
			{
				System.Windows.Forms.MessageBox.Show("editToolStripMenuItem_Click: " + ee.Message); 
				Close_clientSocket();
			}
		}
		
		private void toolStripBtn_EDJob_Click(object sender, EventArgs e)
		{
			editToolStripMenuItem_Click(sender, e);
		}

		private void editToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			editToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// Same toggle pattern as the toolbar item: flip the check, then match the status bar's
		/// visibility to it.
		/// </summary>
		private void statusBarToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.statusBarToolStripMenuItem.Checked = !this.statusBarToolStripMenuItem.Checked;
			if(this.statusBarToolStripMenuItem.Checked)
			{
				this.statusStrip1.Show();
			}
			else
			{
				this.statusStrip1.Hide();
			}
			this.Refresh();
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Shown without a modal loop, so the queue window stays usable while it is open.
			AboutBox about = new AboutBox();
			about.Show();
		}

		/// <summary>
		/// Restores the geometry saved by queueForm_FormClosed, or applies the defaults on a first
		/// run.
		/// </summary>
		private void queueForm_Load(object sender, EventArgs e)
		{
			// The key is opened writable because FormClosed writes to it later through the same
			// handle.
			theKey = Registry.CurrentUser.OpenSubKey("Software\\Briverix\\PrintQueueUI", true);
			if( theKey == null )
			{
				// A newly created key has no values yet, so the defaults apply and column widths
				// keep their designer values.
				this.theKey = Registry.CurrentUser.CreateSubKey("Software\\Briverix\\PrintQueueUI");
                     
				this.Width = formWidth;
				this.Height = formHeight;
				 
				this.Location = new Point(defaultLocationX, defaultLocationY);
			}
			else
			{
				// A value that was never saved keeps its default.
				this.Location = new Point((int)theKey.GetValue(locationX_Key, defaultLocationX), (int)theKey.GetValue(locationY_Key, defaultLocationY));
				// Saved values are DWORDs, so the cast to int holds for values this form wrote.
				this.Width = (int)theKey.GetValue(formWidth_Key, formWidth);
				this.Height = (int)theKey.GetValue(formHeight_Key, formHeight);
						  
				// Each column falls back to its current designer width when no value was saved for
				// it.
				this.listView1.Columns[0].Width = (int)theKey.GetValue(column1Width_Key, this.listView1.Columns[0].Width);
				this.listView1.Columns[1].Width = (int)theKey.GetValue(column2Width_Key, this.listView1.Columns[1].Width);
				this.listView1.Columns[2].Width = (int)theKey.GetValue(column3Width_Key, this.listView1.Columns[2].Width);
				this.listView1.Columns[3].Width = (int)theKey.GetValue(column4Width_Key, this.listView1.Columns[3].Width);
				this.listView1.Columns[4].Width = (int)theKey.GetValue(column5Width_Key, this.listView1.Columns[4].Width);
				this.listView1.Columns[5].Width = (int)theKey.GetValue(column6Width_Key, this.listView1.Columns[5].Width);
				this.listView1.Columns[6].Width = (int)theKey.GetValue(column7Width_Key, this.listView1.Columns[6].Width);
			}
		}
		#region Required code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer-created components only on an explicit dispose, then lets the
			// base form release the rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(queueForm));
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.printerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printerStatusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.freezeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unfreezeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cancelAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.jobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.freezeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unFreezeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnJob = new System.Windows.Forms.ColumnHeader();
			this.columnFormat = new System.Windows.Forms.ColumnHeader();
			this.columnDescription = new System.Windows.Forms.ColumnHeader();
			this.columnPrtr = new System.Windows.Forms.ColumnHeader();
			this.columnStatus = new System.Windows.Forms.ColumnHeader();
			this.columnTotal = new System.Windows.Forms.ColumnHeader();
			this.columnTodo = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStrip_Job = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.editToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.cancelToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.moveDownToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.moveUpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.freezeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.unFreezeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.toolStripBtn_EDJob = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtn_cancel = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtn_MvDown = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtn_MVUP = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtn_Freeze = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtn_unFreeze = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripBtn_PrtrStatus = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtn_canAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtn_FZAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtn_UnFZAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripComboBox_Printer = new System.Windows.Forms.ToolStripComboBox();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.backgroundWorker_Listener = new System.ComponentModel.BackgroundWorker();
			this.menuStrip1.SuspendLayout();
			this.contextMenuStrip_Job.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.SuspendLayout();
			this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printerToolStripMenuItem,
            this.jobToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(588, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			this.printerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printerStatusToolStripMenuItem,
            this.freezeAllToolStripMenuItem,
            this.unfreezeAllToolStripMenuItem,
            this.cancelAllToolStripMenuItem1,
            this.exitToolStripMenuItem});
			this.printerToolStripMenuItem.Name = "printerToolStripMenuItem";
			this.printerToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
			this.printerToolStripMenuItem.Text = "Printer";
			this.printerStatusToolStripMenuItem.Name = "printerStatusToolStripMenuItem";
			this.printerStatusToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.printerStatusToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.printerStatusToolStripMenuItem.Text = "Printer &Status";
			this.printerStatusToolStripMenuItem.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.printerStatusToolStripMenuItem.Click += new System.EventHandler(this.printerStatusToolStripMenuItem_Click);
			this.freezeAllToolStripMenuItem.Name = "freezeAllToolStripMenuItem";
			this.freezeAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.freezeAllToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.freezeAllToolStripMenuItem.Text = "Free&ze All";
			this.freezeAllToolStripMenuItem.Click += new System.EventHandler(this.freezeAllToolStripMenuItem_Click);
			this.unfreezeAllToolStripMenuItem.Name = "unfreezeAllToolStripMenuItem";
			this.unfreezeAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
			this.unfreezeAllToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.unfreezeAllToolStripMenuItem.Text = "UnF&reeze All";
			this.unfreezeAllToolStripMenuItem.Click += new System.EventHandler(this.unfreezeAllToolStripMenuItem_Click);
			this.cancelAllToolStripMenuItem1.Name = "cancelAllToolStripMenuItem1";
			this.cancelAllToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.cancelAllToolStripMenuItem1.Size = new System.Drawing.Size(184, 22);
			this.cancelAllToolStripMenuItem1.Text = "Cancel &All";
			this.cancelAllToolStripMenuItem1.Click += new System.EventHandler(this.cancelAllToolStripMenuItem_Click);
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.ToolTipText = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			this.jobToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.cancelToolStripMenuItem,
            this.moveDownToolStripMenuItem,
            this.moveUpToolStripMenuItem,
            this.freezeToolStripMenuItem,
            this.unFreezeToolStripMenuItem});
			this.jobToolStripMenuItem.Name = "jobToolStripMenuItem";
			this.jobToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
			this.jobToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.jobToolStripMenuItem.Text = "Job";
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
			this.editToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.editToolStripMenuItem.Text = "&Edit";
			this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
			this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
			this.cancelToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.cancelToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.cancelToolStripMenuItem.Text = "&Cancel";
			this.cancelToolStripMenuItem.Click += new System.EventHandler(this.toolStripBtn_cancel_Click);
			this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
			this.moveDownToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
			this.moveDownToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.moveDownToolStripMenuItem.Text = "Move &Down";
			this.moveDownToolStripMenuItem.Click += new System.EventHandler(this.moveDownToolStripMenuItem_Click);
			this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
			this.moveUpToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
			this.moveUpToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.moveUpToolStripMenuItem.Text = "Move &Up";
			this.moveUpToolStripMenuItem.Click += new System.EventHandler(this.moveUpToolStripMenuItem_Click);
			this.freezeToolStripMenuItem.Name = "freezeToolStripMenuItem";
			this.freezeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.freezeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.freezeToolStripMenuItem.Text = "&Freeze";
			this.freezeToolStripMenuItem.Click += new System.EventHandler(this.freezeToolStripMenuItem_Click);
			this.unFreezeToolStripMenuItem.Name = "unFreezeToolStripMenuItem";
			this.unFreezeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.unFreezeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.unFreezeToolStripMenuItem.Text = "U&nFreeze";
			this.unFreezeToolStripMenuItem.Click += new System.EventHandler(this.unFreezeToolStripMenuItem_Click);
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarToolStripMenuItem,
            this.toolStripSeparator4,
            this.toolBarToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.viewToolStripMenuItem.Text = "View";
			this.statusBarToolStripMenuItem.Checked = true;
			this.statusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
			this.statusBarToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
			this.statusBarToolStripMenuItem.Text = "Status Bar";
			this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.statusBarToolStripMenuItem_Click);
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(123, 6);
			this.toolBarToolStripMenuItem.Checked = true;
			this.toolBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolBarToolStripMenuItem.Name = "toolBarToolStripMenuItem";
			this.toolBarToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
			this.toolBarToolStripMenuItem.Text = "Tool Bar";
			this.toolBarToolStripMenuItem.Click += new System.EventHandler(this.toolBarToolStripMenuItem_Click);
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "Help";
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(116, 6);
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
			this.aboutToolStripMenuItem.Text = "About ...";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnJob,
            this.columnFormat,
            this.columnDescription,
            this.columnPrtr,
            this.columnStatus,
            this.columnTotal,
            this.columnTodo});
			this.listView1.ContextMenuStrip = this.contextMenuStrip_Job;
			this.listView1.FullRowSelect = true;
			this.listView1.Location = new System.Drawing.Point(0, 3);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(588, 182);
			this.listView1.TabIndex = 2;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.Click += new System.EventHandler(this.listView1_Click);
			this.listView1.Enter += new System.EventHandler(this.listView1_Enter);
			this.listView1.Leave += new System.EventHandler(this.listView1_Leave);
			this.columnJob.Tag = "Job";
			this.columnJob.Text = "Job";
			this.columnFormat.Tag = "Format";
			this.columnFormat.Text = "Format";
			this.columnFormat.Width = 96;
			this.columnDescription.Text = "Description";
			this.columnDescription.Width = 104;
			this.columnPrtr.Text = "Prtr(s)";
			this.columnPrtr.Width = 97;
			this.columnStatus.Text = "Status";
			this.columnStatus.Width = 103;
			this.columnTotal.Text = "Total";
			this.columnTodo.Text = "ToDo";
			this.contextMenuStrip_Job.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem1,
            this.cancelToolStripMenuItem1,
            this.moveDownToolStripMenuItem1,
            this.moveUpToolStripMenuItem1,
            this.freezeToolStripMenuItem1,
            this.unFreezeToolStripMenuItem1});
			this.contextMenuStrip_Job.Name = "contextMenuStrip_Job";
			this.contextMenuStrip_Job.ShowImageMargin = false;
			this.contextMenuStrip_Job.Size = new System.Drawing.Size(114, 136);
			this.editToolStripMenuItem1.Name = "editToolStripMenuItem1";
			this.editToolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
			this.editToolStripMenuItem1.Text = "Edit";
			this.editToolStripMenuItem1.Click += new System.EventHandler(this.editToolStripMenuItem1_Click);
			this.cancelToolStripMenuItem1.Name = "cancelToolStripMenuItem1";
			this.cancelToolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
			this.cancelToolStripMenuItem1.Text = "Cancel";
			this.cancelToolStripMenuItem1.Click += new System.EventHandler(this.toolStripBtn_cancel_Click);
			this.moveDownToolStripMenuItem1.Name = "moveDownToolStripMenuItem1";
			this.moveDownToolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
			this.moveDownToolStripMenuItem1.Text = "Move Down";
			this.moveDownToolStripMenuItem1.Click += new System.EventHandler(this.moveDownToolStripMenuItem_Click);
			this.moveUpToolStripMenuItem1.Name = "moveUpToolStripMenuItem1";
			this.moveUpToolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
			this.moveUpToolStripMenuItem1.Text = "Move Up";
			this.moveUpToolStripMenuItem1.Click += new System.EventHandler(this.moveUpToolStripMenuItem_Click);
			this.freezeToolStripMenuItem1.Name = "freezeToolStripMenuItem1";
			this.freezeToolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
			this.freezeToolStripMenuItem1.Text = "Freeze";
			this.freezeToolStripMenuItem1.Click += new System.EventHandler(this.freezeToolStripMenuItem_Click);
			this.unFreezeToolStripMenuItem1.Name = "unFreezeToolStripMenuItem1";
			this.unFreezeToolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
			this.unFreezeToolStripMenuItem1.Text = "UnFreeze";
			this.unFreezeToolStripMenuItem1.Click += new System.EventHandler(this.unFreezeToolStripMenuItem_Click);
			this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtn_EDJob,
            this.toolStripBtn_cancel,
            this.toolStripBtn_MvDown,
            this.toolStripBtn_MVUP,
            this.toolStripBtn_Freeze,
            this.toolStripBtn_unFreeze,
            this.toolStripSeparator2,
            this.toolStripBtn_PrtrStatus,
            this.toolStripBtn_canAll,
            this.toolStripBtn_FZAll,
            this.toolStripBtn_UnFZAll,
            this.toolStripSeparator3,
            this.toolStripComboBox_Printer});
			this.toolStrip2.Location = new System.Drawing.Point(3, 24);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size(496, 25);
			this.toolStrip2.TabIndex = 4;
			this.toolStrip2.Text = "toolStrip2";
			this.toolStripBtn_EDJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_EDJob.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_EDJob.Image")));
			this.toolStripBtn_EDJob.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_EDJob.Name = "toolStripBtn_EDJob";
			this.toolStripBtn_EDJob.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_EDJob.Text = "Edit Job";
			this.toolStripBtn_EDJob.Click += new System.EventHandler(this.toolStripBtn_EDJob_Click);
			this.toolStripBtn_cancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_cancel.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_cancel.Image")));
			this.toolStripBtn_cancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_cancel.Name = "toolStripBtn_cancel";
			this.toolStripBtn_cancel.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_cancel.Text = "Cancel";
			this.toolStripBtn_cancel.Click += new System.EventHandler(this.toolStripBtn_cancel_Click);
			this.toolStripBtn_MvDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_MvDown.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_MvDown.Image")));
			this.toolStripBtn_MvDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_MvDown.Name = "toolStripBtn_MvDown";
			this.toolStripBtn_MvDown.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_MvDown.Text = "Move Down";
			this.toolStripBtn_MvDown.Click += new System.EventHandler(this.toolStripBtn_MvDown_Click);
			this.toolStripBtn_MVUP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_MVUP.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_MVUP.Image")));
			this.toolStripBtn_MVUP.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_MVUP.Name = "toolStripBtn_MVUP";
			this.toolStripBtn_MVUP.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_MVUP.Text = "Move Up";
			this.toolStripBtn_MVUP.Click += new System.EventHandler(this.toolStripBtn_MVUP_Click);
			this.toolStripBtn_Freeze.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_Freeze.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_Freeze.Image")));
			this.toolStripBtn_Freeze.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_Freeze.Name = "toolStripBtn_Freeze";
			this.toolStripBtn_Freeze.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_Freeze.Text = "Freeze";
			this.toolStripBtn_Freeze.Click += new System.EventHandler(this.toolStripBtn_Freeze_Click);
			this.toolStripBtn_unFreeze.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_unFreeze.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_unFreeze.Image")));
			this.toolStripBtn_unFreeze.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_unFreeze.Name = "toolStripBtn_unFreeze";
			this.toolStripBtn_unFreeze.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_unFreeze.Text = "UnFreeze";
			this.toolStripBtn_unFreeze.Click += new System.EventHandler(this.toolStripBtn_unFreeze_Click);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			this.toolStripBtn_PrtrStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_PrtrStatus.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_PrtrStatus.Image")));
			this.toolStripBtn_PrtrStatus.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_PrtrStatus.Name = "toolStripBtn_PrtrStatus";
			this.toolStripBtn_PrtrStatus.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_PrtrStatus.Text = "Printer Status";
			this.toolStripBtn_PrtrStatus.Click += new System.EventHandler(this.toolStripBtn_PrtrStatus_Click);
			this.toolStripBtn_canAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_canAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_canAll.Image")));
			this.toolStripBtn_canAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_canAll.Name = "toolStripBtn_canAll";
			this.toolStripBtn_canAll.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_canAll.Text = "Cancel All";
			this.toolStripBtn_canAll.Click += new System.EventHandler(this.cancelAllToolStripMenuItem_Click);
			this.toolStripBtn_FZAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_FZAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_FZAll.Image")));
			this.toolStripBtn_FZAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_FZAll.Name = "toolStripBtn_FZAll";
			this.toolStripBtn_FZAll.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_FZAll.Text = "Freeze All";
			this.toolStripBtn_FZAll.Click += new System.EventHandler(this.freezeAllToolStripMenuItem_Click);
			this.toolStripBtn_UnFZAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripBtn_UnFZAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_UnFZAll.Image")));
			this.toolStripBtn_UnFZAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripBtn_UnFZAll.Name = "toolStripBtn_UnFZAll";
			this.toolStripBtn_UnFZAll.Size = new System.Drawing.Size(23, 22);
			this.toolStripBtn_UnFZAll.Text = "UnFreeze All";
			this.toolStripBtn_UnFZAll.Click += new System.EventHandler(this.unfreezeAllToolStripMenuItem_Click);
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			this.toolStripComboBox_Printer.DropDownHeight = 250;
			this.toolStripComboBox_Printer.IntegralHeight = false;
			this.toolStripComboBox_Printer.Name = "toolStripComboBox_Printer";
			this.toolStripComboBox_Printer.Size = new System.Drawing.Size(240, 25);
			this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
			this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.statusStrip1.Location = new System.Drawing.Point(0, 0);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(588, 22);
			this.statusStrip1.TabIndex = 5;
			this.statusStrip1.Text = "statusStrip1";
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(96, 17);
			this.toolStripStatusLabel1.Text = "0 Job(s) in queue";
			this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
			this.toolStripContainer1.ContentPanel.AutoScroll = true;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.listView1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(588, 185);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(588, 256);
			this.toolStripContainer1.TabIndex = 6;
			this.toolStripContainer1.Text = "toolStripContainer1";
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip2);
			this.backgroundWorker_Listener.WorkerReportsProgress = true;
			this.backgroundWorker_Listener.WorkerSupportsCancellation = true;
			this.backgroundWorker_Listener.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Listener_DoWork);
			this.backgroundWorker_Listener.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_Listener_ProgressChanged);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(588, 256);
			this.Controls.Add(this.toolStripContainer1);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "queueForm";
			this.Text = "EASYLABEL Print Queue";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.queueForm_FormClosed);
			this.Load += new System.EventHandler(this.queueForm_Load);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.contextMenuStrip_Job.ResumeLayout(false);
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Socket Method
		/// <summary>
		/// Binds the notification listener to m_IPAddress on the JobStatusUpdate port; false tells
		/// DoWork to end the program.
		/// </summary>
		private bool SetupServerSocket()
		{
			try
			{
				m_serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);            
				IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(m_IPAddress), (int)PORT.JobStatusUpdate);
				m_serverSocket.Bind(ipEndPoint);
				// int.MaxValue asks for the largest backlog the system allows, so notifications
				// can queue while one is being read.
				m_serverSocket.Listen(int.MaxValue);
			}
			catch(SocketException ee)
			{
				System.Windows.Forms.MessageBox.Show("Socket exception: " + ee.SocketErrorCode.ToString());
				
				// The half-built socket is closed so a failed bind leaves nothing open.
				m_serverSocket.Close();
				return false;
			}

			return true;

		}

		/// <summary>
		/// Loops forever on the worker thread, taking one notification per connection: read the
		/// command word, read its payload, report it to the UI thread, close the connection; it
		/// ends only when Accept throws after the socket is closed.
		/// </summary>
		private void AcceptConnections()
		{  
			while(true)
			{  
				Socket theConnection = m_serverSocket.Accept();  
				if(theConnection != null)
				{
					// A notification that breaks off is dropped; the connection is closed and the
					// next notification is still accepted.
					try
					{
						int command = ReceiveCommand(theConnection);

						// A status update carries a 4-byte word, a 4-byte job status and then a
						// full job record, in that order.
						if( command == PE_COMMAND_STATUSUPDATE )
						{
							byte[] flag= new byte[4];
							try
							{

								// The first word is read only to move past it; its value is not
								// used.
								if( theConnection.ReceiveAll(flag) == 4 )
								{
									JobUpdateInfo updateInfo = new JobUpdateInfo();
									// The status word is stored in the JobUpdateInfo, where
									// getIntValOfStatus reads it later.
									if(theConnection.ReceiveAll(updateInfo.m_jobStatus, 4, SocketFlags.Partial)==4)
									{
										updateInfo.jobInformation.ReceiveJob(theConnection);
										// The filled JobUpdateInfo is handed to the UI thread,
										// which owns the list view.
										backgroundWorker_Listener.ReportProgress(command, updateInfo);
									}
								}
							}
							catch(SocketException ee)
							{
								System.Windows.Forms.MessageBox.Show(ee.Message);
							}

						}
						else if( command == PE_CMD_STATUSSTRING )
						{
							int length;
							byte[] cmdBuff= new byte[4];
							theConnection.ReceiveAll(cmdBuff);
							// The length prefix is a byte count, not a character count, since it
							// sizes the byte buffer directly.
							length = IPAddress.NetworkToHostOrder( BitConverter.ToInt32(cmdBuff, 0) );
							if( length > 0 )
							{
								// At most ReceiveBufferSize bytes are read; a 40-byte prefix reads
								// 40 bytes, which decode to 20 UTF-16 characters.
								byte [] bufsz = new byte[Math.Min(length, theConnection.ReceiveBufferSize)];
								int received = theConnection.ReceiveAll( bufsz, bufsz.Length, SocketFlags.Partial );
								if(received != 0)
								{
									// Decodes only the bytes actually received, so a short read
									// gives a shorter string.
									string str= Encoding.Unicode.GetString( bufsz, 0, received );
									backgroundWorker_Listener.ReportProgress(command, str);
								}
							}
						}
						else
						{
							// Commands without a payload, such as PE_CMD_STARTING or
							// PE_COMMAND_CLOSING, are reported with no user state.
							backgroundWorker_Listener.ReportProgress(command, null);
						}
					}
					catch(SocketException)
					{
					}
					finally
					{
						// Every notification connection is closed here, whether it was read fully,
						// partly or not at all.
						theConnection.Close();
					}
				}			
			}  
		}

		/// <summary>
		/// Opens a new connection to the engine's QueueOperation port and stores it in
		/// m_clientSocket; false means the engine could not be reached.
		/// </summary>
		private bool Create_ClientSocket()
		{   
			try 
			{
				m_clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
				// The same address as the listener, but the QueueOperation port instead of
				// JobStatusUpdate.
				IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(m_IPAddress), (int)PORT.QueueOperation);
				m_clientSocket.Connect(ipEndPoint);
			}
			catch(SocketException e) 
			{
				e.GetType();
				m_clientSocket.Close();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Callers must have called Create_ClientSocket first, since this closes whatever
		/// m_clientSocket currently holds.
		/// </summary>
		private void Close_clientSocket()
		{   
			// A socket the server has dropped is no longer Connected but still has to be closed.
			m_clientSocket.Close();
		}

		/// <summary>
		/// Asks the user whether to retry a failed connection; Retry returns true and Cancel
		/// returns false.
		/// </summary>
		private bool WantReconnectClientSocket()
		{
			string Msg = "Error occurred in connecting to specified client socket.";
			string cap = "Connect Error";

			if( System.Windows.Forms.MessageBox.Show(this, Msg, cap, MessageBoxButtons.RetryCancel) == DialogResult.Cancel )
				return false;
			else
				return true;
		}

		/// <summary>
		/// Sends a single command word on its own connection without waiting for a reply; true
		/// means the word was sent.
		/// </summary>
		private bool GreetServer(int Greetings)
		{
			bool noError = true;

			if(Create_ClientSocket() == false)
			{
				return false;
			}

			// The code is turned to network order before sending, so CONNECT (1) goes out as 00 00
			// 00 01.
			byte [] commandBytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(Greetings));
			try
			{
				m_clientSocket.Send(commandBytes, 4, SocketFlags.None);

			}
			catch(SocketException ee)
			{
				System.Windows.Forms.MessageBox.Show("Error happened in greeting server" + ee.Message);
				noError = false;
			}
			finally
			{
				// The connection is closed whether the send worked or not.
				m_clientSocket.Close();
			}
			return noError;
		}

		/// <summary>
		/// Writes one 4-byte network-order word; on a socket that is not connected it writes
		/// nothing and returns quietly, while send errors go to the caller.
		/// </summary>
		private void SendCommandToServer(int Command, Socket mySocket)
		{
			if(mySocket.Connected == false)
			{
				return;
			}

			byte [] commandBytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(Command));

			try
			{
				mySocket.Send(commandBytes, 4, SocketFlags.None);

			}
			catch
			{
				throw;
			}     
		}

		/// <summary>
		/// Reads one 4-byte network-order word; -1 means the socket was not connected or fewer than
		/// 4 bytes arrived.
		/// </summary>
		private int ReceiveCommand(Socket mySocket)
		{   
			int Cmd;
			byte [] cmdBuff = new byte[4];

			if(mySocket.Connected == false)	return -1;

			try
			{
				// -1 cannot be confused with a real command, since every code in this form is
				// positive.
				if(mySocket.ReceiveAll(cmdBuff) != 4) {return -1;}
				Cmd = IPAddress.NetworkToHostOrder( BitConverter.ToInt32(cmdBuff, 0) );
			}
			catch
			{
				throw;
			}
			return Cmd;
		}

		/// <summary>
		/// Asks the engine for its printers, stores every record in m_printerList and lists each
		/// printer that is not print-to-file in the combo box as "N: name (port)".
		/// </summary>
		private void GetPrinterList()
		{
			byte [] cmdBuff = new byte[4];
			string printerName;		//temp variable for string
			string printerPort;		//temp variable for string

			if(Create_ClientSocket() == false)	return;

			byte [] commandBytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(PE_COMMAND_GETPRINTERLIST));
			try
			{
				m_clientSocket.Send(commandBytes, 4, SocketFlags.None);
				m_clientSocket.ReceiveAll(cmdBuff);
				// If the reply is not the printer-list code, the list is left unchanged; the
				// finally block still closes the connection.
				if(IPAddress.NetworkToHostOrder( BitConverter.ToInt32(cmdBuff, 0)) != PE_COMMAND_PRINTERLIST )
				{
					return;
				}
				m_clientSocket.ReceiveAll(cmdBuff);	//printer list count;

				int printerCount = IPAddress.NetworkToHostOrder( BitConverter.ToInt32(cmdBuff, 0) );
				// The array is replaced as a whole, so earlier printer records are discarded while
				// combo entries remain.
				this.m_printerList = new PrinterInfo[printerCount];

				for(int i=0; i<printerCount; ++i)
				{
					m_printerList[i] = new PrinterInfo();
					// Each record is four 1-byte fields followed by four fixed-width UTF-16 text
					// fields, read in exactly this order.
					m_clientSocket.ReceiveAll(m_printerList[i].modelCode, 1, SocketFlags.Partial);
					m_clientSocket.ReceiveAll(m_printerList[i].vendor,  1,	SocketFlags.Partial);
					m_clientSocket.ReceiveAll(m_printerList[i].driver,  1, SocketFlags.Partial);
					m_clientSocket.ReceiveAll(m_printerList[i].fileout,  1,SocketFlags.Partial);
					// Text widths are doubled because UTF-16 takes 2 bytes per character; a
					// descLen of 40 means 80 bytes.
					m_clientSocket.ReceiveAll(m_printerList[i].model, PrinterInfo.descLen*2,SocketFlags.Partial);
					m_clientSocket.ReceiveAll(m_printerList[i].name, PrinterInfo.nameLen*2, SocketFlags.Partial);
					m_clientSocket.ReceiveAll(m_printerList[i].desc, PrinterInfo.descLen*2, SocketFlags.Partial);
					m_clientSocket.ReceiveAll(m_printerList[i].port, PrinterInfo.portLen*2, SocketFlags.Partial);

					// A fileout byte of 1 marks a print-to-file printer, which stays in
					// m_printerList but is not offered in the combo box.
					if(m_printerList[i].fileout[0] != 1)	//fileout
					{
						// The prefix keeps the engine's 1-based number even when earlier printers
						// were skipped; if printer 1 is print-to-file, the first entry reads "2:
						// ...".
						printerName = (i+1).ToString() + ": ";
						// Trailing NUL padding from the fixed-width field is removed before
						// display.
						printerName +=  Encoding.Unicode.GetString(m_printerList[i].name).TrimEnd('\0');
						printerPort = Encoding.Unicode.GetString(m_printerList[i].port);
						printerName = printerName + " (" + printerPort.TrimEnd('\0') + ")";
						// After an engine restart this is called again, so entries already present
						// are not added twice.
						if(this.toolStripComboBox_Printer.Items.Contains(printerName) == false)
						{
							this.toolStripComboBox_Printer.Items.Add(printerName);
						}
					}
				}

				// The count includes print-to-file printers, so selecting index 0 assumes at least
				// one printer made it into the combo.
				if(printerCount > 0)
				{
					this.toolStripComboBox_Printer.SelectedIndex = 0;
					this.toolStripComboBox_Printer.Focus();
				}
			}
			catch(SocketException ee)
			{
				System.Windows.Forms.MessageBox.Show("Error happened in getting printer list " + ee.Message);
			}
			finally
			{
				Close_clientSocket();
			}
		}

		/// <summary>
		/// Asks the engine for its queue and inserts each job at its position in the list, then
		/// updates the job count and selects the top row.
		/// </summary>
		private void GetJobList()
		{
			byte [] cmdBuff = new byte[4];	//temp variable for job cmd
			int count;
			// One JobInfo is reused for every record; ReceiveJob refills it before each row is
			// built from it.
			JobInfo jobInfo = new JobInfo();

			if(Create_ClientSocket() == false)	return;

			byte [] commandBytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(PE_COMMAND_GETJOBLIST));
			try
			{
				m_clientSocket.Send(commandBytes, 4, SocketFlags.None);
				m_clientSocket.ReceiveAll(cmdBuff);
				if(IPAddress.NetworkToHostOrder( BitConverter.ToInt32(cmdBuff, 0)) != PE_COMMAND_JOBLIST )
				{
					Close_clientSocket();
					return;
				}

				m_clientSocket.ReceiveAll(cmdBuff);
				count = IPAddress.NetworkToHostOrder( BitConverter.ToInt32(cmdBuff, 0) );
				listView1.BeginUpdate();
				// Rows are inserted at 0, 1, 2 and so on, in the order the engine sends them.
				for(int i=0; i<count ; ++i)
				{
					jobInfo.ReceiveJob(m_clientSocket);
					this.InsertJobToListview(jobInfo, i);
				}
				listView1.EndUpdate();
				if(count > 0)
				{
					UpdateStatusBar();
					// The top row is selected only when the queue is not empty, since TopItem has
					// no row otherwise.
					listView1.TopItem.Selected = true;
				}
			}
			catch(SocketException ee)
			{
				System.Windows.Forms.MessageBox.Show("Error happened in getting job list " + ee.Message);
			}
			finally
			{
				Close_clientSocket();
			}
		}

		/// <summary>
		/// Asks the engine to start pushing notifications to the listening port; nothing is read
		/// back.
		/// </summary>
		private void requireStatusUpdate()
		{
			if(Create_ClientSocket() == false)	return;
			SendCommandToServer(PE_COMMAND_STATUSENABLE, m_clientSocket);
			Close_clientSocket();
		}

		/// <summary>
		/// The counterpart of requireStatusUpdate, sent while the form closes.
		/// </summary>
		private void disableStatusUpdate()
		{
			if(Create_ClientSocket() == false)	return;
			SendCommandToServer(PE_COMMAND_STATUSDISABLE, m_clientSocket);
			Close_clientSocket();
		}
		#endregion

		/// <summary>
		/// The server's 1-based number of the printer chosen in the combo box, from the "N: " its
		/// text starts with; the combo leaves print-to-file printers out, so its index is not it.
		/// </summary>
		private int SelectedPrinterNumber()
		{
			string printer = (string)this.toolStripComboBox_Printer.SelectedItem;
			// Takes the digits before the first colon, so "12: Office (LPT1)" gives 12.
			return int.Parse(printer.Substring(0, printer.IndexOf(':')));
		}

		/// <summary>
		/// Counts all rows, whatever their status.
		/// </summary>
		private void UpdateStatusBar()
		{
			this.toolStripStatusLabel1.Text = listView1.Items.Count.ToString() + " job(s) in queue.";
		}
	}
}
