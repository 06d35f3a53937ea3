/*
 * Declares the WCF operations: ReportError sends a ProductError and returns an int,
 * GetProductErrors returns errors for a string filter; strDebugMsg travels both ways.
 */
using System.Collections.Generic;
using System.ServiceModel;
using ZENLELIX.Product.ErrorReporter.Contracts.DataContracts;

namespace ZENLELIX.Product.ErrorReporter.Contracts.ServiceContracts
{
	[ServiceContract]
	public interface IErrorReporterService
	{
		[OperationContract]
		int ReportError(ProductError error,ref string strDebugMsg);

		[OperationContract]
		List<ProductError> GetProductErrors(string strFilter, ref string strDebugMsg);
	}
}
