/*
 * One time-stamped sample row with an Id, a Date, a Mode code and nullable readings. Chart thins
 * rows by Id, and Area skips a null reading when it works out a scale from a line series.
 */
using System;

namespace BrineMex.Model
{
	public class DataSaubReport
	{
		public int Id { get; set; }
		public DateTime Date { get; set; }
		public int? Mode { get; set; }
		public double? WellDepth { get; set; }
		public double? BitDepth { get; set; }
		public double? BlockPosition { get; set; }
		public double? BlockSpeed { get; set; }
		public double? BlockSpeedSp { get; set; }
		public double? BlockSpeedSpDevelop { get; set; }
		public double? Pressure { get; set; }
		public double? PressureSp { get; set; }
		public double? AxialLoad { get; set; }
		public double? AxialLoadSp { get; set; }
		public double? AxialLoadLimitMax { get; set; }
		public double? HookWeight { get; set; }
		public double? RotorTorque { get; set; }
		public double? RotorTorqueSp { get; set; }
		public double? RotorSpeed { get; set; }
		public double? Flow { get; set; }
		public double? PressureSpDevelop { get; set; }
	}
}
