/*
 * Drives the alert screens from standard input. Main signs an employee in on the data file, then
 * reads one command a line. An add, editaccount or editidentity line creates a fresh applet and
 * opens it on the key that follows. The words click and set, and any other word, act on the last
 * opened applet, which is raised as a rule. After each line the loop prints the result, the page
 * commands not yet shown, the window and, while it is open, the controls. s_objShownControls
 * carries each control's last printed line between lines.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Billing;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI.Web;

namespace AlertDesk
{
	/// <summary>
	/// Plays the application's web desktop for the alert screens: signs an employee in on a data
	/// file, then opens the screens and raises their rules from commands, one a line.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Keyed by control ID only, so a control on a later screen with the same ID shares its
		/// entry.
		/// </summary>
		private static readonly Hashtable s_objShownControls = new Hashtable();

		public static int Main(string[] args)
		{
			if(args.Length != 2)
			{
				Console.Error.WriteLine("usage: mono AlertDesk.exe DATAFILE EMPLOYEEID");
				// Exit code 2 means wrong arguments; finishing the input returns 0.
				return 2;
			}
			User objUser				= new User(new CDBProvider(args[0]), args[1]);
			ChildVisualApplet objApplet	= null;
			string sAlert				= null;
			int iCommands				= 0;
			bool bOpened				= false;
			string sLine;

			while((sLine = Console.ReadLine()) != null)
			{
				// At most three words, so the value after "set PATH" keeps its inner spaces: "set
				// Reason two words" gives Reason and "two words".
				string[] arWords = sLine.Trim().Split(new char[] { ' ' }, 3);
				if(arWords[0].Length == 0)
					continue;
				// True only on the line that opened a screen; PrintControls then prints every
				// control instead of only changed ones.
				bOpened = arWords[0] == "add" || arWords[0] == "editaccount" || arWords[0] == "editidentity";
				try
				{
					Result objResult;
					if(bOpened)
					{
						objApplet	= arWords[0] == "add" ? new AddAlertApplet() : arWords[0] == "editaccount" ?
							(ChildVisualApplet)new EditAccountAlertApplet() : new EditIdentityAlertApplet();
						sAlert		= arWords[0] == "editidentity" ? "IdentityAlert" : "AccountAlert";
						// Counts commands from the start, since the new applet gets its own page.
						iCommands	= 0;
						objResult	= objApplet.OpenView(objUser, Converter.CastToInt(arWords[1]));
					}
					else if(objApplet == null)
						objResult = new Result(null, 0, ResultSeverity.Error, "Open a screen first: add, editaccount or editidentity.");
					else if(arWords[0] == "click")
						objResult = objApplet.ClickCheckBox(arWords[1]);
					else if(arWords[0] == "set")
						objResult = SetField(objApplet.CompList.GetByID(sAlert), arWords[1], arWords.Length > 2 ? arWords[2] : "");
					else
						objResult = objApplet.RaiseRule(arWords[0], null);

					// A Result with no parts prints an empty string, shown as success.
					Console.WriteLine("result: " + (objResult.ToString().Length > 0 ? objResult.ToString() : "success"));
				}
				catch(Exception e)
				{
					// Rules and InitView run through reflection, which wraps their exceptions, so
					// the inner message is the useful one.
					Console.WriteLine("failed: " + (e.InnerException ?? e).Message);
				}
				if(objApplet != null && objApplet.Page != null)
				{
					// iCommands resumes where the last line stopped, so each command prints once.
					for(; iCommands < objApplet.Page.Commands.Count; iCommands++)
						Console.WriteLine("command: " + objApplet.Page.Commands[iCommands]);
					Console.WriteLine("window: " + objApplet.Window);
					if(objApplet.Window != null && objApplet.Window.CloseValue == null)
						PrintControls(objApplet.Page, "  ", !bOpened);
				}
			}
			return 0;
		}

		/// <summary>
		/// Sets the field that the dotted path names, as the platform's binding of a page value would.
		/// </summary>
		private static Result SetField(object objTarget, string sPath, string sValue)
		{
			string[] arNames = sPath.Split('.');
			// Each name but the last is read as a property to step down: "AlertDefinition.Code"
			// reads AlertDefinition, then sets Code on it.
			for(int i = 0; i < arNames.Length - 1; i++)
				objTarget = objTarget.GetType().GetProperty(arNames[i]).GetValue(objTarget, null);

			PropertyInfo objField = objTarget.GetType().GetProperty(arNames[arNames.Length - 1]);
			// The property type's converter parses the text, so an enum takes a member name.
			objField.SetValue(objTarget, TypeDescriptor.GetConverter(objField.PropertyType).ConvertFromInvariantString(sValue), null);
			return Result.Success;
		}

		/// <summary>
		/// Prints the page's controls, with their text, enabled and checked state: all of them, or
		/// those that have changed since they were last printed.
		/// </summary>
		private static void PrintControls(Control objParent, string sIndent, bool bChangedOnly)
		{
			foreach(Control objControl in objParent.Controls)
			{
				CheckBox objCheckBox	= objControl as CheckBox;
				ITextControl objText	= objControl as ITextControl;
				string sShown			= sIndent + objControl.ID + " \"" + (objCheckBox != null ? objCheckBox.Text : objText != null ? objText.Text : "") + "\""
					+ (((WebControl)objControl).Enabled ? "" : " disabled") + (objCheckBox == null ? "" : objCheckBox.Checked ? " checked" : " unchecked");
				// An ID printed before holds its last line; a new one holds null and always
				// prints.
				if(!bChangedOnly || sShown != (string)s_objShownControls[objControl.ID])
					Console.WriteLine(sShown);
				// Stored even when not printed, so the next comparison uses the current state.
				s_objShownControls[objControl.ID] = sShown;
				// Children are printed beneath, two spaces deeper.
				PrintControls(objControl, sIndent + "  ", bChangedOnly);
			}
		}
	}
}
