using System.Resources;
using System.Windows.Forms;
using BelneVel.AxWrapper;
using BelneVel.PlugIn;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Robot;
using ControllerVariables = BelneVel.KRCModel.Robot.Variables;
using Microsoft.Win32;


namespace BelneVel.CommonAxWrapper.AxJustageLib
{
	/// <summary>
	/// Message identifiers for this module; the value 0 is the only one defined here.
	/// </summary>
	public enum BofMessages
	{	
		ActionNotAllowedWhileThisModeIsActive = 0,
	}

	/// <summary>
	/// Message identifiers of the calibration module's own messages, translated in the "Justage"
	/// namespace; none is defined yet.
	/// </summary>
	public enum Messages
	{
	}
}
