// Stand-in for the HMI's plug-in framework (BelneVel.PlugIn): the display and role enums and
// attributes the plug-ins carry, the loaded plug-in's data, its display, and the persistence
// service that keeps a plug-in's settings as XML, one file per plug-in.
namespace BelneVel.PlugIn
{
	using System;
	using System.IO;
	using System.Xml.Serialization;

	public enum DispPlacement { AX_CONTROL_01, AboveHMI, BottomLeft, BottomRightSmall, Center, IPH_FORM, IPH_WIN }

	public enum DispMode { CompleteInterface, Free, Normal, Visible, Forced, Justagepoints, AdditionalOption1, IPH_FORM, IPH_SMALL, IPH_LARGE }

	public enum CmdBarMode { None, Command, Hidden, IPH_NONE }

	[Flags]
	public enum DisplayStyleFlags { Row = 1, All = ~0 }

	public enum PlugInRole { Primary, CommonUtility, HelpView, FileHandling }

	public enum PlugInLoadingType { OnDemand, Embedded }

	/// <summary>
	/// The module procedures the HMI and the plug-ins share.
	/// </summary>
	public enum ModulProcs
	{
		Init = 1, Exit, SpecialHelp, InitDataList,
		CheckDataStatus, ModifyData, DeleteData, LoadData, SaveData, CopyData,
		EnableParameterOverride = 50
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PlugInPlacementAttribute : Attribute
	{
		public readonly DispPlacement Placement;
		public DispMode DisplayMode;
		public DisplayStyleFlags DisplayStyle;

		public PlugInPlacementAttribute(DispPlacement placement)
		{
			Placement = placement;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PlugInQualityAttribute : Attribute
	{
		public readonly PlugInRole Role;
		public PlugInLoadingType LoadingType;
		public bool CanUnLoad;

		public PlugInQualityAttribute(PlugInRole role)
		{
			Role = role;
		}
	}

	/// <summary>
	/// A plug-in class the loader knows; PlugIn holds the instance once it is loaded.
	/// </summary>
	public class PlugInData
	{
		public readonly Type Type;
		public object PlugIn;

		public PlugInData(Type type)
		{
			Type = type;
		}
	}

	/// <summary>
	/// The display that shows a plug-in.
	/// </summary>
	public class PlugInDisplay
	{
		public DispMode DisplayMode;

		public PlugInDisplay(DispMode displayMode)
		{
			DisplayMode = displayMode;
		}
	}

	/// <summary>
	/// Keeps each plug-in's settings as an XML file named after its class, in the folder the host names.
	/// </summary>
	public class PersistenceService
	{
		private readonly string folder;

		public PersistenceService(string folder)
		{
			this.folder = folder;
		}

		private string FileOf(object plugIn)
		{
			return Path.Combine(folder, plugIn.GetType().Name + ".xml");
		}

		/// <summary>
		/// The saved settings, or a new default instance of the type when nothing was saved.
		/// </summary>
		public object Deserialize(object plugIn, Type type)
		{
			string file = FileOf(plugIn);
			if (!File.Exists(file))
				return Activator.CreateInstance(type);
			using (FileStream stream = File.OpenRead(file))
				return new XmlSerializer(type).Deserialize(stream);
		}

		public void Serialize(object plugIn, object data)
		{
			Directory.CreateDirectory(folder);
			using (FileStream stream = File.Create(FileOf(plugIn)))
				new XmlSerializer(data.GetType()).Serialize(stream, data);
		}
	}
}
