/*
 * Edits an existing identity alert in a modal window. SetDefaultValues creates the alert component
 * and stores it in CompList under m_IdentityAlert, and InitView, InitialLoad and OnClickSaveAlert
 * fetch it by that ID. InitView saves the alert key to state, loads the alert and opens the
 * window. OnClickSaveAlert saves through UpdateIdAlert inside a transaction and closes with
 * "Refresh", or rolls back. OnCloseCancel closes with "Cancel", and CleanUpStateSettings drops the
 * saved key.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx;
using Welririx.Security;
using Welririx.Cache;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Messages;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.WebBaseControls;
using Welririx.UI.Customization;
using Welririx.UI.Web.Events;
using Welririx.UI.Themes;
using Welririx.List;
using Welririx.InterfaceEngine;
using Welririx.Resources;

namespace Welririx.Billing
{
  /// <summary>
  /// Applet to Edit an Identity alert.  
  /// </summary>  
  public class EditIdentityAlertApplet : ChildVisualApplet
  {
    private const string m_sProductFamily = "Billing";

    /// <summary>
    /// A group of custom result codes for this applet.
    /// </summary>
    public struct ResultCodesApplet
    {
      /// <summary>
      /// Attached to the Severe result InitView returns when the identity alert component is not in
      /// CompList.
      /// </summary>
      public const Int64 NULLComponentInCompList = 000L;
      public const Int64 FAILEDOperation         = 001L;
      public const Int64 ControlNotFound         = 002L;
      public const Int64 ComponentIsNull         = 003L;
    };

    private const string m_AccountMoniker = "Welririx.Billing.Account";
    private const string m_Account = "Account";

    /// <summary>
    /// Moniker passed to NewComponent for the identity alert object; m_IdentityAlert is its
    /// CompList ID.
    /// </summary>
    private const string m_IdentityAlertMoniker = "Welririx.Resources.IdentityAlert";
    private const string m_IdentityAlert = "IdentityAlert";
    /// <summary>
    /// State key shared by InitView, OnClickSaveAlert and CleanUpStateSettings.
    /// </summary>
    private const string m_AlertKey = "AlertKey";

    /// <summary>
    /// Base width for the modal window; InitView adds 220 to it.
    /// </summary>
    private const Int32 m_Window_FullWidth = 450;
    private const Int32 m_Window_HalfWidth = 200;
    private const Int32 m_Window_QuarterWidth = 100;

    protected override string PageUrl
    {
      // Resolved under the base PagePath, giving the EditIdentityAlert.aspx page the modal loads.
      get { return base.PagePath + "/EditIdentityAlert.aspx"; }
    }


    public EditIdentityAlertApplet()
      : base()
    {
    }


    #region Main Object Control
    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();

      // Runs after the base cleanup and removes the key InitView stored, so the next edit starts
      // without it.
      this.ClearStateValue( m_AlertKey );
    }
    
    public Result InitView( int iAlertKey )
    {
      Result result = Result.Success;

      IIdentityAlert objIdentityAlert = this.CompList.GetByID( m_IdentityAlert ) as IIdentityAlert;
      // The key is stored before the component is checked, so it persists even when InitView
      // reports the component missing.
      this.SaveStateValue( m_AlertKey, iAlertKey );

      if ( objIdentityAlert != null )
      {
        // The key must be set on the component before LoadByKey, and the modal opens only if that
        // load succeeds.
        objIdentityAlert.IdentityAlertKey = iAlertKey;
        result += objIdentityAlert.LoadByKey();

        if ( result.IsSuccess )
        {
          // Example: 450 + 220 yields a 670 by 596 window titled "Edit Identity Alert".
          result += OpenModalWindow( this.PageUrl, m_Window_FullWidth + 220, 596, "Edit Identity Alert" );
        }
      }
      else
      {
        result += new Result( this, ResultCodesApplet.NULLComponentInCompList, ResultSeverity.Severe, "Identity Alert object is null in the list in InitView()" );
      }

      return result;
    }

    /// <summary>
    /// Configures this applet with default values for an 'Add' operation.
    /// The extending class must implement this method to provide default values
    /// base.SetDefaultValues must be called first before applying custom rules here
    /// </summary>
    protected override Result SetDefaultValues()
    {
      Result result = Result.Success;
      result += base.SetDefaultValues();

      if ( result.IsSuccess )
      {
        // Registered only after base defaults succeed; the handlers below fetch this component by
        // m_IdentityAlert.
        base.CompList.Add( base.NewComponent( m_IdentityAlertMoniker, this.CurrentUser ), m_IdentityAlert );
      }

      return result;
    }

    protected override Result InitialLoad()
    {
      Result result = Result.Success;
      result += base.InitialLoad();

      if ( result.IsSuccess )
      {

        IIdentityAlert objIdentityAlert = this.CompList.GetByID( m_IdentityAlert ) as IIdentityAlert;

        // Type may be changed only for Manual alert definitions, so ddType is disabled for other
        // types and focused for Manual ones.
        if ( objIdentityAlert.AlertDefinition.Type != AlertDefinitionType.Manual )
        {
          this.EnableControl( "ddType", false );
        }
        else
        {
          this.Page.AddCommand( new CmdSetFocus( "ddType" ) );
        }
      }

      return result;
    }

    #endregion Main Object Control

    #region Button Click Events

    /// <summary>
    /// When OK button is clicked.
    /// </summary>
    /// <returns></returns>
    public Result OnClickSaveAlert()
    {
      Result result = Result.Success;
      string strTrans;
      // Reads back the key stored by InitView; the cast needs it to be present as a boxed int.
      int iAlertKey = (int)this.GetStateValue( m_AlertKey );

      // A failed validation skips the whole save and returns Success, leaving the dialog open.
      if ( ValidatePageControls() )
      {
        strTrans = "AddAlerts";

        CDBProvider objProvider = CurrentUser.GetProvider();
        // Everything below, Rollback included, happens only when the transaction began.
        result += objProvider.BeginTransaction( strTrans );
        if ( result.IsSuccess )
        {
          IIdentityAlert objIdentityAlert = this.CompList.GetByID( m_IdentityAlert ) as IIdentityAlert;
          if ( result.IsSuccess )
          {
            // UpdateIdAlert writes the alert inside the open transaction.
            result += objIdentityAlert.UpdateIdAlert();
          }

          // A successful update is committed and the dialog closes with "Refresh" so the caller
          // reloads, while a failed update is rolled back and the dialog stays open.
          if ( result.IsSuccess )
          {
            result += objProvider.Commit( strTrans );
            if ( result.IsSuccess )
            {
              result += CloseModalView( true, "Refresh" );
            }
          }
          else
          {
            result += objProvider.Rollback( strTrans );
          }
        }
      }

      return result;
    }

    public Result OnCloseCancel()
    {
      Result result = Result.Success;

      // Closes with "Cancel" and makes no update call, so nothing is written.
      result += CloseModalView( true, "Cancel" );

      return result;
    }

    #endregion Button Click Events

  }
}
