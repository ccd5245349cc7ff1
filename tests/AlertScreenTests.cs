/*
 * Drives the add screen and the two edit screens through OpenView, RaiseRule and ClickCheckBox,
 * then checks the window, control text and enabled state, page commands and alert rows. Rows are
 * counted in two ways. The user's own provider includes changes that are not yet committed or
 * rolled back. A new CDBProvider on the file sees only what a commit wrote.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Billing;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.Resources;
using Welririx.UI.Web;
using Xunit;

/// <summary>
/// The jobs of the three alert screens, each run through its applet as the desktop runs it, on a
/// small data file: account 1 with identity 5 and address 3, account 2 with neither; definitions
/// MAN (Manual) and BILL (Billing); alerts 1 (MAN) and 2 (BILL) on account 1 and on identity 5.
/// </summary>
public class AlertScreenTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own temporary file and sees
	/// no other test's commits.
	/// </summary>
	private readonly string	m_sDataFile	= Path.GetTempFileName();
	private readonly User	m_objUser;

	public AlertScreenTests()
	{
		File.WriteAllText(m_sDataFile, "<Alerts>"
			+ "<Address><AddressKey>3</AddressKey><Street>1 Main St</Street><City>Town</City></Address>"
			+ "<Account><AccountKey>1</AccountKey><Number>A1</Number><AddressKey>3</AddressKey></Account>"
			+ "<Account><AccountKey>2</AccountKey><Number>A2</Number></Account>"
			+ "<Identity><IdentityKey>5</IdentityKey><FirstName>Ada</FirstName><LastName>Byron</LastName></Identity>"
			+ "<ResponsiblePartyLog><AccountKey>1</AccountKey><IdentityKey>5</IdentityKey></ResponsiblePartyLog>"
			+ "<AlertDefinition><Code>MAN</Code><Text>Manual</Text><Type>Manual</Type></AlertDefinition>"
			+ "<AlertDefinition><Code>BILL</Code><Text>Billing</Text><Type>Billing</Type></AlertDefinition>"
			+ AlertRow("AccountAlert", 1, "AccountKey", 1, "MAN") + AlertRow("AccountAlert", 2, "AccountKey", 1, "BILL")
			+ AlertRow("IdentityAlert", 1, "IdentityKey", 5, "MAN") + AlertRow("IdentityAlert", 2, "IdentityKey", 5, "BILL")
			+ "</Alerts>");
		m_objUser = new User(new CDBProvider(m_sDataFile), "E7");
	}

	public void Dispose()
	{
		File.Delete(m_sDataFile);
	}

	private static string AlertRow(string sTable, int iKey, string sTarget, int iTarget, string sCode)
	{
		// Every generated alert has type None, reason Old and initiator E1, with empty appended
		// text and comments; for example, ("AccountAlert", 2, "AccountKey", 1, "BILL") gives alert
		// 2 on account 1 with definition BILL.
		return "<" + sTable + "><" + sTable + "Key>" + iKey + "</" + sTable + "Key><" + sTarget + ">" + iTarget + "</" + sTarget + ">"
			+ "<AlertDefinitionCode>" + sCode + "</AlertDefinitionCode><AlertType>None</AlertType><Reason>Old</Reason><AppendedAlertText />"
			+ "<InitiatedBy>E1</InitiatedBy><EffectiveDate>2026-01-01T00:00:00</EffectiveDate><ExpireDate>2027-01-01T00:00:00</ExpireDate>"
			+ "<Comments /></" + sTable + ">";
	}

	/// <summary>
	/// Signs the applet in, then opens it on the key as its parent does.
	/// </summary>
	private ChildVisualApplet Open(ChildVisualApplet objApplet, int iKey)
	{
		// For the add screen the key is an account key; for the edit screens it is an alert key,
		// as the tests below pass them.
		Assert.True(objApplet.OpenView(m_objUser, iKey).IsSuccess);
		return objApplet;
	}

	private static IAlert Alert(ChildVisualApplet objApplet)
	{
		// The Hashtable gives null for an unknown ID, so ?? falls through to IdentityAlert when
		// there is no AccountAlert component.
		return (IAlert)(objApplet.CompList.GetByID("AccountAlert") ?? objApplet.CompList.GetByID("IdentityAlert"));
	}

	private static string Text(ChildVisualApplet objApplet, string sID)
	{
		Control objControl = objApplet.Page.FindControl(sID);
		// A CheckBox is read through its own Text property; any other control must be an
		// ITextControl or the cast throws.
		return objControl is CheckBox ? ((CheckBox)objControl).Text : ((ITextControl)objControl).Text;
	}

	private static bool Enabled(ChildVisualApplet objApplet, string sID)
	{
		return ((WebControl)objApplet.Page.FindControl(sID)).Enabled;
	}

	/// <summary>
	/// The rows of a table as the data file holds them now.
	/// </summary>
	private int SavedRows(string sTable)
	{
		// A new provider on the file sees only committed rows, so rows that a save rolled back or
		// never committed are not counted.
		return new CDBProvider(m_sDataFile).Tables[sTable].Rows.Count;
	}

	[Fact]
	public void AddOpensWithTheAccountsTargetsAndDefaults()
	{
		// Account 1 gives a checkbox each for the account, its responsible-party identity 5 and
		// its address 3. Each ID is a prefix plus the key, and the address text is as
		// Address.AsString writes it.
		ChildVisualApplet objAdd = Open(new AddAlertApplet(), 1);

		Assert.Equal("open ~/Billing/AddAlert.aspx 650 x 686 \"Add Alert\"", objAdd.Window.ToString());
		Assert.Equal("Account # A1", Text(objAdd, "acct_ChkBox_1"));
		Assert.Equal("Ada Byron", Text(objAdd, "id_ChkBox_5"));
		Assert.Equal("1 Main St, Town", Text(objAdd, "addr_ChkBox_3"));
		Assert.Equal("E7", Text(objAdd, "ebInitiatedBy"));
		Assert.True((DateTime.Now - Alert(objAdd).EffectiveDate).TotalMinutes < 1);
		Assert.NotEmpty(Text(objAdd, "ebEffectiveDate"));

		// Account 2 has no address and no responsible party, so the options area holds only two
		// controls, the second being the account checkbox.
		ControlCollection objBareOptions = Open(new AddAlertApplet(), 2).Page.FindControl("gaOptions").Controls;
		Assert.Equal(2, objBareOptions.Count);
		Assert.Equal("acct_ChkBox_2", objBareOptions[1].ID);
	}

	[Fact]
	public void AddKeepsWhatIsPickedAndRejectsASourceThatIsNoCheckBox()
	{
		ChildVisualApplet objAdd = Open(new AddAlertApplet(), 1);
		Alert(objAdd).AlertDefinition.Code = "BILL";

		// Two clicks on the identity checkbox toggle it back, and the counts below show that only
		// the account alert was saved.
		Assert.True(objAdd.ClickCheckBox("acct_ChkBox_1").IsSuccess);
		Assert.True(objAdd.ClickCheckBox("id_ChkBox_5").IsSuccess);
		Assert.True(objAdd.ClickCheckBox("id_ChkBox_5").IsSuccess);
		// The select rule, raised from an edit box rather than an address checkbox, is expected to
		// fail.
		Assert.False(objAdd.RaiseRule("OnSelectAddrCheckBox", "ebReason").IsSuccess);
		Assert.True(objAdd.RaiseRule("OnClickSaveAlert", null).IsSuccess);

		Assert.Equal(3, SavedRows("AccountAlert"));
		Assert.Equal(2, SavedRows("IdentityAlert"));
		Assert.Equal(0, SavedRows("AddressAlert"));
	}

	/// <summary>
	/// MAN has type Manual and BILL has type Billing, while the empty code finds no definition. A
	/// Manual definition is expected to set the type to General and lock it; the others leave it
	/// None and editable.
	/// </summary>
	[Theory]
	[InlineData("MAN", AlertType.General, false)]
	[InlineData("BILL", AlertType.None, true)]
	[InlineData("", AlertType.None, true)]
	public void AddDefinitionChangeLocksTheTypeOfAnyButResourceAndBilling(string sCode, AlertType eType, bool bTypeEnabled)
	{
		ChildVisualApplet objAdd = Open(new AddAlertApplet(), 1);
		Alert(objAdd).AlertDefinition.Code = sCode;

		Assert.True(objAdd.RaiseRule("OnAlertDefinitionTextChange", "ebAlertDefinition").IsSuccess);

		Assert.Equal(eType, ((IAccountAlert)Alert(objAdd)).AccountAlertType);
		Assert.Equal(bTypeEnabled, Enabled(objAdd, "ddType"));
	}

	[Fact]
	public void AddSavesAnAlertForEachPickedTargetInOneCommit()
	{
		ChildVisualApplet objAdd = Open(new AddAlertApplet(), 1);
		Alert(objAdd).AlertDefinition.Code = "BILL";
		Alert(objAdd).Reason = "New";
		objAdd.ClickCheckBox("acct_ChkBox_1");
		objAdd.ClickCheckBox("id_ChkBox_5");
		objAdd.ClickCheckBox("addr_ChkBox_3");

		Assert.True(objAdd.RaiseRule("OnClickSaveAlert", null).IsSuccess);

		Assert.Equal("Refresh", objAdd.Window.CloseValue);
		CDBProvider objSaved = new CDBProvider(m_sDataFile);
		foreach(string sTable in new[] { "AccountAlert", "IdentityAlert", "AddressAlert" })
		{
			// New rows go at the end, so the last row of each table is the one this save added.
			System.Data.DataRow objRow = objSaved.Tables[sTable].Rows[objSaved.Tables[sTable].Rows.Count - 1];
			Assert.Equal(new object[] { "BILL", "New", "E7" }, new[] { objRow["AlertDefinitionCode"], objRow["Reason"], objRow["InitiatedBy"] });
		}
		Assert.Equal(3, objSaved.Tables["AddressAlert"].Rows[0]["AddressKey"]);
	}

	[Fact]
	public void AddWithNothingPickedShowsTheMessageAndSavesNothing()
	{
		ChildVisualApplet objAdd = Open(new AddAlertApplet(), 1);

		Assert.True(objAdd.RaiseRule("OnClickSaveAlert", null).IsSuccess);

		Assert.Equal("MessageBox Error \"Add Alert\": Select at least one account, identity or address for the alert. [Ok]",
			objAdd.Page.Commands[0].ToString());
		Assert.Null(objAdd.Window.CloseValue);
	}

	[Fact]
	public void AddRollsBackEveryAlertOfASaveWhenOneFails()
	{
		ChildVisualApplet objAdd = Open(new AddAlertApplet(), 1);
		Alert(objAdd).AlertDefinition.Code = "BILL";
		objAdd.ClickCheckBox("acct_ChkBox_1");
		// The rule is raised directly with a source ID naming identity 99, which has neither a
		// control nor a row, and the save is expected to fail on it.
		objAdd.RaiseRule("OnSelectIdCheckBox", "id_ChkBox_99");

		Assert.False(objAdd.RaiseRule("OnClickSaveAlert", null).IsSuccess);
		Assert.Null(objAdd.Window.CloseValue);
		// The user's provider still holds two account alerts, so nothing from the failed save
		// remains in memory.
		Assert.Equal(2, m_objUser.GetProvider().Tables["AccountAlert"].Rows.Count);

		objAdd.RaiseRule("OnDeselectIdCheckBox", "id_ChkBox_99");
		Assert.True(objAdd.RaiseRule("OnClickSaveAlert", null).IsSuccess);
		Assert.Equal(3, SavedRows("AccountAlert"));
	}

	[Theory]
	[InlineData(typeof(AddAlertApplet))]
	[InlineData(typeof(EditAccountAlertApplet))]
	[InlineData(typeof(EditIdentityAlertApplet))]
	public void CancelClosesTheScreen(Type tApplet)
	{
		ChildVisualApplet objApplet = Open((ChildVisualApplet)Activator.CreateInstance(tApplet), 1);

		Assert.True(objApplet.RaiseRule("OnCloseCancel", null).IsSuccess);

		Assert.Equal("Cancel", objApplet.Window.CloseValue);
	}

	[Theory]
	[InlineData(typeof(EditAccountAlertApplet), "EditAccountAlert.aspx", "Edit Account Alert")]
	[InlineData(typeof(EditIdentityAlertApplet), "EditIdentityAlert.aspx", "Edit Identity Alert")]
	public void EditOpensWithTheTypeEditableOnlyForAManualDefinition(Type tApplet, string sPage, string sTitle)
	{
		// Alert 1 uses MAN (Manual) and alert 2 uses BILL (Billing). Only the manual one is
		// expected to leave ddType enabled and send a SetFocus on it, the reverse of the add
		// screen's definition-change rule.
		ChildVisualApplet objManual = Open((ChildVisualApplet)Activator.CreateInstance(tApplet), 1);
		ChildVisualApplet objBilling = Open((ChildVisualApplet)Activator.CreateInstance(tApplet), 2);

		Assert.Equal("open ~/Billing/" + sPage + " 670 x 596 \"" + sTitle + "\"", objManual.Window.ToString());
		Assert.Equal("Old", Alert(objManual).Reason);
		Assert.True(Enabled(objManual, "ddType"));
		Assert.Equal("SetFocus ddType", objManual.Page.Commands[0].ToString());
		Assert.False(Enabled(objBilling, "ddType"));
		Assert.Empty(objBilling.Page.Commands);
	}

	[Theory]
	[InlineData(typeof(EditAccountAlertApplet), "AccountAlert")]
	[InlineData(typeof(EditIdentityAlertApplet), "IdentityAlert")]
	public void EditSavesTheAlert(Type tApplet, string sTable)
	{
		ChildVisualApplet objEdit = Open((ChildVisualApplet)Activator.CreateInstance(tApplet), 2);
		Alert(objEdit).Reason = "Changed";

		Assert.True(objEdit.RaiseRule("OnClickSaveAlert", null).IsSuccess);

		Assert.Equal("Refresh", objEdit.Window.CloseValue);
		Assert.Equal("Changed", new CDBProvider(m_sDataFile).Tables[sTable].Rows.Find(2)["Reason"]);
		// The count stays at two, so the save updated alert 2 in place rather than adding a row.
		Assert.Equal(2, SavedRows(sTable));
	}

	[Theory]
	[InlineData(typeof(AddAlertApplet))]
	[InlineData(typeof(EditAccountAlertApplet))]
	[InlineData(typeof(EditIdentityAlertApplet))]
	public void SaveFailsWhileAnotherTransactionIsOpenAndLeavesThatOneOpen(Type tApplet)
	{
		ChildVisualApplet objApplet = Open((ChildVisualApplet)Activator.CreateInstance(tApplet), 1);
		objApplet.ClickCheckBox("acct_ChkBox_1");
		Alert(objApplet).AlertDefinition.Code = "BILL";
		Assert.True(m_objUser.GetProvider().BeginTransaction("Other").IsSuccess);

		Assert.False(objApplet.RaiseRule("OnClickSaveAlert", null).IsSuccess);

		Assert.Null(objApplet.Window.CloseValue);
		Assert.Equal(2, SavedRows("AccountAlert"));
		// Rolling back Other succeeds only if the failed save left that transaction open, and the
		// Commit that follows fails because no transaction remains.
		Assert.True(m_objUser.GetProvider().Rollback("Other").IsSuccess);
		Assert.False(m_objUser.GetProvider().Commit("Other").IsSuccess);
	}
}
