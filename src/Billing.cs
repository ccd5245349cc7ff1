using System.Collections;
using Welririx.Core;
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
}
