using Welririx.Core;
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
		public int AddressKey { get; set; }

		/// <summary>
		/// The address on one line; empty where there is none.
		/// </summary>
		public Result AsString(ref string sAddress)
		{
			sAddress = NullDefault.StringDefault;
			return Result.Success;
		}
	}
}
