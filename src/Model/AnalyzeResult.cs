/*
 * Scans all saub rows and messages to find the earliest and latest date across both, and counts
 * the messages. When neither source has rows, both dates are reset to DateTime.MinValue.
 */
using System;
using System.Linq;

namespace BrineMex.Model
{
	public class AnalyzeResult
	{
		public DateTime MinDate { get; set; }
		public DateTime MaxDate { get; set; }
		public long MessagesCount { get; set; }
	}

	public static class DataSourceExtentions
	{
		public static AnalyzeResult AnalyzeAsync(this IReportDataSource source)
		{
			var result = new AnalyzeResult()
			{
				MaxDate = DateTime.MinValue,
				MinDate = DateTime.MaxValue,
				MessagesCount = 0

			};
			var saubData = source.GetDataSaubItems(DateTime.MinValue,DateTime.MaxValue);
			// Putting every row under one key yields no group for an empty set, so FirstOrDefault
			// gives null instead of Min throwing.
			var saubMinMaxData = saubData.GroupBy(i=>1).Select(g => new { Min = g.Min(j => j.Date), Max = g.Max(j => j.Date) }).FirstOrDefault();
			if(saubMinMaxData != null)
			{
				result.MinDate = saubMinMaxData.Min;
				result.MaxDate = saubMinMaxData.Max;
			}
			var messagesData = source.GetMessages(DateTime.MinValue, DateTime.MaxValue);
			// Grouped the same way, so an empty message set gives null rather than a throw from Min
			// and Max.
			var msgMinMaxData = messagesData.GroupBy(i=>1).Select(g => new { Min = g.Min(m => m.Date), Max = g.Max(m => m.Date),
				Count = g.Count()
			}).FirstOrDefault();
			if(msgMinMaxData != null)
			{
				// If saub rows were empty, MinDate still holds its DateTime.MaxValue sentinel, so
				// the message dates win here.
				result.MinDate = result.MinDate < msgMinMaxData.Min ? result.MinDate : msgMinMaxData.Min;
				result.MaxDate = result.MaxDate > msgMinMaxData.Max ? result.MaxDate : msgMinMaxData.Max;
				result.MessagesCount = msgMinMaxData.Count;
			}

			// MinDate still at its sentinel means neither source had rows.
			if(result.MinDate == DateTime.MaxValue)
			{
				result.MaxDate = DateTime.MinValue;
				result.MinDate = DateTime.MinValue;
				result.MessagesCount = 0;
			}

			return result;
		}
	}
}
