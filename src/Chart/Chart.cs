/*
 * Lays out one chart page on the document's default page size. It places a legend header at the
 * top, a 70-point table strip on the left, an optional band of mode rectangles and the Areas side
 * by side in equal widths. Draw loads and thins the rows for one time step. It stores the page
 * rectangle in drawArea, which DrawHeader reads, and gives every widget the same list. Areas is
 * not created by the constructor and must be assigned before Draw.
 */
using BrineMex.Model;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using iText.Layout.Font;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrineMex.Chart
{
	class Chart
	{
		#region Private
		private readonly Color colorHeaderText;
		private readonly Color colorHeaderRectStroke;
		private Rectangle drawArea;
		private readonly IReportDataSource dataSource;
		#endregion

		#region Fields
		public float MarginLeft { get; set; } = 20;
		public float MarginRight { get; set; } = 20;
		public float MarginTop { get; set; } = 35;
		public float MarginBottom { get; set; } = 30;
		#endregion

		#region Public 
		public TableSeries TableSeries { get; set; }
		public Grid Grid { get; set; }
		public List<ModeParams> HeaderModes { get; set; } 
		public PdfFont FontBase { get; set; }
		public List<Area> Areas { get; set; }
		#endregion

		#region Construct
		public Chart(IReportDataSource dataSource)
		{
			FontBase = PdfFontFactory.CreateFont("Helvetica", "CP1251",PdfFontFactory.EmbeddingStrategy.PREFER_EMBEDDED);
			this.dataSource = dataSource;
			colorHeaderText  = new DeviceRgb(64,64,64);
			colorHeaderRectStroke  = new DeviceRgb(180, 180, 180);

		}
	

		#endregion
		#region Public Methods
		/// <summary>
		/// Returns false and draws nothing when the step holds no rows.
		/// </summary>
		public bool Draw(PdfCanvas canvas, DateTime begin, TimeSpan step)
		{
			var data = GetSparedData(begin,step);
			if(data == null || !data.Any())
			{
				return false;
			}
			drawArea = canvas.GetDocument().GetDefaultPageSize();

			var spaceButweenWidget = 10;
			var topOffsetParams = DrawHeader(canvas);
			// The header height is taken off first. On A4, 842 points high, the header returns 65,
			// leaving 842 - 65 - 30 - 35 - 20 = 692 points for the plots.
			var height = drawArea.GetHeight() - topOffsetParams - MarginBottom - MarginTop - 2* spaceButweenWidget;
			var tableRect = new Rectangle(drawArea.GetX() + MarginLeft, drawArea.GetY() + MarginBottom,
				70, height);
			TableSeries?.Draw(canvas, tableRect, begin, step, data);

			// The width left after the margins and the table is split evenly between areas, with
			// 10 points between each. On A4 with two areas: (595 - 20 - 20 - 70 - 10) / 2 = 237.5.
			var restWidth = (drawArea.GetWidth() - MarginLeft - MarginRight - tableRect.GetWidth()
				- spaceButweenWidget * (Areas.Count - 1)) / Areas.Count;

			var y = drawArea.GetBottom() + MarginBottom;


			// The mode band spans the full width right of the table and is drawn before the areas,
			// so they paint over it.
			var modesRect = new Rectangle(drawArea.GetLeft() + tableRect.GetWidth() + MarginLeft, y,
				drawArea.GetWidth() - tableRect.GetWidth() - MarginLeft - MarginRight, height);
			if(HeaderModes?.Any() == true)
			{
				var rectSeries = new RectangleSeries(HeaderModes);
				rectSeries.Draw(canvas, modesRect, begin, step, data);
			}



			for (int i = 0; i < Areas.Count; i++)
			{
				var restRect = new Rectangle(drawArea.GetLeft() + MarginLeft + tableRect.GetWidth() + (restWidth + spaceButweenWidget) * i, y,
					restWidth, height);
				// Each area gets the chart's font here, because Area.DrawScale sets it on the
				// canvas.
				Areas[i].FontBase = FontBase;
				Areas[i].Draw(canvas, restRect, begin, step, data);
			} 
			return true;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Draws the mode legend first, then one legend column per area starting 80 points further
		/// right, each xLegendOffset apart (usable width divided by areas plus one). It returns a
		/// fixed height of (10 + 3) * 5 = 65 however many entries there are.
		/// </summary>
		private float DrawHeader(PdfCanvas canvas)
		{
			var legendRectWidth = 10;
			var legendRectHeight = 6.5f;

			var spaceWidth = 12;
			var legendItemsSpace = 3;
			var fontSize = 8;
			var startY = drawArea.GetTop() - MarginTop - 15;
			float restY = startY;
			var startX = drawArea.GetX() + MarginLeft;
			// Negative here, (6.5 - 8) / 2 = -0.75, so the text baseline sits just below the
			// swatch's bottom edge.
			var yTextOffset = (legendRectHeight - fontSize) / 2; ;
			var xLegendOffset = (drawArea.GetWidth() - MarginLeft - MarginRight) / (1 + Areas.Count);
			canvas.SetFontAndSize(FontBase, fontSize)
				.SetStrokeColor(colorHeaderRectStroke);
			DrawHeaderModes(canvas, restY, startX);
			restY = startY - (legendRectWidth + legendItemsSpace) * 5;
			startX += 80;
			foreach (var area in Areas)
			{
				// An area's series entries start one row above restY and climb upward, 13 points
				// per entry.
				var restSeriesY = restY + legendRectWidth + legendItemsSpace;
				foreach (var serie in area.Series)
				{
					canvas.SetFillColor(serie.Color)
						.Rectangle(startX, restSeriesY, spaceWidth, legendRectHeight)
						.FillStroke()
						.BeginText()
						.MoveText(startX + spaceWidth + legendItemsSpace, restSeriesY + yTextOffset)
						.SetFillColor(colorHeaderText)
						.ShowText(serie.Title)
						.EndText();
					restSeriesY += legendRectWidth + legendItemsSpace;
				}
				startX += xLegendOffset;

			}
			canvas.EndPath();
			return startY - restY;
		}

		/// <summary>
		/// Fills columns of five items top-down, 13 points apart, then starts a new column 80
		/// points right. The item at index 7 lands in row 2 of the second column, at y0 - 26 and x0
		/// + 80.
		/// </summary>
		private void DrawHeaderModes(PdfCanvas canvas, float y, float x)
		{
			if (HeaderModes == null || !HeaderModes.Any())
			{
				return;
			}
			var legendRectHeight = 10f;

			var spaceWidth = 12;
			var legendItemsSpace = 3;
			var fontSize = 8;
			var yTextOffset = (legendRectHeight - fontSize) / 2; ;
			var x0 = x;
			var y0 = y;
			var xItemCount = 0;
			int maxYElement = 5;
			foreach (var item in HeaderModes)
			{
				var restItemY = y0 - (legendRectHeight + legendItemsSpace) * (xItemCount % maxYElement);
				var restItemX = x0 + 80 * (xItemCount / maxYElement);
				canvas.SetFillColor(item.Color)
					.Rectangle(restItemX, restItemY, spaceWidth, legendRectHeight)
					.FillStroke()
					.BeginText()
					.MoveText(restItemX + spaceWidth + legendItemsSpace, restItemY + yTextOffset)
					.SetFillColor(colorHeaderText)
					.ShowText(item.Text)
					.EndText();
				xItemCount++;
			}
			canvas.EndPath();
		}

		/// <summary>
		/// Loads one page of data. When there are more than 1024 rows it keeps only rows whose Id
		/// is a multiple of ceil(total/1024); e.g. 3000 rows gives a ratio of 3. An error of the
		/// data source is passed on, so that the report is not declared complete without its charts.
		/// </summary>
		private IEnumerable<DataSaubReport> GetSparedData(DateTime begin, TimeSpan step)
		{
			var data = dataSource.GetDataSaubItems(begin, begin + step);
			var total = data.Count();
			var ratio = (int)Math.Ceiling((double)total / 1024);
			if (ratio > 1)
			{
				data = data.Where(a => a.Id % ratio == 0);
			}
			return data.ToList();
		}

        #endregion
    }
}
