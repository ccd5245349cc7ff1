/*
 * Edits an existing account alert in a modal window. SetDefaultValues creates the alert component
 * and stores it in CompList under m_AccountAlert, and every later step fetches it by that ID.
 * InitView saves the alert key to state, loads the alert and opens the window. InitialLoad locks
 * or focuses the type dropdown. OnClickSaveAlert writes the alert inside a transaction and closes
 * with "Refresh", OnCloseCancel closes with "Cancel", and CleanUpStateSettings drops the saved
 * key.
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
  /// Applet to Edit an Account alert.  
  /// </summary>  
  public class EditAccountAlertApplet : ChildVisualApplet
  {
    private const string m_sProductFamily = "Billing";

    /// <summary>
    /// A group of custom result codes for this applet.
    /// </summary>
    public struct ResultCodesApplet
    {
      /// <summary>
      /// Attached to the Severe result from InitView when the alert component is not in CompList,
      /// and to the result from OnClickSaveAlert when BeginTransaction fails.
      /// </summary>
      public const Int64 NULLComponentInCompList = 000L;
      public const Int64 FAILEDOperation         = 001L;
      public const Int64 ControlNotFound         = 002L;
      public const Int64 ComponentIsNull         = 003L;
    };
    /// <summary>
    /// Moniker handed to NewComponent to build the alert business object; m_AccountAlert is the
    /// CompList ID it is stored and fetched under.
    /// </summary>
    private const string m_AccountAlertMoniker = "Welririx.Billing.AccountAlert";
    private const string m_AccountAlert = "AccountAlert";
    /// <summary>
    /// State key written by InitView, read by OnClickSaveAlert and cleared by CleanUpStateSettings.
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
      // Built from the base PagePath, so the modal loads EditAccountAlert.aspx beneath that path.
      get { return base.PagePath + "/EditAccountAlert.aspx"; }
    }


    public EditAccountAlertApplet()
      : base()
    {
    }

    #region Main Object Control
    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();

      // The base cleanup runs first, then the key saved by InitView is removed so a later edit
      // does not read a stale key.
      this.ClearStateValue( m_AlertKey );
    }

    public Result InitView( int iAlertKey )
    {
      Result result = Result.Success;

      IAccountAlert objAccountAlert = this.CompList.GetByID( m_AccountAlert ) as IAccountAlert;
      // The key is saved before the null check, so it is stored even when the component is missing
      // and a Severe result is returned.
      this.SaveStateValue( m_AlertKey, iAlertKey );

      if ( objAccountAlert != null )
      {
        // The component needs the key set before LoadByKey can load that alert, and the window
        // opens only if the load succeeded.
        objAccountAlert.AccountAlertKey = iAlertKey;
        result += objAccountAlert.LoadByKey();

        if ( result.IsSuccess )
        {
          // Example: 450 + 220 gives a window 670 wide by 596 high.
          result += OpenModalWindow( this.PageUrl, m_Window_FullWidth + 220, 596, "Edit Account Alert" );
        }
      }
      else
      {
        result += new Result( this, ResultCodesApplet.NULLComponentInCompList, ResultSeverity.Severe, "Account Alert object is null in the list in InitView()" );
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
      // Base defaults must succeed before the new alert component is registered, and InitView,
      // InitialLoad and OnClickSaveAlert all rely on that entry.
      result += base.SetDefaultValues();

      if ( result.IsSuccess )
      {
        base.CompList.Add( base.NewComponent( m_AccountAlertMoniker, this.CurrentUser ), m_AccountAlert );
      }

      return result;
    }

    protected override Result InitialLoad()
    {
      Result result = Result.Success;
      result += base.InitialLoad();

      if ( result.IsSuccess )
      {

        IAccountAlert objAccountAlert = this.CompList.GetByID( m_AccountAlert ) as IAccountAlert;
        
        // Only alerts whose definition type is Manual may change their type, so ddType is disabled
        // for every other type and receives focus otherwise.
        if ( objAccountAlert.AlertDefinition.Type != AlertDefinitionType.Manual )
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
      // Reads back the key stored by InitView; the cast needs that value to be present and boxed
      // as an int.
      int iAlertKey = (int)this.GetStateValue( m_AlertKey );
      string strTrans;

      // When validation fails, nothing is written and Success is returned with the dialog still
      // open.
      if ( ValidatePageControls() )
      {
        strTrans = "AddAlerts";

        CDBProvider objProvider = CurrentUser.GetProvider();
        // Update runs inside the named transaction so it is committed or rolled back as one unit.
        result += objProvider.BeginTransaction( strTrans );
        if ( result.IsSuccess )
        {
          IAccountAlert objAccountAlert = this.CompList.GetByID( m_AccountAlert ) as IAccountAlert;
          if ( objAccountAlert != null && result.IsSuccess )
          {
            result += objAccountAlert.Update();
          }
        }
        else
        {
          result += new Result( this, ResultCodesApplet.NULLComponentInCompList, ResultSeverity.Severe, "Account Alert object is NULL in OnClickEditLogSave()." );
        }

        // Commit only when the accumulated result is still successful; the dialog then closes with
        // "Refresh" so the caller reloads. Any failure leads to Rollback instead.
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

      return result;
    }

    public Result OnCloseCancel()
    {
      Result result = Result.Success;

      // Closes with "Cancel" and skips Update, so nothing is written.
      result += CloseModalView( true, "Cancel" );

      return result;
    }

    #endregion Button Click Events

  }
}
