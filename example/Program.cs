// The example host: it does the HMI's part for the plug-ins of CommonAxWrapper, with the
// stand-ins of stubs/. It loads the embedded plug-ins, answers the plug-ins' requests, reads one
// command a line from standard input and prints what happened; at end of input it disconnects
// every plug-in. The first argument names the installation folder, else the current folder.
namespace BelneVel.Example
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using BelneVel.AxWrapper;
	using BelneVel.CommonAxWrapper.AxOnlineHelpLib;
	using BelneVel.KRCModel;
	using BelneVel.KRCModel.Commands;
	using BelneVel.PlugIn;
	using BelneVel.PlugIn.FileHandler;
	using BelneVel.PlugIn.ParameterList;
	using PrimaryInterOp;

	/// <summary>
	/// All members are static and shared by Main, Hook, Execute and Report; Report prints only what
	/// changed since its last call, judged against the snapshot in states and the three counters
	/// below.
	/// </summary>
	class Program
	{
		/// <summary>
		/// Names that take "proc" although the loader knows no plug-in by them;
		/// CommandService.Invoke still records such a command as executed but finds no plug-in to
		/// hand it to.
		/// </summary>
		static readonly string[] hmiModules = { "HMI", "XEDIT", "MessageView" };
		/// <summary>
		/// The last printed display and visibility per wrapper Hook has seen; its keys are also the
		/// plug-ins Main disconnects at end of input.
		/// </summary>
		static readonly Dictionary<AxWrapperBase, string> states = new Dictionary<AxWrapperBase, string>();
		static Model model;
		/// <summary>
		/// How many entries of Commands.Executed and Messages.Added Report has already printed;
		/// they only grow.
		/// </summary>
		static int executed, messages;
		/// <summary>
		/// Starts at 0, so a model user mode of 0 is never announced.
		/// </summary>
		static short userMode;

		static void Main(string[] args)
		{
			// The assembly holding AxEventMulticaster supplies the plug-ins: the loader takes its
			// exported non-abstract AxWrapperBase subclasses.
			model = new Model(args.Length > 0 ? args[0] : Environment.CurrentDirectory, typeof(CommonAxWrapper.AxEventMulticaster).Assembly);
			// Must come before LoadEmbedded, because Load raises Loaded before Connect; a later
			// subscription would leave the embedded plug-ins unhooked and out of states.
			model.Loader.Loaded += Hook;
			model.Loader.LoadEmbedded();
			// Hook stored each state before Connect, so this prints what connecting changed.
			Report();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				// Runs of spaces count as one, and a blank line is skipped without echo or report.
				string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
					continue;
				Console.WriteLine("> " + line);
				try
				{
					Execute(words);
				}
				catch (Exception e)
				{
					// Reflection calls such as Raise and Activator.CreateInstance wrap a thrown
					// exception in TargetInvocationException; one level is unwrapped so the real
					// cause prints.
					e = e.InnerException ?? e;
					Console.WriteLine("  failed: " + e.GetType().Name + ": " + e.Message);
				}
				// Also runs after a failure, so changes made before the throw still show.
				Report();
			}
			Console.WriteLine("> end of input");
			foreach (AxWrapperBase plugIn in states.Keys)
				plugIn.Disconnect();
			Report();
		}

		/// <summary>
		/// Answers a plug-in's requests and hears its events, from before it connects.
		/// </summary>
		static void Hook(AxWrapperBase plugIn)
		{
			// Runs after the loader sets Name and before Connect, so these handlers already hear
			// requests raised while connecting.
			Console.WriteLine("  " + plugIn.Name + " loaded");
			states[plugIn] = State(plugIn);
			StandInControl control = plugIn.GetOcx() as StandInControl;
			if (control != null)
				control.Called += (sender, call) => Console.WriteLine("  " + plugIn.Name + " control: " + call);
			plugIn.ShowRequest += (sender, online) =>
			{
				Console.WriteLine("  " + sender.Name + " requests show" + (online ? " (online)" : ""));
				sender.Visible = true;
			};
			plugIn.CloseRequest += (sender, e) => Console.WriteLine("  " + plugIn.Name + " requests close");
			plugIn.SubmitFocus += (sender, e) => Console.WriteLine("  " + plugIn.Name + " hands the focus back");
			// Only plug-ins implementing these interfaces get the extra handlers.
			IParameterList parameterList = plugIn as IParameterList;
			if (parameterList != null)
			{
				parameterList.CloseInlineForm += (sender, e) => Console.WriteLine("  CloseInlineForm ok=" + e.Ok);
				parameterList.ParameterListChanged += (sender, e) =>
					Console.WriteLine("  ParameterListChanged \"" + e.StructureList + "\" \"" + e.Handle + "\"");
			}
			ONLINEHELP help = plugIn as ONLINEHELP;
			if (help != null)
				help.KeyState += (sender, nState) => Console.WriteLine("  KeyState " + nState);
		}

		/// <summary>
		/// The first word is a host command (file, var, param) or a plug-in name; a missing word
		/// throws IndexOutOfRangeException, which Main prints.
		/// </summary>
		static void Execute(string[] words)
		{
			switch (words[0])
			{
				case "file":
					PlugInData data = model.Loader.GetPrimaryPlugIn(PlugInRole.FileHandling);
					if (data.PlugIn == null)
						model.Loader.Load(data);
					// Enum.Parse takes a name or a number: "file SaveData a.src" and "file 9
					// a.src" both run SaveData.
					bool done = ((DataFileHandler)data.PlugIn).Run((ModulProcs)Enum.Parse(typeof(ModulProcs), words[1]), words[2]);
					Console.WriteLine("  " + words[1] + " " + words[2] + (done ? " done" : " cancelled"));
					return;
				case "var":
					// The indexer creates the variable on first use; setting Value raises its
					// Changed at once.
					model.Robot.KRLVariables[words[1]].Value = words[2];
					return;
				case "param":
					Param(words);
					return;
			}
			// Matches the class name ignoring case and loads on first use, which runs Hook; null
			// for unknown names and HMI modules.
			object plugIn = model.Loader.Get(words[0]);
			string command = words.Length > 1 ? words[1] : "";
			if (command == "proc" && (plugIn is AxWrapperBase || hmiModules.Contains(words[0])))
			{
				// "HMI proc 3 x" builds ("HMI", 3, "x"); false only when a CommandCalling listener
				// handled it.
				if (!model.Commands.Invoke(new ModulProcIdentifyer(words[0], int.Parse(words[2]), words.Length > 3 ? words[3] : "")))
					Console.WriteLine("  refused");
				return;
			}
			AxWrapperBase wrapper = plugIn as AxWrapperBase;
			if (wrapper == null)
				Console.WriteLine("  unknown plug-in " + words[0]);
			else if (command == "show")
				wrapper.Show(words.Skip(2).ToArray<object>());
			else if (command == "close")
				wrapper.Cancel();
			else if (command == "config")
				wrapper.ShowConfiguration();
			else if (command == "event")
				((StandInControl)wrapper.GetOcx()).Raise(words[2], words.Skip(3).ToArray<object>());
			else
				Console.WriteLine("  unknown command " + command);
		}

		/// <summary>
		/// The host's own use of the parameter list plug-in.
		/// </summary>
		static void Param(string[] words)
		{
			IParameterList parameterList = (IParameterList)model.Loader.Get("PARALIST");
			// The last word when there are more than two: "param show fmt h online" gives
			// "online", but "param show fmt h" gives "h", so online is false.
			string flag = words.Length > 2 ? words[words.Length - 1] : "";
			string structureList = null, handle = null;
			bool result;
			if (words[1] == "show")
				result = parameterList.ShowParamList(words[2], words[3], flag == "online");
			else if (words[1] == "get")
				result = parameterList.GetActualParams(ref structureList, ref handle, flag == "changed");
			else if (words[1] == "hide")
				result = parameterList.HideParamList(ref structureList, ref handle, flag == "undo");
			else
			{
				Console.WriteLine("  unknown command param " + words[1]);
				return;
			}
			// Get and hide fill the two strings through ref, so only they print them.
			Console.WriteLine("  " + words[1] + " gave " + result + (words[1] == "show" ? "" : " \"" + structureList + "\" \"" + handle + "\""));
		}

		static string State(AxWrapperBase plugIn)
		{
			return plugIn.DisplayMode + (plugIn.Visible ? ", visible" : ", hidden");
		}

		/// <summary>
		/// Prints what changed: plug-ins' display and visibility, commands executed, messages added, user mode.
		/// </summary>
		static void Report()
		{
			// A copy of the keys, because the loop writes into states, which would break
			// enumeration of its live key collection.
			foreach (AxWrapperBase plugIn in states.Keys.ToList())
				if (states[plugIn] != State(plugIn))
					Console.WriteLine("  " + plugIn.Name + " now " + (states[plugIn] = State(plugIn)));
			// Each counter ends at Count, so every entry prints once.
			for (; executed < model.Commands.Executed.Count; executed++)
				Console.WriteLine("  executed " + model.Commands.Executed[executed]);
			for (; messages < model.Messages.Added.Count; messages++)
				Console.WriteLine("  message " + model.Messages.Added[messages]);
			if (userMode != model.UserMode)
				Console.WriteLine("  user mode " + (userMode = model.UserMode));
		}
	}
}
