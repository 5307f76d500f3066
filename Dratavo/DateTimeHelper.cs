using System.Collections.Generic;
using System.Globalization;

namespace Dratavo
{
	public class DateTimeHelper
	{
		public class Month
		{
			private string label;
			private int value;

			/// <summary>
			/// Constructs a month with the given properties.
			/// </summary>
			/// <param name="value">The month value.</param>
			/// <param name="label">The month label.</param>
			public Month(int value, string label)
			{
				Label = label;
				Value = value;
			}

			/// <summary>
			/// Gets or sets the month label.
			/// </summary>
			public string Label
			{
				get
				{
					return label;
				}
				set
				{
					label = value;
				}
			}

			/// <summary>
			/// Gets or sets the month value.
			/// </summary>
			public int Value
			{
				get
				{
					return value;
				}
				set
				{
					this.value = value;
				}
			}
		}

		/// <summary>
		/// Gets a list of all months in the current culture.
		/// </summary>
		public static List<Month> GetMonths()
		{
			// Uses the culture of the current thread at the time of the call.
			return GetMonths(DateTimeFormatInfo.CurrentInfo);
		}

		/// <summary>
		/// Gets a list of all months in the given culture.
		/// </summary>
		/// <param name="dateTimeFormatInfo">The DateTimeFormatInfo for the culture.</param>
		public static List<Month> GetMonths(DateTimeFormatInfo dateTimeFormatInfo)
		{
			List<Month> months = new List<Month>();

			// Get the month names from the DateTimeFormatInfo
			for (int i = 0; i < 12; i++)
			{
				months.Add(
					new Month(i + 1, dateTimeFormatInfo.MonthNames[i])
				);
			}

			return months;
		}
	}
}
