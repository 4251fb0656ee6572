using System.Resources;
using System.Windows.Forms;
using BelneVel.AxWrapper;
using BelneVel.PlugIn;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Robot;
using BelneVel.KRCModel.Robot.Tools;
using BelneVel.UI.ControlPanel;
using BelneVel.FrameTools.ValueParser;
using BelneVel.FrameTools.DataConnections;
using ControllerVariables = BelneVel.KRCModel.Robot.Variables;
using ControllerSystemVariables = BelneVel.KRCModel.Robot.Systemvariables;
using Microsoft.Win32;
using BelneVel.HMI.UserMode.Interface;


namespace BelneVel.CommonAxWrapper.AxJustageLib
{
	/// <summary>
	/// Message identifiers for this module; the value 0 is the only one defined here.
	/// </summary>
	public enum BofMessages
	{	
		ActionNotAllowedWhileThisModeIsActive = 0,
	}
}
