// Stand-in for the application platform's database provider, which is not here: a System.Data
// DataSet read from the schema that is embedded in this assembly and from a data file, with one
// named transaction at a time.
using System.Data;
using System.IO;
using Welririx.Core;

namespace Welririx.Core.Data
{
	public class CDBProvider
	{
		private readonly DataSet	m_objData		= new DataSet();
		private readonly string		m_sDataFile;
		private string				m_sTransaction;

		/// <summary>
		/// Reads the schema, then the data file; its rows are accepted, so a rollback keeps them.
		/// </summary>
		public CDBProvider(string sDataFile)
		{
			m_sDataFile = sDataFile;
			using(Stream objSchema = typeof(CDBProvider).Assembly.GetManifestResourceStream("Alerts.xsd"))
				m_objData.ReadXmlSchema(objSchema);
			m_objData.ReadXml(sDataFile, XmlReadMode.IgnoreSchema);
			m_objData.AcceptChanges();
		}

		public DataTableCollection Tables { get { return m_objData.Tables; } }

		public Result BeginTransaction(string sName)
		{
			if(m_sTransaction != null)
				return new Result(this, 0, ResultSeverity.Error, "Transaction " + m_sTransaction + " is already open.");
			m_sTransaction = sName;
			return Result.Success;
		}

		/// <summary>
		/// Accepts the changes and writes the data file back.
		/// </summary>
		public Result Commit(string sName)
		{
			Result objResult = EndTransaction(sName);
			if(objResult.IsSuccess)
			{
				m_objData.AcceptChanges();
				m_objData.WriteXml(m_sDataFile);
			}
			return objResult;
		}

		public Result Rollback(string sName)
		{
			Result objResult = EndTransaction(sName);
			if(objResult.IsSuccess)
				m_objData.RejectChanges();
			return objResult;
		}

		private Result EndTransaction(string sName)
		{
			if(sName != m_sTransaction)
				return new Result(this, 1, ResultSeverity.Error, "Transaction " + sName + " is not the open one.");
			m_sTransaction = null;
			return Result.Success;
		}
	}
}
