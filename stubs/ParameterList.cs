// Stand-in for the HMI's parameter list interface (BelneVel.PlugIn.ParameterList), as the
// parameter list plug-in implements it, with its two events.
namespace BelneVel.PlugIn.ParameterList
{
	using System;

	public delegate void CloseInlineFormEventHandler(object sender, CloseInlineFormEventArgs e);

	public class CloseInlineFormEventArgs : EventArgs
	{
		public readonly bool Ok;

		public CloseInlineFormEventArgs(bool ok)
		{
			Ok = ok;
		}
	}

	public delegate void ParameterListChangedEventHandler(object sender, ParameterListChangedEventArgs e);

	public class ParameterListChangedEventArgs : EventArgs
	{
		public readonly string StructureList;
		public readonly string Handle;

		public ParameterListChangedEventArgs(string structureList, string handle)
		{
			StructureList = structureList;
			Handle = handle;
		}
	}

	public interface IParameterList
	{
		event CloseInlineFormEventHandler CloseInlineForm;
		event ParameterListChangedEventHandler ParameterListChanged;
		bool GetActualParams(ref string bstrStructureList, ref string pbstrHandle, bool bChangedOnly);
		bool HideParamList(ref string bstrStructureList, ref string pbstrHandle, bool bUndo);
		bool ShowParamList(string szFormatDescr, string szHandle, bool onlineOpt);
	}
}
