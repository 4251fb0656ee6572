// Stand-in for the HMI's model of the robot controller (BelneVel.KRCModel): the command service
// that routes module procedures, the message service, the persistence and meta paths, the user
// mode, and the robot's KRL variables. It also serves the plug-in loader and the robot.
namespace BelneVel.KRCModel
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using BelneVel.KRCModel.Commands;
	using BelneVel.KRCModel.Messages;
	using BelneVel.KRCModel.Robot;
	using BelneVel.Loader;
	using BelneVel.PlugIn;

	public interface IKRCModel
	{
		CommandService Commands { get; }
		MessageService Messages { get; }
		PersistenceService Persistence { get; }
		string ExpandMetaPath(string path);
		short UserMode { get; set; }
	}

	public class Model : IKRCModel, IServiceProvider
	{
		public readonly Dictionary<string, string> MetaPaths = new Dictionary<string, string>();
		public readonly PlugInLoader Loader;
		public readonly RobotController Robot = new RobotController();

		public CommandService Commands { get; private set; }
		public MessageService Messages { get; private set; }
		public PersistenceService Persistence { get; private set; }
		public short UserMode { get; set; }

		/// <summary>
		/// The model of a host installed in installationDir, whose plug-ins are the wrappers of plugInAssembly.
		/// </summary>
		public Model(string installationDir, Assembly plugInAssembly)
		{
			MetaPaths["InstallationDir"] = installationDir;
			Persistence = new PersistenceService(Path.Combine(installationDir, "Settings"));
			Messages = new MessageService();
			Loader = new PlugInLoader(this, plugInAssembly);
			Commands = new CommandService(Loader);
		}

		/// <summary>
		/// Replaces each %Name% with the host's meta path of that name.
		/// </summary>
		public string ExpandMetaPath(string path)
		{
			foreach (KeyValuePair<string, string> metaPath in MetaPaths)
				path = path.Replace("%" + metaPath.Key + "%", metaPath.Value);
			return path;
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IPlugInLoader))
				return Loader;
			if (serviceType == typeof(IRobot))
				return Robot;
			return null;
		}
	}
}

namespace BelneVel.KRCModel.Commands
{
	using System;
	using System.Collections.Generic;
	using BelneVel.AxWrapper;
	using BelneVel.Loader;
	using BelneVel.PlugIn;

	/// <summary>
	/// A module procedure for the plug-in or HMI module of that name.
	/// </summary>
	public class ModulProcIdentifyer
	{
		public readonly string PlugInName;
		public readonly int Key;
		public readonly string Parameter;

		public ModulProcIdentifyer(string plugInName, int key, string parameter)
		{
			PlugInName = plugInName;
			Key = key;
			Parameter = parameter;
		}

		public override string ToString()
		{
			return PlugInName + " " + Key + " \"" + Parameter + "\"";
		}
	}

	public delegate void CommandCallingEventHandler(object sender, CommandCallingEventArgs ea);

	public class CommandCallingEventArgs : EventArgs
	{
		public readonly ModulProcIdentifyer Command;
		public bool Handled;

		public CommandCallingEventArgs(ModulProcIdentifyer command)
		{
			Command = command;
		}
	}

	public class CommandService
	{
		private readonly PlugInLoader loader;
		public readonly List<ModulProcIdentifyer> Executed = new List<ModulProcIdentifyer>();
		public event CommandCallingEventHandler CommandCalling;

		public CommandService(PlugInLoader loader)
		{
			this.loader = loader;
		}

		/// <summary>
		/// Announces the command; unless a listener handled it, records it as executed and hands it
		/// to the loaded plug-in of that name. False when it was refused.
		/// </summary>
		public bool Invoke(ModulProcIdentifyer command)
		{
			CommandCallingEventArgs ea = new CommandCallingEventArgs(command);
			if (CommandCalling != null)
				CommandCalling(this, ea);
			if (ea.Handled)
				return false;
			Executed.Add(command);
			PlugInData data = loader.Find(command.PlugInName);
			AxWrapperBase plugIn = data == null ? null : data.PlugIn as AxWrapperBase;
			if (plugIn != null)
				plugIn.ModulProc((short)command.Key, command.Parameter);
			return true;
		}
	}
}

namespace BelneVel.KRCModel.Messages
{
	using System;
	using System.Collections.Generic;

	public class MessageData
	{
		public enum MessageTypes { Info, State, Quitt }

		public MessageTypes MessageType;
		public string PlugInName;
		public int Identifier;
		public string Namespace;
		public string Key;
		public string[] Parameters;
		public bool[] MustBeTranslated;
		public DateTime Timestamp;

		public override string ToString()
		{
			return MessageType + " " + Namespace + "." + Key + "(" + string.Join(", ", Parameters) + ") from " + PlugInName;
		}
	}

	public class MessageService
	{
		public readonly List<MessageData> Added = new List<MessageData>();

		public MessageData CreateMessage(MessageData.MessageTypes messageType, string plugInName, int identifier,
			string trnNamespace, string trnIdentifier, string[] trnParameter, bool[] mustBeTranslated, DateTime timestamp)
		{
			MessageData message = new MessageData();
			message.MessageType = messageType;
			message.PlugInName = plugInName;
			message.Identifier = identifier;
			message.Namespace = trnNamespace;
			message.Key = trnIdentifier;
			message.Parameters = trnParameter;
			message.MustBeTranslated = mustBeTranslated;
			message.Timestamp = timestamp;
			return message;
		}

		public void Add(MessageData message)
		{
			Added.Add(message);
		}
	}
}

namespace BelneVel.KRCModel.Robot
{
	using BelneVel.KRCModel.Robot.Variables;

	public interface IRobot
	{
		VariableCollection KRLVariables { get; }
	}

	public class RobotController : IRobot
	{
		private readonly VariableCollection variables = new VariableCollection();

		public VariableCollection KRLVariables { get { return variables; } }
	}
}

namespace BelneVel.KRCModel.Robot.Variables
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A KRL variable of the controller; setting its value raises Changed.
	/// </summary>
	public class VariableInfo
	{
		private string value;
		public event EventHandler Changed;

		public string Value
		{
			get { return value; }
			set
			{
				this.value = value;
				if (Changed != null)
					Changed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The value as a number; a value that is not one gives 0, or throws when throwOnError is set.
		/// </summary>
		public int ConvertToInt32(bool throwOnError)
		{
			int number;
			if (int.TryParse(value, out number) || !throwOnError)
				return number;
			throw new FormatException(value + " is not a number");
		}
	}

	public class VariableCollection
	{
		private readonly Dictionary<string, VariableInfo> variables = new Dictionary<string, VariableInfo>();

		public VariableInfo this[string name]
		{
			get
			{
				VariableInfo variable;
				if (!variables.TryGetValue(name, out variable))
					variables.Add(name, variable = new VariableInfo());
				return variable;
			}
		}
	}
}
