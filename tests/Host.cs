// Test helper: joins the model, loader and plug-ins as the example host does, answers show
// requests by showing the plug-in, and logs requests and control calls in the order they happen.
namespace BelneVel.Tests
{
	using System.Collections.Generic;
	using System.IO;
	using BelneVel.AxWrapper;
	using BelneVel.KRCModel;
	using BelneVel.KRCModel.Commands;
	using PrimaryInterOp;

	public class Host
	{
		public readonly Model Model;
		public readonly List<string> Log = new List<string>();

		public Host() : this(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())) {}

		public Host(string installationDir)
		{
			Model = new Model(installationDir, typeof(CommonAxWrapper.AxEventMulticaster).Assembly);
			Model.Loader.Loaded += plugIn =>
			{
				Control(plugIn).Called += (control, call) => Log.Add(plugIn.Name + ": " + call);
				plugIn.ShowRequest += (sender, online) =>
				{
					Log.Add("show request " + sender.Name + (online ? " online" : ""));
					sender.Visible = true;
				};
				plugIn.CloseRequest += (sender, e) => Log.Add("close request " + plugIn.Name);
				plugIn.SubmitFocus += (sender, e) => Log.Add("focus " + plugIn.Name);
			};
		}

		public AxWrapperBase Get(string name)
		{
			return (AxWrapperBase)Model.Loader.Get(name);
		}

		public static StandInControl Control(AxWrapperBase plugIn)
		{
			return (StandInControl)plugIn.GetOcx();
		}

		public bool Proc(string name, int key, string parameter = "")
		{
			return Model.Commands.Invoke(new ModulProcIdentifyer(name, key, parameter));
		}
	}
}
