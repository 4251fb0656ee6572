/*
 * Relays the parameter list control's CloseProc and Changed events to the owning PARALIST's raise
 * methods. Exceptions from those calls are caught and traced only when the general error switch is
 * on.
 */
using System;
using System.Diagnostics;

namespace BelneVel.CommonAxWrapper.AxParaListLib
{
	public class AxEventMulticaster : BelneVel.AxWrapper.AxEventMulticasterBase , PrimaryInterOp.ParaList._DParaListEvents
	{
		public AxEventMulticaster(PARALIST parent) : base(parent)
		{
		}
		public virtual void CloseProc(bool bOK)
		{
			try
			{
				((PARALIST)parent).RaiseCloseProc(bOK);
			}
			catch (System.Exception e)
			{
				if (BelneVel.TraceSwitches.General.TraceError)
					System.Diagnostics.Trace.Fail("RaiseKeyState Failed in " + parent.Name, e.Message); 
			}
		}
		public virtual void Changed(string szStructureList, string szHandle)
		{
			// Null strings from the control are replaced with empty strings, so subscribers never
			// receive null.
			if (szStructureList == null)
			{
				szStructureList = string.Empty;
			}
			if (szHandle == null)
			{
				szHandle = string.Empty;
			}
			try
			{
				((PARALIST)parent).RaiseParameterListChanged(szStructureList, szHandle);
			}
			catch (System.Exception e)
			{
				if (BelneVel.TraceSwitches.General.TraceError)
					System.Diagnostics.Trace.Fail("RaiseKeyState Failed in " + parent.Name, e.Message); 
			}
		}
	}
}
