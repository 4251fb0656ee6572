// Stand-ins for the native ActiveX controls the plug-ins wrap and their interop interfaces
// (PrimaryInterOp.*). Each control carries its wrapper's CLSID as its Guid. The shared base
// records every call and property set it receives, in order, keeps what it was given and hands
// it back, answers ModulProc with ModulProcResult (0 unless a test sets another), and raises
// its events by calling the method of that name on the sink the wrapper handed it.
namespace PrimaryInterOp
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// The members every control's dispatch interface has.
	/// </summary>
	public interface _DControl
	{
		void InitOCX();
		void ExitOCX();
		short ModulProc(short procID, string parameterList);
		void IncParam(short nIndex, bool bPlus, short nStep);
		void NewConDB();
		void NewLanguage();
		short LogLevel { get; set; }
		uint BackColor { get; set; }
		short UserMode { get; set; }
		int DefaultWidth { get; }
	}

	public class StandInControl : _DControl
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public readonly List<string> Calls = new List<string>();
		public event Action<StandInControl, string> Called;
		public object Sink;
		public short ModulProcResult;

		/// <summary>
		/// A new control of the class whose Guid is clsid, null when none is.
		/// </summary>
		public static StandInControl Create(string clsid)
		{
			Guid guid = new Guid(clsid);
			foreach (Type type in typeof(StandInControl).Assembly.GetTypes())
				if (type.IsSubclassOf(typeof(StandInControl)) && type.GUID == guid)
					return (StandInControl)Activator.CreateInstance(type);
			return null;
		}

		protected void Record(string call)
		{
			Calls.Add(call);
			if (Called != null)
				Called(this, call);
		}

		protected T Get<T>([CallerMemberName] string name = null)
		{
			object value;
			return properties.TryGetValue(name, out value) ? (T)value : default(T);
		}

		protected void Set(object value, [CallerMemberName] string name = null)
		{
			Record(name + " = " + value);
			properties[name] = value;
		}

		/// <summary>
		/// Raises the event of that name to the sink, as if the control's user acted.
		/// </summary>
		public virtual void Raise(string name, params object[] args)
		{
			foreach (Type events in Sink.GetType().GetInterfaces())
			{
				MethodInfo method = events.GetMethod(name);
				if (method == null)
					continue;
				ParameterInfo[] parameters = method.GetParameters();
				object[] values = new object[parameters.Length];
				for (int i = 0; i < values.Length; i++)
					values[i] = args[i] == null ? null : Convert.ChangeType(args[i], parameters[i].ParameterType);
				method.Invoke(Sink, values);
				return;
			}
			throw new MissingMethodException(GetType().Name, name);
		}

		public void InitOCX() { Record("InitOCX"); }
		public void ExitOCX() { Record("ExitOCX"); }
		public void NewConDB() { Record("NewConDB"); }
		public void NewLanguage() { Record("NewLanguage"); }

		public short ModulProc(short procID, string parameterList)
		{
			Record("ModulProc(" + procID + ", \"" + parameterList + "\")");
			return ModulProcResult;
		}

		public void IncParam(short nIndex, bool bPlus, short nStep)
		{
			Record("IncParam(" + nIndex + ", " + bPlus + ", " + nStep + ")");
		}

		public short LogLevel { get { return Get<short>(); } set { Set(value); } }
		public uint BackColor { get { return Get<uint>(); } set { Set(value); } }
		public short UserMode { get { return Get<short>(); } set { Set(value); } }
		public int DefaultWidth { get { return Get<int>(); } set { Set(value); } }
	}
}

namespace PrimaryInterOp.AnalogIO
{
	public interface _DAnalogIO : _DControl {}
	public interface _DAnalogIOEvents {}
	[System.Runtime.InteropServices.Guid("13821724-b855-11d3-b46c-00a0d21afa30")]
	public class AnalogIOControl : StandInControl, _DAnalogIO {}
}

namespace PrimaryInterOp.AutoEx
{
	public interface _DAutoEx : _DControl {}
	public interface _DAutoExEvents {}
	[System.Runtime.InteropServices.Guid("b6e0ed44-0c53-11d4-8147-00a0d21a877e")]
	public class AutoExControl : StandInControl, _DAutoEx {}
}

namespace PrimaryInterOp.ConfigMon
{
	public interface _DConfigMon : _DControl {}
	public interface _DConfigMonEvents {}
	[System.Runtime.InteropServices.Guid("7daea923-e638-11d0-be37-0002e2000000")]
	public class ConfigMonControl : StandInControl, _DConfigMon {}
}

namespace PrimaryInterOp.DriverReset
{
	public interface _DDriverReset : _DControl {}
	public interface _DDriverResetEvents
	{
		void Execute(string strFileName);
		void OpenFile(string strFileName, short nEditMode);
	}
	[System.Runtime.InteropServices.Guid("ec85c124-5efa-11d3-996a-00a0d21a877e")]
	public class DriverResetControl : StandInControl, _DDriverReset {}
}

namespace PrimaryInterOp.Interrupt
{
	public interface _DInterrupt : _DControl {}
	public interface _DInterruptEvents {}
	[System.Runtime.InteropServices.Guid("653a7989-8766-11d1-b408-00a0246aeb18")]
	public class InterruptControl : StandInControl, _DInterrupt {}
}

namespace PrimaryInterOp.Justage
{
	public interface _DJustage : _DControl {}
	public interface _DJustageEvents {}
	[System.Runtime.InteropServices.Guid("823c2043-ae57-11cf-918d-0020af3c12ce")]
	public class JustageControl : StandInControl, _DJustage {}
}

