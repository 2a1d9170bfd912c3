// Stand-in for Silverlight for Windows Phone 7's media types (System.Windows.Media and .Animation): colours,
// brushes, transforms, projections and storyboards. Nothing is drawn; a storyboard sets each animated property
// to its final value when the animation would end.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public class Brush : DependencyObject
    {
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public abstract class Transform : DependencyObject
    {
    }

    public sealed class RotateTransform : Transform
    {
        public double Angle { get; set; }
    }

    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public sealed class TransformGroup : Transform
    {
        public IList<Transform> Children { get; } = new List<Transform>();
    }

    public abstract class Projection : DependencyObject
    {
    }

    public sealed class PlaneProjection : Projection
    {
        public static readonly DependencyProperty RotationZProperty = new DependencyProperty("RotationZ");

        public double RotationZ { get; set; }
        public double CenterOfRotationX { get; set; } = 0.5;
        public double CenterOfRotationY { get; set; } = 0.5;
        public double CenterOfRotationZ { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        internal DependencyObject m_target;
        internal PropertyPath m_targetProperty;

        public TimeSpan? BeginTime { get; set; } = TimeSpan.Zero;
        public Duration Duration { get; set; }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
    }

    public sealed class Storyboard : Timeline
    {
        private readonly List<DispatcherTimer> m_running = new List<DispatcherTimer>();

        public IList<Timeline> Children { get; } = new List<Timeline>();

        public static void SetTarget(Timeline timeline, DependencyObject target)
        {
            timeline.m_target = target;
        }

        public static void SetTargetProperty(Timeline timeline, PropertyPath path)
        {
            timeline.m_targetProperty = path;
        }

        /// <summary>Each animation sets its target property to To once BeginTime and Duration have passed.</summary>
        public void Begin()
        {
            Stop();
            foreach (Timeline child in Children)
            {
                // Only direct DoubleAnimation children with a To take effect, and From is never
                // applied; Silverlight also plays nested storyboards and applies From.
                if (child is DoubleAnimation animation && animation.To.HasValue && animation.m_target != null)
                {
                    var timer = new DispatcherTimer { Interval = (animation.BeginTime ?? TimeSpan.Zero) + animation.Duration.TimeSpan };
                    timer.Tick += delegate
                    {
                        timer.Stop();
                        m_running.Remove(timer);
                        animation.m_target.GetType().GetProperty(animation.m_targetProperty.Name).SetValue(animation.m_target, animation.To.Value);
                    };
                    m_running.Add(timer);
                    timer.Start();
                }
            }
        }

        public void Stop()
        {
            // This only cancels pending timers, so values already set stay; Silverlight's Stop
            // returns animated properties to their base values.
            foreach (DispatcherTimer timer in m_running)
            {
                timer.Stop();
            }
            m_running.Clear();
        }
    }
}
