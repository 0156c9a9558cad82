using BrineMex.Model;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrineMex.Chart
{
	/// <summary>
	/// The column left of the areas: for each of its StepsCount rows the time at the row's top and
	/// the well depth of the first sample from then on that has one.
	/// </summary>
	class TableSeries
	{
		#region Public Props
		public PdfFont FontBase { get; set; }
		public int StepsCount { get; set; }
		#endregion

		public void Draw(PdfCanvas canvas, Rectangle rectangle, DateTime begin, TimeSpan step, IEnumerable<DataSaubReport> data)
		{
			var fontSize = 8;
			canvas.SetFontAndSize(FontBase, fontSize).SetFillColor(ColorConstants.BLACK);
			for (int i = 0; i < StepsCount; i++)
			{
				var time = begin + step * i / StepsCount;
				var depth = data.FirstOrDefault(d => d.Date >= time && d.WellDepth.HasValue)?.WellDepth;
				var y = rectangle.GetTop() - rectangle.GetHeight() * i / StepsCount - fontSize;
				var text = string.Format(CultureInfo.InvariantCulture, "{0:HH:mm}  {1:0.0}", time, depth);
				canvas.BeginText().MoveText(rectangle.GetLeft(), y).ShowText(text).EndText();
			}
		}
	}
}
