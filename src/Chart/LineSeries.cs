using BrineMex.Model;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using System;
using System.Collections.Generic;

namespace BrineMex.Chart
{
	/// <summary>
	/// A line through the samples: the value runs from MinValue at the left to MaxValue at the right,
	/// time from begin at the top to begin + step at the bottom.
	/// </summary>
	class LineSeries : ISeries
	{
		#region Public Props
		public string Title { get; set; }
		public Color Color { get; set; }
		public double MinValue { get; set; }
		public double MaxValue { get; set; }
		public int StepsCount { get; set; }
		public Func<DataSaubReport, double?> Accessor { get; set; }
		#endregion

		/// <summary>
		/// A null value breaks the line; a value beyond the range stays at the rectangle's edge.
		/// </summary>
		public void Draw(PdfCanvas canvas, Rectangle rectangle, DateTime begin, TimeSpan step, IEnumerable<DataSaubReport> data)
		{
			var range = MaxValue - MinValue;
			var isLineStarted = false;
			canvas.SetStrokeColor(Color).SetLineWidth(1);
			foreach (var item in data)
			{
				var value = Accessor(item);
				if (!value.HasValue)
				{
					isLineStarted = false;
					continue;
				}
				var share = range > 0 ? Math.Clamp((value.Value - MinValue) / range, 0, 1) : 0;
				var x = rectangle.GetLeft() + rectangle.GetWidth() * share;
				var y = rectangle.GetTop() - rectangle.GetHeight() * ((item.Date - begin) / step);
				if (isLineStarted)
				{
					canvas.LineTo(x, y);
				}
				else
				{
					canvas.MoveTo(x, y);
				}
				isLineStarted = true;
			}
			canvas.Stroke();
		}
	}
}
