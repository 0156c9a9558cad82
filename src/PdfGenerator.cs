/*
 * Builds the whole report as one PDF file in ReportDirectory: a title page, then optional message
 * pages, then optional chart pages. Begin, End and Step are forwarded to the page creators made in
 * the constructor. Make runs those creators on a shared Document and raises OnProgress at fixed
 * percentages. WithCharts and WithEvents must be set before Make, because they decide which
 * creators run and the page total given to the page event handler.
 */
using BrineMex.Chart;
using BrineMex.Model;
using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Events;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Extgstate;
using iText.Kernel.Utils;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using System;
using System.IO;
using Path = System.IO.Path;

namespace BrineMex
{
    public class PdfGenerator : IReportGenerator
	{
		#region Private Props
		private readonly IReportDataSource dataSource;
		private readonly MessagePagesCreator messagePagesCreator;
		private readonly ChartPagesCreator chartPagesCreator;
		private readonly DayDepthCreator dayDepthCreator;
		private Document document;
		private string directory;
		#endregion
		#region Public Props
		/// <summary>
		/// Setting it also pushes the value to the message and chart creators; the getter reads
		/// only the local field.
		/// </summary>
		public DateTime Begin
		{
			get
			{
				return begin;
			}
			set
			{
				begin = value;
				messagePagesCreator.Begin = value;
				chartPagesCreator.Begin = value;
			}
		}
		public DateTime End
		{
			get
			{
				return end;
			}
			set
			{
				end = value;
				messagePagesCreator.End = value;
				chartPagesCreator.End = value;
			}
		}
		/// <summary>
		/// Kept only in the chart creator, with no local copy.
		/// </summary>
		public TimeSpan Step
		{
			get
			{
				return chartPagesCreator.Step;
			}
			set
			{
				chartPagesCreator.Step = value;
			}
		}
		public bool WithCharts { get; set; }
		public bool WithEvents { get; set; }

		private DateTime begin;
		private DateTime end;

		/// <summary>
		/// Falls back to a "result" folder beside the application when unset or set to null.
		/// </summary>
		public string ReportDirectory
		{
			get
			{
				return directory ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "result");
			}
			set
			{
				directory = value;
			}
		}
		#endregion

		#region Events
		public event EventHandler<(float Progress, string Operation)> OnProgress;
		public float Progress { get; private set; }
		public string CurrentOperation { get; private set; }
		public string FileName { get; private set; }
		#endregion

		#region Constructor
		public PdfGenerator(IReportDataSource dataSource)
		{
			this.dataSource = dataSource;
			// 27 messages per message page and 64 time steps per chart page.
			messagePagesCreator = new MessagePagesCreator(dataSource)
			{
				MessagesPerPage = 27,
			};
			chartPagesCreator = new ChartPagesCreator(dataSource)
			{
				TimeStepsPerPage = 64
			};
			dayDepthCreator = new DayDepthCreator(dataSource);
		}
		#endregion

		#region Public Methods
		public string Make()
		{
			OnProgressInvoke(0, "Запуск формирования");
			var wellInfo = dataSource.GetWellInfo();
			FileName = GetReportFullName(wellInfo);
			FileName = CheckAndFixFileDest(FileName);
			// The page total is computed before any page is written, from WithCharts and
			// WithEvents as they stand now. The handler runs at the start of each page.
			var docHandler = new PdfDocumentEventHandler(OnProgressInvoke)
			{
				TotalPagesCount = GetPagesCount(),
			};
			using (var outDoc = new PdfDocument(new PdfWriter(new FileStream(FileName, FileMode.Create, FileAccess.Write))))
			{
				var style = CreateReportStyle();
				chartPagesCreator.FontBase = style.FontBase;
				dayDepthCreator.FontBase = style.FontBase;
				// All creators share the one font and base style built here.
				chartPagesCreator.StyleBase = messagePagesCreator.StyleBase = style.StyleBase;
				outDoc.AddFont(style.FontBase);
				outDoc.SetDefaultPageSize(PageSize.A4);
				outDoc.AddEventHandler(PdfDocumentEvent.START_PAGE, docHandler);
				document = new Document(outDoc);
				document.SetFont(style.FontBase);
				OnProgressInvoke(1, "Формируется титульная страница.");
				new TitlePageCreator(wellInfo)
				{
					StyleBase = style.StyleBase,
					StyleH1 = style.StyleH1,
					Begin = Begin,
					End = End,
					Logo = new Image(ImageDataFactory.Create(PdfGenerator.GetResourceFile("logo.jpg"))),
					WithCharts = WithCharts,
					WithEvents = WithEvents
				}.AddPages(document);
				if(WithEvents)
				{
					OnProgressInvoke(2, "Формируется страница сообщений.");
					messagePagesCreator.AddPages(document);
				}
				if (WithCharts)
				{
					OnProgressInvoke(50, "Формируется страница графиков.");
					chartPagesCreator.AddPages(document);
				}

				OnProgressInvoke(98, "Сохранение.");
				// Closing the Document finishes writing the file; the path is returned only after
				// that.
				document.Close();
				OnProgressInvoke(100, "Отчет успешно сформирован");
				return FileName;
			}
		}

