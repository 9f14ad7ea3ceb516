// Does the SmartView runtime's part for the Gauge06a screen, over the stand-in in stubs/.
using System;
using System.Globalization;
using System.Linq;
using Graphics.Objects;
using Kernel.Logic;
using Kernel.Tag;
using SmartView.CustomLogic;

namespace SmartView.Example
{
	static class Program
	{
		static void Main(string[] args)
		{
			// The seven object names match those the tests give their screen, and the stub screen
			// makes one plain object per name.
			Screen screen = new Screen("Rectangle1", "Bitmap24", "Needle", "Label1", "Label2", "Label3", "Label4");
			Gauge06a gauge = new Gauge06a();
			IDocumentLogic logic = gauge;
			logic.Document = screen;
			logic.RegisterOnScreenTagChanged(name => Console.WriteLine("Bound screen tag " + name));

			foreach (string arg in args)
			{
				// Each argument is name=value, split at the first '=' so the value may contain
				// more; fValue=37.5 gives the name fValue and the text 37.5. An argument without
				// '=' makes Substring throw.
				string name = arg.Split('=')[0];
				string text = arg.Substring(name.Length + 1);
				object value = text;
				// A name starting with f is parsed as an invariant-culture double, one starting
				// with i as an int, and any other stays a string.
				if (name.StartsWith("f"))
				{
					value = double.Parse(text, CultureInfo.InvariantCulture);
				}
				else if (name.StartsWith("i"))
				{
					value = int.Parse(text, CultureInfo.InvariantCulture);
				}
				logic.setScreenTag(name, new ScriptTagWrapper("Gauge06a/" + name, value));
			}

			logic.Startup(screen);

			gauge.Func____715e75db_d496_4a23_a7f2_a76aaba43616(screen);
			Console.WriteLine("Needle angle: " + screen.Objects["Needle"].Angle);
			Console.WriteLine("Label2 text: " + screen.Objects["Label2"].Text);
			Console.WriteLine("Needle script subscribes to: " + string.Join(", ", gauge.GetScreenTags715e75db_d496_4a23_a7f2_a76aaba43616().Select(property => property.Tag._Name)));

			// Pairs each object-returning Func____ method with the GetScreenTags method of the
			// same suffix (8 is the length of Func____) and passes it that method's property
			// array.
			foreach (var function in typeof(Gauge06a).GetMethods().Where(method => method.Name.StartsWith("Func____") && method.ReturnType == typeof(object)))
			{
				var properties = (ITagProperty[])typeof(Gauge06a).GetMethod("GetScreenTags" + function.Name.Substring(8)).Invoke(gauge, null);
				Console.WriteLine("Dynamic property of " + properties[0].Tag._Name + ": " + function.Invoke(gauge, new object[] { properties }));
			}

			foreach (string arg in args)
			{
				string name = arg.Split('=')[0];
				// Reads each argument back in the # form; names the gauge does not bind give null,
				// printed as no such screen tag.
				object value = logic.getScreenTagValue("#" + name);
				Console.WriteLine(name + ": " + (value ?? "no such screen tag"));
			}

			gauge.Dispose();
			Console.WriteLine("Screen objects disposed: " + screen.Objects.Values.Count(screenObject => screenObject.Disposed));
		}
	}
}
