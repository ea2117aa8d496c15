/*
 * Exception for failed conversions; its message always begins with the fixed default text, and the
 * parameterless constructor appends nothing.
 */
using System;

namespace Syncfusion.XlsIORenderer
{
	internal class ExcelToPDFConverterException : System.ApplicationException
	{
		// default message
		private const String DefaultMessage = "Can't convert the Excel file to an PDF document.\n";

		public ExcelToPDFConverterException()
			: this(string.Empty)
		{ }

		public ExcelToPDFConverterException(String message)
			: base(DefaultMessage + message)
		{ }
	}
}
