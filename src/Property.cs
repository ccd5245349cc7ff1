/*
 * Holds an address and an alert raised on it; AddressAlert only adds rows, filing its target under
 * the address key through TargetKey.
 */
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.Resources;

namespace Welririx.Property
{
	public interface IAddressAlert : IAlert
	{
		Address		Address		{ get; }
		AlertType	AlertType	{ get; set; }

		Result AddAddrAlert();
	}

	public class Address
	{
		public int		AddressKey	{ get; set; }
		public string	Street		{ get; internal set; }
		public string	City		{ get; internal set; }

		/// <summary>
		/// The address on one line; empty where there is none.
		/// </summary>
		public Result AsString(ref string sAddress)
		{
			// Trimming commas and spaces drops a missing part: "1 Main St" and "Town" give "1 Main
			// St, Town", a null street with "Town" gives "Town", and both null give an empty
			// string.
			sAddress = (Street + ", " + City).Trim(',', ' ');
			return Result.Success;
		}
	}

	public class AddressAlert : Alert, IAddressAlert
	{
		public AddressAlert(User objUser) : base(objUser, "AddressAlert") {}

		public Address Address { get; private set; }

		protected override int TargetKey
		{
			get { return Address.AddressKey; }
			set { Address.AddressKey = value; }
		}

		public override void Clear()
		{
			base.Clear();
			Address = new Address();
		}

		public Result AddAddrAlert() { return AddRow(); }
	}
}
