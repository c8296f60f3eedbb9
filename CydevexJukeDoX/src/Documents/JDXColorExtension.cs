/*
 * Maps each of nine JDXColor values to a Japanese display name, a WPF Color and a brush from the
 * shared Brushes set. The three switches list the same values, so a new JDXColor member needs a
 * case in each. A value without a case throws ArgumentException.
 */
namespace Cydevex.JukeDoX.Documents
{
	using System;
	using System.Windows.Media;

	public static class JDXColorExtension
	{
		public static string GetDisplayName(this JDXColor col)
		{
			switch (col)
			{
				case JDXColor.Black:
					return "黒";
				case JDXColor.White:
					return "白";
				case JDXColor.Yellow:
					return "黄色";
				case JDXColor.Blue:
					return "青";
				case JDXColor.Red:
					return "赤";
				case JDXColor.Green:
					return "緑";
				case JDXColor.Aqua:
					return "水色";
				case JDXColor.Pink:
					return "ピンク";
				case JDXColor.Gray:
					return "灰色";
				default:
					// This is reached for values outside the listed cases, such as an integer cast
					// to JDXColor.
					throw new ArgumentException();
			}
		}

		public static Color GetWindowsColor(this JDXColor col)
		{
			switch (col)
			{
				case JDXColor.Black:
					return Colors.Black;
				case JDXColor.White:
					return Colors.White;
				case JDXColor.Yellow:
					return Colors.Yellow;
				case JDXColor.Blue:
					return Colors.Blue;
				case JDXColor.Red:
					return Colors.Red;
				case JDXColor.Green:
					return Colors.Green;
				case JDXColor.Aqua:
					return Colors.Aqua;
				case JDXColor.Pink:
					return Colors.Pink;
				case JDXColor.Gray:
					return Colors.Gray;
				default:
					throw new ArgumentException();
			}
		}

		public static Brush GetColorBrush(this JDXColor col)
		{
			switch (col)
			{
				case JDXColor.Black:
					// Brushes members are frozen shared instances, so callers cannot change their
					// colour.
					return Brushes.Black;
				case JDXColor.White:
					return Brushes.White;
				case JDXColor.Yellow:
					return Brushes.Yellow;
				case JDXColor.Blue:
					return Brushes.Blue;
				case JDXColor.Red:
					return Brushes.Red;
				case JDXColor.Green:
					return Brushes.Green;
				case JDXColor.Aqua:
					return Brushes.Aqua;
				case JDXColor.Pink:
					return Brushes.Pink;
				case JDXColor.Gray:
					return Brushes.Gray;
				default:
					throw new ArgumentException();
			}
		}
	}
}
