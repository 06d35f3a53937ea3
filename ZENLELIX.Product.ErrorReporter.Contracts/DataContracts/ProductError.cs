/*
 * Holds one product error report as a WCF data contract: product identity and version, environment
 * versions, user and company, the error text with its SQL statement and stack trace, when it
 * occurred and whether it has been reviewed. Every property is a DataMember backed by a private
 * field with no checks, so values cross serialization exactly as set, nulls included.
 */
using System;
using System.Runtime.Serialization;

namespace ZENLELIX.Product.ErrorReporter.Contracts.DataContracts
{
	[DataContract]
	public class ProductError
	{
		/// <summary>
		/// Nullable, so a report can travel with no ID at all, while ProductID below, a plain int,
		/// reads 0 when never set.
		/// </summary>
		private Nullable<int> m_intID;

		[DataMember]
		public Nullable<int> ID
		{
			get { return m_intID; }
			set { m_intID = value; }
		}
		private int m_intProductID;

		[DataMember]
		public int ProductID
		{
			get { return m_intProductID; }
			set { m_intProductID = value; }
		}
		private string m_strProductName;

		[DataMember]
		public string ProductName
		{
			get { return m_strProductName; }
			set { m_strProductName = value; }
		}
		private string m_strProductVersion;

		[DataMember]
		public string ProductVersion
		{
			get { return m_strProductVersion; }
			set { m_strProductVersion = value; }
		}
		private string m_strIMISVersion;

		[DataMember]
		public string IMISVersion
		{
			get { return m_strIMISVersion; }
			set { m_strIMISVersion = value; }
		}
		private string m_strDBVersion;

		[DataMember]
		public string DBVersion
		{
			get { return m_strDBVersion; }
			set { m_strDBVersion = value; }
		}
		private string m_strOSVersion;

		[DataMember]
		public string OSVersion
		{
			get { return m_strOSVersion; }
			set { m_strOSVersion = value; }
		}
		private string m_strLoginUser;

		[DataMember]
		public string LoginUser
		{
			get { return m_strLoginUser; }
			set { m_strLoginUser = value; }
		}
		private string m_strCompany;

		[DataMember]
		public string Company
		{
			get { return m_strCompany; }
			set { m_strCompany = value; }
		}
		private string m_strErrorMessage;

		[DataMember]
		public string ErrorMessage
		{
			get { return m_strErrorMessage; }
			set { m_strErrorMessage = value; }
		}
		private string m_strConnectionString;

		[DataMember]
		public string ConnectionString
		{
			get { return m_strConnectionString; }
			set { m_strConnectionString = value; }
		}
		private string m_strSqlStatement;

		[DataMember]
		public string SqlStatement
		{
			get { return m_strSqlStatement; }
			set { m_strSqlStatement = value; }
		}
		private string m_strStackTrace;

		[DataMember]
		public string StackTrace
		{
			get { return m_strStackTrace; }
			set { m_strStackTrace = value; }
		}
		/// <summary>
		/// A value type, so if never set it is serialized as DateTime.MinValue rather than left
		/// out.
		/// </summary>
		private DateTime m_dtmErrorTime;

		[DataMember]
		public DateTime ErrorTime
		{
			get { return m_dtmErrorTime; }
			set { m_dtmErrorTime = value; }
		}
		/// <summary>
		/// Reads false on a newly built instance until set.
		/// </summary>
		private bool m_blnReviewed;

		[DataMember]
		public bool Reviewed
		{
			get { return m_blnReviewed; }
			set { m_blnReviewed = value; }
		}
	}
}
