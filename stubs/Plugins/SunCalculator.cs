// Small replacement for the sun-times helper, written from the game's calls: a day's sunrise and
// sunset at a place, from the standard sunrise equation (the sun's declination and the equation
// of time for the day, and its hour angle at 0.833 degrees below the horizon).
using System;

namespace Astronomy
{
	public class SunCalculator
	{
		double longitude, latitude, utcOffset;

		public SunCalculator(double longitude, double latitude, double utcOffsetHours, bool daylightSaving)
		{
			this.longitude = longitude;
			this.latitude = latitude;
			utcOffset = utcOffsetHours + (daylightSaving ? 1 : 0);
		}

		// Both times belong to the same solar day, so either may fall on the day before or after.
		public DateTime CalculateSunRise(DateTime date)
		{
			return date.Date.AddHours(SolarNoon(date) - HalfDay(date));
		}

		public DateTime CalculateSunSet(DateTime date)
		{
			return date.Date.AddHours(SolarNoon(date) + HalfDay(date));
		}

		// Fractional year, in radians.
		static double Year(DateTime date)
		{
			return 2 * Math.PI / 365 * (date.DayOfYear - 1);
		}

		double SolarNoon(DateTime date)
		{
			double g = Year(date);
			double equationOfTime = 229.18 * (0.000075 + 0.001868 * Math.Cos(g) - 0.032077 * Math.Sin(g)
				- 0.014615 * Math.Cos(2 * g) - 0.040849 * Math.Sin(2 * g));
			return 12 - longitude / 15 - equationOfTime / 60 + utcOffset;
		}

		// Hours from sunrise to noon: 0 in a polar night, 12 under the midnight sun.
		double HalfDay(DateTime date)
		{
			double g = Year(date);
			double declination = 0.006918 - 0.399912 * Math.Cos(g) + 0.070257 * Math.Sin(g) - 0.006758 * Math.Cos(2 * g)
				+ 0.000907 * Math.Sin(2 * g) - 0.002697 * Math.Cos(3 * g) + 0.00148 * Math.Sin(3 * g);
			double lat = latitude * Math.PI / 180;
			double cosH = Math.Cos(90.833 * Math.PI / 180) / (Math.Cos(lat) * Math.Cos(declination)) - Math.Tan(lat) * Math.Tan(declination);
			return Math.Acos(Math.Max(-1, Math.Min(1, cosH))) * 180 / Math.PI / 15;
		}
	}
}
