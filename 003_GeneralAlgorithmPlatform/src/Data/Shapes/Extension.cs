using System.Windows.Media;

namespace GeneralAlgorithmPlatform.Data.Shapes
{
	public static class Extension
	{
		/// <summary>
		/// Convert ShapeStruct Object to ShapeCollection Object.
		/// 
		/// This function is used to convert a response from server
		/// or a request from client.
		/// </summary>
		/// <param name="shapeStruct">Original ShapeStruct Object</param>
		/// <returns>A ShapeCollection Object that has same contents of parameter of ShapeStruct Object</returns>
		public static ShapeCollection ToShapeCollection(this ShapeStruct shapeStruct)
		{
			// Each section sets the count before the loop because the loop bound is read back from
			// newShapes; a count of zero copies nothing.
			var newShapes = new ShapeCollection();

			{
				// Copy points
				newShapes.NumberOfPoints = shapeStruct.NumberOfPoints;

				// shapeStruct.Points must hold at least NumberOfPoints entries, or indexing
				// throws.
				for (var i = 0; i < newShapes.NumberOfPoints; i++)
				{
					// Each element is built through its constructor from the source entry rather
					// than assigned directly.
					newShapes.Points[i] = new Point(shapeStruct.Points[i]);
				}
			}
			{
				// Copy lines
				newShapes.NumberOfLines = shapeStruct.NumberOfLines;

				for (var i = 0; i < newShapes.NumberOfLines; i++)
				{
					newShapes.Lines[i] = new Line(shapeStruct.Lines[i]);
				}
			}
			{
				// Copy circles
				newShapes.NumberOfCircles = shapeStruct.NumberOfCircles;

				for (var i = 0; i < newShapes.NumberOfCircles; i++)
				{
					newShapes.Circles[i] = new Circle(shapeStruct.Circles[i]);
				}
			}
			{
				// Copy polygons
				newShapes.NumberOfPolygons = shapeStruct.NumberOfPolygons;

				for (var i = 0; i < newShapes.NumberOfPolygons; i++)
				{
					newShapes.Polygons[i] = new Polygon(shapeStruct.Polygons[i]);
				}
			}

			return newShapes;
		}

		/// <summary>
		/// Convert ColorCode Object to Brush for WPF Object
		/// </summary>
		/// <param name="colorCode">ColorCode object</param>
		/// <returns>Brush object for WPF</returns>
		public static Brush ToBrush(this ColorCode colorCode)
		{
			// Black is the fallback, so any code without a case below draws black.
			SolidColorBrush brush = Brushes.Black;

			switch (colorCode)
			{
				case ColorCode.Transparent:
					brush = Brushes.Transparent;
					break;

				case ColorCode.Black:
					brush = Brushes.Black;
					break;
				case ColorCode.Gray:
					brush = Brushes.Gray;
					break;
				case ColorCode.White:
					brush = Brushes.White;
					break;

				case ColorCode.Red:
					brush = Brushes.Red;
					break;
				case ColorCode.Maroon:
					brush = Brushes.Maroon;
					break;
				case ColorCode.Pink:
					brush = Brushes.Pink;
					break;
				case ColorCode.Yellow:
					brush = Brushes.Yellow;
					break;
				case ColorCode.Orange:
					brush = Brushes.Orange;
					break;
				case ColorCode.Gold:
					brush = Brushes.Gold;
					break;

				case ColorCode.Green:
					brush = Brushes.Green;
					break;
				case ColorCode.Olive:
					brush = Brushes.Olive;
					break;
				case ColorCode.Lime:
					brush = Brushes.Lime;
					break;

				case ColorCode.Blue:
					brush = Brushes.Blue;
					break;
				case ColorCode.NavyBlue:
					// The enum name differs here; NavyBlue maps to the Navy brush.
					brush = Brushes.Navy;
					break;
				case ColorCode.RoyalBlue:
					brush = Brushes.RoyalBlue;
					break;
				case ColorCode.Cyan:
					brush = Brushes.Cyan;
					break;
				case ColorCode.Aquamarine:
					brush = Brushes.Aquamarine;
					break;
				case ColorCode.Teal:
					brush = Brushes.Teal;
					break;

				case ColorCode.Purple:
					brush = Brushes.Purple;
					break;
				case ColorCode.Plum:
					brush = Brushes.Plum;
					break;
				case ColorCode.Indigo:
					brush = Brushes.Indigo;
					break;
				// Unlisted codes fall through and keep the Black fallback.
				default:
					break;
			}

			return brush;
		}
	}
}
