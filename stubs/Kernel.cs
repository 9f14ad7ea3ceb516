// Stand-in for the SmartView runtime's API (Kernel): runtime tags held in memory, no runtime behind them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kernel
{
	public delegate void ScreenTagChangedHandler(string screenTag);
	public delegate void ScreenTagChangingHandler(string screenTag);
}

namespace Kernel.Logic
{
	public interface ILogicalUnit
	{
	}

	public interface IDocumentLogic
	{
		Graphics.IGDocumentWrapper Document { set; }
		void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler);
		void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag);
		object getScreenTagValue(string screenTagExpr);
		void Startup(ILogicalUnit sender);
	}
}

namespace Kernel.Tag
{
	public interface ITagProperty
	{
		ScriptTagWrapper Tag { get; }
		object Value { get; }
	}

	public class ScriptTagWrapper
	{
		class ValueProperty : ITagProperty
		{
			public ScriptTagWrapper Tag { get; set; }
			public object Value
			{
				get
				{
					return Tag.Value;
				}
			}
		}

		internal static readonly Dictionary<string, ScriptTagWrapper> Tags = new Dictionary<string, ScriptTagWrapper>();
		public static readonly ScriptTagWrapper Default = new ScriptTagWrapper();
		readonly ITagProperty[] m_Properties;

		ScriptTagWrapper()
		{
			_Name = "";
			m_Properties = new ITagProperty[] { new ValueProperty { Tag = this } };
		}

		public ScriptTagWrapper(string name, object value) : this()
		{
			_Name = name;
			Value = value;
			Tags[name.Split('/').Last()] = this;
		}

		public string _Name { get; }
		public object Value { get; set; }

		public ITagProperty GetSubscribedProperty(int index)
		{
			return m_Properties[index];
		}
	}

	public static class ScreenTagItem
	{
		public static object NormalizeRuntimeCall(string call)
		{
			string[] parts = call.Split('.');
			object result = ScriptTagWrapper.Tags[parts[0]].Value;
			foreach (string property in parts.Skip(1))
			{
				result = result.GetType().GetProperty(property).GetValue(result);
			}
			return result;
		}
	}
}

namespace Kernel.AppClient
{
	public static class RunServiceClientHelper
	{
		public static readonly List<string> Started = new List<string>();

		public static void RunServiceClient(string name)
		{
			Started.Add(name);
			Console.WriteLine("Service client started: " + name);
		}
	}
}

namespace Kernel.AlarmManager.Configuration.Alarms
{
	public class Alarm
	{
	}
}
