/*
 * Puts the seven plain plug-ins through the same checks. Showing makes each one visible and, for
 * all but CONFIGMON, sends a dialog procedure. Keys below the first dialog key and key 1000 pass
 * straight to the control, while that first key makes the plug-in ask to be shown before
 * forwarding. Property setters and notifications are forwarded and read back. An instance created
 * outside the loader has no control and throws.
 */
namespace BelneVel.Tests
{
	using System;
	using System.Windows.Forms;
	using BelneVel.AxWrapper;
	using Xunit;

	/// <summary>
	/// Jobs 1-7: the plug-ins that only show their control and forward to it.
	/// </summary>
	public class PlainPlugInTests
	{
		[Theory]
		[InlineData("ANALOGIO", 10, 10)]
		[InlineData("AUTOEX", 10, 10)]
		[InlineData("INTERRUPT", 10, 10)]
		[InlineData("TOOL", 10, 10)]
		[InlineData("WORKSPACEMONITOR", 10, 10)]
		[InlineData("MOUSECONFIG", 4, 10)]
		[InlineData("CONFIGMON", 0, 11)]
		public void ShowsItsDialogAndAsksToBeShownForADialogProcedure(string name, int dialog, int firstDialogProcedure)
		{
			Host host = new Host();
			AxWrapperBase plugIn = host.Get(name);
			host.Log.Clear();

			plugIn.Show(new object[0]);
			Assert.True(plugIn.Visible);
			// A dialog of 0 stands for CONFIGMON, whose Show sends nothing to its control.
			Assert.Equal(dialog == 0 ? new string[0] : new[] { name + ": ModulProc(" + dialog + ", \"\")" }, host.Log);

			plugIn.Cancel();
			host.Log.Clear();
			host.Proc(name, firstDialogProcedure - 1);
			host.Proc(name, 1000);
			host.Proc(name, firstDialogProcedure, "x");
			Assert.Equal(new[]
			{
				name + ": ModulProc(" + (firstDialogProcedure - 1) + ", \"\")",
				name + ": ModulProc(1000, \"\")",
				"show request " + name,
				name + ": ModulProc(" + firstDialogProcedure + ", \"x\")"
			}, host.Log);

			host.Log.Clear();
			plugIn.LogLevel = 3;
			plugIn.UserMode = 20;
			plugIn.BackColor = 7;
			plugIn.IncParam(1, true, 2);
			plugIn.NewConDB();
			plugIn.NewLanguage();
			Assert.Equal(new[] { 3, 20, 7 }, new[] { plugIn.LogLevel, plugIn.UserMode, (int)plugIn.BackColor });
			Assert.Equal(new[] { "LogLevel = 3", "UserMode = 20", "BackColor = 7", "IncParam(1, True, 2)", "NewConDB", "NewLanguage" },
				host.Log.ConvertAll(entry => entry.Substring(name.Length + 2)));
		}

		[Theory]
		[InlineData("ANALOGIO")]
		[InlineData("AUTOEX")]
		[InlineData("INTERRUPT")]
		[InlineData("TOOL")]
		[InlineData("WORKSPACEMONITOR")]
		[InlineData("MOUSECONFIG")]
		[InlineData("CONFIGMON")]
		public void AProcedureBeforeConnectingThrows(string name)
		{
			Host host = new Host();
			AxWrapperBase plugIn = (AxWrapperBase)Activator.CreateInstance(host.Model.Loader.Find(name).Type);

			Assert.Throws<AxHost.InvalidActiveXStateException>(() => plugIn.ModulProc(20, ""));
		}
	}
}
