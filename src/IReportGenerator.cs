using System;

namespace BrineMex
{
	/// <summary>
	/// What a caller sets and runs to make one report.
	/// </summary>
	public interface IReportGenerator
	{
		#region Props
		DateTime Begin { get; set; }
		DateTime End { get; set; }
		TimeSpan Step { get; set; }
		bool WithCharts { get; set; }
		bool WithEvents { get; set; }
		string ReportDirectory { get; set; }
		#endregion

		#region Events
		event EventHandler<(float Progress, string Operation)> OnProgress;
		#endregion

		#region Methods
		/// <summary>
		/// Writes the report and returns the full path of the file.
		/// </summary>
		string Make();
		int GetPagesCount();
		#endregion
	}
}