		/// <summary>
		/// Loads Roboto Light from the Resources folder, embedded with CP1251 encoding. Body text
		/// is 9-point black, and the heading is 15-point, centered.
		/// </summary>
		private static PdfReprtStyle CreateReportStyle()
		{
			var fontName = "Roboto-Light.ttf";
			int fontSize = 9;
			var font = PdfFontFactory.CreateFont(GetResourceFile(fontName), "CP1251", PdfFontFactory.EmbeddingStrategy.FORCE_EMBEDDED);
			return new PdfReprtStyle()
			{
				FontBase = font,
				StyleBase = new Style()
				.SetFont(font)
				.SetFontSize(fontSize)
				.SetFontColor(ColorConstants.BLACK),
				StyleH1 = new Style()
				.SetFont(font)
				.SetFontSize(15)
				.SetTextAlignment(TextAlignment.CENTER)
				.SetFontColor(ColorConstants.BLACK)
			};
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Creates the folder when missing, then adds _1, _2 and so on until the name is free. If
		/// saub_report_a.pdf is taken, saub_report_a_1.pdf is tried next.
		/// </summary>
		private string CheckAndFixFileDest(string fileName)
		{
			var dirName = Path.GetDirectoryName(fileName);
			if(!Directory.Exists(dirName))
			{
				Directory.CreateDirectory(dirName);
			}

			var name = Path.GetFileNameWithoutExtension(fileName);
			var ext = Path.GetExtension(fileName);
			var result = FileName;
			for(int i = 1; File.Exists(result);)
			{
				result = Path.Combine(dirName, name + "_" + (i++).ToString() + ext);
			}
			return result;
		}

		private string GetReportFullName(WellInfoReport info)
		{
			// The name holds only today's date, so two reports for one well on the same day share
			// a name and get a numeric suffix.
			var name = $"saub_report_{info.Deposit}_{info.Cluster}_{info.Well}_{DateTime.Now:dd.MM.yy}.pdf";
			// Well, field or pad names may hold characters such as '/' or ':'; each that this or
			// any other system forbids in a file name is replaced with '_'.
			foreach (var c in new string(Path.GetInvalidFileNameChars()) + ":*?\"<>|\\")
			{
				name = name.Replace(c, '_');
			}
			return Path.Combine(ReportDirectory, name);
		}

		private void OnProgressInvoke(float progress, string operation)
		{
			Progress = progress;
			CurrentOperation = operation;
			OnProgress?.Invoke(this, (progress, operation));
		}

		#endregion

		/// <summary>
		/// One title page plus the count from each enabled creator.
		/// </summary>
		public int GetPagesCount()
		{
			int result = 1;
			if(WithCharts)
			{
				result += chartPagesCreator.GetPagesCount();
			}
			if(WithEvents)
			{
				result += messagePagesCreator.GetPagesCount();
			}
			return result;
		}

		/// <summary>
		/// Resources are looked up in a Resources folder next to the application.
		/// </summary>
		public static string  GetResourceFile(string resName)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", resName);
		}
	}

	public class PdfReprtStyle
	{
		public PdfFont FontBase { get; set; }
		public Style StyleBase { get; set; }
		public Style StyleH1 { get; set; }
	}

	

}
