/*
 * Immutable touch point. The tip switch is masked to its lowest bit, so any odd value becomes 1
 * and any even value becomes 0.
 */
namespace ActiveAreaCalibrator.Model
{
	internal class Touch
	{
		public Touch(int x, int y, byte tipSwitch = 1)
		{
			_x = x;
			_y = y;
			_tipSwitch = (byte)(tipSwitch & 1);
		}

		private readonly int _x;
		public int X
		{
			get { return _x; }
		}

		private readonly int _y;
		public int Y
		{
			get { return _y; }
		}
		
		private readonly byte _tipSwitch;
		public byte TipSwitch
		{
			get { return _tipSwitch; }
		}
	}
}
