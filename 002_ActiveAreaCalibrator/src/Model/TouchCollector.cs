/*
 * Gathers a steady set of touch samples. After a reset it drops the first touch, ignores the next
 * 50, and then keeps 50 touches that all lie within 10 units of each other. Any outlier restarts
 * the sequence. AverageTouch then returns their mean.
 */
using System;
using System.Linq;

namespace ActiveAreaCalibrator.Model
{
	internal class TouchCollector
	{
		private const int IgnoringTouchCount = 50;
		private const int CollectingTouchCount = 50;

		private int ignoreCount;
		private int touchCount;
		private TouchCollectionState state;
		private Touch[] touchCollection = new Touch[CollectingTouchCount];

		public void Initialize()
		{
			ignoreCount = 0;
			touchCount = 0;
			state = TouchCollectionState.Start;
		}

		public bool IsFinished()
		{
			return state == TouchCollectionState.Finish;
		}

		public void AddTouch(int x, int y)
		{
			switch (state)
			{
				case TouchCollectionState.Start:
					ignoreCount = 0;
					touchCount = 0;
					state = TouchCollectionState.Ignore;
					break;
				case TouchCollectionState.Ignore:
					if (++ignoreCount >= IgnoringTouchCount)
					{
						state = TouchCollectionState.Collect;
					}
					break;
				case TouchCollectionState.Collect:
					if (IsValidTouch(x, y))
					{
						// touchCount advances only when a touch is accepted, and the Finish check
						// at 50 stops further writes before the 50-slot array overflows.
						touchCollection[touchCount++] = new Model.Touch(x, y);

						if (touchCount >= CollectingTouchCount)
						{
							state = TouchCollectionState.Finish;
						}
					}
					else
					{
						state = TouchCollectionState.Start;
					}
					break;
				case TouchCollectionState.Finish:
					break;
				default:
					break;
			}
		}

		public Touch AverageTouch()
		{
			// Averages all 50 slots, so it expects collection to have finished. The int cast
			// truncates, e.g. a mean of 120.8 gives 120.
			return new Touch(
				(int)(touchCollection.Average(t => t.X)),
				(int)(touchCollection.Average(t => t.Y)));
		}

		private bool IsValidTouch(int x, int y)
		{
			for (int cursor = 0; cursor < touchCount; cursor++)
			{
				if (Math.Abs(touchCollection[cursor].X - x) > 10 || Math.Abs(touchCollection[cursor].Y - y) > 10)
				{
					return false;
				}
			}

			return true;
		}
	}
}
