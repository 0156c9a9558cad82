/*
 * Draws one chart panel inside a given rectangle. It works out a value range, prints three scale
 * labels along the top edge, draws the grid and then has each series plot the data. The range
 * comes only from line series and may be fixed, rounded or capped by the Min/Max flags. Every
 * series gets the same min and max, so all of them share one scale. FontBase must be set before
 * Draw.
 */
using BrineMex.Model;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using iText.Layout.Font;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrineMex.Chart
{
	class Area
	{
		#region Public Props
		public Grid Grid { get; set; }
		public List<ISeries> Series { get; set; }
	
		public double MinValue{ get; set; }
		public bool IsMinValueFixed { get; set; }
		public double MaxValue { get; set; } = 100;
		public bool IsMaxValueFixed { get; set; }
		public bool IsMaxValueLimited { get; set; }
		public string ScaleFormat { get; set; } = "#0";
		#endregion


		#region Fields
		public PdfFont FontBase { get; set; }
		#endregion

		#region Constructor
		public Area()
		{
			Grid = new Grid();
			Series = new List<ISeries>();
		}
		#endregion
		#region Public Methods

		/// <summary>
		/// Nothing is drawn, not even the grid, when data is null or empty. The range is worked out
		/// before any series draws, because each series is handed it together with the grid's
		/// vertical step count.
		/// </summary>
		public void Draw(PdfCanvas canvas, Rectangle rectangle, DateTime begin, TimeSpan step, IEnumerable<DataSaubReport> data)
		{
			if(data == null || !data.Any())
			{
				return;
			}
			var (min, max) = FindMinMax(data);
			DrawScale(canvas, rectangle, min, max);
			Grid?.Draw(canvas, rectangle);
			foreach (var serie in Series)
			{
				serie.StepsCount = Grid.VCount;
				serie.MinValue = min;
				serie.MaxValue = max;
				serie.Draw(canvas, rectangle, begin, step, data);
			}
		}

		

		#endregion

		#region Private Methods
		/// <summary>
		/// With both ends fixed, the data is never read. Otherwise the double.MaxValue and
		/// double.MinValue sentinels survive when no LineSeries yields a value, and they then fall
		/// back to MinValue or MaxValue.
		/// </summary>
		private (double Min,double Max) FindMinMax(IEnumerable<DataSaubReport> data)
		{
			if(IsMinValueFixed && IsMaxValueFixed)
			{
				return (MinValue, MaxValue);
			}
			double min = double.MaxValue;
			double max = double.MinValue;
			double? minData = double.MaxValue;
			double? maxData = double.MinValue;
			foreach (var serie in Series)
			{
				if(!(serie is LineSeries line))
				{
					continue;
				}
				if(!IsMinValueFixed)
				{
					minData = data.Where(i => line.Accessor(i).HasValue).Min(line.Accessor);
					if(maxData != null && minData < min)
					{
						min = minData.Value;
					}
				}
				if(!IsMaxValueFixed)
				{
					maxData = data.Where(i => line.Accessor(i).HasValue).Max(line.Accessor);
					if(maxData != null && maxData > max)
					{
						max = maxData.Value;
					}
				}
			}
			if (min == double.MaxValue)
			{
				min = MinValue;
			}
			if (max == double.MinValue)
			{
				max = MaxValue;
			}

			min = IsMinValueFixed ? MinValue : Extensions.NiceNumber(min);
			max = IsMaxValueFixed ? MaxValue : Extensions.NiceNumber(max,true);
			// A max above MaxValue is cut down to it; for example, MaxValue 100 and 150 from
			// NiceNumber give 100.
			if(IsMaxValueLimited)
				max = max > MaxValue ? MaxValue : max;
			return (min, max);
		}

		private float DrawScale(PdfCanvas canvas, Rectangle rectangle, double min, double max)
		{
			var fontSize = 8;
			// About 5.6 points per character at size 8. The right label is moved left by this
			// width times its length, e.g. 16.8 points for "100" in the default "#0" format.
			var step = fontSize*5.6f/8; 
			var x1 = rectangle.GetLeft();
			var x2 = rectangle.GetRight() - step * max.ToString(ScaleFormat, CultureInfo.InvariantCulture).Length;
			var stepsCount = 3;
			var valueStep = (x2 - x1) / (stepsCount - 1);
			var y = rectangle.GetTop() + 2;
			canvas.SetFontAndSize(FontBase, fontSize)
				.SetFillColor(Grid.Color);
			for (int i = 0; i < stepsCount; i++)
			{
				// Labels sit at min, midpoint and max, 2 points above the rectangle's top; min 0
				// and max 100 read 0, 50 and 100.
				var currentValue = min + (max - min) * i / (stepsCount - 1);
				var textValue = currentValue.ToString(ScaleFormat, CultureInfo.InvariantCulture);
				canvas.BeginText().MoveText(x1 + valueStep * i, y).ShowText(textValue).EndText();
			}
			return fontSize;
		}

		#endregion
	}
}
