/*
 * Checks three plug-ins that report results back. USERMODE's NewUserMode event sets the model's
 * user mode. PARALIST forwards show and hide to its control, keeps the last structure list and
 * handle for callers, and raises its own events from the control's Changed and CloseProc.
 * ONLINEHELP forces its display mode on the first show, joins help topics with semicolons, and on
 * cancel gives up focus and asks to close. A refused help request leaves it in Free mode, sends
 * procedure 2 and keeps it hidden.
 */
namespace BelneVel.Tests
{
	using System.Collections.Generic;
	using BelneVel.AxWrapper;
	using BelneVel.CommonAxWrapper.AxOnlineHelpLib;
	using BelneVel.CommonAxWrapper.AxParaListLib;
	using BelneVel.PlugIn;
	using BelneVel.PlugIn.ParameterList;
	using Xunit;

	/// <summary>
	/// Job 10, the user mode (USERMODE), job 11, the parameter list (PARALIST), and job 12, the online help (ONLINEHELP).
	/// </summary>
	public class UserModeParaListOnlineHelpTests
	{
		[Fact]
		public void UserModeSetsTheModelsUserMode()
		{
			Host host = new Host();
			AxWrapperBase userMode = host.Get("USERMODE");
			userMode.Show(new object[0]);

			Host.Control(userMode).Raise("NewUserMode", "20");

			Assert.Contains("USERMODE: ModulProc(10, \"\")", host.Log);
			Assert.Equal(20, host.Model.UserMode);
		}

		[Fact]
		public void ParaListShowsReportsAndHandsBackTheParameters()
		{
			Host host = new Host();
			AxWrapperBase plugIn = host.Get("PARALIST");
			IParameterList parameterList = (IParameterList)plugIn;
			List<string> heard = new List<string>();
			parameterList.ParameterListChanged += (sender, e) => heard.Add(e.StructureList + " " + e.Handle);
			parameterList.CloseInlineForm += (sender, e) => heard.Add("close " + e.Ok);
			// Loading alone sends InitOCX and the two layout values before any request is made.
			Assert.Equal(new[] { "PARALIST: InitOCX", "PARALIST: Offset = 61", "PARALIST: Spacing = 46" }, host.Log);
			host.Log.Clear();

			Assert.True(parameterList.ShowParamList("Speed;Tool", "h1", true));
			Assert.Equal(new[] { "show request PARALIST online", "PARALIST: ShowParamList(\"Speed;Tool\", \"h1\")" }, host.Log);
			string structureList = null, handle = null;
			// Until the control reports a change, the stored values are the ones passed to
			// ShowParamList.
			Assert.True(parameterList.GetActualParams(ref structureList, ref handle, false));
			Assert.Equal("Speed;Tool h1", structureList + " " + handle);

			Host.Control(plugIn).Raise("Changed", "Speed=5", "h1");
			Host.Control(plugIn).Raise("CloseProc", "true");
			Assert.Equal(new[] { "Speed=5 h1", "close True" }, heard);

			host.Log.Clear();
			// Hiding with false only forwards to the control. Hiding with true also asks the host
			// to close, and that request is logged before the control call. Both hand back the
			// values from the last Changed event.
			Assert.True(parameterList.HideParamList(ref structureList, ref handle, false));
			parameterList.HideParamList(ref structureList, ref handle, true);
			Assert.Equal("Speed=5 h1", structureList + " " + handle);
			Assert.Equal(new[] { "PARALIST: HideParamList(False)", "close request PARALIST", "PARALIST: HideParamList(True)" }, host.Log);
		}

		[Fact]
		public void ParaListReportsNullStringsAsEmpty()
		{
			Host host = new Host();
			AxWrapperBase plugIn = host.Get("PARALIST");
			ParameterListChangedEventArgs heard = null;
			((IParameterList)plugIn).ParameterListChanged += (sender, e) => heard = e;

			Host.Control(plugIn).Raise("Changed", null, null);

			Assert.Equal("", heard.StructureList);
			Assert.Equal("", heard.Handle);
		}

		[Fact]
		public void ParaListWithoutAControlStillClosesOnHide()
		{
			PARALIST plugIn = new PARALIST();
			bool closeRequested = false;
			plugIn.CloseRequest += (sender, e) => closeRequested = true;
			plugIn.Show(new object[0]);
			string structureList = null, handle = null;

			// Without a control the hide returns false, but it still requests the close and hides
			// the plug-in.
			Assert.False(((IParameterList)plugIn).HideParamList(ref structureList, ref handle, false));
			Assert.True(closeRequested);
			Assert.False(plugIn.Visible);
		}

		[Fact]
		public void OnlineHelpShowsGeneralAndSpecialHelpAndClosesWithTheFocus()
		{
			Host host = new Host();
			ONLINEHELP help = (ONLINEHELP)host.Get("ONLINEHELP");
			int keyState = 0;
			help.KeyState += (sender, nState) => keyState = nState;
			host.Log.Clear();

			help.Show(new object[0]);
			Assert.Equal(DispMode.Forced, help.DisplayMode);
			Assert.True(help.Visible);
			help.Show(new object[] { "Module", "Dialog", "Field" });
			Assert.Equal(DispMode.Forced, help.DisplayMode);
			Assert.Equal(new[] { "ONLINEHELP: ModulProc(1, \"\")", "ONLINEHELP: ModulProc(3, \"Module;Dialog;Field\")" }, host.Log);

			host.Log.Clear();
			help.Cancel();
			Assert.Equal(new[] { "focus ONLINEHELP", "close request ONLINEHELP" }, host.Log);
			help.Show(new object[] { "Module", "Dialog", "Field" });
			// After the first close the help no longer forces its mode, so a later show leaves it
			// Visible.
			Assert.Equal(DispMode.Visible, help.DisplayMode);

			Host.Control(help).Raise("KeyState", "3");
			Assert.Equal(3, keyState);
		}

		[Theory]
		[InlineData(new object[0], "ModulProc(1, \"\")")]
		[InlineData(new object[] { "a", "b", "c" }, "ModulProc(3, \"a;b;c\")")]
		public void OnlineHelpThatTheControlRefusesRestoresTheModeExitsAndStaysHidden(object[] parameter, string request)
		{
			Host host = new Host();
			AxWrapperBase help = host.Get("ONLINEHELP");
			// Setting the control's procedure result to 1 makes it refuse the help request.
			Host.Control(help).ModulProcResult = 1;
			host.Log.Clear();

			help.Show(parameter);

			Assert.Equal(DispMode.Free, help.DisplayMode);
			Assert.False(help.Visible);
			Assert.Equal(new[] { "ONLINEHELP: " + request, "ONLINEHELP: ModulProc(2, \"\")" }, host.Log);
		}
	}
}
