/*
 * Checks Gauge06a's screen-tag binding, events, value reads, dispose, scripts and startup against
 * a stub screen holding the seven objects it uses plus an extra one named Other. Bind builds a tag
 * named Gauge06a/<name> and hands it to setScreenTag, which is how every test feeds in values.
 * ScriptTagWrapper.Tags and RunServiceClientHelper.Started are static, so they carry over between
 * tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Graphics.Objects;
using Kernel.AppClient;
using Kernel.Tag;
using Xunit;

namespace SmartView.CustomLogic.Tests
{
	public class Gauge06aTests
	{
		readonly Screen m_Screen = new Screen("Rectangle1", "Bitmap24", "Needle", "Label1", "Label2", "Label3", "Label4", "Other");
		readonly Gauge06a m_Gauge = new Gauge06a();

		public Gauge06aTests()
		{
			m_Gauge.Document = m_Screen;
		}

		ScriptTagWrapper Bind(string name, object value)
		{
			ScriptTagWrapper tag = new ScriptTagWrapper("Gauge06a/" + name, value);
			m_Gauge.setScreenTag(name, tag);
			return tag;
		}

		[Fact]
		public void ScreenTagsBindByNameInAnyCase()
		{
			// FVALUE binds under fvalue, so matching ignores case, while fFoo, a name the gauge
			// does not know, is dropped and reads back null.
			ScriptTagWrapper tag = Bind("FVALUE", 1.0);
			Assert.Same(tag, m_Gauge.getScreenTag("fvalue"));
			Bind("fFoo", 2.0);
			Assert.Null(m_Gauge.getScreenTag("fFoo"));
		}

		[Fact]
		public void BindingATagFiresChangingThenChangedOnceEachHandler()
		{
			List<string> calls = new List<string>();
			Kernel.ScreenTagChangedHandler changed = name => calls.Add("changed " + name);
			Kernel.ScreenTagChangedHandler unregistered = name => calls.Add("unregistered " + name);
			m_Gauge.RegisterOnScreenTagChanging(name => calls.Add("changing " + name));
			m_Gauge.RegisterOnScreenTagChanged(changed);
			// Registering changed twice and removing unregistered expects one call from changed
			// and none from unregistered; the second bind of sTitle expects no further events.
			m_Gauge.RegisterOnScreenTagChanged(changed);
			m_Gauge.RegisterOnScreenTagChanged(unregistered);
			m_Gauge.UnregisterOnScreenTagChanged(unregistered);

			Bind("sTitle", "A");
			Bind("sTitle", "B");

			Assert.Equal(new[] { "changing sTitle", "changed sTitle" }, calls);
		}

		[Fact]
		public void ScreenTagValueGivesTheBoundTagsValueOrItsProperty()
		{
			Bind("fValue", 37.5);
			Bind("sTitle", "Pressure");

			Assert.Equal(37.5, m_Gauge.getScreenTagValue("#fValue"));
			// The dotted form reads a property of the bound value: sTitle holds Pressure, whose
			// Length is 8. fFoo and iTest are not bound here, so both give null.
			Assert.Equal(8, m_Gauge.getScreenTagValue("sTitle.Length"));
			Assert.Null(m_Gauge.getScreenTagValue("#fFoo"));
			Assert.Null(m_Gauge.getScreenTagValue("#iTest"));
		}

		[Fact]
		public void DocumentTakesTheWindowAndSevenObjectsAndDisposeReleasesThem()
		{
			// Window is a non-public static property, so all Gauge06a instances share it; Dispose
			// is expected to clear it and to dispose every object but Other.
			PropertyInfo window = typeof(Gauge06a).GetProperty("Window", BindingFlags.NonPublic | BindingFlags.Static);
			Assert.Same(m_Screen.Window, window.GetValue(null));

			m_Gauge.Dispose();

			Assert.Equal(new[] { "Other" }, m_Screen.Objects.Where(o => !o.Value.Disposed).Select(o => o.Key));
			Assert.Null(window.GetValue(null));
		}

		[Fact]
		public void DisposeSkipsObjectsTheScreenLacks()
		{
			Screen screen = new Screen("Needle");
			m_Gauge.Document = screen;

			// This screen lacks six of the objects, and the stub lookup gives null for them, yet
			// Dispose must still dispose Needle.
			m_Gauge.Dispose();

			Assert.True(screen.Objects["Needle"].Disposed);
		}

		[Fact]
		public void NeedleScriptTurnsTheNeedleAndWritesTheValue()
		{
			ScriptTagWrapper[] tags = { Bind("fMin", 100.0), Bind("fMax", 300.0), Bind("fValue", 150.0), Bind("sSpecifier", "F1") };

			m_Gauge.Func____715e75db_d496_4a23_a7f2_a76aaba43616(m_Screen);

			// 150 lies a quarter of the way from 100 to 300 and is expected to give -45, checked
			// to 9 places; F1 formats it as 150.0.
			Assert.Equal(-45, m_Screen.Objects["Needle"].Angle, 9);
			Assert.Equal("150.0", m_Screen.Objects["Label2"].Text);
			ITagProperty[] properties = m_Gauge.GetScreenTags715e75db_d496_4a23_a7f2_a76aaba43616();
			Assert.Equal(tags, properties.Select(p => p.Tag));
			Assert.Equal(tags.Select(t => t.Value), properties.Select(p => p.Value));
		}

		[Fact]
		public void EachDynamicPropertyReturnsTheValueOfTheTagItSubscribesTo()
		{
			string[] names = { "iBkgColor", "iTextColor", "sTitle", "iTest", "fMax", "fMin" };
			for (int i = 0; i < names.Length; i++)
			{
				Bind(names[i], i);
			}

			List<string> read = new List<string>();
			// Substring(8) drops Func____, so each suffix finds its GetScreenTags partner; each
			// must subscribe to one tag and return that tag's value, and all six names must be
			// read.
			foreach (MethodInfo function in typeof(Gauge06a).GetMethods().Where(m => m.Name.StartsWith("Func____") && m.ReturnType == typeof(object)))
			{
				ITagProperty[] properties = (ITagProperty[])typeof(Gauge06a).GetMethod("GetScreenTags" + function.Name.Substring(8)).Invoke(m_Gauge, null);
				ITagProperty property = Assert.Single(properties);
				Assert.Equal(property.Value, function.Invoke(m_Gauge, new object[] { properties }));
				read.Add(property.Tag._Name.Split('/').Last());
			}

			Assert.Equal(names.OrderBy(n => n), read.Distinct().OrderBy(n => n));
		}

		[Fact]
		public void StartupStartsTheStartupServiceClient()
		{
			// Started may already hold entries, so only those added by this Startup call are
			// compared.
			int started = RunServiceClientHelper.Started.Count;

			m_Gauge.Startup(m_Screen);

			Assert.Equal(new[] { "Startup" }, RunServiceClientHelper.Started.Skip(started));
		}
	}
}
