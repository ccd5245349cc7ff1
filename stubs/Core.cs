// Stand-in for the application platform, which is not here: its results, defaults, conversions,
// component creation and signed-in user, with only the members that the applets and components
// call.
using System;
using System.Collections;
using System.Globalization;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;

namespace Welririx.Core
{
	/// <summary>
	/// How bad one part of a Result is. A Result is a success while it holds no Error or Severe
	/// part; NoDataFound marks a success that found nothing.
	/// </summary>
	public enum ResultSeverity
	{
		NoDataFound,
		Error,
		Severe
	}

	/// <summary>
	/// The outcome of an operation: the parts that it and the operations that were added to it
	/// reported, each with its source, code, severity and message.
	/// </summary>
	public class Result
	{
		private readonly ArrayList m_arSeverities	= new ArrayList();
		private readonly ArrayList m_arMessages		= new ArrayList();

		private Result() {}

		public Result(object objSource, long lCode, ResultSeverity eSeverity, string sMessage)
		{
			m_arSeverities.Add(eSeverity);
			m_arMessages.Add(eSeverity + " " + lCode + " (" + (objSource == null ? "" : objSource.GetType().Name) + "): " + sMessage);
		}

		/// <summary>
		/// A new result with no parts.
		/// </summary>
		public static Result Success { get { return new Result(); } }

		public static Result operator +(Result objLeft, Result objRight)
		{
			Result objResult = new Result();
			foreach(Result objPart in new Result[] { objLeft, objRight })
			{
				objResult.m_arSeverities.AddRange(objPart.m_arSeverities);
				objResult.m_arMessages.AddRange(objPart.m_arMessages);
			}
			return objResult;
		}

		public bool IsSuccess
		{
			get { return !m_arSeverities.Contains(ResultSeverity.Error) && !m_arSeverities.Contains(ResultSeverity.Severe); }
		}

		public bool IsNoDataFound { get { return m_arSeverities.Contains(ResultSeverity.NoDataFound); } }

		/// <summary>
		/// The parts' messages, one a line, for the host to show.
		/// </summary>
		public override string ToString()
		{
			return string.Join(Environment.NewLine, (string[])m_arMessages.ToArray(typeof(string)));
		}
	}

	/// <summary>
	/// The values that stand for "not set".
	/// </summary>
	public static class NullDefault
	{
		public const int	IntDefault		= int.MinValue;
		public const string	StringDefault	= "";
	}

	public static class Converter
	{
		/// <summary>
		/// The integer that the text spells; throws on text that is not one.
		/// </summary>
		public static int CastToInt(string sValue)
		{
			return int.Parse(sValue, CultureInfo.InvariantCulture);
		}
	}
}

namespace Welririx.Core.Business
{
	/// <summary>
	/// A business component: the provider of the user that it was created for, and Clear, which
	/// sets it back to a new component's values.
	/// </summary>
	public interface IReadOnlyComponent
	{
		CDBProvider GetProvider();
		void Clear();
	}

	/// <summary>
	/// The base of a business component: it keeps the user that it was created for.
	/// </summary>
	public abstract class BusinessComponent : IReadOnlyComponent
	{
		protected readonly User m_objUser;

		protected BusinessComponent(User objUser)
		{
			m_objUser = objUser;
		}

		public CDBProvider GetProvider() { return m_objUser.GetProvider(); }

		public abstract void Clear();
	}
}

namespace Welririx.Core.Security
{
	public class Employee
	{
		public string EmployeeID { get; set; }
	}

	/// <summary>
	/// The signed-in user: the employee and the database that the user works on.
	/// </summary>
	public class User : IReadOnlyComponent
	{
		private readonly CDBProvider m_objProvider;

		public User(CDBProvider objProvider, string sEmployeeID)
		{
			m_objProvider	= objProvider;
			Employee		= new Employee { EmployeeID = sEmployeeID };
		}

		public Employee Employee { get; private set; }

		public CDBProvider GetProvider() { return m_objProvider; }

		/// <summary>
		/// A user holds nothing that a clear would set back.
		/// </summary>
		public void Clear() {}
	}
}

namespace Welririx.Core.Services
{
	public static class ServerApplication
	{
		/// <summary>
		/// Creates the component class whose full name is the moniker, for that user.
		/// </summary>
		public static IReadOnlyComponent NewComponent(string sMoniker, User objUser)
		{
			return (IReadOnlyComponent)Activator.CreateInstance(Type.GetType(sMoniker, true), objUser);
		}
	}
}
