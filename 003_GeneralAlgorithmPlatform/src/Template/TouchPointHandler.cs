/*
 * Collects touch strokes for drawing. TouchDown gives an unmapped touch id a fresh logical id, and
 * that touch's points from TouchDown and TouchMove gather under the logical id with a brush picked
 * from the touch id. TouchUp only drops the id mapping, so finished strokes remain and the next
 * press with that id starts a new stroke. Clear empties both tables and restarts logical ids at
 * zero.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace GeneralAlgorithmPlatform.Template
{
    public class TouchPointHandler
    {
        /// <summary>
        /// Maps a touch id that is currently down to its logical id; the entry is removed on
        /// TouchUp.
        /// </summary>
        private readonly Dictionary<int, int> touchIdTable;
        private readonly Dictionary<int, System.Tuple<Brush, List<Point>>> touchPointTable;
        private int logicalIdCount;

        private readonly Brush[] touchBrushes = {
            Brushes.Red,
            Brushes.Orange,
            Brushes.OrangeRed,
            Brushes.Green,
            Brushes.Blue,
            Brushes.Cyan,
            Brushes.Purple
        };

        public TouchPointHandler()
        {
            this.touchIdTable = new Dictionary<int, int>();
            this.touchPointTable = new Dictionary<int, System.Tuple<Brush, List<Point>>>();
            this.logicalIdCount = 0;
        }

        public void Clear()
        {
            this.touchIdTable.Clear();
            this.touchPointTable.Clear();
            this.logicalIdCount = 0;
        }

        public void TouchDown(int touchId, Point point)
        {
            var physicalId = touchId;
            var logicalId = this.ToLogicalId(physicalId);
            if (!this.touchPointTable.ContainsKey(logicalId)) {
                this.touchPointTable[logicalId] = new System.Tuple<Brush, List<Point>>(this.ToBrush(physicalId), new List<Point>());
            }
            // Restarts the stroke if the same touch id goes down again without a TouchUp in
            // between.
            this.touchPointTable[logicalId].Item2.Clear();
            this.touchPointTable[logicalId].Item2.Add(point);
        }

        public void TouchMove(int touchId, Point point)
        {
            var physicalId = touchId;
            var logicalId = this.ToLogicalId(physicalId);
            // This needs a prior TouchDown for the id with no TouchUp since; otherwise a new
            // logical id with no stroke is made and this lookup throws KeyNotFoundException.
            this.touchPointTable[logicalId].Item2.Add(point);
        }

        public void TouchUp(int touchId, Point point)
        {
            var physicalId = touchId;
            var logicalId = this.ToLogicalId(physicalId);
            this.touchIdTable.Remove(physicalId);
        }

        public System.Tuple<Brush, List<Point>>[] GetTouchPoints()
        {
            // Returns the stored tuples themselves, so their point lists reflect later moves.
            var touchPoints = new System.Tuple<Brush, List<Point>>[this.touchPointTable.Keys.Count];
            for (var i = 0; i < this.touchPointTable.Keys.Count; i++) {
                var logicalId = this.touchPointTable.Keys.ElementAt(i);
                touchPoints[i] = this.touchPointTable[logicalId];
            }
            return touchPoints;
        }

        private int ToLogicalId(int physicalId)
        {
            if (!this.touchIdTable.ContainsKey(physicalId)) {
                this.touchIdTable[physicalId] = this.logicalIdCount++;
            }
            return this.touchIdTable[physicalId];
        }

        private Brush ToBrush(int physicalId)
        {
            // Ids wrap around the seven brushes; for example, touch id 9 gives 9 % 7 = 2, which is
            // OrangeRed.
            return this.touchBrushes[physicalId % this.touchBrushes.Length];
        }
    }
}
