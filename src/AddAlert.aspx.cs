using System;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Formatting;
using Welririx.Core.Security;
using Welririx.Property;
using Welririx.Resources;
using Welririx.Resources.ProductDelivery;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.AccessControl;

namespace Welririx.Billing
{
    /// <summary>
    /// Page for adding an alert.
    /// </summary>
    public class AddAlert : Page
    {
		/// <summary>
		/// The control fields below are bound by ID to the markup; AddAlertApplet looks some of them
		/// up by name, such as ebInitiatedBy, ebEffectiveDate, gaOptions and ddType, so renaming
		/// one breaks that lookup.
		/// </summary>
		protected EditBox ebAlertDefinition;
		protected EditBox ebInitiatedBy;
		protected EditBox ebEffectiveDate;
		protected EditBox ebExpireDate;
		protected HTMLComments HTMLAppendedText;
		protected NavigationBar ngAddAlert;
		protected GroupArea gaAlertInfo;
		protected GroupArea gaAppendedText;
		protected EditBox ebComments;
		protected GroupArea gaComments;
		protected DropDownBox ddType;
		protected GroupArea gaOptions;
		protected EditBox ebReason;
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so the Load handler is attached before
		/// the page lifecycle raises Load.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
