/*
 * Draws the rig samples of [Begin, End) as chart pages, one interval of PageLength after another,
 * using a single Chart built once and reused for every interval. Each interval is drawn on the
 * document's last page. When Chart.Draw reports that it drew nothing, no page break follows, so
 * the next interval draws on that same page. The first page that gets a chart also gets the
 * bookmark. GetPagesCount counts every interval, with or without data, so it can be higher than
 * the number of pages actually added.
 */
using BrineMex.Model;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Pdf.Canvas;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrineMex.Chart
{
	/// <summary>
	/// Time charts of the rig data: one page for each Step * TimeStepsPerPage of the period that
	/// holds data.
	/// </summary>
	class ChartPagesCreator : PagesCreatorBase
	{
		#region Private Fields
		private readonly IReportDataSource dataSource;
		#endregion

		#region Public Props
		public DateTime Begin { get; set; }
		public DateTime End { get; set; }
		public TimeSpan Step { get; set; }
		public int TimeStepsPerPage { get; set; }
		public PdfFont FontBase { get; set; }
		#endregion

		#region Constructor
		public ChartPagesCreator(IReportDataSource dataSource)
		{
			this.dataSource = dataSource;
		}
		#endregion

		/// <summary>
		/// Step 1 min with TimeStepsPerPage 60 gives 1 h a page. Both must be positive before
		/// AddPages, or the page loop never moves on.
		/// </summary>
		private TimeSpan PageLength => Step * TimeStepsPerPage;

		public override void AddPages(Document document)
		{
			var chart = CreateChart();
			var isFirstPage = true;
			// The last interval can run past End: 8:00 to 9:30 in 1 h pages gives intervals at
			// 8:00 and 9:00, and the second one is still a full 1 h long.
			for (var pageBegin = Begin; pageBegin < End; pageBegin += PageLength)
			{
				// An interval without data draws nothing, so its page stays empty and is not kept.
				if (!chart.Draw(new PdfCanvas(document.GetPdfDocument().GetLastPage()), pageBegin, PageLength))
				{
					continue;
				}
				// Placed after a successful Draw, so the bookmark, which targets the last page,
				// opens the first page that holds a chart.
				if (isFirstPage)
				{
					MakeBookmarkOnCurrentPage("Графики", document);
					isFirstPage = false;
				}
				document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
			}
		}

		public override int GetPagesCount()
		{
			// Dividing the TimeSpans gives a double, which is rounded up: 2.5 h at 1 h a page
			// gives 3.
			return (int)Math.Ceiling((End - Begin) / PageLength);
		}

		#region Private Methods
		/// <summary>
		/// Every numeric field of DataSaubReport, grouped by unit into areas of at most five series,
		/// as the header has five legend rows; the modes are shown as bands.
		/// </summary>
		private Chart CreateChart()
		{
			var areas = new List<Area>
			{
				MakeArea(Line("Глубина забоя", 0, 0, 190, d => d.WellDepth),
					Line("Глубина долота", 200, 0, 0, d => d.BitDepth)),
				MakeArea(Line("Положение блока", 0, 120, 0, d => d.BlockPosition),
					Line("Скорость блока", 0, 90, 220, d => d.BlockSpeed),
					Line("Скорость зад.", 230, 120, 0, d => d.BlockSpeedSp),
					Line("Скор. прораб.", 150, 0, 150, d => d.BlockSpeedSpDevelop)),
				MakeArea(Line("Давление", 180, 0, 40, d => d.Pressure),
					Line("Давление зад.", 90, 90, 90, d => d.PressureSp),
					Line("Давл. прораб.", 0, 150, 150, d => d.PressureSpDevelop),
					Line("Расход", 40, 40, 160, d => d.Flow)),
				MakeArea(Line("Осевая нагрузка", 120, 60, 0, d => d.AxialLoad),
					Line("Нагрузка зад.", 0, 160, 60, d => d.AxialLoadSp),
					Line("Нагрузка макс.", 220, 0, 120, d => d.AxialLoadLimitMax),
					Line("Вес на крюке", 60, 60, 220, d => d.HookWeight)),
				MakeArea(Line("Момент ротора", 160, 100, 0, d => d.RotorTorque),
					Line("Момент зад.", 100, 0, 200, d => d.RotorTorqueSp),
					Line("Обороты ротора", 0, 130, 90, d => d.RotorSpeed)),
			};
			// The table column gets as many rows as the first area's grid, 16 by default, so its
			// times line up with the grid lines.
			return new Chart(dataSource)
			{
				FontBase = FontBase,
				TableSeries = new TableSeries { FontBase = FontBase, StepsCount = areas[0].Grid.VCount },
				HeaderModes = new List<ModeParams>
				{
					new ModeParams { Mode = 0, Color = new DeviceRgb(235, 235, 235), Text = "Ручной" },
					new ModeParams { Mode = 1, Color = new DeviceRgb(255, 236, 204), Text = "Ротор" },
					new ModeParams { Mode = 2, Color = new DeviceRgb(214, 236, 255), Text = "Слайд" },
					new ModeParams { Mode = 3, Color = new DeviceRgb(220, 245, 215), Text = "Проработка" },
					new ModeParams { Mode = 4, Color = new DeviceRgb(245, 222, 245), Text = "Спуск-подъём" },
				},
				Areas = areas
			};

			// Local functions, usable above their declaration; MakeArea turns the lines into the
			// ISeries list that Area.Series takes.
			Area MakeArea(params LineSeries[] series) => new Area { Series = series.ToList<ISeries>() };
			LineSeries Line(string title, int r, int g, int b, Func<DataSaubReport, double?> accessor)
				=> new LineSeries { Title = title, Color = new DeviceRgb(r, g, b), Accessor = accessor };
		}
		#endregion
	}
}