namespace PrimaryInterOp.MouseConfig
{
	public interface _DMouseConfig : _DControl {}
	public interface _DMouseConfigEvents {}
	[System.Runtime.InteropServices.Guid("83e0aba3-8702-11d3-8524-0020af3c12ce")]
	public class MouseConfigControl : StandInControl, _DMouseConfig {}
}

namespace PrimaryInterOp.OnlineHelp
{
	public interface _DOnlineHelp : _DControl {}
	public interface _DOnlineHelpEvents
	{
		void KeyState(int nState);
	}
	[System.Runtime.InteropServices.Guid("4583dcc8-d604-11d2-8480-00a0d205a720")]
	public class OnlineHelpControl : StandInControl, _DOnlineHelp {}
}

namespace PrimaryInterOp.ParaList
{
	public interface _DParaList : _DControl
	{
		bool GetActualParams(ref string bstrStructureList, ref string pbstrHandle, bool bChangedOnly);
		bool HideParamList(ref string bstrStructureList, ref string pbstrHandle, bool bUndo);
		bool ShowParamList(string szFormatDescr, string szHandle);
		short Offset { get; set; }
		short Spacing { get; set; }
	}
	public interface _DParaListEvents
	{
		void CloseProc(bool bOK);
		void Changed(string szStructureList, string szHandle);
	}

	/// <summary>
	/// Keeps the structure list and handle it was shown with, or last reported as changed.
	/// </summary>
	[System.Runtime.InteropServices.Guid("a4f95ac3-7b7c-11cf-918d-0020af3c12ce")]
	public class ParaListControl : StandInControl, _DParaList
	{
		private string structureList;
		private string handle;

		public bool ShowParamList(string szFormatDescr, string szHandle)
		{
			Record("ShowParamList(\"" + szFormatDescr + "\", \"" + szHandle + "\")");
			structureList = szFormatDescr;
			handle = szHandle;
			return true;
		}

		public bool GetActualParams(ref string bstrStructureList, ref string pbstrHandle, bool bChangedOnly)
		{
			Record("GetActualParams(" + bChangedOnly + ")");
			bstrStructureList = structureList;
			pbstrHandle = handle;
			return true;
		}

		public bool HideParamList(ref string bstrStructureList, ref string pbstrHandle, bool bUndo)
		{
			Record("HideParamList(" + bUndo + ")");
			bstrStructureList = structureList;
			pbstrHandle = handle;
			return true;
		}

		public override void Raise(string name, params object[] args)
		{
			if (name == "Changed")
			{
				structureList = (string)args[0];
				handle = (string)args[1];
			}
			base.Raise(name, args);
		}

		public short Offset { get { return Get<short>(); } set { Set(value); } }
		public short Spacing { get { return Get<short>(); } set { Set(value); } }
	}
}

namespace PrimaryInterOp.Tool
{
	public interface _DTool : _DControl {}
	public interface _DToolEvents {}
	[System.Runtime.InteropServices.Guid("7da54704-4102-11d3-996a-00a0d21a877e")]
	public class ToolControl : StandInControl, _DTool {}
}

namespace PrimaryInterOp.Trace
{
	public interface _DTrace : _DControl
	{
		string IniPath { get; set; }
		uint ShowBackColor { get; set; }
		uint GridColor { get; set; }
		bool Show { get; set; }
	}
	public interface _DTraceEvents {}
	[System.Runtime.InteropServices.Guid("581f55a3-93a1-11cf-8747-0020af727e35")]
	public class TraceControl : StandInControl, _DTrace
	{
		public string IniPath { get { return Get<string>(); } set { Set(value); } }
		public uint ShowBackColor { get { return Get<uint>(); } set { Set(value); } }
		public uint GridColor { get { return Get<uint>(); } set { Set(value); } }
		public bool Show { get { return Get<bool>(); } set { Set(value); } }
	}
}

namespace PrimaryInterOp.UserMode
{
	public interface _DUserMode : _DControl {}
	public interface _DUserModeEvents
	{
		void NewUserMode(short nUserMode);
	}
	[System.Runtime.InteropServices.Guid("904b08c3-87e9-11cf-918d-0020af3c12ce")]
	public class UserModeControl : StandInControl, _DUserMode {}
}

namespace PrimaryInterOp.Version
{
	public interface _DVersion : _DControl
	{
		string BOFVersion { get; set; }
	}
	public interface _DVersionEvents {}
	[System.Runtime.InteropServices.Guid("0c42e843-b246-11cf-918d-0020af3c12ce")]
	public class VersionControl : StandInControl, _DVersion
	{
		public string BOFVersion { get { return Get<string>(); } set { Set(value); } }
	}
}

namespace PrimaryInterOp.WorkSpaceMonitor
{
	public interface _DWorkSpaceMonitor : _DControl {}
	public interface _DWorkSpaceMonitorEvents {}
	[System.Runtime.InteropServices.Guid("934479a4-7842-11d4-b052-00a0d21afa30")]
	public class WorkSpaceMonitorControl : StandInControl, _DWorkSpaceMonitor {}
}

namespace PrimaryInterOp.WSMutex
{
	public interface _DWSMutex : _DControl
	{
		void OnAnswerRecoveryState(int nState);
	}
	public interface _DWSMutexEvents {}
	[System.Runtime.InteropServices.Guid("46b93945-0811-11d5-b73e-00a0cc3e854e")]
	public class WSMutexControl : StandInControl, _DWSMutex
	{
		public void OnAnswerRecoveryState(int nState)
		{
			Record("OnAnswerRecoveryState(" + nState + ")");
		}
	}
}
