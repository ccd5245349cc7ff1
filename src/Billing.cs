/*
 * Reads accounts, their addresses and their responsible parties from the signed-in user's provider
 * tables, and adds, loads and updates account alerts through the shared Alert row logic. Each
 * component starts from Clear, which its constructor calls. A load or fill method then replaces
 * its fields from rows found by key. AccountAlert keeps its target as a child Account whose key
 * TargetKey reads and writes, so loading an alert sets that account key but does not load the
 * account itself.
 */
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.Property;
using Welririx.Resources;

namespace Welririx.Billing
{
	public interface IAccount
	{
		int		AccountKey	{ get; set; }
		string	Number		{ get; }
		Address	Address		{ get; }

		Result LoadByKey();
	}

	public interface IAccountAlert : IAlert
	{
		int			AccountAlertKey		{ get; set; }
		IAccount	Account				{ get; }
		AlertType	AccountAlertType	{ get; set; }

		Result LoadByKey();
		Result Add();
		Result Update();
	}

	/// <summary>
	/// The responsible parties of an account, each an IResponsiblePartyLog.
	/// </summary>
	public interface IResponsiblePartyLogCollection : IEnumerable
	{
		int Count { get; }

		Result GetResponsiblePartiesLogForAccount(int iAccountKey);
	}

	public interface IResponsiblePartyLog
	{
		Identity Identity { get; }
	}

	public class Account : BusinessComponent, IAccount
	{
		public Account(User objUser) : base(objUser)
		{
			Clear();
		}

		public int		AccountKey	{ get; set; }
		public string	Number		{ get; private set; }
		public Address	Address		{ get; private set; }

		public override void Clear()
		{
			AccountKey	= NullDefault.IntDefault;
			Number		= NullDefault.StringDefault;
			Address		= new Address();
		}

		/// <summary>
		/// Loads the account whose key is AccountKey, with its address where it has one.
		/// </summary>
		public Result LoadByKey()
		{
			// AccountKey must be set first. A missing row gives a NoDataFound result, which
			// Result.IsSuccess still counts as a success, and leaves Number and Address as they
			// were.
			DataRow objRow = GetProvider().Tables["Account"].Rows.Find(AccountKey);
			if(objRow == null)
				return new Result(this, ResultCodesComponent.NoDataFound, ResultSeverity.NoDataFound, "There is no account " + AccountKey + ".");

			Number	= (string)objRow["Number"];
			// A fresh Address replaces the old one, so an account without an AddressKey loads with
			// key 0 and a null street and city rather than keeping the previous account's address.
			Address	= new Address();
			if(!objRow.IsNull("AddressKey"))
			{
				DataRow objAddress	= GetProvider().Tables["Address"].Rows.Find(objRow["AddressKey"]);
				Address.AddressKey	= (int)objAddress["AddressKey"];
				Address.Street		= (string)objAddress["Street"];
				Address.City		= (string)objAddress["City"];
			}
			return Result.Success;
		}
	}

	public class AccountAlert : Alert, IAccountAlert
	{
		public AccountAlert(User objUser) : base(objUser, "AccountAlert") {}

		public int		AccountAlertKey	{ get; set; }
		public IAccount	Account			{ get; private set; }

		public AlertType AccountAlertType
		{
			get { return AlertType; }
			set { AlertType = value; }
		}

		/// <summary>
		/// Alert's LoadRow and WriteRow move column 1 of the alert row through this property; for
		/// example, loading alert 2 from the test data sets Account.AccountKey to 1.
		/// </summary>
		protected override int TargetKey
		{
			get { return Account.AccountKey; }
			set { Account.AccountKey = value; }
		}

		/// <summary>
		/// Alert's constructor calls this override before this class's constructor body runs, so
		/// Account already exists when construction ends.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			AccountAlertKey	= NullDefault.IntDefault;
			Account			= new Account(m_objUser);
		}

		public Result LoadByKey() { return LoadRow(AccountAlertKey); }

		/// <summary>
		/// Adds a new alert each call, so one component serves every account that is picked.
		/// </summary>
		public Result Add() { return AddRow(); }

		/// <summary>
		/// A missing row here is an Error result, unlike LoadByKey's NoDataFound.
		/// </summary>
		public Result Update() { return UpdateRow(AccountAlertKey); }
	}

	public class ResponsiblePartyLog : IResponsiblePartyLog
	{
		public Identity Identity { get; set; }
	}

	public class ResponsiblePartyLogCollection : BusinessComponent, IResponsiblePartyLogCollection
	{
		private ArrayList m_arLogs;

		public ResponsiblePartyLogCollection(User objUser) : base(objUser)
		{
			Clear();
		}

		public int Count { get { return m_arLogs.Count; } }

		public IEnumerator GetEnumerator() { return m_arLogs.GetEnumerator(); }

		public override void Clear()
		{
			m_arLogs = new ArrayList();
		}

		/// <summary>
		/// Fills the collection with the responsible parties of the account, each with its identity.
		/// </summary>
		public Result GetResponsiblePartiesLogForAccount(int iAccountKey)
		{
			// Clearing first means a second call replaces the entries rather than appending to
			// them. An account with no parties gives an empty collection and still a success.
			Clear();
			foreach(DataRow objRow in GetProvider().Tables["ResponsiblePartyLog"].Rows)
			{
				if((int)objRow["AccountKey"] == iAccountKey)
				{
					// Each match copies the identity row into a new Identity; in the test data,
					// account 1 yields one entry, identity 5, Ada Byron.
					DataRow objIdentity = GetProvider().Tables["Identity"].Rows.Find(objRow["IdentityKey"]);
					m_arLogs.Add(new ResponsiblePartyLog { Identity = new Identity {
						IdentityKey	= (int)objIdentity["IdentityKey"],
						FirstName	= (string)objIdentity["FirstName"],
						LastName	= (string)objIdentity["LastName"] } });
				}
			}
			return Result.Success;
		}
	}
}
