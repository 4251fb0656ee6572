/*
 * Checks that a shown JUSTAGE plug-in blocks other modules' commands and the file handler's data
 * procedures, with one info message per refusal, and that closing it lifts the block. It also
 * checks that DRIVERRESET turns its control's events into HMI and XEDIT commands. Each test builds
 * its own Host, so no state carries between them.
 */
namespace BelneVel.Tests
{
	using System.Linq;
	using BelneVel.CommonAxWrapper.AxDriverResetLib;
	using BelneVel.KRCModel.Messages;
	using BelneVel.PlugIn;
	using BelneVel.PlugIn.FileHandler;
	using Xunit;

	/// <summary>
	/// Job 8, the calibration lock (JUSTAGE), and job 9, the driver reset requests (DRIVERRESET).
	/// </summary>
	public class JustageAndDriverResetTests
	{
		/// <summary>
		/// Loads the primary file-handling plug-in only when the loader has not created it yet,
		/// then returns what Run reports; the tests read false as a cancelled procedure.
		/// </summary>
		static bool RunData(Host host, ModulProcs procedure)
		{
			PlugInData data = host.Model.Loader.GetPrimaryPlugIn(PlugInRole.FileHandling);
			if (data.PlugIn == null)
				host.Model.Loader.Load(data);
			return ((DataFileHandler)data.PlugIn).Run(procedure, "a.dat");
		}

		[Fact]
		public void WhileShownJustageRefusesOtherCommandsAndDataProcedures()
		{
			Host host = new Host();
			host.Get("ANALOGIO");
			host.Get("JUSTAGE").Show(new object[0]);

			// ANALOGIO is loaded first so that the refusal comes from the block and not from a
			// missing module, and the refused call must never reach its control.
			Assert.False(host.Proc("ANALOGIO", 20, "x"));
			MessageData message = host.Model.Messages.Added.Single();
			Assert.Equal(MessageData.MessageTypes.Info, message.MessageType);
			Assert.Equal("BOF.ActionNotAllowedWhileThisModeIsActive", message.Namespace + "." + message.Key);
			Assert.Equal(new[] { "Action", "Justage" }, message.Parameters);
			Assert.DoesNotContain("ANALOGIO: ModulProc(20, \"x\")", host.Log);

			// JUSTAGE's own procedures still pass; key 50 switches it to Justagepoints, and the
			// data procedure after it adds the second refusal message.
			Assert.True(host.Proc("JUSTAGE", 50));
			Assert.Equal(DispMode.Justagepoints, host.Get("JUSTAGE").DisplayMode);
			Assert.False(RunData(host, ModulProcs.LoadData));
			Assert.Equal(2, host.Model.Messages.Added.Count);
		}

		[Theory]
		[InlineData("HMI", 11, true)]
		[InlineData("hmi", 4999, true)]
		[InlineData("MessageView", 1, true)]
		[InlineData("HMI", 5000, false)]
		[InlineData("XEDIT", 5027, false)]
		public void WhileShownOnlyItsOwnMessageViewAndHmiCommandsButKey5000Pass(string name, int key, bool passes)
		{
			Host host = new Host();
			host.Get("JUSTAGE").Show(new object[0]);

			Assert.Equal(passes, host.Proc(name, key));
		}

		[Theory]
		[InlineData(ModulProcs.CheckDataStatus, false)]
		[InlineData(ModulProcs.ModifyData, false)]
		[InlineData(ModulProcs.DeleteData, false)]
		[InlineData(ModulProcs.SaveData, false)]
		[InlineData(ModulProcs.CopyData, false)]
		[InlineData(ModulProcs.InitDataList, true)]
		public void WhileShownTheSixDataProceduresAreCancelled(ModulProcs procedure, bool runs)
		{
			Host host = new Host();
			host.Get("JUSTAGE").Show(new object[0]);

			Assert.Equal(runs, RunData(host, procedure));
			Assert.Equal(runs ? 0 : 1, host.Model.Messages.Added.Count);
		}

		[Fact]
		public void AfterCloseNothingIsRefused()
		{
			Host host = new Host();
			// Showing and cancelling twice checks that the block does not build up, so after the
			// second close both a command and a data procedure pass without a message.
			for (int i = 0; i < 2; i++)
			{
				host.Get("JUSTAGE").Show(new object[0]);
				host.Get("JUSTAGE").Cancel();
			}

			Assert.True(host.Proc("XEDIT", 5027));
			Assert.True(RunData(host, ModulProcs.LoadData));
			Assert.Empty(host.Model.Messages.Added);
		}

		[Fact]
		public void DriverResetRunsAndEditsFilesThroughTheHmi()
		{
			Host host = new Host();
			var control = Host.Control(host.Get("DRIVERRESET"));

			// Execute becomes HMI 11, OpenFile with mode 2 becomes a READONLY XEDIT 5027 and mode
			// 1 a FULLEDIT one, in the order they are raised.
			control.Raise("Execute", "prog.src");
			control.Raise("OpenFile", "prog.src", "2");
			control.Raise("OpenFile", "prog.src", "1");

			Assert.Equal(new[] { "HMI 11 \"prog.src\"", "XEDIT 5027 \"prog.src;READONLY\"", "XEDIT 5027 \"prog.src;FULLEDIT\"" },
				host.Model.Commands.Executed.Select(command => command.ToString()));
		}

		[Fact]
		public void AnUnconnectedDriverResetInvokesNothing()
		{
			Host host = new Host();

			new AxEventMulticaster(new DRIVERRESET()).OpenFile("prog.src", 2);

			Assert.Empty(host.Model.Commands.Executed);
		}
	}
}
