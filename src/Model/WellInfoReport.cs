/*
 * Well details printed on the title page; Deposit, Cluster and Well also name the report file.
 */
using System;

namespace BrineMex.Model
{
	public class WellInfoReport
	{
		public DateTime DrillingStartDate { get; set; }

		public string TimeZoneId { get; set; }
		public string Well { get; set; }
		public string Cluster { get; set; }
		public string Customer { get; set; }
		public string Deposit { get; set; }

	}
}
