/*
 * Runs a tray-resident monitor that watches a configured directory for XML files and prints the
 * labels they describe through a label batch COM object. The FileSystemWatcher puts the path of
 * each new or rewritten .xml file into myFiles, first making sure a read-only label.dtd sits
 * beside it, and then starts a 250 ms timer. The timer handler takes files from the front of that
 * list and waits until each can be opened exclusively. It then extracts the file's formats and
 * hands each to PrintFormat, which checks quantity, format and printer, creates a job and logs any
 * negative job number. Watcher and timer events are both marshalled onto the form's thread, so
 * they take turns on the shared list. Closing only hides the window, until the Exit menu or a
 * Windows end-session sets endSessionPending.
 */
namespace Briverix.XML.Monitor
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Diagnostics;
	using System.Timers;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.IO;
	using System.Threading;

	using Briverix.Easylabel.Language;
	using Briverix.Easylabel.CSharpLibrary;
	using Briverix.Easylabel.Initialize;
	using Briverix.Easylabel.Features;
	using Briverix.XML.Configuration;
	using Briverix.XML.MonitorSetup;


	public class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Windows message sent to each top-level window when the session is about to end; WndProc
		/// watches for it.
		/// </summary>
		private const int 					WM_QUERYENDSESSION = 0x0011;
		/// <summary>
		/// Holding list of full paths waiting to be printed. The watcher adds to it and the timer
		/// handler removes from index 0, both on the form's thread.
		/// </summary>
		private ArrayList					myFiles = new ArrayList();
		private EasylabelXMLConfiguration	myConfig = new EasylabelXMLConfiguration(true);
		/// <summary>
		/// Set by the watcher handler on each event, according to whether label.dtd is present or
		/// could be copied into the monitored directory; files are queued only while it is true.
		/// </summary>
		private bool						xmlDTDFileExists = true;
		private System.Windows.Forms.NotifyIcon myNotifyIcon;
		private System.Windows.Forms.ContextMenu myContextMenu;
		private System.Windows.Forms.Button configureButton;
		private System.Windows.Forms.MenuItem propertiesMenuItem;
		private System.Windows.Forms.MenuItem aboutMenuItem;
		private System.Windows.Forms.MenuItem exitMenuItem;
		private System.Windows.Forms.CheckBox deleteXMLFilesCheckBox;
		private System.Windows.Forms.Label monitoredPathLabel;
		private System.Windows.Forms.Label monitoredPortLabel;
		private System.Windows.Forms.Label timeoutLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox printersListBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ContextMenu propertiesContextMenu;
		private System.Windows.Forms.MenuItem aboutMenuItem1;
		private System.Windows.Forms.MenuItem exitMenuItem1;
		private System.IO.FileSystemWatcher easyXMLFileSystemWatcher;
		private System.Diagnostics.EventLog eventLog1;
		private System.Timers.Timer easyLaunchTimer;
		/// <summary>
		/// When false, OnClosing cancels the close and only hides the form. WM_QUERYENDSESSION and
		/// the Exit menu set it so the application can really shut down.
		/// </summary>
		private bool endSessionPending = false;
		private EasyXMLPortWatcher myPortWatcher;
		private System.Windows.Forms.Button showEventViewerButton;
		private ELABELINFOLib.ELabelInfoClass axELabelInfoControl;
		private ELABELOCXLib.ELabelBatchClass axELabelBatch1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox ignoreFieldNameErrorsCheckbox;
		/// <summary>
		/// Feature set checked in Main; its AllowXML and XMLPrinterCount are consulted again for
		/// each file and each job.
		/// </summary>
		private EasylabelFeatures			myFeatures;

		public Form1(EasylabelFeatures features)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			myFeatures = features;

			// One info object and one batch object are created per form and reused for every file
			// and job, so batch properties carry over from one job to the next unless reassigned.
			axELabelInfoControl = new ELABELINFOLib.ELabelInfoClass();
			axELabelBatch1 = new ELABELOCXLib.ELabelBatchClass();

			//
			// Make sure that the XML Monitor starts up minimized.
			//
			WindowState = FormWindowState.Minimized;
			this.Hide();

			string sSource = "EASYLABEL XML Monitor";
			string sLog = "EASYLABEL";
			
			// Initialize event log.
			eventLog1.Source = sSource;
			eventLog1.Log = sLog;

			// Check for existence of the EASYLABEL DTD file.
			// Notify system error log if not present.  Note that 
			// we don't return here.

			if(!File.Exists(myConfig.DTDFileName))
			{
				// A missing configured DTD is only logged here; startup continues, and the watcher
				// handler checks again for each file event.
				eventLog1.WriteEntry("EASYLABEL DTD file does not exist: " + 
					myConfig.DTDFileName, EventLogEntryType.Error);
				
				xmlDTDFileExists = false;
			}

			// Initialize System File Watcher
			easyXMLFileSystemWatcher.Path = null;

			printersListBox.Items.Clear();

			// Must run before the port watcher is built, because it reads the configuration and
			// sets easyXMLFileSystemWatcher.Path, which the next call passes on.
			UpdateProperties();

			myPortWatcher = new EasyXMLPortWatcher(myConfig.MonitoredPort, 
				myConfig.IsPortMonitored, easyXMLFileSystemWatcher.Path, 
				myConfig.Timeout, eventLog1);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The tray icon is disposed even when disposing is false, so it does not linger in the
			// notification area after the form goes away.
			myNotifyIcon.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Briverix.XML.Monitor.Form1));
			this.myNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.myContextMenu = new System.Windows.Forms.ContextMenu();
			this.propertiesMenuItem = new System.Windows.Forms.MenuItem();
			this.aboutMenuItem = new System.Windows.Forms.MenuItem();
			this.exitMenuItem = new System.Windows.Forms.MenuItem();
			this.configureButton = new System.Windows.Forms.Button();
			this.deleteXMLFilesCheckBox = new System.Windows.Forms.CheckBox();
			this.monitoredPathLabel = new System.Windows.Forms.Label();
			this.monitoredPortLabel = new System.Windows.Forms.Label();
			this.timeoutLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.printersListBox = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.propertiesContextMenu = new System.Windows.Forms.ContextMenu();
			this.aboutMenuItem1 = new System.Windows.Forms.MenuItem();
			this.exitMenuItem1 = new System.Windows.Forms.MenuItem();
			this.easyXMLFileSystemWatcher = new System.IO.FileSystemWatcher();
			this.eventLog1 = new System.Diagnostics.EventLog();
			this.easyLaunchTimer = new System.Timers.Timer();
			this.showEventViewerButton = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.ignoreFieldNameErrorsCheckbox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.easyXMLFileSystemWatcher)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.easyLaunchTimer)).BeginInit();
			this.SuspendLayout();
			// 
			// myNotifyIcon
			// 
			this.myNotifyIcon.ContextMenu = this.myContextMenu;
			this.myNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("myNotifyIcon.Icon")));
			this.myNotifyIcon.Text = "EASYLABEL XML Monitor";
			this.myNotifyIcon.Visible = true;
			this.myNotifyIcon.DoubleClick += new System.EventHandler(this.myNotifyIcon_DoubleClick);
			// 
			// myContextMenu
			// 
			this.myContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.propertiesMenuItem,
																						  this.aboutMenuItem,
																						  this.exitMenuItem});
			// 
			// propertiesMenuItem
			// 
			this.propertiesMenuItem.Index = 0;
			this.propertiesMenuItem.Text = "Properties";
			this.propertiesMenuItem.Click += new System.EventHandler(this.myNotifyIcon_DoubleClick);
			// 
			// aboutMenuItem
			// 
			this.aboutMenuItem.Index = 1;
			this.aboutMenuItem.Text = "About";
			this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
			// 
			// exitMenuItem
			// 
			this.exitMenuItem.Index = 2;
			this.exitMenuItem.Text = "Exit";
			this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
			// 
			// configureButton
			// 
			this.configureButton.Location = new System.Drawing.Point(280, 288);
			this.configureButton.Name = "configureButton";
			this.configureButton.Size = new System.Drawing.Size(144, 40);
			this.configureButton.TabIndex = 0;
			this.configureButton.Text = "Configure";
			this.configureButton.Click += new System.EventHandler(this.configureButton_Click);
			// 
			// deleteXMLFilesCheckBox
			// 
			this.deleteXMLFilesCheckBox.Enabled = false;
			this.deleteXMLFilesCheckBox.Location = new System.Drawing.Point(24, 20);
			this.deleteXMLFilesCheckBox.Name = "deleteXMLFilesCheckBox";
			this.deleteXMLFilesCheckBox.Size = new System.Drawing.Size(16, 24);
			this.deleteXMLFilesCheckBox.TabIndex = 1;
			this.deleteXMLFilesCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// monitoredPathLabel
			// 
			this.monitoredPathLabel.Location = new System.Drawing.Point(24, 120);
			this.monitoredPathLabel.Name = "monitoredPathLabel";
			this.monitoredPathLabel.Size = new System.Drawing.Size(416, 40);
			this.monitoredPathLabel.TabIndex = 2;
			this.monitoredPathLabel.Text = "Monitored Path: <NOT CONFIGURED>";
			// 
			// monitoredPortLabel
			// 
			this.monitoredPortLabel.Location = new System.Drawing.Point(24, 88);
			this.monitoredPortLabel.Name = "monitoredPortLabel";
			this.monitoredPortLabel.Size = new System.Drawing.Size(208, 24);
			this.monitoredPortLabel.TabIndex = 3;
			this.monitoredPortLabel.Text = "Monitored Port: <NOT CONFIGURED>";
			this.monitoredPortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// timeoutLabel
			// 
			this.timeoutLabel.Location = new System.Drawing.Point(24, 56);
			this.timeoutLabel.Name = "timeoutLabel";
			this.timeoutLabel.Size = new System.Drawing.Size(168, 24);
			this.timeoutLabel.TabIndex = 4;
			this.timeoutLabel.Text = "Timeout: <NOT CONFIGURED>";
			this.timeoutLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 168);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "Printers:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// printersListBox
			// 
			this.printersListBox.Location = new System.Drawing.Point(24, 190);
			this.printersListBox.Name = "printersListBox";
			this.printersListBox.Size = new System.Drawing.Size(240, 147);
			this.printersListBox.TabIndex = 6;
			this.printersListBox.HorizontalScrollbar = true;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(40, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(176, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "Delete XML Files After Processing";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// propertiesContextMenu
			// 
			this.propertiesContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								  this.aboutMenuItem1,
																								  this.exitMenuItem1});
			// 
			// aboutMenuItem1
			// 
			this.aboutMenuItem1.Index = 0;
			this.aboutMenuItem1.Text = "About";
			this.aboutMenuItem1.Click += new System.EventHandler(this.aboutMenuItem_Click);
			// 
			// exitMenuItem1
			// 
			this.exitMenuItem1.Index = 1;
			this.exitMenuItem1.Text = "Exit";
			this.exitMenuItem1.Click += new System.EventHandler(this.exitMenuItem_Click);
			// 
			// easyXMLFileSystemWatcher
			// 
			this.easyXMLFileSystemWatcher.EnableRaisingEvents = true;
			this.init_SystemFileWatcher();
			// 
			// eventLog1
			// 
			this.eventLog1.SynchronizingObject = this;
			// 
			// easyLaunchTimer
			// 
			this.easyLaunchTimer.Interval = 250;
			this.easyLaunchTimer.SynchronizingObject = this;
			this.easyLaunchTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.easyLaunchTimer_Elapsed);
			// 
			// showEventViewerButton
			// 
			this.showEventViewerButton.Location = new System.Drawing.Point(280, 232);
			this.showEventViewerButton.Name = "showEventViewerButton";
			this.showEventViewerButton.Size = new System.Drawing.Size(144, 40);
			this.showEventViewerButton.TabIndex = 9;
			this.showEventViewerButton.Text = "Show Event Viewer";
			this.showEventViewerButton.Click += new System.EventHandler(this.showEventViewerButton_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(256, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 16);
			this.label3.TabIndex = 11;
			this.label3.Text = "Ignore Field Name Errors";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ignoreFieldNameErrorsCheckbox
			// 
			this.ignoreFieldNameErrorsCheckbox.Enabled = false;
			this.ignoreFieldNameErrorsCheckbox.Location = new System.Drawing.Point(240, 20);
			this.ignoreFieldNameErrorsCheckbox.Name = "ignoreFieldNameErrorsCheckbox";
			this.ignoreFieldNameErrorsCheckbox.Size = new System.Drawing.Size(16, 24);
			this.ignoreFieldNameErrorsCheckbox.TabIndex = 10;
			this.ignoreFieldNameErrorsCheckbox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Form1
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(464, 350);
			this.ContextMenu = this.propertiesContextMenu;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ignoreFieldNameErrorsCheckbox);
			this.Controls.Add(this.showEventViewerButton);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.printersListBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.timeoutLabel);
			this.Controls.Add(this.monitoredPortLabel);
			this.Controls.Add(this.monitoredPathLabel);
			this.Controls.Add(this.deleteXMLFilesCheckBox);
			this.Controls.Add(this.configureButton);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.ShowInTaskbar = false;
			this.Text = "EASYLABEL XML Monitor Properties";
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.easyXMLFileSystemWatcher)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.easyLaunchTimer)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 	
		{

			#region ShadowCopy

			// Startup call made before the single-instance check and before the feature check.
			StartUp.StartEasy();

			EasylabelFeatures	features;

			Process[] processes = Process.GetProcesses();

			bool bExisting = false;

			// Counts running processes with this exact name. The current process is one of them,
			// so a second match means another instance is already running and this one returns at
			// once. Example: with two instances the loop finds two matches and the newer one
			// exits.
			for (Int32 i = 0; i <= processes.GetUpperBound(0); i++)
			{
				if (String.Compare(processes[i].ProcessName, "EASYLABEL XML Monitor") == 0)
				{
					if (bExisting)
						return;

					bExisting = true;
				}
			} 

			#endregion

			// Get the features of the installed WIBUKEY

			features = new EasylabelFeatures(true);

			// Without XML support the form is never created: a translated error box is shown and
			// Main returns.
			if (features.AllowXML == false)
			{
				MessageBox.Show(String.Format(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSGID_ERROR_WIKFEAT_DOES_NOT_SUPPORT_XML),
						(new ProgramTypeConverter(features.TheEasylabelProgramType)).ToString()), 
						StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSGID_ERROR_CAPTION),
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;

			}

			Application.Run(new Form1(features));

		}
		
	    /// <summary>
	    /// Minimizing hides the form entirely, leaving only the tray icon.
	    /// </summary>
	    private void Form1_Resize(object sender, System.EventArgs e)
		{
			if(this.WindowState == FormWindowState.Minimized)
				this.Hide();
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// The flag is set before base handling so that the Closing raised during session end
			// is allowed to go through.
			if(m.Msg == WM_QUERYENDSESSION)
			{
				endSessionPending = true;
			}
			base.WndProc(ref m);
		}

		// override the OnClosing event so the form will be hidden if the X button is clicked.
		// allow the program to actually close on ending the windows session
		protected override void OnClosing(CancelEventArgs e)
		{	
			// Closing the window only hides it to the tray. The form really closes only after
			// WM_QUERYENDSESSION or the Exit menu has set endSessionPending.
			e.Cancel= !endSessionPending;
		
			// Runs whether or not the close was cancelled, so a cancelled close leaves the form
			// hidden from the taskbar and minimized, and Form1_Resize then hides it.
			this.ShowInTaskbar = false;
			this.WindowState = FormWindowState.Minimized;
			base.OnClosing (e);
			
		}

		/// <summary>
		/// Shared by the tray double-click and the Properties menu item; it puts the window back in
		/// the taskbar and restores it.
		/// </summary>
		private void myNotifyIcon_DoubleClick(object sender, System.EventArgs e)
		{
			this.ShowInTaskbar = true;
			this.Show();
			this.WindowState = FormWindowState.Normal;
			
		}

		//Close all forms and exit application.
		private void exitMenuItem_Click(object sender, System.EventArgs e)
		{
			// Hiding the icon first removes it from the tray immediately, before the application
			// exits. OnClosing lets the window close, as at the end of a Windows session.
			this.myNotifyIcon.Visible = false;
			endSessionPending = true;
			Application.Exit();
		}

		//Show the about box
		private void aboutMenuItem_Click(object sender, System.EventArgs e)
		{
			// Modeless, and a new instance is opened on each click.
			AboutForm about = new AboutForm();
			about.Show();


		}

		//Read and display the configuration properties.
		private void UpdateProperties()
		{
			// Reloads the stored configuration, so each call shows the latest saved settings.
			myConfig.Read();

			// The watcher path is only assigned for an existing directory, since FileSystemWatcher
			// rejects a path that does not exist. If the directory is missing, the watcher keeps
			// whatever path it had before.
			if(Directory.Exists(myConfig.MonitoredPath))
			{
				// The assignment inside the concatenation sets the watcher path and the label text
				// from the same value.
				this.monitoredPathLabel.Text = "Monitored Path: " + 
					(this.easyXMLFileSystemWatcher.Path = myConfig.MonitoredPath);

				// Only writes raise Changed: the monitor's own reading of a file must not queue it
				// again.
				this.easyXMLFileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite;
			}
			else
			{
				string sErrorText = 
					"The monitored directory cannot be found or is not accessible. Please verify that it still exists and is available.";

				MessageBox.Show(sErrorText, "Monitored Directory Not Found", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				this.eventLog1.WriteEntry(sErrorText, EventLogEntryType.Error);

				this.monitoredPathLabel.Text = "Monitored Path: <NONE>";
			}

			this.deleteXMLFilesCheckBox.Checked = myConfig.DeleteXMLFiles;

			this.ignoreFieldNameErrorsCheckbox.Checked = myConfig.AreFieldErrorsIgnored;

			// When port monitoring is off, the label shows None rather than the stored port
			// number.
			if (myConfig.IsPortMonitored)
				this.monitoredPortLabel.Text = "Monitored Port: " + 
					myConfig.MonitoredPort.ToString();
			else
				this.monitoredPortLabel.Text = "Monitored Port: " + "None";

			this.timeoutLabel.Text = "Timeout: " + myConfig.Timeout.ToString();

			// Cleared first so repeated calls after each setup do not duplicate the printer
			// entries.
			this.printersListBox.Items.Clear();
			
			this.printersListBox.Items.AddRange(myConfig.Printers);

		}

		//Open the setup dialog, filled with the current settings if a
		//configuration already exists.
		//
		private void configureButton_Click(object sender, System.EventArgs e)
		{
            EasylabelXMLMonitorSetup	mySetup;

			// An existing configuration prefills the setup dialog with every stored value;
			// otherwise it opens with only the feature set.
			if (myConfig.XMLConfigurationExists == true)
			{
				mySetup = new EasylabelXMLMonitorSetup(myFeatures, 
					myConfig.DeleteXMLFiles, myConfig.MonitoredPath, 
					myConfig.MonitoredPort, myConfig.Timeout, 
					myConfig.Printers, myConfig.IsPortMonitored,
					myConfig.AreFieldErrorsIgnored);
			}
			else
			{
				mySetup = new EasylabelXMLMonitorSetup(myFeatures);
			}

			// The dialog is modeless, so the handler is the only point where the form learns that
			// settings changed.
			mySetup.SetupFinished +=
				new SetupFinishedEventHandler(mySetup_SetupFinished);

			mySetup.Show();
		}

		private void mySetup_SetupFinished(object sender, System.EventArgs e)
		{
			// UpdateProperties runs first so the port watcher receives the freshly read port,
			// timeout and watcher path.
			UpdateProperties();

			myPortWatcher.SetXMLPortWatcher(myConfig.MonitoredPort, 
				myConfig.IsPortMonitored, easyXMLFileSystemWatcher.Path,
				myConfig.Timeout);
		}

		private void showEventViewerButton_Click(object sender, System.EventArgs e)
		{
			// Opens the Windows Event Viewer snap-in, where this program writes its entries.
			Process.Start("eventvwr.msc");
		}

		private void easyXMLFileSystemWatcher_ChangedOrCreated(object sender, System.IO.FileSystemEventArgs e)
		{
			// Check for existence of the label.dtd file in the monitored directory.
			// If not present, copy it from the configured DTD file if possible.
			// If not possible, send notification to the system error log and
			// do not continue.

			if(!File.Exists(this.myConfig.MonitoredPath + "\\label.dtd"))
			{
				// The copy overwrites any existing target and is then marked read-only.
				if(File.Exists(this.myConfig.DTDFileName))
				{
					File.Copy(this.myConfig.DTDFileName, this.myConfig.MonitoredPath + "\\label.dtd" ,true);
					File.SetAttributes(this.myConfig.MonitoredPath + "\\label.dtd", FileAttributes.ReadOnly);
					xmlDTDFileExists = true;
				}
				else
				{
					this.eventLog1.WriteEntry("EASYLABEL DTD file not found: " + 
						myConfig.DTDFileName, EventLogEntryType.Error);
					xmlDTDFileExists = false;
				}
			}
			else
				xmlDTDFileExists = true;

			if(xmlDTDFileExists)	// only process the new file if the dtd file exists in the monitored directory.
			{
				string	sFullPath = e.FullPath;
				CaseInsensitiveComparer myComparer = new CaseInsensitiveComparer();

				// BinarySearch needs a list sorted with the same comparer, so the list is
				// re-sorted first. Example: ["b.xml","A.xml"] becomes ["A.xml","b.xml"], and a
				// search for "a.xml" then finds it case-insensitively.
				if (myFiles.Count > 1)
					myFiles.Sort(myComparer);

				// A path already waiting is not added again, so a Created followed by Changed
				// events for the same file queues it once.
				if ((myFiles.Count == 0) || (myFiles.BinarySearch(sFullPath,
					myComparer) < 0))
				{
					myFiles.Add(sFullPath);
					this.eventLog1.WriteEntry("XML file found: " + sFullPath);
					// Starts or continues the 250 ms countdown; the timer handler turns it off
					// again when it fires.
					this.easyLaunchTimer.Enabled = true;
				}
			}
		}

		private void easyXMLFileSystemWatcher_Error(object sender, System.IO.ErrorEventArgs e)
		{
			// A fresh watcher has EnableRaisingEvents false, so the loop runs at least once. It
			// retries every 2 seconds until the monitored path can be watched again, on a pool
			// thread, so the window and the tray icon keep answering meanwhile.
			// init_SystemFileWatcher restores the filter and the handlers on the new instance.
			this.easyXMLFileSystemWatcher.Dispose();
			// The old watcher is replaced rather than reused; the new one starts with no path,
			// filter or handlers.
			this.easyXMLFileSystemWatcher = new FileSystemWatcher();
			System.Threading.ThreadPool.QueueUserWorkItem(delegate
			{
				while (this.easyXMLFileSystemWatcher.EnableRaisingEvents == false)
				{
					try
					{
						this.init_SystemFileWatcher();
						// Throws while the monitored directory is unreachable, which sends the
						// loop to the catch and a 2 second wait.
						this.easyXMLFileSystemWatcher.Path = myConfig.MonitoredPath;
						this.easyXMLFileSystemWatcher.EnableRaisingEvents = true;
					}
					catch
					{
						System.Threading.Thread.Sleep(2000);
					}
				}
			});
		}

		private void init_SystemFileWatcher()
		{
			// Only .xml names raise events, and only on last-write changes.
			this.easyXMLFileSystemWatcher.Filter         = "*.xml";
			this.easyXMLFileSystemWatcher.NotifyFilter   = NotifyFilters.LastWrite;
			// Marshals watcher events onto the form's thread, as the timer's SynchronizingObject
			// does, so both handlers work on myFiles one at a time.
			this.easyXMLFileSystemWatcher.SynchronizingObject = this;
			this.easyXMLFileSystemWatcher.Created        += new FileSystemEventHandler(this.easyXMLFileSystemWatcher_ChangedOrCreated);
			this.easyXMLFileSystemWatcher.Changed        += new FileSystemEventHandler(this.easyXMLFileSystemWatcher_ChangedOrCreated);
			this.easyXMLFileSystemWatcher.Error          += new ErrorEventHandler(this.easyXMLFileSystemWatcher_Error);
		}

		// This is the method that performs the printing of the XML file.
		// We wait until we can acquire an exclusive lock on the file before
		// doing anything.  If we can't, we place the file back in the holding
		// tank for 250ms and try again.

		private void easyLaunchTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			FileStream	theTest;
			ArrayList	myStragglers = new ArrayList();

            // Turned off while the list is processed so the handler cannot fire again mid-run. It
            // is turned back on only when stragglers remain.
            easyLaunchTimer.Enabled = false;

            IEnumerator fileEnumerator = myFiles.GetEnumerator();

            // Each pass handles myFiles[0]: every branch removes index 0 and takes a new
            // enumerator, whose first MoveNext lands on the new front entry. The loop ends when
            // the list is empty.
            while (fileEnumerator.MoveNext())
            {
                string aFile = (string)fileEnumerator.Current;

                try
                {
                    // Probe for an exclusive lock. An IOException here means another process still
                    // has the file open, usually because it is still writing it, so the file is
                    // put aside and retried later. A file that is gone is dropped below.
                    theTest = File.Open(aFile, FileMode.Open, FileAccess.Read, FileShare.None);
                    theTest.Close();
                }
                catch (IOException) when (File.Exists(aFile))
                {
                    // A locked file that still exists is kept aside for the next timer tick
                    // instead of blocking the files behind it.
                    myStragglers.Add(aFile);
                    myFiles.RemoveAt(0);
                    fileEnumerator = myFiles.GetEnumerator();
                    continue;
                }
                catch (Exception theEx)
                {
                    // Any other failure, including a file that vanished, is logged and the path
                    // dropped without retry.
                    eventLog1.WriteEntry("Unable to process file: " + aFile + " : " + theEx.Message, EventLogEntryType.Error);
                    myFiles.RemoveAt(0);
                    fileEnumerator = myFiles.GetEnumerator();
                    continue;
                }

                // Without the XML feature the file is not printed, but it is still removed from
                // the list and deleted if configured.
                if (myFeatures.AllowXML == false)
                {
                    eventLog1.WriteEntry("WIBUKEY error: No EASYLABEL WIBUKEY found.", EventLogEntryType.Error);
                }
                else
                {
                    // Extract the command from the XML file.
                    EasyXMLCommandExtractor theCommands = new EasyXMLCommandExtractor(aFile, eventLog1, axELabelInfoControl);

                    // Each format in the file is printed separately, with the file-level defaults
                    // as fallback for missing values.
                    for (int i = 0; i < theCommands.formats.Count; i++)
                    {
                        this.PrintFormat((format)theCommands.formats[i], theCommands.formatdefaults);
                    }
                }

                // Remove the XML file (if desired).
                if (this.myConfig.DeleteXMLFiles)
                    File.Delete(aFile);

                // Remove the XML file from the holding tank.
                myFiles.RemoveAt(0);
                fileEnumerator = myFiles.GetEnumerator();
            }

            // Only locked files remain, so the list is rebuilt from them and the timer rearmed to
            // try again in 250 ms.
            if (myStragglers.Count > 0)
            {
                myFiles.Clear();

                foreach (string aFile in myStragglers)
                {
                    myFiles.Add(aFile);
                }

                easyLaunchTimer.Enabled = true;
            }
        }

		private void PrintFormat(format FormatToUse, format DefaultFormatData)
		{
			int								i, FormatCount;
			string							FormatName, PrinterName;
			bool							bIsPrinterValid = false;
			whenPrintedFieldsStruct			thePWField;

			// Quantity may come from the label or from the defaults; it is rejected only when both
			// are zero.
			if((FormatToUse.formatCount == 0) && (DefaultFormatData.formatCount == 0))
			{
				eventLog1.WriteEntry("All label elements or the labels element " + 
					"must have a valid _QUANTITY attribute.", EventLogEntryType.Error);
				return;
			}

			// Format name and printer name each fall back to the defaults, and the job is refused
			// only when both levels are null or empty.
			if(FormatToUse.formatName == null || FormatToUse.formatName == "")
			{
				if(DefaultFormatData.formatName == null || DefaultFormatData.formatName == "")
				{
					eventLog1.WriteEntry("All label elements or the labels elemect " + 
						"must have a valid _FORMAT attribute.", EventLogEntryType.Error);
					return;
				}
			}

			if(FormatToUse.printerName == null || FormatToUse.printerName == "")
			{
				if(DefaultFormatData.printerName == null || DefaultFormatData.printerName == "")
				{
					eventLog1.WriteEntry("All label elements " + 
						"must have a valid _PRINTERNAME attribute.", EventLogEntryType.Error);
					return;
				}
			}

			// Example: a label quantity of 0 with a default of 3 gives FormatCount 3, used as the
			// batch count below.
			FormatCount = FormatToUse.formatCount;

			if(FormatCount == 0)
				FormatCount = DefaultFormatData.formatCount;


			FormatName = FormatToUse.formatName;

            if (FormatName == null || FormatName == "")
            {
                FormatName = DefaultFormatData.formatName;
            }

            PrinterName = FormatToUse.printerName;

            if (PrinterName == null || PrinterName == "")
            {
                PrinterName = DefaultFormatData.printerName;
            }

            // Only the first XMLPrinterCount configured printers are accepted, compared
            // case-insensitively. Example: with XMLPrinterCount 2 and printers A, B, C, a job for
            // "c" is refused and logged.
            for (i = 0; (i < myFeatures.XMLPrinterCount) && (i < myConfig.Printers.Length); i++)
            {
                if (myConfig.Printers[i].ToUpper() == PrinterName.ToUpper())
                {
                    bIsPrinterValid = true;
                    break;
                }
            }

            if (bIsPrinterValid == false)
            {
                this.eventLog1.WriteEntry("The selected printer: " + PrinterName
                    + " was not found in the list of designated printers for EASYLABEL.", EventLogEntryType.Error);

                return;
            }

            axELabelBatch1.FormatName = FormatName;

            axELabelBatch1.IgnoreFieldError = myConfig.AreFieldErrorsIgnored;

            // Batch size falls back from label to defaults, and to 1 when both are zero.
            if (FormatToUse.batchSize != 0)
                axELabelBatch1.BatchSize = FormatToUse.batchSize;
            else if (DefaultFormatData.batchSize != 0)
                axELabelBatch1.BatchSize = DefaultFormatData.batchSize;
            else
                axELabelBatch1.BatchSize = 1;

            axELabelBatch1.Batches = FormatCount;

            axELabelBatch1.PrinterName = PrinterName;

            // When neither level gives a description, the job has none; the previous job's stays
            // on the shared batch object otherwise.
            if (FormatToUse.jobDescription != null && FormatToUse.jobDescription != "")
            {
                axELabelBatch1.JobDescription = FormatToUse.jobDescription;
            }
            else if (DefaultFormatData.jobDescription != null && DefaultFormatData.jobDescription != "")
            {
                axELabelBatch1.JobDescription = DefaultFormatData.jobDescription;
            }
            else
                axELabelBatch1.JobDescription = "";

            // Only the label's own when-printed fields are set; the defaults' fields are not
            // applied.
            for (i = 0; i < FormatToUse.theWhenPrintedFields.Count; i++)
            {
                thePWField = (whenPrintedFieldsStruct)FormatToUse.theWhenPrintedFields[i];
                axELabelBatch1.set_Field(thePWField.whenPrintedFieldName, thePWField.whenPrintedFieldValue);
            }

            axELabelBatch1.CreateJob(false);
			
			// The batch object's last job number is passed on; negative values are turned into
			// error log entries.
			this.WriteAnyEasylabelErrorsToEventLog(axELabelBatch1.LastJobNumber);
		}

		private void WriteAnyEasylabelErrorsToEventLog(int LastJobNumber)
		{
			// Zero and positive job numbers are ignored; only negative values are treated as
			// errors.
			if(LastJobNumber < 0)
			{
				string errorString;

				// Codes -1 to -18 have their own text; any other negative number is logged as an
				// unknown error.
				switch (LastJobNumber) 
				{
					case -1: errorString = "Format file not found. The format file name specified by the " + 
								 "FormatName property could not be found. Make sure that the full " + 
								 "path is specified, or that the format file is in the current " +
								 "“default” directory."; break;
					case -2: errorString = "Format created for another printer controller. The printer type "+ 
								 "specified in the format file does not match any of the configured " + 
								 "printers."; break;
					case -3: errorString = "No valid format name found. This is an internal error. This could also " + 
								 "mean that the file path specified by the FormatName property does not refer to a valid format file."; break;
					case -4: errorString = "Undefined name. A name defined by the Field() property does not match " + 
								 "any of the variable field names in the format file."; break;
					case -5: errorString = "Database error. An error occurred while doing database lookups."; break;
					case -6: errorString = "Can’t find printer. This is an internal error indicating a missing printer control block."; break;
					case -7: errorString = "Can’t select printer. This is an internal error indicating an error during loading of the printer DLL."; break;
					case -8: errorString = "ODBC SELECT error. An error occurred during processing of an ODBC SQL SELECT statement."; break;
					case -9: errorString = "Can’t create job data. An error occurred during the creation of the job data. This could indicate a low memory condition."; break;
					case -10: errorString = "Format saved with demo version. Attempting to print a format that was created with the demo version, and a print-only sentinel device was detected."; break;
					case -11: errorString = "Destination file not allowed in demo. No sentinel device was detected, and the job was attempting to do a \"print to file\"."; break;
					case -12: errorString = "Invalid format count. This is an internal error."; break;
					case -13: errorString = "Database is empty. Attempting to print from a database and no records were selected to be printed."; break;
					case -14: errorString = "Out of memory. An internal error occurred while allocating memory to process the ActiveX request."; break;
					case -15: errorString = "No formats selected for printing. The count of formats selected to be printed is equal to zero."; break;
					case -16: errorString = "Can’t find report file. The selected format has an associated report file, but the report file could not be opened and/or updated."; break;
					case -17: errorString = "Can’t find external file. A field on the format referenced an external file which could not be found in the path specified."; break;
					case -18: errorString = "InvokeError - The control cannot communicate with the ActiveX server."; break;
					default: errorString = "Unknown error."; break;
				}

				// The number and the text go into one error entry.
				eventLog1.WriteEntry("EASYLABEL error number: " + LastJobNumber.ToString() + "\n" +
					"EASYLABEL error message: " + errorString, EventLogEntryType.Error);
			}
		}

		/// <summary>
		/// Wired to Closing in InitializeComponent with an empty body; the close handling is in
		/// OnClosing.
		/// </summary>
		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
		
		}
	}
	/// <summary>
	/// Adjusts a variable field name before it is used with the label engine.
	/// </summary>
	public class EasylabelVariableNames
	{

		//This method remaps certain field names for things like "QUANTITY"
		//that do not allowed and possibly cause crashes in Easylabel.

		public string RemapVariableName(string NameToRemap)
		{
			// The check ignores case but keeps the original spelling. Example: "Quantity" becomes
			// "Quantity1". A null name throws at ToUpper.
			if(NameToRemap.ToUpper().Equals("QUANTITY"))
				return NameToRemap + "1";

			// Longer names are cut to their first 32 characters. Example: a 40-character name
			// keeps characters 0 to 31. A renamed QUANTITY is returned before this check.
			if(NameToRemap.Length > 32)
				return NameToRemap.Substring(0,32);

			return NameToRemap;
		}

	}
}
