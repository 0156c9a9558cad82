/*
 * Tests PDF report generation against an in-memory data source. Source serves samples, messages
 * and well info through IReportDataSource. Each test fills it, sets PdfGenerator's flags, then
 * reads the generated file back with PdfPig or checks progress, naming, range analysis, rounding
 * and chart ranges. xUnit builds a new ReportTests per test, so every test starts with an empty
 * Source and its own output directory.
 */
using BrineMex.Chart;
using BrineMex.Model;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Layout;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using Xunit;

namespace BrineMex.Tests
{
	class Source : IReportDataSource
	{
		/// <summary>
		/// Sample queries take the half-open range [begin, end), while message queries below also
		/// include end.
		/// </summary>
		public readonly List<DataSaubReport> Samples = new List<DataSaubReport>();
		public readonly List<MessageReport> Messages = new List<MessageReport>();
		/// <summary>
		/// Fields are mutable, so a test can alter the well data that goes into the file name.
		/// </summary>
		public readonly WellInfoReport Info = new WellInfoReport { Customer = "Заказчик", Deposit = "Северное", Cluster = "12", Well = "7" };

		public IEnumerable<DataSaubReport> GetDataSaubItems(DateTime begin, DateTime end) => Samples.Where(s => s.Date >= begin && s.Date < end);
		public IEnumerable<MessageReport> GetMessages(DateTime begin, DateTime end) => Messages.Where(m => m.Date >= begin && m.Date <= end);
		public WellInfoReport GetWellInfo() => Info;
	}

	public class ReportTests
	{
		/// <summary>
		/// All expected dates come from this value: the three-hour window prints as 08:00 - 11:00.
		/// </summary>
		private static readonly DateTime Begin = new DateTime(2026, 1, 1, 8, 0, 0);
		private readonly Source source = new Source();
		private readonly PdfGenerator generator;

		public ReportTests()
		{
			// The directory is a fresh GUID under the temp path, so the files written by one test
			// never meet another test's files.
			generator = new PdfGenerator(source)
			{
				Begin = Begin,
				End = Begin.AddHours(3),
				Step = TimeSpan.FromMinutes(1),
				ReportDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())
			};
		}

		/// <summary>
		/// Make returns the written file's path, which PdfPig opens here.
		/// </summary>
		private UglyToad.PdfPig.PdfDocument MakeAndRead() => UglyToad.PdfPig.PdfDocument.Open(generator.Make());

		/// <summary>
		/// Only top-level bookmark titles are returned, or an empty array if the file has none.
		/// </summary>
		private static string[] Bookmarks(UglyToad.PdfPig.PdfDocument pdf) => pdf.TryGetBookmarks(out var b) ? b.Roots.Select(r => r.Title).ToArray() : new string[0];

		private void AddMessages(int count)
		{
			// Added newest first, so that the pages show whether they are put in date order.
			for (int i = count - 1; i >= 0; i--)
			{
				// With count 30, i runs from 29 down to 0, so dates go from 10:25 down to 08:00,
				// all inside the window.
				source.Messages.Add(new MessageReport { Date = Begin.AddMinutes(5 * i), Text = $"Событие {i:00}", Category = "Инфо", User = "Оператор" });
			}
		}

		[Fact]
		public void Make_WritesTitlePage()
		{
			using var pdf = MakeAndRead();
			var page = pdf.GetPage(1);
			var text = page.Text;
			var logo = page.GetImages().Single().BoundingBox;
			Assert.Equal(1, pdf.NumberOfPages);
			// The only image on the title page must fit the page width and be at most 90 units
			// tall.
			Assert.True(logo.Left >= 0 && logo.Right <= page.Width && logo.Height <= 90, $"logo at {logo}");
			Assert.Contains("период: 01.01.2026 08:00 - 01.01.2026 11:00", text);
			Assert.Contains("Месторождение: Северное", text);
			Assert.Contains($"Сформирован  {DateTime.Now:dd.MM.yyyy}", text);
			Assert.Equal(new[] { "Титульный лист" }, Bookmarks(pdf));
		}

