/*
 * Event data for a touch contact, with its Location and several integer and double values, all
 * settable only inside this assembly.
 */
using System;
using System.Windows;

namespace GeneralAlgorithmPlatform.Template
{
    public class TouchEventArgs : EventArgs
    {
        public Point Location { get; internal set; }
        public int Id { get; internal set; }
        public int Count { get; internal set; }
        public int Flags { get; internal set; }
        public int Mask { get; internal set; }
        public int Time { get; internal set; }
        public double ContactX { get; internal set; }
        public double ContactY { get; internal set; }
    }
}
