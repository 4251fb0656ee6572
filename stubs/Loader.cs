// Stand-in for the HMI's plug-in loader (BelneVel.Loader). It knows the public wrapper classes of
// one plug-in assembly and the file handler stand-in, finds them by name and by role, and loads a
// plug-in by creating it, naming it after its class and connecting it to the model.
namespace BelneVel.Loader
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using BelneVel.AxWrapper;
	using BelneVel.KRCModel;
	using BelneVel.PlugIn;
	using BelneVel.PlugIn.FileHandler;

	public interface IPlugInLoader
	{
		PlugInData GetPrimaryPlugIn(PlugInRole role);
		void Load(PlugInData data);
	}

	public class PlugInLoader : IPlugInLoader
	{
		private readonly IKRCModel model;
		public readonly List<PlugInData> PlugIns = new List<PlugInData>();

		/// <summary>
		/// Raised for each wrapper before it connects, so the host can answer its requests.
		/// </summary>
		public event Action<AxWrapperBase> Loaded;

		public PlugInLoader(IKRCModel model, Assembly plugInAssembly)
		{
			this.model = model;
			foreach (Type type in plugInAssembly.GetExportedTypes())
				if (type.IsSubclassOf(typeof(AxWrapperBase)) && !type.IsAbstract)
					PlugIns.Add(new PlugInData(type));
			PlugIns.Add(new PlugInData(typeof(DataFileHandler)));
		}

		private static PlugInQualityAttribute Quality(PlugInData data)
		{
			return (PlugInQualityAttribute)Attribute.GetCustomAttribute(data.Type, typeof(PlugInQualityAttribute));
		}

		public PlugInData GetPrimaryPlugIn(PlugInRole role)
		{
			return PlugIns.Find(data => Quality(data) != null && Quality(data).Role == role);
		}

		public PlugInData Find(string name)
		{
			return PlugIns.Find(data => string.Compare(data.Type.Name, name, true) == 0);
		}

		/// <summary>
		/// The plug-in of that name, loaded on first use; null when no such plug-in is known.
		/// </summary>
		public object Get(string name)
		{
			PlugInData data = Find(name);
			if (data != null && data.PlugIn == null)
				Load(data);
			return data == null ? null : data.PlugIn;
		}

		public void Load(PlugInData data)
		{
			data.PlugIn = Activator.CreateInstance(data.Type);
			AxWrapperBase wrapper = data.PlugIn as AxWrapperBase;
			if (wrapper == null)
				return;
			wrapper.Name = data.Type.Name;
			if (Loaded != null)
				Loaded(wrapper);
			wrapper.Connect(model);
		}

		/// <summary>
		/// Loads the plug-ins whose quality says they are embedded, as the host does at start.
		/// </summary>
		public void LoadEmbedded()
		{
			foreach (PlugInData data in PlugIns)
				if (Quality(data) != null && Quality(data).LoadingType == PlugInLoadingType.Embedded)
					Load(data);
		}
	}
}
