using BrineMex.Model;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrineMex.Chart
{
	/// <summary>
	/// A band across the rectangle for each stretch of time in one of the modes, in its colour, from
	/// the stretch's first sample to the first sample after it. Other modes and null get none.
	/// </summary>
	class RectangleSeries
	{
		private readonly List<ModeParams> modes;

		public RectangleSeries(List<ModeParams> modes)
		{
			this.modes = modes;
		}

		public void Draw(PdfCanvas canvas, Rectangle rectangle, DateTime begin, TimeSpan step, IEnumerable<DataSaubReport> data)
		{
			ModeParams stretchMode = null;
			double stretchTop = 0;
			double y = 0;
			foreach (var item in data)
			{
				y = rectangle.GetTop() - rectangle.GetHeight() * ((item.Date - begin) / step);
				var mode = modes.FirstOrDefault(m => m.Mode == item.Mode);
				if (mode != stretchMode)
				{
					DrawBand(canvas, rectangle, stretchMode, stretchTop, y);
					stretchMode = mode;
					stretchTop = y;
				}
			}
			DrawBand(canvas, rectangle, stretchMode, stretchTop, y);
		}

		private static void DrawBand(PdfCanvas canvas, Rectangle rectangle, ModeParams mode, double top, double bottom)
		{
			if (mode != null)
			{
				canvas.SetFillColor(mode.Color).Rectangle(rectangle.GetLeft(), bottom, rectangle.GetWidth(), top - bottom).Fill();
			}
		}
	}

	class ModeParams
	{
		public int Mode { get; set; }
		public Color Color { get; set; }
		public string Text { get; set; }
	}
}
