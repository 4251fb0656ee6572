/*
 * Checks that TRACE gets an ini path below the installation folder on load, saves it to
 * Settings\TRACE.xml and reads it back on the next load. VERSION must report the application
 * version joined with the registry's build value. WSMUTEX must pass each recovery-state change to
 * its control and, in the cases tested, ask to be shown when the state becomes 3. The version test
 * changes machine-wide registry state while it runs.
 */
namespace BelneVel.Tests
{
	using System.IO;
	using System.Windows.Forms;
	using BelneVel.AxWrapper;
	using Microsoft.Win32;
	using PrimaryInterOp.Trace;
	using Xunit;

	/// <summary>
	/// Job 13, the trace settings (TRACE), job 14, the version string (VERSION), and job 15, the recovery state (WSMUTEX).
	/// </summary>
	public class TraceVersionWSMutexTests
	{
		[Fact]
		public void TraceTakesItsSettingsAndShowsOrConfiguresTheControl()
		{
			Host host = new Host("inst");
			AxWrapperBase trace = host.Get("TRACE");
			Assert.Equal(new[] { "TRACE: InitOCX", "TRACE: IniPath = inst\\Roboter\\Trace\\", "TRACE: ShowBackColor = 0", "TRACE: GridColor = 9498256" }, host.Log);

			host.Log.Clear();
			trace.Show(new object[0]);
			// No argument or "Show" sets Show true and sends 5; "Config" sets Show false and sends
			// 6 but leaves the plug-in hidden, and ShowConfiguration makes the same calls while
			// making it visible.
			trace.Show(new object[] { "Show" });
			trace.Show(new object[] { "Config" });
			Assert.False(trace.Visible);
			trace.ShowConfiguration();
			Assert.True(trace.Visible);
			Assert.Equal(new[]
			{
				"TRACE: ModulProc(5, \"\")",
				"TRACE: Show = True", "TRACE: ModulProc(5, \"\")",
				"TRACE: Show = False", "TRACE: ModulProc(6, \"\")",
				"TRACE: Show = False", "TRACE: ModulProc(6, \"\")"
			}, host.Log);
		}

		[Fact]
		public void TraceReadsBackTheSettingsItSaved()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			// Disconnecting writes the settings file, which is then edited so that the second host
			// proves the path is read from the file.
			new Host(folder).Get("TRACE").Disconnect();
			string file = Path.Combine(folder, "Settings", "TRACE.xml");
			File.WriteAllText(file, File.ReadAllText(file).Replace("\\Roboter\\", "\\Edited\\"));

			AxWrapperBase trace = new Host(folder).Get("TRACE");

			Assert.Equal(folder + "\\Edited\\Trace\\", ((_DTrace)Host.Control(trace)).IniPath);
		}

		[Theory]
		[InlineData(null)]
		[InlineData("4711")]
		public void VersionTellsTheProductVersionAndBuild(string build)
		{
			const string vendorKey = @"SOFTWARE\LANDALIA Roboter GmbH";
			Registry.LocalMachine.DeleteSubKeyTree(vendorKey, false);
			if (build != null)
				Registry.LocalMachine.CreateSubKey(vendorKey + @"\Version").SetValue("Build", build);
			try
			{
				Host host = new Host();
				host.Get("VERSION");

				// With no build value, the expected text ends in a bare "B", because concatenating
				// null adds nothing.
				Assert.Contains("VERSION: BOFVersion = " + Application.ProductVersion + " B" + build, host.Log);
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(vendorKey, false);
			}
		}

		[Fact]
		public void WSMutexWatchesTheRecoveryStateFromStart()
		{
			Host host = new Host();
			host.Model.Loader.LoadEmbedded();
			AxWrapperBase wsMutex = (AxWrapperBase)host.Model.Loader.Find("WSMUTEX").PlugIn;
			wsMutex.Show(new object[0]);
			wsMutex.Show(new object[0]);
			wsMutex.Cancel();
			host.Log.Clear();

			host.Model.Robot.KRLVariables["$WS_RCVRY_INPROGRESS"].Value = "3";

			Assert.Equal(new[] { "show request WSMUTEX", "WSMUTEX: ModulProc(13, \"\")", "WSMUTEX: OnAnswerRecoveryState(3)" }, host.Log);
			// Procedure 106 must have been sent exactly once across the load and both Show calls.
			Assert.Single(Host.Control(wsMutex).Calls.FindAll(call => call == "ModulProc(106, \"\")"));
		}

		[Fact]
		public void WSMutexPassesEveryStateOnAndWatchesOnAfterZero()
		{
			Host host = new Host();
			host.Get("WSMUTEX");
			host.Log.Clear();

			foreach (string state in new[] { "1", "0", "3" })
				host.Model.Robot.KRLVariables["$WS_RCVRY_INPROGRESS"].Value = state;

			Assert.Equal(new[]
			{
				"WSMUTEX: OnAnswerRecoveryState(1)", "WSMUTEX: OnAnswerRecoveryState(0)",
				"show request WSMUTEX", "WSMUTEX: ModulProc(13, \"\")", "WSMUTEX: OnAnswerRecoveryState(3)"
			}, host.Log);
		}
	}
}
