/*
 * Drives a gauge screen. It binds named screen tags (title, value, min, max, colors, format
 * specifier, test) to the graphic objects of a document, turns the value into a needle angle, and
 * formats the value into a label. The host sets Document first, which captures the window and the
 * graphic objects by name; the needle function reads Needle and Label2, which stay null until
 * then. Tags are assigned through setScreenTag, and each real change raises ScreenTagChanging and
 * then ScreenTagChanged with the variable name. Each Func method returns a value or updates the
 * needle, and its GetScreenTags partner lists the tag properties it reads. Dispose releases the
 * captured objects and clears the window reference, which all instances share.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.AlarmManager.Configuration.Alarms;
using System.Runtime.CompilerServices;

namespace SmartView.CustomLogic
{
	public class Gauge06a: IDocumentLogic, IDisposable
	{
		public event ScreenTagChangedHandler ScreenTagChanged;
		/// <summary>
		/// If the event already has subscribers, every entry with the same method and target is
		/// removed before adding, so registering one handler twice leaves a single subscription
		/// instead of two calls per change.
		/// </summary>
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged==null)
			{
				ScreenTagChanged += handler;
				return;
			}

			UnregisterOnScreenTagChanged(handler);
			ScreenTagChanged += handler;
		}

		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged != null)
			{
				// GetInvocationList returns a separate array, so removing entries from the event
				// inside this loop does not disturb the iteration, and every matching entry,
				// duplicates included, is removed.
				foreach(var handlerFn in ScreenTagChanged.GetInvocationList()) 
				{
					if (handlerFn.Method == handler.Method && handlerFn.Target == handler.Target)
					{
						ScreenTagChanged -= (ScreenTagChangedHandler) handlerFn;
					}
				}
			}
		}

		void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged!=null)
			{
				ScreenTagChanged(screenTag);
			}
		}
		public event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// Works like RegisterOnScreenTagChanged: duplicates of the same method and target are
		/// removed first, so a handler is called once per change.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging==null)
			{
				ScreenTagChanging += handler;
				return;
			}

			UnregisterOnScreenTagChanging(handler);
			ScreenTagChanging += handler;
		}

		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging != null)
			{
				foreach(var handlerFn in ScreenTagChanging.GetInvocationList()) 
				{
					if (handlerFn.Method == handler.Method && handlerFn.Target == handler.Target)
					{
						ScreenTagChanging -= (ScreenTagChangingHandler) handlerFn;
					}
				}
			}
		}

		void OnScreenTagChanging(string screenTag)
		{
			if (ScreenTagChanging!=null)
			{
				ScreenTagChanging(screenTag);
			}
		}
		/// <summary>
		/// Every tag field starts as ScriptTagWrapper.Default, so reading a tag that was never
		/// assigned returns that default wrapper rather than null.
		/// </summary>
		Kernel.Tag.ScriptTagWrapper m_sTitle=Kernel.Tag.ScriptTagWrapper.Default;
		private Kernel.Tag.ScriptTagWrapper sTitle
		{
			get
			{
				return m_sTitle;
			}
			set
			{
				// Wrappers are compared only by _Name, so assigning a different wrapper with the
				// same name is ignored entirely: the field keeps the old object and no event
				// fires. Changing fires before the store and Changed after it, so listeners see
				// the old tag and then the new one.
				if (m_sTitle._Name!=value._Name)
				{
					OnScreenTagChanging("sTitle");
					m_sTitle = value;
					OnScreenTagChanged("sTitle");
				}
			}
		}
		Kernel.Tag.ScriptTagWrapper m_fValue=Kernel.Tag.ScriptTagWrapper.Default;
		/// <summary>
		/// Same guarded pattern as sTitle; the other tag properties below repeat it with their own
		/// name string.
		/// </summary>
		private Kernel.Tag.ScriptTagWrapper fValue
		{
			get
			{
				return m_fValue;
			}
			set
			{
				if (m_fValue._Name!=value._Name)
				{
					OnScreenTagChanging("fValue");
					m_fValue = value;
					OnScreenTagChanged("fValue");
				}
			}
		}
		Kernel.Tag.ScriptTagWrapper m_iBkgColor=Kernel.Tag.ScriptTagWrapper.Default;
		private Kernel.Tag.ScriptTagWrapper iBkgColor
		{
			get
			{
				return m_iBkgColor;
			}
			set
			{
				if (m_iBkgColor._Name!=value._Name)
				{
					OnScreenTagChanging("iBkgColor");
					m_iBkgColor = value;
					OnScreenTagChanged("iBkgColor");
				}
			}
		}
		Kernel.Tag.ScriptTagWrapper m_iTextColor=Kernel.Tag.ScriptTagWrapper.Default;
		private Kernel.Tag.ScriptTagWrapper iTextColor
		{
			get
			{
				return m_iTextColor;
			}
			set
			{
				if (m_iTextColor._Name!=value._Name)
				{
					OnScreenTagChanging("iTextColor");
					m_iTextColor = value;
					OnScreenTagChanged("iTextColor");
				}
			}
		}
		Kernel.Tag.ScriptTagWrapper m_fMin=Kernel.Tag.ScriptTagWrapper.Default;
		private Kernel.Tag.ScriptTagWrapper fMin
		{
			get
			{
				return m_fMin;
			}
			set
			{
				if (m_fMin._Name!=value._Name)
				{
					OnScreenTagChanging("fMin");
					m_fMin = value;
					OnScreenTagChanged("fMin");
				}
			}
		}
		Kernel.Tag.ScriptTagWrapper m_fMax=Kernel.Tag.ScriptTagWrapper.Default;
		private Kernel.Tag.ScriptTagWrapper fMax
		{
			get
			{
				return m_fMax;
			}
			set
			{
				if (m_fMax._Name!=value._Name)
				{
					OnScreenTagChanging("fMax");
					m_fMax = value;
					OnScreenTagChanged("fMax");
				}
			}
		}
		Kernel.Tag.ScriptTagWrapper m_sSpecifier=Kernel.Tag.ScriptTagWrapper.Default;
		private Kernel.Tag.ScriptTagWrapper sSpecifier
		{
			get
			{
				return m_sSpecifier;
			}
			set
			{
				if (m_sSpecifier._Name!=value._Name)
				{
					OnScreenTagChanging("sSpecifier");
					m_sSpecifier = value;
					OnScreenTagChanged("sSpecifier");
				}
			}
		}
		Kernel.Tag.ScriptTagWrapper m_iTest=Kernel.Tag.ScriptTagWrapper.Default;
		private Kernel.Tag.ScriptTagWrapper iTest
		{
			get
			{
				return m_iTest;
			}
			set
			{
				if (m_iTest._Name!=value._Name)
				{
					OnScreenTagChanging("iTest");
					m_iTest = value;
					OnScreenTagChanged("iTest");
				}
			}
		}

		/// <summary>
		/// The name is upper-cased before matching, so "fvalue" and "FVALUE" both set fValue.
		/// Unknown names fall through with no effect and no error, and a null name throws when
		/// ToUpper is called.
		/// </summary>
		public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag)
		{
				switch (varName.ToUpper())
				{
					case "STITLE":
						sTitle = tag;
						break;
					case "FVALUE":
						fValue = tag;
						break;
					case "IBKGCOLOR":
						iBkgColor = tag;
						break;
					case "ITEXTCOLOR":
						iTextColor = tag;
						break;
					case "FMIN":
						fMin = tag;
						break;
					case "FMAX":
						fMax = tag;
						break;
					case "SSPECIFIER":
						sSpecifier = tag;
						break;
					case "ITEST":
						iTest = tag;
						break;
				}
		}

		/// <summary>
		/// Unknown names return null. getScreenTagValue relies on that null to fall into its catch.
		/// </summary>
		public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
		{
				switch (varName.ToUpper())
				{
					case "STITLE":
						return sTitle;
					case "FVALUE":
						return fValue;
					case "IBKGCOLOR":
						return iBkgColor;
					case "ITEXTCOLOR":
						return iTextColor;
					case "FMIN":
						return fMin;
					case "FMAX":
						return fMax;
					case "SSPECIFIER":
						return sSpecifier;
					case "ITEST":
						return iTest;
				}

				return null;
		}

		/// <summary>
		/// Example: "#fValue.Name" splits into ["#fValue", "Name"], and "#" is removed to give
		/// "fValue". If that tag's _Name were "Area/Speed", the last path segment "Speed" is kept,
		/// and ".Name" is added back to give "Speed.Name", which is passed to NormalizeRuntimeCall.
		/// An unknown tag name makes getScreenTag return null, and ._Name then throws; that
		/// exception, like any other here, is swallowed, and null is returned.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr)
		{
				try
				{
					//Splitting to exclude tagproperty. We don't need it here.
					string[] screenTagArr = new string[] { screenTagExpr };
					// Without a dot, the array holds the whole expression, so index 0 is always
					// the screen tag name.
					if (screenTagExpr.Contains('.'))
					{
						screenTagArr = screenTagExpr.Split('.');
					}

					//Getting the tagName split as an array seperated by / if any.
					string fullPath = getScreenTag(screenTagArr[0].Replace("#", ""))._Name.Split('/').Last();

					//Adding the first . plus tagProperty if any to get the full call.
					//CurrentAlarm_0.Name e.g.
					if (screenTagArr.Length>1)
					{
						// Every part after the first is appended again, so "a.b.c" keeps ".b.c"
						// after the resolved tag name.
						for (int i = 1; i < screenTagArr.Length; i++)
						{
							fullPath += "." + screenTagArr[i];
						}
					}

					return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(fullPath);
				}
				catch {/*The exception will occur where no such screen tag exist.*/}
			

			return null;
		}
		/// <summary>
		/// Static, so one window reference is shared by all Gauge06a instances. Setting Document on
		/// any instance replaces it for all of them, and Dispose on any instance clears it for all
		/// of them.
		/// </summary>
		private static Graphics.Objects.ScriptObjects.IGWindow m_oWindow = null;
		private static Graphics.Objects.ScriptObjects.IGWindow Window
		{
			get
			{
				return m_oWindow;
			}
		}
		/// <summary>
		/// These window members forward directly to m_oWindow and throw NullReferenceException if
		/// Document was never set or Dispose has run.
		/// </summary>
		static double Width
		{
			get
			{
				return m_oWindow.Width;
			}
			set
			{
				m_oWindow.Width = value;
			}
		}
		static double Height
		{
			get
			{
				return m_oWindow.Height;
			}
			set
			{
				m_oWindow.Height = value;
			}
		}
		static double Left
		{
			get
			{
				return m_oWindow.Left;
			}
			set
			{
				m_oWindow.Left = value;
			}
		}
		static double Top
		{
			get
			{
				return m_oWindow.Top;
			}
			set
			{
				m_oWindow.Top = value;
			}

		}
		static string Title
		{
			get
			{
				return m_oWindow.Title;
			}
			set
			{
				m_oWindow.Title = value;
			}
		}
		static void Maximize()
		{
			m_oWindow.Maximize();
		}
		static void Minimize()
		{
			m_oWindow.Minimize();
		}
		static void Restore()
		{
			m_oWindow.Restore();
		}
		static void Close()
		{
			m_oWindow.Close();
		}
		static void Print(string title)
		{
			m_oWindow.Print(title);
		}

		static bool IsRunningWeb = false;
		/// <summary>
		/// Only a setter: it captures the window and looks up each graphic object by its name in
		/// the document. A null from a lookup stays null through the cast, and Dispose then skips
		/// it. An object of a different type throws InvalidCastException.
		/// </summary>
		public IGDocumentWrapper Document
		{
			set
			{
				m_oWindow=value.getWindow();

				m_Rectangle1=(Graphics.Objects.ScriptObjects.IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
				m_Bitmap24=(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap24");
				m_Needle=(Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Needle");
				m_Label2=(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label2");
				m_Label3=(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label3");
				m_Label1=(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label1");
				m_Label4=(Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label4");
			}

		}

		private Graphics.Objects.ScriptObjects.IRectangle m_Rectangle1 = null;
		private IRectangle Rectangle1
		{
			get
			{
				return m_Rectangle1;
			}

		}
		private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap24 = null;
		private IBitmap Bitmap24
		{
			get
			{
				return m_Bitmap24;
			}

		}
		private Graphics.Objects.ScriptObjects.IBitmap m_Needle = null;
		private IBitmap Needle
		{
			get
			{
				return m_Needle;
			}

		}
		private Graphics.Objects.ScriptObjects.ILabel m_Label2 = null;
		private ILabel Label2
		{
			get
			{
				return m_Label2;
			}

		}
		private Graphics.Objects.ScriptObjects.ILabel m_Label3 = null;
		private ILabel Label3
		{
			get
			{
				return m_Label3;
			}

		}
		private Graphics.Objects.ScriptObjects.ILabel m_Label1 = null;
		private ILabel Label1
		{
			get
			{
				return m_Label1;
			}

		}
		private Graphics.Objects.ScriptObjects.ILabel m_Label4 = null;
		private ILabel Label4
		{
			get
			{
				return m_Label4;
			}

		}
		/// <summary>
		/// The value is mapped linearly onto a 180-degree sweep, with 1.8 degrees per percent.
		/// Example: min 0, max 200, value 50 gives valueAboveMin 50, percentPerUnit 0.5, 25
		/// percent, 45 degrees, and an angle of -45. The minimum points to -90 and the maximum to
		/// +90. Values outside the range are not clamped: 250 gives +135. With max equal to min,
		/// the double division gives infinity, and the angle is not a finite number.
		/// </summary>
		public void Func____715e75db_d496_4a23_a7f2_a76aaba43616(Kernel.Logic.ILogicalUnit sender)
		{
			double minvalue = (double)fMin.Value;  // Minimum of the scale 
			double maxvalue = (double)fMax.Value;   // Maximum of the scale 
			double currentvalue = (double)fValue.Value;  // Current value  
			double valueAboveMin = (currentvalue - minvalue);   //This substracts the minimum from the current value 


			double percentPerUnit = (100 / (maxvalue - minvalue));  // Percent per unit of the scale

			double scaleAngle = (valueAboveMin * percentPerUnit) * 1.8;

			//Rotate the needle
			Needle.Angle = (scaleAngle - 90);

			// sSpecifier holds a .NET numeric format string, so "F1" shows 50 as "50.0". A null
			// specifier makes ToString use the general format.
			string Specifier = (string)sSpecifier.Value;
			Label2.Text = currentvalue.ToString(Specifier);
		}
		public Kernel.Tag.ITagProperty[] GetTags715e75db_d496_4a23_a7f2_a76aaba43616()
		{
			return new Kernel.Tag.ITagProperty[]{};
		}
		/// <summary>
		/// The four properties listed here are the tags this needle function reads. The array is
		/// assigned before it is filled, so if a GetSubscribedProperty call throws, the caller
		/// receives a length-4 array with null in the slots that were not reached, rather than an
		/// empty one.
		/// </summary>
		public Kernel.Tag.ITagProperty[] GetScreenTags715e75db_d496_4a23_a7f2_a76aaba43616()
		{
			Kernel.Tag.ITagProperty[] tagsToReturn={};
			try
			{tagsToReturn= new Kernel.Tag.ITagProperty[4];
				tagsToReturn[0]=fMin.GetSubscribedProperty(0);
				tagsToReturn[1]=fMax.GetSubscribedProperty(0);
				tagsToReturn[2]=fValue.GetSubscribedProperty(0);
				tagsToReturn[3]=sSpecifier.GetSubscribedProperty(0);
			}
			catch (Exception) {}
			return tagsToReturn;
		}
		/// <summary>
		/// The parameter is ignored: the function returns the current value of one screen tag, and
		/// its GetScreenTags partner lists that tag's property 0. Each Func method from here to
		/// Startup follows this pattern.
		/// </summary>
		public object Func____0f52d148_d935_450d_9a39_725e2251eb14(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return iBkgColor.Value;
		}
		public Kernel.Tag.ITagProperty[] GetTags0f52d148_d935_450d_9a39_725e2251eb14()
		{
			return new Kernel.Tag.ITagProperty[]{};
		}
		public Kernel.Tag.ITagProperty[] GetScreenTags0f52d148_d935_450d_9a39_725e2251eb14()
		{
			return new Kernel.Tag.ITagProperty[]{iBkgColor.GetSubscribedProperty(0)};
		}
		public object Func____d253a6bc_9a6f_45fc_a127_7d812aec01dc(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return iTextColor.Value;
		}
		public Kernel.Tag.ITagProperty[] GetTagsd253a6bc_9a6f_45fc_a127_7d812aec01dc()
		{
			return new Kernel.Tag.ITagProperty[]{};
		}
		public Kernel.Tag.ITagProperty[] GetScreenTagsd253a6bc_9a6f_45fc_a127_7d812aec01dc()
		{
			return new Kernel.Tag.ITagProperty[]{iTextColor.GetSubscribedProperty(0)};
		}
		/// <summary>
		/// Returns the same iTextColor value as the two other functions that read iTextColor; each
		/// has its own dependency list.
		/// </summary>
		public object Func____09a9ac92_4349_4a69_820e_3edb1d06c278(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return iTextColor.Value;
		}
		public Kernel.Tag.ITagProperty[] GetTags09a9ac92_4349_4a69_820e_3edb1d06c278()
		{
			return new Kernel.Tag.ITagProperty[]{};
		}
		public Kernel.Tag.ITagProperty[] GetScreenTags09a9ac92_4349_4a69_820e_3edb1d06c278()
		{
			return new Kernel.Tag.ITagProperty[]{iTextColor.GetSubscribedProperty(0)};
		}
		public object Func____ec1285a1_4be5_4ab9_b321_6928746a32bc(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return sTitle.Value;
		}
		public Kernel.Tag.ITagProperty[] GetTagsec1285a1_4be5_4ab9_b321_6928746a32bc()
		{
			return new Kernel.Tag.ITagProperty[]{};
		}
		public Kernel.Tag.ITagProperty[] GetScreenTagsec1285a1_4be5_4ab9_b321_6928746a32bc()
		{
			return new Kernel.Tag.ITagProperty[]{sTitle.GetSubscribedProperty(0)};
		}
		public object Func____96515621_331a_4518_83ce_98902d4f92ce(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return iTest.Value;
		}
		public Kernel.Tag.ITagProperty[] GetTags96515621_331a_4518_83ce_98902d4f92ce()
		{
			return new Kernel.Tag.ITagProperty[]{};
		}
		public Kernel.Tag.ITagProperty[] GetScreenTags96515621_331a_4518_83ce_98902d4f92ce()
		{
			return new Kernel.Tag.ITagProperty[]{iTest.GetSubscribedProperty(0)};
		}
		public object Func____9d99da1f_985f_4b1a_8a5d_6073522f8f42(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return fMax.Value;
		}
		public Kernel.Tag.ITagProperty[] GetTags9d99da1f_985f_4b1a_8a5d_6073522f8f42()
		{
			return new Kernel.Tag.ITagProperty[]{};
		}
		public Kernel.Tag.ITagProperty[] GetScreenTags9d99da1f_985f_4b1a_8a5d_6073522f8f42()
		{
			return new Kernel.Tag.ITagProperty[]{fMax.GetSubscribedProperty(0)};
		}
		public object Func____70810ee7_281d_4399_afd4_f32dde4af046(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return iTextColor.Value;
		}
		public Kernel.Tag.ITagProperty[] GetTags70810ee7_281d_4399_afd4_f32dde4af046()
		{
			return new Kernel.Tag.ITagProperty[]{};
		}
		public Kernel.Tag.ITagProperty[] GetScreenTags70810ee7_281d_4399_afd4_f32dde4af046()
		{
			return new Kernel.Tag.ITagProperty[]{iTextColor.GetSubscribedProperty(0)};
		}
		public object Func____e744de2a_b919_406e_831a_a64ca698c8de(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return fMin.Value;
		}
		public Kernel.Tag.ITagProperty[] GetTagse744de2a_b919_406e_831a_a64ca698c8de()
		{
			return new Kernel.Tag.ITagProperty[]{};
		}
		public Kernel.Tag.ITagProperty[] GetScreenTagse744de2a_b919_406e_831a_a64ca698c8de()
		{
			return new Kernel.Tag.ITagProperty[]{fMin.GetSubscribedProperty(0)};
		}
		
		/// <summary>
		/// Startup passes only the fixed string "Startup" to the service client helper and touches
		/// neither tags nor graphics.
		/// </summary>
		public void Startup(Kernel.Logic.ILogicalUnit sender)
		{
			Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
		}
		
		/// <summary>
		/// Each captured graphic object is disposed through IAbstractGObject, and nulls are
		/// skipped. The fields are not reset, so a second Dispose disposes the same objects again.
		/// Clearing the static window affects every instance.
		/// </summary>
		public void Dispose()
		{
			if (Rectangle1!=null) ((Graphics.Objects.ScriptObjects.IAbstractGObject)Rectangle1).Dispose();
			if (Bitmap24!=null) ((Graphics.Objects.ScriptObjects.IAbstractGObject)Bitmap24).Dispose();
			if (Needle!=null) ((Graphics.Objects.ScriptObjects.IAbstractGObject)Needle).Dispose();
			if (Label2!=null) ((Graphics.Objects.ScriptObjects.IAbstractGObject)Label2).Dispose();
			if (Label3!=null) ((Graphics.Objects.ScriptObjects.IAbstractGObject)Label3).Dispose();
			if (Label1!=null) ((Graphics.Objects.ScriptObjects.IAbstractGObject)Label1).Dispose();
			if (Label4!=null) ((Graphics.Objects.ScriptObjects.IAbstractGObject)Label4).Dispose();
			m_oWindow=null;
		}
	}
}
