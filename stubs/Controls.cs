// Stand-in for the application platform's web controls and page commands, which are not here:
// each control is the System.Web control that it is, with the few members that the applets set.
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	public class EditBox : System.Web.UI.WebControls.TextBox {}

	public class HTMLComments : System.Web.UI.WebControls.TextBox {}

	public class NavigationBar : System.Web.UI.WebControls.Panel {}

	public class GroupArea : System.Web.UI.WebControls.Panel {}

	public class DropDownBox : System.Web.UI.WebControls.DropDownList {}

	public class Label : System.Web.UI.WebControls.Label
	{
		public bool AllowInternalLineBreak { get; set; }
	}

	/// <summary>
	/// A checkbox whose click raises the applet's rule SelectRuleId when it becomes checked, else
	/// DeselectRuleId.
	/// </summary>
	public class CheckBox : System.Web.UI.WebControls.CheckBox
	{
		public string SelectRuleId		{ get; set; }
		public string DeselectRuleId	{ get; set; }
	}
}

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate();

	/// <summary>
	/// Tells the host to put the focus on a control.
	/// </summary>
	public class CmdSetFocus
	{
		private readonly string m_sControlID;

		public CmdSetFocus(string sControlID) { m_sControlID = sControlID; }

		public override string ToString() { return "SetFocus " + m_sControlID; }
	}

	/// <summary>
	/// Tells the host to show a message box.
	/// </summary>
	public class CmdShowMessageBox
	{
		public enum MessageBoxType { Error }

		public enum MessageBoxButton { Ok }

		private readonly string m_sText;

		public CmdShowMessageBox(string sMessage, MessageBoxType eType, string sTitle, MessageBoxButton eButton)
		{
			m_sText = "MessageBox " + eType + " \"" + sTitle + "\": " + sMessage + " [" + eButton + "]";
		}

		public override string ToString() { return m_sText; }
	}
}
