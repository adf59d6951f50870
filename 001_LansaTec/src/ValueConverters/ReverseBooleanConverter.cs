/*
 * Negates a bound boolean in both binding directions, so true maps to false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LansaTec.ValueConverters
{
	internal class ReverseBooleanConverter : IValueConverter
	{
		public ReverseBooleanConverter()
		{
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null or non-boolean value makes this cast throw.
			return !(bool)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !(bool)value;

		}
	}
}