		[Theory]
		[InlineData(false, false, "")]
		[InlineData(true, false, "ВРЕМЕННАЯ ДИАГРАММА")]
		[InlineData(false, true, "ЖУРНАЛ СОБЫТИЙ")]
		[InlineData(true, true, "ВРЕМЕННАЯ ДИАГРАММАИ ЖУРНАЛ СОБЫТИЙ")]
		public void Make_TitleNamesEnabledParts(bool withCharts, bool withEvents, string title)
		{
			generator.WithCharts = withCharts;
			generator.WithEvents = withEvents;
			using var pdf = MakeAndRead();
			var text = pdf.GetPage(1).Text;
			// The heading is the extracted text before "период". With both parts enabled, the two
			// headings appear in one run, joined by "И".
			Assert.Equal(title, text.Substring(0, text.IndexOf("период")));
		}

		[Fact]
		public void Make_ReportsProgressPerPage()
		{
			AddMessages(30);
			generator.WithEvents = true;
			var reports = new List<(float Progress, string Operation)>();
			generator.OnProgress += (sender, e) => reports.Add(e);
			generator.Make();
			// Three pages come from 30 messages. 98f/3 and 196f/3 are one and two thirds of 98.
			// Index 5 reaches 98 while naming page 3 of 3, and the final 100 matches Progress.
			Assert.Equal(new[] { 0, 1, 98f / 3, 2, 196f / 3, 98, 98, 100 }, reports.Select(r => r.Progress));
			Assert.Equal("Формируется страница 3 из 3", reports[5].Operation);
			Assert.Equal(100, generator.Progress);
			Assert.Equal("Отчет успешно сформирован", generator.CurrentOperation);
		}

		[Fact]
		public void Make_NamesFileSafelyAndNeverOverwrites()
		{
			// "/" and ":" in these values become "_" in the expected file name.
			source.Info.Deposit = "Сев/ерное";
			source.Info.Cluster = "12:3";
			var first = generator.Make();
			var firstBytes = File.ReadAllBytes(first);
			var second = generator.Make();
			Assert.Equal(Path.Combine(generator.ReportDirectory, $"saub_report_Сев_ерное_12_3_7_{DateTime.Now:dd.MM.yy}.pdf"), first);
			// A second Make with the same name gets a "_1" suffix, and the first file's bytes stay
			// unchanged.
			Assert.Equal(Path.ChangeExtension(first, null) + "_1.pdf", second);
			Assert.Equal(firstBytes, File.ReadAllBytes(first));
		}

		[Fact]
		public void WithEvents_AddsMessagePagesInDateOrder()
		{
			AddMessages(30);
			generator.WithEvents = true;
			// GetPagesCount is known before Make. Here it is the title page plus two message
			// pages.
			Assert.Equal(3, generator.GetPagesCount());
			using var pdf = MakeAndRead();
			Assert.Equal(3, pdf.NumberOfPages);
			var pages = pdf.GetPages().Select(p => p.Text).ToList();
			Assert.All(source.Messages, m => Assert.Contains(m.Text, pages[1] + pages[2]));
			// Messages 00 to 26 fill page 2 and 27 to 29 start page 3. Because they were added
			// newest first, this split shows that they were sorted by date.
			Assert.Contains("Событие 26", pages[1]);
			Assert.Contains("Событие 27", pages[2]);
			Assert.Contains("Журнал событий", Bookmarks(pdf));
		}

		[Theory]
		[InlineData(true, true, 0, 3, 2)]
		[InlineData(true, false, 0, 1, 0)]
		[InlineData(false, true, 2, 3, 2)]
		[InlineData(false, false, null, null, 0)]
		public void AnalyzeAsync_FindsRangeOfBothKinds(bool withSamples, bool withMessages, int? minHour, int? maxHour, long count)
		{
			// Hours 0 and 1 put samples at 08:00 and 09:00 and messages at 10:00 and 11:00. With
			// both kinds, the range is 08:00 to 11:00 with 2 messages. With neither, both dates
			// stay DateTime.MinValue.
			for (int hour = 0; hour < 2; hour++)
			{
				if (withSamples)
				{
					source.Samples.Add(new DataSaubReport { Date = Begin.AddHours(hour) });
				}
				if (withMessages)
				{
					source.Messages.Add(new MessageReport { Date = Begin.AddHours(hour + 2) });
				}
			}
			var result = source.AnalyzeAsync();
			Assert.Equal(minHour.HasValue ? Begin.AddHours(minHour.Value) : DateTime.MinValue, result.MinDate);
			Assert.Equal(maxHour.HasValue ? Begin.AddHours(maxHour.Value) : DateTime.MinValue, result.MaxDate);
			Assert.Equal(count, result.MessagesCount);
		}

