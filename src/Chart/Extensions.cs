using System;

namespace BrineMex.Chart
{
	static class Extensions
	{
		/// <summary>
		/// Rounds down, or up, to a round number of the value's own order: 187 up gives 200, 13 down
		/// gives 10, -13 down gives -20.
		/// </summary>
		public static double NiceNumber(this double value, bool up = false)
		{
			if (value == 0)
			{
				return 0;
			}
			var order = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(value))));
			// Rounded first, so that 0.3 / 0.1 = 2.9999999999999996 does not lose a whole unit.
			var units = Math.Round(value / order, 9);
			return (up ? Math.Ceiling(units) : Math.Floor(units)) * order;
		}
	}
}
