using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace MonitorMysticLight
{
    /// <summary>
    /// The way a panel lays out its LEDs, and so the way the colour runs between two of them.
    /// </summary>
    public enum GradientColorDirection
    {
        LeftToRight,
        RightToLeft,
        UpToDown,
        Circle
    }

    /// <summary>
    /// The colour running from one LED to the next, drawn between them on the panel.
    /// </summary>
    public class GradientColorModel : INotifyPropertyChanged
    {
        private Color _startColor;
        public Color StartColor
        {
            get { return _startColor; }
            set { _startColor = value; RaisePropertyChanged(); }
        }

        private Color _stopColor;
        public Color StopColor
        {
            get { return _stopColor; }
            set { _stopColor = value; RaisePropertyChanged(); }
        }

        private Point startPoint = new Point(0, 0.5);
        private Point endPoint = new Point(1, 0.5);

        public LinearGradientBrush GradientBrush
        {
            get { return new LinearGradientBrush(new GradientStopCollection { new GradientStop(StartColor, 0), new GradientStop(StopColor, 1) }, startPoint, endPoint); }
        }

        public void CreateHorizontalGradientColor(GradientColorDirection direction)
        {
            bool leftToRight = direction != GradientColorDirection.RightToLeft;
            SetPoints(new Point(leftToRight ? 0 : 1, 0.5), new Point(leftToRight ? 1 : 0, 0.5));
        }

        public void CreateVerticalGradientColor(GradientColorDirection direction)
        {
            SetPoints(new Point(0.5, 0), new Point(0.5, 1));
        }

        /// <summary>
        /// LEDs set clockwise on a ring of maxmizeCount, LED 1 at the top: the colour runs from
        /// the LED before lednumber to lednumber.
        /// </summary>
        public void CreateCircleGradientColor(int lednumber, int maxmizeCount)
        {
            double step = 2 * Math.PI / maxmizeCount;
            double end = step * (lednumber - 1);
            SetPoints(PointOnRing(end - step), PointOnRing(end));
        }

        private static Point PointOnRing(double angle)
        {
            return new Point(0.5 + 0.5 * Math.Sin(angle), 0.5 - 0.5 * Math.Cos(angle));
        }

        private void SetPoints(Point start, Point end)
        {
            startPoint = start;
            endPoint = end;
            RaisePropertyChanged("GradientBrush");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (propertyName != "GradientBrush")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GradientBrush"));
            }
        }
    }
}
