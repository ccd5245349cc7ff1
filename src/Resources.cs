using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;

namespace Welririx.Resources
{
	public enum AlertDefinitionType
	{
		Resource,
		Billing,
		Manual
	}

	/// <summary>
	/// The type of an alert; a new alert starts with None.
	/// </summary>
	public enum AlertType
	{
		None,
		General
	}

	public interface IAlertDefinition
	{
		string				Code	{ get; set; }
		string				Text	{ get; set; }
		AlertDefinitionType	Type	{ get; set; }

		Result LoadByID();
	}

	/// <summary>
	/// The fields that account, identity and address alerts share.
	/// </summary>
	public interface IAlert
	{
		IAlertDefinition	AlertDefinition		{ get; set; }
		string				Reason				{ get; set; }
		string				AppendedAlertText	{ get; set; }
		Employee			InitiatedBy			{ get; set; }
		DateTime			EffectiveDate		{ get; set; }
		DateTime			ExpireDate			{ get; set; }
		string				Comments			{ get; set; }
	}

	public interface IIdentityAlert : IAlert
	{
		int			IdentityAlertKey	{ get; set; }
		Identity	Identity			{ get; }
		AlertType	AlertType			{ get; set; }

		Result LoadByKey();
		Result AddIdAlert();
		Result UpdateIdAlert();
	}

	public class Identity
	{
		public int		IdentityKey	{ get; set; }
		public string	FirstName	{ get; set; }
		public string	LastName	{ get; set; }
	}

	/// <summary>
	/// Codes attached to the Results that the business components raise themselves.
	/// </summary>
	public struct ResultCodesComponent
	{
		public const long	NoDataFound		= 0;
		public const long	FAILEDOperation	= 1;
	}

	/// <summary>
	/// An alert definition, found by its Code.
	/// </summary>
	public class AlertDefinition : BusinessComponent, IAlertDefinition
	{
		public AlertDefinition(User objUser) : base(objUser)
		{
			Clear();
		}

		public string				Code	{ get; set; }
		public string				Text	{ get; set; }
		public AlertDefinitionType	Type	{ get; set; }

		public override void Clear()
		{
			Code	= NullDefault.StringDefault;
			Text	= NullDefault.StringDefault;
			Type	= default(AlertDefinitionType);
		}

		/// <summary>
		/// Loads the Text and Type of the definition whose code is Code; no data found where there
		/// is none.
		/// </summary>
		public Result LoadByID()
		{
			DataRow objRow = GetProvider().Tables["AlertDefinition"].Rows.Find(Code);
			if(objRow == null)
				return new Result(this, ResultCodesComponent.NoDataFound, ResultSeverity.NoDataFound, "There is no alert definition " + Code + ".");

			Text	= (string)objRow["Text"];
			Type	= (AlertDefinitionType)Enum.Parse(typeof(AlertDefinitionType), (string)objRow["Type"]);
			return Result.Success;
		}
	}

	/// <summary>
	/// The fields that account, identity and address alerts share, and how an alert's row holds
	/// them: its own key first, then the key of its target, then these fields.
	/// </summary>
	public abstract class Alert : BusinessComponent, IAlert
	{
		private readonly string m_sTable;

		protected Alert(User objUser, string sTable) : base(objUser)
		{
			m_sTable = sTable;
			Clear();
		}

		public IAlertDefinition	AlertDefinition		{ get; set; }
		public AlertType		AlertType			{ get; set; }
		public string			Reason				{ get; set; }
		public string			AppendedAlertText	{ get; set; }
		public Employee			InitiatedBy			{ get; set; }
		public DateTime			EffectiveDate		{ get; set; }
		public DateTime			ExpireDate			{ get; set; }
		public string			Comments			{ get; set; }

		/// <summary>
		/// The key of the account, identity or address that the alert is on.
		/// </summary>
		protected abstract int TargetKey { get; set; }

		/// <summary>
		/// Sets the shared fields back to a new alert's, with a new definition, so that a definition
		/// that another alert shares is left as it is.
		/// </summary>
		public override void Clear()
		{
			AlertDefinition		= new AlertDefinition(m_objUser);
			AlertType			= default(AlertType);
			Reason				= NullDefault.StringDefault;
			AppendedAlertText	= NullDefault.StringDefault;
			InitiatedBy			= null;
			EffectiveDate		= default(DateTime);
			ExpireDate			= default(DateTime);
			Comments			= NullDefault.StringDefault;
		}

