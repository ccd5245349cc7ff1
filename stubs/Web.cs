// Stand-in for the application platform's web desktop, which is not here: the applet base class,
// its page, the modal window and the dynamic GUI builder, with only the members that the applets
// call and the few that a host needs to run an applet.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.Core.Services;
using Welririx.UI.Web.Events;
using CheckBox = Welririx.UI.Web.Controls.CheckBox;
using Label = Welririx.UI.Web.Controls.Label;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A page of an applet; it keeps the commands that the host is to carry out.
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		public readonly ArrayList Commands = new ArrayList();

		public void AddCommand(object objCommand)
		{
			Commands.Add(objCommand);
		}

		internal void RunInitAndLoad()
		{
			OnInit(EventArgs.Empty);
			OnLoad(EventArgs.Empty);
		}
	}

	/// <summary>
	/// The window that an applet opened; CloseValue is null while it is open.
	/// </summary>
	public class ModalWindow
	{
		public string	Url;
		public int		Width;
		public int		Height;
		public string	Title;
		public string	CloseValue;

		public override string ToString()
		{
			return CloseValue == null ? "open " + Url + " " + Width + " x " + Height + " \"" + Title + "\"" : "closed " + CloseValue;
		}
	}

	/// <summary>
	/// The ID of the control that raised the running rule.
	/// </summary>
	public class ViewContext
	{
		public string SourceID;
	}

	/// <summary>
	/// The components of an applet, each under its ID.
	/// </summary>
	public class ComponentList
	{
		private readonly Hashtable m_objComponents = new Hashtable();

		public void Add(IReadOnlyComponent objComponent, string sID) { m_objComponents[sID] = objComponent; }

		public object GetByID(string sID) { return m_objComponents[sID]; }
	}

	public abstract class ChildVisualApplet
	{
		private readonly Hashtable m_objState = new Hashtable();

		public ComponentList	CompList	{ get; private set; }
		public ViewContext		VContext	{ get; private set; }
		public Page				Page		{ get; private set; }
		public ModalWindow		Window		{ get; private set; }
		protected User			CurrentUser	{ get; private set; }

		protected ChildVisualApplet()
		{
			CompList	= new ComponentList();
			VContext	= new ViewContext();
		}

		protected string PagePath { get { return "~/Billing"; } }

		protected abstract string PageUrl { get; }

		/// <summary>
		/// Signs the user in and sets the applet's defaults, as the platform does, then calls the
		/// applet's InitView on the key, as its parent does.
		/// </summary>
		public Result OpenView(User objUser, int iKey)
		{
			CurrentUser = objUser;
			Result objResult = SetDefaultValues();
			if(objResult.IsSuccess)
				objResult += (Result)GetType().GetMethod("InitView").Invoke(this, new object[] { iKey });
			return objResult;
		}

		/// <summary>
		/// Raises the applet's public rule of that name, as the control with that ID does.
		/// </summary>
		public Result RaiseRule(string sRule, string sSourceID)
		{
			MethodInfo objRule = GetType().GetMethod(sRule, Type.EmptyTypes);
			if(objRule == null || objRule.ReturnType != typeof(Result))
				return new Result(this, 0, ResultSeverity.Error, "There is no rule " + sRule + ".");
			VContext.SourceID = sSourceID;
			return (Result)objRule.Invoke(this, null);
		}

		/// <summary>
		/// Toggles the checkbox and raises its select or deselect rule.
		/// </summary>
		public Result ClickCheckBox(string sID)
		{
			CheckBox objCheckBox = FindControl(sID) as CheckBox;
			if(objCheckBox == null)
				return new Result(this, 0, ResultSeverity.Error, "There is no checkbox " + sID + ".");
			objCheckBox.Checked = !objCheckBox.Checked;
			return RaiseRule(objCheckBox.Checked ? objCheckBox.SelectRuleId : objCheckBox.DeselectRuleId, sID);
		}

		protected virtual Result SetDefaultValues() { return Result.Success; }

		protected virtual Result InitialLoad() { return Result.Success; }

		protected virtual void CleanUpStateSettings() {}

		protected void SaveStateValue(string sKey, object objValue) { m_objState[sKey] = objValue; }

		protected object GetStateValue(string sKey) { return m_objState[sKey]; }

		protected void ClearStateValue(string sKey) { m_objState.Remove(sKey); }

		protected IReadOnlyComponent NewComponent(string sMoniker, User objUser)
		{
			return ServerApplication.NewComponent(sMoniker, objUser);
		}

		/// <summary>
		/// Opens the page that the URL names, with a control for each of its control fields, runs
		/// its Init and Load, then the applet's InitialLoad.
		/// </summary>
		protected Result OpenModalWindow(string sUrl, int iWidth, int iHeight, string sTitle)
		{
			Window = new ModalWindow { Url = sUrl, Width = iWidth, Height = iHeight, Title = sTitle };
			Page = (Page)Activator.CreateInstance(GetType().Assembly.GetType(GetType().Namespace + "." + Path.GetFileNameWithoutExtension(sUrl), true));
			foreach(FieldInfo objField in Page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if(typeof(Control).IsAssignableFrom(objField.FieldType))
				{
					Control objControl = (Control)Activator.CreateInstance(objField.FieldType);
					objControl.ID = objField.Name;
					objField.SetValue(Page, objControl);
					Page.Controls.Add(objControl);
				}
			}
			Page.RunInitAndLoad();
			return InitialLoad();
		}

		protected Result CloseModalView(bool bSuccess, string sValue)
		{
			Window.CloseValue = sValue;
			CleanUpStateSettings();
			return Result.Success;
		}

		protected bool ValidatePageControls()
		{
			Page.Validate();
			return Page.IsValid;
		}

		/// <summary>
		/// Reads the string from the applet's own resources.
		/// </summary>
		protected Result LoadLocalString(ref string sValue, string sKey)
		{
			sValue = new ResourceManager(GetType()).GetString(sKey);
			return sValue != null ? Result.Success : new Result(this, 0, ResultSeverity.Error, "There is no local string " + sKey + ".");
		}

		protected Result OpenMessageBox(string sMessage, CmdShowMessageBox.MessageBoxType eType, string sTitle, string sRuleId,
			EventDelegate objHandler, CmdShowMessageBox.MessageBoxButton eButton)
		{
			Page.AddCommand(new CmdShowMessageBox(sMessage, eType, sTitle, eButton));
			return Result.Success;
		}

		protected Result EnableControl(string sID, bool bEnabled)
		{
			WebControl objControl = FindControl(sID) as WebControl;
			if(objControl == null)
				return new Result(this, 0, ResultSeverity.Error, "There is no control " + sID + ".");
			objControl.Enabled = bEnabled;
			return Result.Success;
		}

		protected Result SetControlValue(string sID, object objValue)
		{
			ITextControl objControl = FindControl(sID) as ITextControl;
			if(objControl == null)
				return new Result(this, 0, ResultSeverity.Error, "There is no text control " + sID + ".");
			objControl.Text = Convert.ToString(objValue, CultureInfo.InvariantCulture);
			return Result.Success;
		}

		/// <summary>
		/// The name that the page knows the control by.
		/// </summary>
		protected string GetDecoratedName(string sID) { return sID; }

		protected Control FindControl(string sID) { return Page.FindControl(sID); }
	}

	/// <summary>
	/// Adds controls to a parent control at run time.
	/// </summary>
	public class DynamicGUI
	{
		public enum ControlAlignment { Left }

		private readonly Control	m_objDefaultParent;
		private Control				m_objParent;

		public DynamicGUI(Control objDefaultParent)
		{
			m_objDefaultParent = objDefaultParent;
		}

		public void SetToDefaultParent() { m_objParent = m_objDefaultParent; }

		public Result AddLabel(Label objLabel, ControlAlignment eAlignment, bool bNewLine) { return Add(objLabel); }

		public Result AddCheckBox(CheckBox objCheckBox, ControlAlignment eAlignment, bool bNewLine) { return Add(objCheckBox); }

		private Result Add(Control objControl)
		{
			if(m_objParent == null)
				return new Result(this, 0, ResultSeverity.Error, "DynamicGUI has no parent.");
			m_objParent.Controls.Add(objControl);
			return Result.Success;
		}
	}
}
