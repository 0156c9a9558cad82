using BrineMex.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrineMex.Example
{
	/// <summary>
	/// Does the caller's part: hands in a data source of three generated hours of one well and makes a
	/// report with charts and the event log.
	/// </summary>
	class Program
	{
		static void Main()
		{
			var begin = new DateTime(2026, 12, 1, 8, 0, 0);
			IReportGenerator generator = new PdfGenerator(new MemoryDataSource(begin, begin.AddHours(3)))
			{
				Begin = begin,
				End = begin.AddHours(3),
				Step = TimeSpan.FromMinutes(1),
				WithCharts = true,
				WithEvents = true
			};
			generator.OnProgress += (sender, e) => Console.WriteLine($"{e.Progress,3:0}% {e.Operation}");
			Console.WriteLine(generator.Make());
		}
	}

	class MemoryDataSource : IReportDataSource
	{
		private readonly List<DataSaubReport> samples = new List<DataSaubReport>();
		private readonly List<MessageReport> messages = new List<MessageReport>();

		/// <summary>
		/// A sample every 5 seconds, the mode changing every 20 minutes; the flow meter is silent for
		/// ten minutes and the rotor speed in slide mode. A message every 4 minutes.
		/// </summary>
		public MemoryDataSource(DateTime begin, DateTime end)
		{
			for (int i = 0; begin.AddSeconds(5 * i) < end; i++)
			{
				var minutes = i / 12.0;
				var wave = Math.Sin(minutes / 3);
				var mode = (int)(minutes / 20) % 5;
				var depth = 2400 + minutes * 0.25;
				samples.Add(new DataSaubReport
				{
					Id = i,
					Date = begin.AddSeconds(5 * i),
					Mode = mode,
					WellDepth = depth,
					BitDepth = depth - (mode == 4 ? 15 + 10 * wave : 0.3),
					BlockPosition = 25 - minutes % 12 * 2,
					BlockSpeed = 30 + 8 * wave,
					BlockSpeedSp = 35,
					BlockSpeedSpDevelop = 60,
					Pressure = 120 + 15 * wave,
					PressureSp = 130,
					PressureSpDevelop = 110,
					Flow = minutes >= 50 && minutes < 60 ? null : 32 + 3 * wave,
					AxialLoad = 8 + 3 * wave,
					AxialLoadSp = 10,
					AxialLoadLimitMax = 14,
					HookWeight = 95 - 3 * wave,
					RotorTorque = 12 + 4 * wave,
					RotorTorqueSp = 15,
					RotorSpeed = mode == 2 ? null : 60 + 10 * wave,
				});
			}
			var categories = new[] { "Информация", "Предупреждение", "Авария" };
			for (int i = 0; begin.AddMinutes(4 * i) < end; i++)
			{
				messages.Add(new MessageReport
				{
					Id = i,
					Date = begin.AddMinutes(4 * i + 1),
					Category = categories[i % 3],
					Text = $"Событие {i + 1}: режим {(i / 5) % 5}, давление в норме",
					User = i % 2 == 0 ? "Система" : "Иванов И. И."
				});
			}
		}

		public IEnumerable<DataSaubReport> GetDataSaubItems(DateTime begin, DateTime end)
		{
			return samples.Where(s => s.Date >= begin && s.Date < end);
		}

		public IEnumerable<MessageReport> GetMessages(DateTime begin, DateTime end)
		{
			return messages.Where(m => m.Date >= begin && m.Date <= end);
		}

		public WellInfoReport GetWellInfo()
		{
			return new WellInfoReport
			{
				Customer = "ООО «Бурсервис»",
				Deposit = "Северное",
				Cluster = "12/3",
				Well = "105",
				DrillingStartDate = new DateTime(2026, 11, 20),
				TimeZoneId = "Asia/Yekaterinburg"
			};
		}
	}
}
