using BrineMex.Model;
using iText.Kernel.Font;

namespace BrineMex
{
	/// <summary>
	/// Created and given its font by PdfGenerator; no page of the report comes from it yet.
	/// </summary>
	class DayDepthCreator
	{
		#region Private Fields
		private readonly IReportDataSource dataSource;
		#endregion

		#region Public Props
		public PdfFont FontBase { get; set; }
		#endregion

		#region Constructor
		public DayDepthCreator(IReportDataSource dataSource)
		{
			this.dataSource = dataSource;
		}
		#endregion
	}
}
