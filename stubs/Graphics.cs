// Stand-in for the SmartView runtime's API (Graphics): screens, objects and windows that keep what is set; nothing is drawn.
using System;
using System.Collections.Generic;
using Graphics.Objects.ScriptObjects;

namespace Graphics
{
	public interface IGDocumentWrapper
	{
		IGWindow getWindow();
		IAbstractGObject getScriptGraphicObjectByName(string name);
	}
}

namespace Graphics.Objects.ScriptObjects
{
	public interface IAbstractGObject
	{
		void Dispose();
	}

	public interface IRectangle
	{
	}

	public interface IBitmap
	{
		double Angle { get; set; }
	}

	public interface ILabel
	{
		string Text { get; set; }
	}

	public interface IGWindow
	{
		double Width { get; set; }
		double Height { get; set; }
		double Left { get; set; }
		double Top { get; set; }
		string Title { get; set; }
		void Maximize();
		void Minimize();
		void Restore();
		void Close();
		void Print(string title);
	}
}

namespace Graphics.Objects
{
	public class Screen : IGDocumentWrapper, Kernel.Logic.ILogicalUnit
	{
		public readonly Window Window = new Window();
		public readonly Dictionary<string, ScreenObject> Objects = new Dictionary<string, ScreenObject>();

		public Screen(params string[] objectNames)
		{
			foreach (string name in objectNames)
			{
				Objects[name] = new ScreenObject();
			}
		}

		public IGWindow getWindow()
		{
			return Window;
		}

		public IAbstractGObject getScriptGraphicObjectByName(string name)
		{
			ScreenObject found;
			Objects.TryGetValue(name, out found);
			return found;
		}
	}

	public class ScreenObject : IAbstractGObject, IRectangle, IBitmap, ILabel
	{
		public double Angle { get; set; }
		public string Text { get; set; }
		public bool Disposed { get; private set; }

		public void Dispose()
		{
			Disposed = true;
		}
	}

	public class Window : IGWindow
	{
		public double Width { get; set; }
		public double Height { get; set; }
		public double Left { get; set; }
		public double Top { get; set; }
		public string Title { get; set; }
		public string State { get; private set; } = "Normal";

		public void Maximize()
		{
			State = "Maximized";
		}

		public void Minimize()
		{
			State = "Minimized";
		}

		public void Restore()
		{
			State = "Normal";
		}

		public void Close()
		{
			State = "Closed";
		}

		public void Print(string title)
		{
			Console.WriteLine("Print: " + title);
		}
	}
}
