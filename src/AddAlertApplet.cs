/*
 * The applet behind the Add Alert modal lets a user attach one alert to any mix of the account,
 * the account's responsible-party identities and its address. InitView loads the account by key
 * and opens AddAlert.aspx. SetDefaultValues registers the Account, AccountAlert and
 * AlertDefinition components in CompList and saves three empty key lists in state. InitialLoad
 * then builds checkboxes whose select and deselect handlers add or remove keys in those lists.
 * OnClickSaveAlert writes the form's alert once for each selected key inside a single transaction,
 * then commits and closes the window, or rolls back.
 */
using System;
using System.Collections;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.Core.Security;
using Welririx.Core.Services;
using Welririx.Core.DataServices;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Administration;
using Welririx.UI.AccessControl;
using Welririx.Core.Data;

using Welririx.Property;
using Welririx.Billing;
using Welririx.Financial;
using Unit = System.Web.UI.WebControls.Unit;

namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for AddAlertApplet.
	/// </summary>
	public class AddAlertApplet : ChildVisualApplet
	{
		#region Object constants

		private const string m_sProductFamily		= "Billing";

		/// <summary>
		/// Each moniker is passed to NewComponent to create a component, and the matching short
		/// name is the ID under which CompList stores it and from which GetByID later fetches it.
		/// </summary>
		private const string	m_AccountMoniker				= "Welririx.Billing.Account";
		private const string	m_Account					= "Account";

		private const string	m_AccountAlertMoniker			= "Welririx.Billing.AccountAlert";
		private const string	m_AccountAlert				= "AccountAlert";

		private const string	m_AlertDefinitionMoniker		= "Welririx.Resources.AlertDefinition";
		private const string	m_AlertDefinition			= "AlertDefinition";

		/// <summary>
		/// These are the state keys of the three ArrayLists that hold the checked account, identity
		/// and address keys; SetDefaultValues creates the lists, the checkbox handlers update them,
		/// OnClickSaveAlert reads them and CleanUpStateSettings clears them.
		/// </summary>
		private const string	m_ArrayAccountKeys			= "AccountKeys";
		private const string	m_ArrayIdKeys				= "IdKeys";
		private const string	m_ArrayAddrKeys				= "AddrKeys";

		/// <summary>
		/// These are pixel widths for the dynamic controls: QuarterWidth for the section labels,
		/// HalfWidth for the account and identity checkboxes, and FullWidth for the address
		/// checkbox, whose text is the whole formatted address.
		/// </summary>
		private const int	m_Window_FullWidth			= 450;
		private const int	m_Window_HalfWidth			= 300;
		private const int	m_Window_QuarterWidth		= 100;

		/// <summary>
		/// A checkbox ID is its prefix followed by a key, for example "acct_ChkBox_" + 57 gives
		/// "acct_ChkBox_57"; the handlers recover 57 by taking the text after the prefix, so the
		/// render methods and the handlers must use the same prefix.
		/// </summary>
		private const string	m_Acct_ChkBox_Prefix		= "acct_ChkBox_";
		private const string	m_Id_ChkBox_Prefix			= "id_ChkBox_";
		private const string	m_Addr_ChkBox_Prefix		= "addr_ChkBox_";

		#endregion Object constants

		
		/// <summary>
		/// OpenModalWindow in InitView loads this URL.
		/// </summary>
		protected override string PageUrl { get { return PagePath + "/AddAlert.aspx"; } }

		#region Constructor

		/// <summary>
		/// AddAlertApplet constructor: Has no initialization code in it
		/// </summary>
		public AddAlertApplet() {}

		#endregion Constructor

		#region Applet framework methods

		/// <summary>
		/// After the base cleanup, the three selection lists are removed from state.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue(m_ArrayAccountKeys);
			ClearStateValue(m_ArrayIdKeys);
			ClearStateValue(m_ArrayAddrKeys);
		}

		/// <summary>
		/// Opens a modal window on the desktop with this applet's AddAlert.aspx.cs 
		/// loaded on it.
		/// </summary>
		public Result InitView(int iAccountKey)
		{
			// The Account component must already be in CompList; if it is missing, the window is
			// not opened and a NULLComponentInCompList error is returned.
			Result objResult							= Result.Success;

			// Get the Account object from the CompList
			IAccount objAccount = CompList.GetByID(m_Account) as IAccount;
			if(objAccount != null)
			{
				objAccount.AccountKey = iAccountKey;
				objAccount.LoadByKey();
			
				// The account is loaded before the window opens so that SetOptionsArea can read
				// its Number, AccountKey and Address while it builds the options.
				objResult += OpenModalWindow(PageUrl, 650, 686, "Add Alert");

			}
			else
				objResult += new Result(this, ResultCodesApplet.NULLComponentInCompList, ResultSeverity.Error, "Account object is null in the list in InitView()");
		
			
			return objResult;
		}

		/// <summary>
		/// Set default values for all controls
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result objResult				= Result.Success;
			ArrayList objAcctKeys		= new ArrayList();
			ArrayList objIdKeys			= new ArrayList();
			ArrayList objAddrKeys		= new ArrayList();

			// Call the base applet framework SetDefaultValues() first
			objResult += base.SetDefaultValues();

			// Load the components for this applet
			if(objResult.IsSuccess)
			{
				// Each component is created for CurrentUser and stored under the ID that the rest
				// of the applet passes to GetByID.
				CompList.Add(NewComponent(m_AccountMoniker, CurrentUser), m_Account);
				CompList.Add(NewComponent(m_AccountAlertMoniker, CurrentUser), m_AccountAlert);
				CompList.Add(NewComponent(m_AlertDefinitionMoniker, CurrentUser), m_AlertDefinition);

				// The empty lists are saved here so that the handlers' casts and the Count checks
				// in OnClickSaveAlert always find a list rather than a missing value.
				SaveStateValue(m_ArrayAccountKeys, objAcctKeys);
				SaveStateValue(m_ArrayIdKeys, objIdKeys);
				SaveStateValue(m_ArrayAddrKeys, objAddrKeys);
			}
			return objResult;
		}

		/// <summary>
		/// SetOptionsArea builds the checkboxes first, and SetControlsOnLoad fills in the default
		/// initiator and effective date only if that step succeeded; a failed base load adds a
		/// FAILEDOperation result instead.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result objResult						= Result.Success;

			// Call base.InitialLoad() from ChildVisualApplet
			objResult += base.InitialLoad();

			// If the returned result is success, build the dynamic GUI
			if(objResult.IsSuccess)
			{
				// Set descriptive labels in the ddl (account, identity, address)
				if(objResult.IsSuccess)
					objResult += SetOptionsArea();

				// Set controls on the applet 
				if(objResult.IsSuccess)
					objResult += SetControlsOnLoad();	// default initiated by
			}
			else
				objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Initial Load failed.");

			// Return the completed result
			return objResult;
		}

		/// <summary>
		/// VContext.SourceID is the ID of the clicked checkbox, which may carry a decoration in
		/// front of the prefix, so IndexOf locates the prefix and Substring keeps what follows. For
		/// example, "x_acct_ChkBox_57" gives pos 2, and Substring(14) returns "57". The value is
		/// added without a Contains check, so a key that is selected twice is stored twice. Any
		/// exception, such as a missing list or text that cannot be converted, becomes a
		/// FAILEDOperation result.
		/// </summary>
		public Result OnSelectAccountCheckBox()
		{
			Result objResult = Result.Success;

			try
			{
				ArrayList accountSelected	= (ArrayList)GetStateValue(m_ArrayAccountKeys);
				string sourceid		= VContext.SourceID;

				int pos = sourceid.IndexOf(m_Acct_ChkBox_Prefix);
				sourceid = sourceid.Substring(pos + m_Acct_ChkBox_Prefix.Length);
			
				accountSelected.Add(Converter.CastToInt(sourceid));
				SaveStateValue(m_ArrayAccountKeys,accountSelected);
			}
			catch (Exception e)
			{
				objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, e.Message + " in OnSelectAccountCheckBox().");
			}
			return objResult;
		}

		/// <summary>
		/// ArrayList.Contains and Remove compare boxed ints by value, so a newly converted 57
		/// matches a stored 57. Remove drops only the first occurrence, and the list is written
		/// back even when no key was found.
		/// </summary>
		public Result OnDeselectAccountCheckBox()
		{
			Result objResult = Result.Success;

			bool containsKey = false;
			try
			{
				ArrayList accountSelected	= (ArrayList)GetStateValue(m_ArrayAccountKeys);
				string sourceid		= VContext.SourceID;

				int pos = sourceid.IndexOf(m_Acct_ChkBox_Prefix);
				sourceid = sourceid.Substring(pos + m_Acct_ChkBox_Prefix.Length);

				containsKey = accountSelected.Contains(Converter.CastToInt(sourceid));
				if(containsKey)
				{
					accountSelected.Remove(Converter.CastToInt(sourceid));
				}

				SaveStateValue(m_ArrayAccountKeys,accountSelected);
			}
			catch (Exception e)
			{
				objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, e.Message + " in OnDeselectAccountCheckBox().");
			}
			return objResult;
		}

		/// <summary>
		/// This handler follows the same parse-and-add steps as OnSelectAccountCheckBox, using the
		/// identity prefix and the identity key list.
		/// </summary>
		public Result OnSelectIdCheckBox()
		{
			Result objResult = Result.Success;

			try
			{
				ArrayList idSelected	= (ArrayList)GetStateValue(m_ArrayIdKeys);
				string sourceid		= VContext.SourceID;

				int pos = sourceid.IndexOf(m_Id_ChkBox_Prefix);
				sourceid = sourceid.Substring(pos + m_Id_ChkBox_Prefix.Length);
			
				idSelected.Add(Converter.CastToInt(sourceid));
				SaveStateValue(m_ArrayIdKeys,idSelected);
			}
			catch (Exception e)
			{
				objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, e.Message + " in OnSelectIdCheckBox().");
			}
			return objResult;
		}

		/// <summary>
		/// This handler follows the same parse-and-remove steps as OnDeselectAccountCheckBox for
		/// identity keys.
		/// </summary>
		public Result OnDeselectIdCheckBox()
		{
			Result objResult = Result.Success;

			bool containsKey = false;
			try
			{
				ArrayList idSelected	= (ArrayList)GetStateValue(m_ArrayIdKeys);
				string sourceid		= VContext.SourceID;

				int pos = sourceid.IndexOf(m_Id_ChkBox_Prefix);
				sourceid = sourceid.Substring(pos + m_Id_ChkBox_Prefix.Length);

				containsKey = idSelected.Contains(Converter.CastToInt(sourceid));
				if(containsKey)
				{
					idSelected.Remove(Converter.CastToInt(sourceid));
				}

				SaveStateValue(m_ArrayIdKeys,idSelected);
			}
			catch (Exception e)
			{
				objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, e.Message + " in OnDeselectIdCheckBox().");
			}
			return objResult;
		}

		/// <summary>
		/// This handler follows the same parse-and-add steps for address keys.
		/// </summary>
		public Result OnSelectAddrCheckBox()
		{
			Result objResult = Result.Success;

			try
			{
				ArrayList addrSelected	= (ArrayList)GetStateValue(m_ArrayAddrKeys);
				string sourceid			= VContext.SourceID;

				int pos = sourceid.IndexOf(m_Addr_ChkBox_Prefix);

				// Get rid of all but our key.
				sourceid = sourceid.Substring(pos + m_Addr_ChkBox_Prefix.Length);

				addrSelected.Add(Converter.CastToInt(sourceid));

				SaveStateValue(m_ArrayAddrKeys,addrSelected);
			}
			catch (Exception e)
			{
				objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, e.Message + " in OnSelectAddrCheckBox().");
			}
			return objResult;
		}

		/// <summary>
		/// This handler follows the same parse-and-remove steps for address keys.
		/// </summary>
		public Result OnDeselectAddrCheckBox()
		{
			Result objResult = Result.Success;

			bool containsKey = false;
			try
			{
				ArrayList addrSelected	= (ArrayList)GetStateValue(m_ArrayAddrKeys);
				string sourceid		= VContext.SourceID;

				int pos = sourceid.IndexOf(m_Addr_ChkBox_Prefix);
				sourceid = sourceid.Substring(pos + m_Addr_ChkBox_Prefix.Length);

				containsKey = addrSelected.Contains(Converter.CastToInt(sourceid));
				if(containsKey)
				{
					addrSelected.Remove(Converter.CastToInt(sourceid));
				}

				SaveStateValue(m_ArrayAddrKeys,addrSelected);
			}
			catch (Exception e)
			{
				objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, e.Message + " in OnDeselectAddrCheckBox().");
			}
			return objResult;
		}

		/// <summary>
		/// If ValidatePageControls fails, the method returns Success and does nothing else.
		/// Otherwise at least one key must be selected, or a localized MustSelectOne error box is
		/// shown.
		/// </summary>
		public Result OnClickSaveAlert()
		{
			Result objResult			= Result.Success;
			int iAcctKey;
			int iIdKey;
			int iAddrKey;
			ArrayList objAcctKeys;
			ArrayList objIdKeys;
			ArrayList objAddrKeys;


			// Validate all controls on the page (calls server-control Validate on
			// each BusObjField through a CompList.Validate() call).
			if(ValidatePageControls())
			{

				objAcctKeys	= (ArrayList)GetStateValue(m_ArrayAccountKeys);
				objIdKeys	= (ArrayList)GetStateValue(m_ArrayIdKeys);
				objAddrKeys = (ArrayList)GetStateValue(m_ArrayAddrKeys);

				if((objAcctKeys.Count > 0) || (objIdKeys.Count > 0) || (objAddrKeys.Count > 0))
				{
					// The same transaction name is passed to BeginTransaction, Commit and Rollback
					// on this provider, so all the alerts are saved or discarded together.
					string sTransactName = "AddAlerts";

					CDBProvider provider = CurrentUser.GetProvider();

					objResult += provider.BeginTransaction(sTransactName);
					if (objResult.IsSuccess)
					{
						// The AccountAlert component holds the form's values, which are validated
						// through CompList, and it is the source that every identity and address
						// alert below copies.
						IAccountAlert objAccountAlert = CompList.GetByID(m_AccountAlert) as IAccountAlert;
						if(objAccountAlert != null)
						{
							if(objAcctKeys.Count > 0)
							{
								// The one component is reused for every account, and only
								// Account.AccountKey changes before each Add. The loop stops at
								// the first failed result, which then triggers the rollback.
								for(int i=0;i<objAcctKeys.Count;i++)
								{
									if(!objResult.IsSuccess)
									{
										break;
									}
									iAcctKey = (int)objAcctKeys[i];
									objAccountAlert.Account.AccountKey = iAcctKey;
									objResult += objAccountAlert.Add();
								}
							}
							if(objIdKeys.Count > 0)
							{
								// A single IdentityAlert component is reused, and Clear runs
								// before each identity so that nothing from the previous iteration
								// remains; the definition's Code, Text and Type are then copied
								// one field at a time.
								IIdentityAlert objIdentityAlert =
									(IIdentityAlert)ServerApplication.NewComponent(
									"Welririx.Resources.IdentityAlert", CurrentUser);

								for(int i=0;i<objIdKeys.Count;i++)
								{
									if(!objResult.IsSuccess)
									{
										break;
									}
									iIdKey = (int)objIdKeys[i];
									((IReadOnlyComponent)objIdentityAlert).Clear();

									objIdentityAlert.Identity.IdentityKey	= iIdKey;
									objIdentityAlert.AlertDefinition.Code	=
										objAccountAlert.AlertDefinition.Code;
									objIdentityAlert.AlertDefinition.Text	=
										objAccountAlert.AlertDefinition.Text;
									objIdentityAlert.AlertDefinition.Type	=
										objAccountAlert.AlertDefinition.Type;
									objIdentityAlert.AlertType				=
										objAccountAlert.AccountAlertType;

									objIdentityAlert.Reason					=
										objAccountAlert.Reason;
									objIdentityAlert.AppendedAlertText		=
										objAccountAlert.AppendedAlertText;
									objIdentityAlert.InitiatedBy			=
										objAccountAlert.InitiatedBy;
									objIdentityAlert.EffectiveDate			=
										objAccountAlert.EffectiveDate;
									objIdentityAlert.ExpireDate				=
										objAccountAlert.ExpireDate;
									objIdentityAlert.Comments				=
										objAccountAlert.Comments;
									
									objResult += objIdentityAlert.AddIdAlert();
								}

							}
							if(objAddrKeys.Count > 0)
							{
								// An AddressAlert component is reused in the same way, but it
								// takes the account alert's AlertDefinition as one assignment
								// rather than field by field.
								IAddressAlert objAddressAlert =
									(IAddressAlert)ServerApplication.NewComponent(
									"Welririx.Property.AddressAlert", CurrentUser);

								for(int i=0;i<objAddrKeys.Count;i++)
								{
									if(!objResult.IsSuccess)
									{
										break;
									}
									iAddrKey = (int)objAddrKeys[i];
									((IReadOnlyComponent)objAddressAlert).Clear();

									objAddressAlert.Address.AddressKey = iAddrKey;
									objAddressAlert.AlertDefinition	=
										objAccountAlert.AlertDefinition;
									objAddressAlert.AlertType	=
										objAccountAlert.AccountAlertType;
									objAddressAlert.Reason	=
										objAccountAlert.Reason;
									objAddressAlert.AppendedAlertText		=
										objAccountAlert.AppendedAlertText;
									objAddressAlert.InitiatedBy			=
										objAccountAlert.InitiatedBy;
									objAddressAlert.EffectiveDate			=
										objAccountAlert.EffectiveDate;
									objAddressAlert.ExpireDate				=
										objAccountAlert.ExpireDate;
									objAddressAlert.Comments				=
										objAccountAlert.Comments;

									objResult += objAddressAlert.AddAddrAlert();
								}
							}
						}
						else
							objResult += new Result(this, ResultCodesApplet.NULLComponentInCompList, ResultSeverity.Error, "Account Alert object is NULL in OnClickEditLogSave().");
						

						// The commit happens only if every Add succeeded, and then the modal
						// closes with "Refresh". Any failure, including a missing AccountAlert
						// component, leads to a rollback, and the window stays open.
						if (objResult.IsSuccess)
						{
							objResult += provider.Commit(sTransactName);
							if (objResult.IsSuccess)
								objResult += CloseModalView(true, "Refresh");
						}
						else
						{
							objResult += provider.Rollback(sTransactName);
						}
					}
				}
				else
				{
					string sMessage = NullDefault.StringDefault;
					objResult += LoadLocalString(ref sMessage, "MustSelectOne");
					if(objResult.IsSuccess)
						objResult += OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.Error, "Add Alert", "", (EventDelegate)null,
							CmdShowMessageBox.MessageBoxButton.Ok);
				}
			}

			// Return completed result
			return objResult;
		}

		/// <summary>
		/// The base CloseModalView is called with true and "Cancel"; this handler saves nothing.
		/// </summary>
		public Result OnCloseCancel()
		{
			Result objResult					= Result.Success;

			// Call the base OnCloseCancel to finish up closing the window
			objResult += base.CloseModalView(true, "Cancel");

			return objResult;
		}

		/// <summary>
		/// The type dropdown is enabled first, so each change starts from an editable state. If the
		/// code is non-empty and LoadByID finds the definition, any type other than Resource or
		/// Billing forces the alert type to General and disables the dropdown; for example, a
		/// Billing definition leaves it editable. An empty code or a definition that is not found
		/// leaves both the type and the dropdown as they were after this reset.
		/// </summary>
		public Result OnAlertDefinitionTextChange()
		{
			Result objResult						= Result.Success;

			// Get the components from the complist
			IAlertDefinition objAlertDefinition	= CompList.GetByID(m_AlertDefinition) as IAlertDefinition;
			IAccountAlert objAcctAlert				= CompList.GetByID(m_AccountAlert) as IAccountAlert;
			
			// First enable the control...
			EnableControl("ddType", true);

			// Check if  this is a valid Alert Definition Text
			if(objAcctAlert.AlertDefinition.Code.Length > 0)
			{
				// this is a valid Alert Definition
				objAlertDefinition.Code = objAcctAlert.AlertDefinition.Code;

				objResult += objAlertDefinition.LoadByID();
				if(objResult.IsSuccess && !objResult.IsNoDataFound)
				{
					if(objAlertDefinition.Type != AlertDefinitionType.Resource && objAlertDefinition.Type != AlertDefinitionType.Billing)
					{
						objAcctAlert.AccountAlertType = AlertType.General;
						EnableControl("ddType", false);
					}
				}
			}

			return objResult;
		}

		#endregion Applet framework methods

		#region Private methods

		/// <summary>
		/// Sets the default controls on the AddAlert applet
		/// </summary>
		private Result SetControlsOnLoad()
		{
			// InitiatedBy defaults to the current user's employee, shown by EmployeeID, and
			// EffectiveDate defaults to DateTime.Now. GetDecoratedName maps each markup ID to the
			// applet's control name, and the date step runs only if the initiator step succeeded.
			Result objResult						= Result.Success;

			// Set up the controls
			if(objResult.IsSuccess)
			{
				IAccountAlert objAccountAlert = CompList.GetByID(m_AccountAlert) as IAccountAlert;
				if(objAccountAlert != null)
				{
					if(objResult.IsSuccess)
					{
						objAccountAlert.InitiatedBy	= CurrentUser.Employee;

						objResult += SetControlValue(GetDecoratedName("ebInitiatedBy"), objAccountAlert.InitiatedBy.EmployeeID);
					}
					if(objResult.IsSuccess)
					{
						objAccountAlert.EffectiveDate	= System.DateTime.Now;

						objResult += SetControlValue(GetDecoratedName("ebEffectiveDate"), objAccountAlert.EffectiveDate);
					}
				}
				else
					objResult += new Result(this, ResultCodesApplet.NULLComponentInCompList, ResultSeverity.Error, "Account Alert component is null in CompList in SetControlsOnLoad");
			}

			return objResult;
		}

		/// <summary>
		/// Fills gaOptions with the account checkbox, followed by one checkbox for each responsible
		/// party and the address checkbox.
		/// </summary>
		private Result SetOptionsArea()
		{
			Result objResult					= Result.Success;
			// This is a direct cast, so an Account entry of the wrong type throws rather than
			// yielding null; only a missing entry reaches the NULLComponentInCompList branch.
			IAccount objAccount					= (IAccount)CompList.GetByID(m_Account);

			if(objAccount != null)
			{
				// To find the group area
				GroupArea gaOptions = (GroupArea)FindControl(GetDecoratedName("gaOptions"));

				if(gaOptions != null)
				{
					// New up a DynamicGUI object
					DynamicGUI objDynGUI				= new DynamicGUI(gaOptions);

					if(objDynGUI != null)
					{
						// Reset the default parent
						objDynGUI.SetToDefaultParent();

							// The sections render in the order account, identity, address, and
							// each later section is skipped once a result fails.
							objResult += RenderAccountBasedOption(objDynGUI, objAccount);
					
						if(objResult.IsSuccess)
							objResult += RenderIdentityBasedOption(objDynGUI, objAccount);

						if(objResult.IsSuccess)
							objResult += RenderAddressBasedOption(objDynGUI, objAccount);
					}
					else
						objResult += new Result(this, ResultCodesApplet.ComponentIsNull, ResultSeverity.Error, "DynamicGUI object is null in SetOptionsArea()");

				}
				else
					objResult += new Result(this, ResultCodesApplet.ControlNotFound, ResultSeverity.Error, "Group Area gaOptions is not found in SetOptionsArea()");
			}
			else
				objResult += new Result(this, ResultCodesApplet.NULLComponentInCompList, ResultSeverity.Error, "Account object is null in CompList in SetOptionsArea()");


			return objResult;
		}

		/// <summary>
		/// The SelectRuleId and DeselectRuleId strings name the handler methods above, so renaming
		/// a handler breaks its checkbox. The checkbox ID carries the AccountKey that
		/// OnSelectAccountCheckBox parses back.
		/// </summary>
		private Result RenderAccountBasedOption(DynamicGUI p_objGUI,IAccount p_Account)
		{
			Result objResult			= Result.Success;
			if(objResult.IsSuccess)
			{
				// Account Based 
				Label lblAcctBased				= new Label();
				lblAcctBased.ID					= "lblAcctBased";
				lblAcctBased.CssClass			= "BoldLabel";
				lblAcctBased.Text				= "Account-Based";
				lblAcctBased.Width				= Unit.Pixel(m_Window_QuarterWidth);
				lblAcctBased.AllowInternalLineBreak = false;
				lblAcctBased.Height				= Unit.Pixel(20);
				objResult += p_objGUI.AddLabel(lblAcctBased,
					DynamicGUI.ControlAlignment.Left, true);
			}
			if(objResult.IsSuccess)
			{
				CheckBox objBoxLabel			= new CheckBox();
				objBoxLabel.ID					= m_Acct_ChkBox_Prefix + p_Account.AccountKey.ToString();
				objBoxLabel.SelectRuleId		= "OnSelectAccountCheckBox";
				objBoxLabel.DeselectRuleId		= "OnDeselectAccountCheckBox";
				objBoxLabel.Width				= Unit.Pixel(m_Window_HalfWidth);

				objBoxLabel.Text				= "Account # " + p_Account.Number;

				objResult += p_objGUI.AddCheckBox(objBoxLabel,
					DynamicGUI.ControlAlignment.Left, true);
			}
			
			return objResult;
		}

		/// <summary>
		/// This loads the responsible-party log for the account. If it is empty, neither the label
		/// nor any checkbox is added. Otherwise each party gets one checkbox whose ID carries its
		/// IdentityKey and whose text is "FirstName LastName".
		/// </summary>
		private Result RenderIdentityBasedOption(DynamicGUI p_objGUI, IAccount p_Account)
		{
			Result objResult		= Result.Success;

			IResponsiblePartyLogCollection objResponsibleParties;
			objResponsibleParties		= (IResponsiblePartyLogCollection)ServerApplication.NewComponent("Welririx.Billing.ResponsiblePartyLogCollection", CurrentUser);
			objResponsibleParties.GetResponsiblePartiesLogForAccount(p_Account.AccountKey);

			if(objResponsibleParties.Count > 0)
			{

				if(objResult.IsSuccess)
				{
					// Identity Based 
					Label lblIdBased				= new Label();
					lblIdBased.ID					= "lblIdBased";
					lblIdBased.CssClass				= "BoldLabel";
					lblIdBased.Text					= "Identity-Based";
					lblIdBased.Width					= Unit.Pixel(m_Window_QuarterWidth);
					objResult += p_objGUI.AddLabel(lblIdBased,
						DynamicGUI.ControlAlignment.Left, true);
				}

				if(objResult.IsSuccess)
				{
					foreach(IResponsiblePartyLog objResponsibleParty in objResponsibleParties)
					{
						if(!objResult.IsSuccess)
						{
							break;
						}
						CheckBox objBoxLabel				= new CheckBox();
						objBoxLabel.ID						= m_Id_ChkBox_Prefix + objResponsibleParty.Identity.IdentityKey.ToString();
						objBoxLabel.Checked					= false;
						objBoxLabel.SelectRuleId			= "OnSelectIdCheckBox";
						objBoxLabel.DeselectRuleId			= "OnDeselectIdCheckBox";
						objBoxLabel.Width					= Unit.Pixel(m_Window_HalfWidth);
						objBoxLabel.Text					= objResponsibleParty.Identity.FirstName + " " + objResponsibleParty.Identity.LastName;
						objResult += p_objGUI.AddCheckBox(objBoxLabel,
							DynamicGUI.ControlAlignment.Left, true);
					}
				}

			}
			return objResult;
		}

		/// <summary>
		/// AsString formats the account's address into sAddress. If that call fails, nothing is
		/// rendered and the failure propagates; an empty string also renders nothing. Otherwise a
		/// label and one full-width checkbox are added, with the AddressKey in the ID and the
		/// address as the text.
		/// </summary>
		private Result RenderAddressBasedOption(DynamicGUI p_objGUI, IAccount p_Account)
		{
			Result objResult				= Result.Success;

			// display only when there is an address available
			string sAddress					= null;

			objResult += p_Account.Address.AsString(ref sAddress);

			if(objResult.IsSuccess)
			{
				if(sAddress.Length > 0)
				{
					if(objResult.IsSuccess)
					{
						// Address Based 
						Label lblAddrBased					= new Label();
						lblAddrBased.ID						= "lblAddrBased";
						lblAddrBased.CssClass				= "BoldLabel";
						lblAddrBased.Text					= "Address-Based";
						lblAddrBased.Width					= Unit.Pixel(m_Window_QuarterWidth);
						objResult += p_objGUI.AddLabel(lblAddrBased,
							DynamicGUI.ControlAlignment.Left, true);
					}

					if(objResult.IsSuccess)
					{
						CheckBox objBoxLabel			= new CheckBox();
						objBoxLabel.ID					= m_Addr_ChkBox_Prefix + p_Account.Address.AddressKey.ToString();
						objBoxLabel.Checked				= false;
						objBoxLabel.SelectRuleId		= "OnSelectAddrCheckBox";
						objBoxLabel.DeselectRuleId		= "OnDeselectAddrCheckBox";
						objBoxLabel.Width				= Unit.Pixel(m_Window_FullWidth);
 
						objBoxLabel.Text				= sAddress;

						objResult += p_objGUI.AddCheckBox(objBoxLabel,
							DynamicGUI.ControlAlignment.Left, true);
					}
				} // end check length of address field
			}
			return objResult;
		}

		#endregion Private methods

		#region Constructors, destructors, and other static members

		/// <summary>
		/// These codes are used by the Result objects that this applet creates for its error cases.
		/// </summary>
		public struct ResultCodesApplet
		{
			public const long	NULLComponentInCompList	= 0;
			public const long	FAILEDOperation			= 1;
			public const long	ControlNotFound			= 2;
			public const long	ComponentIsNull			= 3;

		}
		#endregion
	}
}
