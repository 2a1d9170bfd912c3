/*
 * Animates the whole frame when the device orientation changes. A PlaneProjection on the frame
 * rotates about Z back to 0 over 0.6 s while opacity dips from 1 to 0.5 and recovers, the two
 * fades running back to back at 0.3 s each. The constructor wires the three storyboards once and
 * hooks Navigated and OrientationChanged. HandleOrientationChanged picks the start angle and
 * rotation centre from the old and new orientation. After every navigation, animation is suspended
 * until a dispatcher timer ticks.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Threading;

using Microsoft.Phone.Controls;

namespace U2M7720
{
	public class OrientationFrame : PhoneApplicationFrame
	{
		/// <summary>
		/// The From and To values in these initializers are replaced later, in the constructor for
		/// the fades and in HandleOrientationChanged for the rotation.
		/// </summary>
		private readonly DoubleAnimation _fadeinanimation =
			new DoubleAnimation
			{
				From = 1,
				To = 0,
			};

		private readonly Storyboard _fadeinstoryboard =
			new Storyboard();

		private readonly DoubleAnimation _fadeoutanimation =
			new DoubleAnimation
			{
				From = 1,
				To = 0,
			};

		private readonly Storyboard _fadeoutstoryboard =
			new Storyboard();

		private readonly PlaneProjection _planeprojection =
			new PlaneProjection
			{
				RotationZ = 0,
				CenterOfRotationX = 0.5,
				CenterOfRotationY = 0.5,
				CenterOfRotationZ = 0,
			};

		private readonly DoubleAnimation _rotateanimation =
			new DoubleAnimation
			{
				From = 1,
				To = 0,
			};

		private readonly Storyboard _rotatestoryboard =
			new Storyboard();

		private uint _frameCount;

		private DispatcherTimer _frameCountTimer;

		private bool _isAnimationEnabled = true;

		private bool _isPageOrientationEnabled = true;

		private PageOrientation _previousOrientation = PageOrientation.PortraitUp;

		public OrientationFrame()
		{
			// Projection must be assigned before the rotate animation is targeted, because
			// SetTarget below takes the current Projection value as its target.
			Projection = _planeprojection;

			Storyboard.SetTargetProperty(_fadeoutanimation, new PropertyPath(UIElement.OpacityProperty));
			Storyboard.SetTarget(_fadeoutanimation, this);
			_fadeoutanimation.Duration = new Duration(TimeSpan.FromSeconds(0.3));
			_fadeoutanimation.From = 1;
			_fadeoutanimation.To = 0.5;
			_fadeoutstoryboard.Children.Add(_fadeoutanimation);

			Storyboard.SetTargetProperty(_fadeinanimation, new PropertyPath(UIElement.OpacityProperty));
			Storyboard.SetTarget(_fadeinanimation, this);
			// Fade-in starts at 0.3 s, exactly when fade-out ends, so opacity goes 1 → 0.5 → 1
			// across the same 0.6 s as the rotation.
			_fadeinanimation.BeginTime = TimeSpan.FromSeconds(0.3);
			_fadeinanimation.Duration = new Duration(TimeSpan.FromSeconds(0.3));
			_fadeinanimation.From = 0.5;
			_fadeinanimation.To = 1;
			_fadeinstoryboard.Children.Add(_fadeinanimation);

			Storyboard.SetTargetProperty(_rotateanimation, new PropertyPath(PlaneProjection.RotationZProperty));
			Storyboard.SetTarget(_rotateanimation, Projection);
			_rotateanimation.Duration = new Duration(TimeSpan.FromSeconds(0.6));
			_rotatestoryboard.Children.Add(_rotateanimation);

			Navigated += OrientationFrame_Navigated;

			OrientationChanged += HandleOrientationChanged;
		}

		private void CreateFrameCountTimer()
		{
			if (_frameCountTimer == null)
			{
				_frameCountTimer = new DispatcherTimer();
				_frameCountTimer.Interval = TimeSpan.FromMilliseconds(1);
				_frameCountTimer.Tick += FrameCountTimerTick;
				_frameCountTimer.Start();
			}
		}

		private void DeleteFrameCountTimer()
		{
			if (_frameCountTimer != null)
			{
				_frameCountTimer.Stop();
				_frameCountTimer.Tick -= FrameCountTimerTick;
				_frameCountTimer = null;
			}
			_frameCount = 0;
		}

		private void FrameCountTimerTick(object sender, EventArgs e)
		{
			// The count starts at 0 after SetFrameCountTimer, so the first tick makes it 1. That
			// tick deletes the timer and re-enables rotation animation. The zero branch is reached
			// only if the uint wraps around.
			_frameCount++;
			if (_frameCount == 0)
			{
				_isPageOrientationEnabled = false;
			}
			else
			{
				DeleteFrameCountTimer();
				_isPageOrientationEnabled = true;
			}
		}

		private void HandleOrientationChanged(object sender, OrientationChangedEventArgs e)
		{
			// All three storyboards are stopped first, so a rotation arriving mid-animation
			// restarts the sequence instead of overlapping it.
			_fadeoutstoryboard.Stop();
			_rotatestoryboard.Stop();
			_fadeinstoryboard.Stop();

			if (_isAnimationEnabled && _previousOrientation != e.Orientation)
			{
				if (_isPageOrientationEnabled)
				{
					// Example: PortraitUp → LandscapeLeft uses the portrait centre (0.75, 0.25)
					// and spins from 90° to 0°, while LandscapeLeft → LandscapeRight spins from
					// -180°. Pairs not listed, such as any involving PortraitDown, keep the
					// previous From and To, yet the storyboards still begin.
					switch (_previousOrientation)
					{
						case PageOrientation.PortraitUp:
							SetPlaneProjectionPortrait();
							switch (e.Orientation)
							{
								case PageOrientation.LandscapeLeft:
									_rotateanimation.From = 90;
									_rotateanimation.To = 0;
									break;

								case PageOrientation.LandscapeRight:
									_rotateanimation.From = -90;
									_rotateanimation.To = 0;
									break;
							}
							break;

						case PageOrientation.LandscapeLeft:
							switch (e.Orientation)
							{
								case PageOrientation.PortraitUp:
									SetPlaneProjectionLandscape();
									_rotateanimation.From = -90;
									_rotateanimation.To = 0;
									break;

								case PageOrientation.LandscapeRight:
									SetPlaneProjectionPortrait();
									_rotateanimation.From = -180;
									_rotateanimation.To = 0;
									break;
							}
							break;

						case PageOrientation.LandscapeRight:
							switch (e.Orientation)
							{
								case PageOrientation.PortraitUp:
									SetPlaneProjectionLandscape();
									_rotateanimation.From = 90;
									_rotateanimation.To = 0;
									break;

								case PageOrientation.LandscapeLeft:
									SetPlaneProjectionPortrait();
									_rotateanimation.From = 180;
									_rotateanimation.To = 0;
									break;
							}
							break;
					}
					_fadeoutstoryboard.Begin();
					_rotatestoryboard.Begin();
					_fadeinstoryboard.Begin();
				}

				// This update runs even while animation is suspended, so the next animated change
				// starts from the actual current orientation.
				_previousOrientation = e.Orientation;
			}
		}

		private void OrientationFrame_LayoutUpdated(object sender, EventArgs e)
		{
		}

		private void OrientationFrame_Loaded(object sender, EventArgs e)
		{
		}

		private void OrientationFrame_Navigated(object sender, NavigationEventArgs e)
		{
			// Each navigation suspends rotation animation until the next timer tick.
			_isPageOrientationEnabled = false;
			SetFrameCountTimer();
		}

		/// <summary>
		/// Zeroes the count, removes any running timer and starts a fresh 1 ms one.
		/// </summary>
		public void SetFrameCountTimer()
		{
			_frameCount = 0;
			DeleteFrameCountTimer();
			CreateFrameCountTimer();
		}

		private void SetPlaneProjectionLandscape()
		{
			_planeprojection.CenterOfRotationX = 0.5;
			_planeprojection.CenterOfRotationY = 0.5;
			Projection = _planeprojection;
		}

		/// <summary>
		/// Moves the rotation centre off-middle, to (0.75, 0.25) of the frame. It is used for
		/// rotations leaving portrait and for swaps between the two landscapes.
		/// </summary>
		private void SetPlaneProjectionPortrait()
		{
			_planeprojection.CenterOfRotationX = 3.0 / 4.0;
			_planeprojection.CenterOfRotationY = 1.0 / 4.0;
			Projection = _planeprojection;
		}
	}
}
