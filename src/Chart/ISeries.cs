using BrineMex.Model;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using System;
using System.Collections.Generic;

namespace BrineMex.Chart
{
	/// <summary>
	/// One series of an Area, drawn over the range and the time rows that the Area gives it.
	/// </summary>
	interface ISeries
	{
		string Title { get; }
		Color Color { get; }
		double MinValue { get; set; }
		double MaxValue { get; set; }
		int StepsCount { get; set; }
		void Draw(PdfCanvas canvas, Rectangle rectangle, DateTime begin, TimeSpan step, IEnumerable<DataSaubReport> data);
	}
}
