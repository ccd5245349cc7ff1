using System;
using Welririx.Core;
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
}
