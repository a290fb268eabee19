/*
 * Starts the application as a single instance, using a named mutex. It logs each step and checks
 * the database connection. It then shows the login dialog before loading data and running the main
 * form. The embedded-assembly resolver loads a referenced DLL from a manifest resource whose name
 * ends with the requested file name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using ValdaLin.Data;
namespace ValdaLin
{
	static class Program
	{
		public static System.Threading.Mutex mutex;
		static bool isNewCreated;

		[STAThread]
		static void Main()
		{
			string mutextFlagStr = "ValdaLinV2"; //use it to flag mutex            
			Trace.Write("Express Started\n");

			// The mutex is created already owned; if another process holds the name, isNewCreated
			// is false and this one exits at once.
			mutex = new System.Threading.Mutex(true, mutextFlagStr, out isNewCreated);
			if (!isNewCreated)
			{
				return;
			}


			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				// Both handlers only write the error to the trace output.
				AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
				{
					var e = args.ExceptionObject as Exception;
					Trace.WriteLine(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}{3}", DateTime.Now, e?.Message, Environment.NewLine, e?.StackTrace));
				};

				Application.ThreadException += (sender, e) =>
				{
					Trace.WriteLine(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}", DateTime.Now, e.Exception.Message));
				};


				Trace.Write("Detect Database\n");


				// Without a database connection an error box is shown and the program stops before
				// any window is created.
				if (UBYsrDataConnection.YsrDBConnection == null)
				{
					UBMsgBox msg0 = new UBMsgBox();
					msg0.MsgIcon = Properties.Resources.MsgError;
					msg0.Show("데이터베이스 연결에 실패하였습니다.", "확인", MessageBoxButtons.OK);
					return;
				}

				Trace.Write("Create Main Window\n");
				// Init runs before the login so the dialog can use main.Model, and LoadData runs
				// only after a login that was not cancelled.
				Main main = new Main();
				main.Init();
				LoginDlg dlg = new LoginDlg();
				dlg.Model = main.Model;
				if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
				{
					mutex.Close();
					return;
				}

				Trace.Write("Load Data\n");
				main.LoadData();
				main.SetLocation();

				Trace.Write("Start Express\n");
				Application.Run(main);
				mutex.Close();
			}
			catch (Exception ex)
			{
				// Startup errors are appended to one log file per day, named with the date as
				// yyyyMMdd.
				System.IO.File.AppendAllText(UBYsrFolder.GetFolder() + @"\log\ValdaLin" + DateTime.Today.ToString("yyyyMMdd") + ".log", ex.ToString());
			}

		}

		// EXE에 포함된 DLL을 찾지 못하는 문제가 존재하여 해당 문제를 처리.
		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			var thisAssembly = Assembly.GetExecutingAssembly();

			//Get the Name of the AssemblyFile
			var assemblyName = args.Name.Substring(0, args.Name.IndexOf(',')) + ".dll";

			//Load from Embedded Resources - This function is not called if the Assembly is already in the same folder or in the app domain.
			var resources = thisAssembly.GetManifestResourceNames().Where(s => s.EndsWith(assemblyName)).ToList();
			// Returning null tells the runtime that this handler could not supply the assembly.
			if (!resources.Any())
			{
				return null;
			}

			//Take the first resource that matches the assembly
			var resourceName = resources.First();

			using (Stream stream = thisAssembly.GetManifestResourceStream(resourceName))
			{
				if (stream == null)
				{
					return null;
				}

				var block = new byte[stream.Length];

				// The whole resource is read into the buffer in a single Read call and loaded from
				// those bytes.
				stream.Read(block, 0, block.Length);
				return Assembly.Load(block);
			}
		}
	}
}