		/// <summary>
		/// Loads the alert with that key, with its definition's Code, Text and Type and its
		/// initiating employee.
		/// </summary>
		protected Result LoadRow(int iKey)
		{
			DataRow objRow = GetProvider().Tables[m_sTable].Rows.Find(iKey);
			if(objRow == null)
				return new Result(this, ResultCodesComponent.NoDataFound, ResultSeverity.NoDataFound, "There is no " + m_sTable + " " + iKey + ".");

			TargetKey				= (int)objRow[1];
			AlertDefinition.Code	= (string)objRow["AlertDefinitionCode"];
			AlertType				= (AlertType)Enum.Parse(typeof(AlertType), (string)objRow["AlertType"]);
			Reason					= (string)objRow["Reason"];
			AppendedAlertText		= (string)objRow["AppendedAlertText"];
			InitiatedBy				= new Employee { EmployeeID = (string)objRow["InitiatedBy"] };
			EffectiveDate			= (DateTime)objRow["EffectiveDate"];
			ExpireDate				= (DateTime)objRow["ExpireDate"];
			Comments				= (string)objRow["Comments"];
			return AlertDefinition.LoadByID();
		}

		/// <summary>
		/// Adds a new row, with the next free key, each time it is called.
		/// </summary>
		protected Result AddRow()
		{
			try
			{
				DataTable objTable	= GetProvider().Tables[m_sTable];
				DataRow objRow		= objTable.NewRow();
				int iKey			= 1;
				foreach(DataRow objOther in objTable.Rows)
					iKey = Math.Max(iKey, (int)objOther[0] + 1);

				objRow[0] = iKey;
				WriteRow(objRow);
				objTable.Rows.Add(objRow);
				return Result.Success;
			}
			catch(Exception e)
			{
				return new Result(this, ResultCodesComponent.FAILEDOperation, ResultSeverity.Error, e.Message + " in adding to " + m_sTable + ".");
			}
		}

		protected Result UpdateRow(int iKey)
		{
			try
			{
				DataRow objRow = GetProvider().Tables[m_sTable].Rows.Find(iKey);
				if(objRow == null)
					return new Result(this, ResultCodesComponent.FAILEDOperation, ResultSeverity.Error, "There is no " + m_sTable + " " + iKey + " to update.");

				WriteRow(objRow);
				return Result.Success;
			}
			catch(Exception e)
			{
				return new Result(this, ResultCodesComponent.FAILEDOperation, ResultSeverity.Error, e.Message + " in updating " + m_sTable + ".");
			}
		}

		private void WriteRow(DataRow objRow)
		{
			objRow[1]						= TargetKey;
			objRow["AlertDefinitionCode"]	= AlertDefinition.Code;
			objRow["AlertType"]				= AlertType.ToString();
			objRow["Reason"]				= Reason;
			objRow["AppendedAlertText"]		= AppendedAlertText;
			objRow["InitiatedBy"]			= InitiatedBy.EmployeeID;
			objRow["EffectiveDate"]			= EffectiveDate;
			objRow["ExpireDate"]			= ExpireDate;
			objRow["Comments"]				= Comments;
		}
	}

	public class IdentityAlert : Alert, IIdentityAlert
	{
		public IdentityAlert(User objUser) : base(objUser, "IdentityAlert") {}

		public int		IdentityAlertKey	{ get; set; }
		public Identity	Identity			{ get; private set; }

		protected override int TargetKey
		{
			get { return Identity.IdentityKey; }
			set { Identity.IdentityKey = value; }
		}

		public override void Clear()
		{
			base.Clear();
			IdentityAlertKey	= NullDefault.IntDefault;
			Identity			= new Identity();
		}

		public Result LoadByKey() { return LoadRow(IdentityAlertKey); }

		public Result AddIdAlert() { return AddRow(); }

		public Result UpdateIdAlert() { return UpdateRow(IdentityAlertKey); }
	}
}
