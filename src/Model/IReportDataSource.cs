using System;
using System.Collections.Generic;

namespace BrineMex.Model
{
	/// <summary>
	/// The well's data, handed in by the caller of the library.
	/// </summary>
	public interface IReportDataSource
	{
		/// <summary>
		/// The rig samples of [begin, end), in time order.
		/// </summary>
		IEnumerable<DataSaubReport> GetDataSaubItems(DateTime begin, DateTime end);
		/// <summary>
		/// The event log entries of the period.
		/// </summary>
		IEnumerable<MessageReport> GetMessages(DateTime begin, DateTime end);
		WellInfoReport GetWellInfo();
	}
}