		[Fact]
		public void WithCharts_AddsPageForEachIntervalWithData()
		{
			// Pages cover 64 minutes: samples in the first and third, none in the second.
			foreach (var minute in Enumerable.Range(0, 64).Concat(Enumerable.Range(128, 52)))
			{
				source.Samples.Add(new DataSaubReport { Id = minute, Date = Begin.AddMinutes(minute), Mode = 1, WellDepth = 1000 + minute });
			}
			generator.WithCharts = true;
			// 116 samples in a 180-minute window give three 64-minute intervals. That counts 4
			// pages with the title, but the empty second interval yields no page.
			Assert.Equal(4, generator.GetPagesCount());
			using var pdf = MakeAndRead();
			Assert.Equal(3, pdf.NumberOfPages);
			Assert.Contains("Глубина забоя", pdf.GetPage(2).Text);
			// Minute 128 is 10:08, with depth 1000 + 128.
			Assert.Contains("10:08  1128.0", pdf.GetPage(3).Text);
			Assert.Contains("Графики", Bookmarks(pdf));
		}

		[Theory]
		[InlineData(187, true, 200)]
		[InlineData(13, false, 10)]
		[InlineData(0, true, 0)]
		[InlineData(0.3, false, 0.3)]
		[InlineData(-13, false, -20)]
		[InlineData(-187, true, -100)]
		public void NiceNumber_RoundsToValuesOrder(double value, bool up, double expected)
		{
			// Values round to their order of magnitude in the given direction. For example, 187 up
			// gives 200, -187 up gives -100, and -13 down gives -20.
			Assert.Equal(expected, value.NiceNumber(up), 9);
		}

		private static PdfCanvas NewCanvas()
		{
			// Output goes to a memory stream and is never read. Drawing targets the document's
			// last page.
			var pdf = new iText.Kernel.Pdf.PdfDocument(new PdfWriter(new MemoryStream()));
			new Document(pdf);
			return new PdfCanvas(pdf.GetLastPage());
		}

		[Theory]
		[InlineData(false, false, 13.0, 187.0, 10, 200)]
		[InlineData(true, false, 13.0, 187.0, 0, 100)]
		[InlineData(false, true, 13.0, 187.0, 10, 100)]
		[InlineData(false, false, null, null, 0, 100)]
		public void Area_FindsRange(bool isFixed, bool isMaxValueLimited, double? low, double? high, double min, double max)
		{
			var line = new LineSeries { Color = ColorConstants.BLACK, Accessor = d => d.WellDepth };
			var area = new Area
			{
				IsMinValueFixed = isFixed,
				IsMaxValueFixed = isFixed,
				IsMaxValueLimited = isMaxValueLimited,
				Series = new List<ISeries> { line },
				FontBase = PdfFontFactory.CreateFont("Helvetica", "CP1251", PdfFontFactory.EmbeddingStrategy.PREFER_EMBEDDED)
			};
			var data = new[] { new DataSaubReport { Date = Begin, WellDepth = low }, new DataSaubReport { Date = Begin, WellDepth = high } };
			area.Draw(NewCanvas(), new iText.Kernel.Geom.Rectangle(0, 0, 100, 100), Begin, TimeSpan.FromHours(1), data);
			// Depths of 13 and 187 give a free range of 10 to 200. Fixed bounds give 0 to 100, and
			// a limited maximum caps the top at 100. Null depths also give 0 to 100.
			Assert.Equal((min, max), (line.MinValue, line.MaxValue));
		}

		[Fact]
		public void Chart_DrawsEveryNthIdOfCrowdedPage()
		{
			for (int i = 0; i < 3000; i++)
			{
				source.Samples.Add(new DataSaubReport { Id = i, Date = Begin.AddSeconds(i), WellDepth = i });
			}
			var drawn = new HashSet<int>();
			// The accessor returns WellDepth on either branch. Its only effect is to record each
			// Id it is called for.
			var line = new LineSeries { Title = "Глубина", Color = ColorConstants.BLACK, Accessor = d => drawn.Add(d.Id) ? d.WellDepth : d.WellDepth };
			var chart = new BrineMex.Chart.Chart(source) { Areas = new List<Area> { new Area { Series = new List<ISeries> { line } } } };
			Assert.True(chart.Draw(NewCanvas(), Begin, TimeSpan.FromHours(1)));
			Assert.Equal(1000, drawn.Count);
			// 3000 one-second samples yield 1000 distinct Ids, all multiples of 3, which shows
			// every third sample was read.
			Assert.All(drawn, id => Assert.Equal(0, id % 3));
		}
	}
}
