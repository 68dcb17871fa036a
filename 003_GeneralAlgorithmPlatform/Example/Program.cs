/*
 * Runs a two-task demonstration over a shared Context, then fills a ShapeStruct with one point and
 * one line and prints what ToShapeCollection gives back. Producer seeds "total" at 0 and adds 21;
 * Doubler stores twice "total" as "result" and prints both when it terminates. If each task
 * executes once, after both have initialized, the printed pair is 21 and 42.
 */
using System;
using System.Collections.Generic;
using GeneralAlgorithmPlatform.Data.Shapes;

namespace GeneralAlgorithmPlatform.Example
{
	/// <summary>
	/// Puts a value into the scheduler's shared context.
	/// </summary>
	class Producer : Task
	{
		public override void Initialize(Context context)
		{
			context["total"] = 0;
		}

		public override void Execute(Context context)
		{
			// Reading "total" before it was ever set gives null from Context, and the (int)
			// unboxing would then throw.
			context["total"] = (int)context["total"] + 21;
		}
	}

	/// <summary>
	/// Reads what the producer left and passes on its double.
	/// </summary>
	class Doubler : Task
	{
		public override void Execute(Context context)
		{
			context["result"] = (int)context["total"] * 2;
		}

		public override void Terminate(Context context)
		{
			Console.WriteLine("Doubler saw total {0} and left result {1}", context["total"], context["result"]);
		}
	}

	static class Program
	{
		static void Main()
		{
			using (var scheduler = new Scheduler(new List<Task> { new Producer(), new Doubler() }))
			{
				scheduler.Initialize();
				scheduler.Execute();
				scheduler.Terminate();
			}

			var shapes = new ShapeStruct
			{
				Points = new PointStruct[128],
				Lines = new LineStruct[128],
				Circles = new CircleStruct[128],
				Polygons = new PolygonStruct[128]
			};
			shapes.Points[0] = new PointStruct { X = 100, Y = 200, Color = ColorCode.Red, Thickness = 4 };
			// Only the counts set here say which slots are in use; circles and polygons stay at
			// zero, though their arrays hold 128 entries.
			shapes.NumberOfPoints = 1;
			// The end point sets only X and Y, so its color and thickness keep their defaults.
			shapes.Lines[0] = new LineStruct { StartPoint = shapes.Points[0], EndPoint = new PointStruct { X = 300, Y = 400 }, Color = ColorCode.Blue, Thickness = 2 };
			shapes.NumberOfLines = 1;

			var collection = shapes.ToShapeCollection();
			Console.WriteLine("Shapes: {0} point(s), {1} line(s), {2} circle(s), {3} polygon(s)",
				collection.NumberOfPoints, collection.NumberOfLines, collection.NumberOfCircles, collection.NumberOfPolygons);
			Console.WriteLine("Point ({0}, {1}) in {2}; line from ({3}, {4}) to ({5}, {6}) in {7}",
				collection.Points[0].X, collection.Points[0].Y, collection.Points[0].Color,
				collection.Lines[0].StartPoint.X, collection.Lines[0].StartPoint.Y,
				collection.Lines[0].EndPoint.X, collection.Lines[0].EndPoint.Y, collection.Lines[0].Color);
		}
	}
}
