/*
 * Lets the user pick a running process from a grid and write a minidump of it to a chosen .dmp
 * file. The grid is bound to a BindingList of ProcessModel wrappers, each owning one Process
 * handle. Every refresh, and closing the form, disposes the old wrappers before the list is
 * rebuilt. Selecting exactly one row enables Create, which asks for a path and builds a MiniDump
 * from the dump-type control and the selected process. The dump then runs on a background task
 * while the form is disabled.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using System.Security.Principal;

namespace EASYLABELReportingTool
{
	public partial class FormDumpProcess : Form
	{
		/// <summary>
		/// Bound as the grid's data source, so adding or clearing items updates the rows, and each
		/// public ProcessModel property becomes a column.
		/// </summary>
		private BindingList<ProcessModel> processList = new BindingList<ProcessModel>();

		public FormDumpProcess()
		{
			InitializeComponent();
			dataGridViewProcesses.DataSource = processList;

			// The Name column exists only once the DataSource is set, so this must follow binding;
			// 200 gives it twice the default fill share of 100.
			dataGridViewProcesses.Columns["Name"].FillWeight = 200;
		}

		void ClearProcessList()
		{
			// The items are copied before clearing so each wrapper can still be disposed after it
			// leaves the bound list.
			var toDispose = processList.ToList();
			processList.Clear();
			foreach (ProcessModel p in toDispose)
			{
				p.Dispose();
			}
		}

		void RefreshProcessList()
		{
			ClearProcessList();

			var processes = Process.GetProcesses();
			foreach (var p in processes)
			{
				// Processes filtered out here get no wrapper to own them, so they are disposed at
				// once.
				if (checkBoxELOnly.Checked && !Program.ELExeNames.Contains(p.ProcessName))
				{
					p.Dispose();
					continue;
				}

				processList.Add(new ProcessModel(p));
			}
		}

		private void FormDumpProcess_Load(object sender, EventArgs e)
		{
			RefreshProcessList();
		}

		private async void buttonCreate_Click(object sender, EventArgs e)
		{
			// Create is enabled only when exactly one row is selected, so row 0 is the chosen
			// process.
			var selectedProcessModel = (ProcessModel)dataGridViewProcesses.SelectedRows[0].DataBoundItem;

			// Get the desktop for the initial directory and the current time to be used in the .dmp file name
			string timeNow = DateTime.Now.ToString("yyyyMMddTHHmmss"); // "20190322T123215"
			string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			string fileName = selectedProcessModel.Name.Replace(' ', '_') + "-" + timeNow + ".dmp";

			// Setup save file dialog
			saveFileDialog.InitialDirectory = desktop;
			saveFileDialog.FileName = fileName;
			saveFileDialog.DefaultExt = "dmp";
			saveFileDialog.DereferenceLinks = true;
			saveFileDialog.Filter = "MiniDump files (*.dmp)|*.dmp";
			saveFileDialog.FilterIndex = 0;
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.ValidateNames = true;
			saveFileDialog.AddExtension = true;

			if (saveFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			var mdmp = new MiniDump();
			mdmp.Type = controlMiniDumpType.Type;
			mdmp.DumpFile = saveFileDialog.FileName;
			mdmp.Process = selectedProcessModel.GetProcess();

			// This is a heavy operation, disable the form until it completes
			this.UseWaitCursor = true;
			this.Enabled = false;

			try
			{
				// Create the minidump
				await Task.Run(() => { mdmp.Create(); });
			}
			catch (Exception ex)
			{
				// An exception thrown inside the task resurfaces at the await on the UI thread, so
				// it can be shown here; the form is re-enabled afterwards either way.
				MessageBox.Show(
					"Failed to create MiniDump for " + mdmp.Process.ProcessName + " at " + mdmp.DumpFile + "\n\n"
					+ "The following error occured:\n" + ex.Message,
					"MiniDump Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			this.UseWaitCursor = false;
			this.Enabled = true;
		}

		private void buttonDone_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void FormDumpProcess_FormClosed(object sender, FormClosedEventArgs e)
		{
			ClearProcessList();
		}

		private void buttonRefreshProc_Click(object sender, EventArgs e)
		{
			RefreshProcessList();
		}

		private void dataGridViewProcesses_SelectionChanged(object sender, EventArgs e)
		{
			// only enable 'Create' button when one process is selected
			buttonCreate.Enabled = dataGridViewProcesses.SelectedRows.Count == 1;
		}

		private void checkBoxELOnly_CheckedChanged(object sender, EventArgs e)
		{
			RefreshProcessList();
		}

		// Model for DataGridView, wraps a process and exposes its data as columns
		class ProcessModel : IDisposable
		{

			Process process;

			public string Name { get { return process.ProcessName; } }
			public int Id { get { return process.Id; } }
			/// <summary>
			/// StartTime and CPU are read only for administrators, and a failing read yields the
			/// type's default, so these columns show DateTime.MinValue or 0 instead of throwing.
			/// </summary>
			public DateTime StartTime { get { return ResultIfAdminOrDefault(() => process.StartTime); } }
			public double CPU { get { return ResultIfAdminOrDefault(() => process.TotalProcessorTime.TotalSeconds); } }
			public long NPM { get { return process.NonpagedSystemMemorySize64; } }
			public long PM { get { return process.PagedMemorySize64; } }
			public long WS { get { return process.WorkingSet64; } }

			public ProcessModel(Process process)
			{
				this.process = process;
			}

			public Process GetProcess()
			{
				return process;
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					process.Dispose();
				}
			}

			/// <summary>
			/// Checks the current Windows identity against the built-in Administrators role; this
			/// runs on every read of StartTime or CPU.
			/// </summary>
			static bool IsAdmin()
			{
				using (var identity = WindowsIdentity.GetCurrent())
				{
					var principal = new WindowsPrincipal(identity);
					return principal.IsInRole(WindowsBuiltInRole.Administrator);
				}
			}

			static T ResultIfAdminOrDefault<T>(Func<T> f)
			{
				if (IsAdmin())
				{
					return ResultOrDefault(f);
				}
				else
				{
					return default(T);
				}
			}

			static T ResultOrDefault<T>(Func<T> f)
			{
				try
				{
					return f();
				}
				catch
				{
					return default(T);
				}
			}
		}
	}
}
