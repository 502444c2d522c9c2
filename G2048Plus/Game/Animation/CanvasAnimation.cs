/*
 * Slides a set of canvas elements along one axis in a single 100 ms storyboard. Get creates an
 * animation for horizontal or vertical moves and makes it the static current one; callers Add each
 * element with its pixel offset, subscribe to Complete and call Play. Complete fires when the
 * storyboard ends, when Begin fails, or when Dispose cuts a running animation short after snapping
 * each element to its target.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows;

namespace G2048Plus.Game.Animation
{
    public class CanvasAnimation
    {
        /// <summary>
        /// Only the most recently created instance is tracked; Get replaces it without finishing
        /// the previous one.
        /// </summary>
        private static CanvasAnimation current;
        public delegate void CompleteEventHandler(EventArgs e);
        private Storyboard sb;
        private Duration time;
        private Dictionary<UIElement, int> items;
        /// <summary>
        /// Stays true until Play starts the storyboard, so Dispose on an animation that never
        /// played or already ended does nothing.
        /// </summary>
        private bool completed;
        private bool vertical;

        public static CanvasAnimation Get(bool vertical)
        {
            current = new CanvasAnimation();
            current.vertical = vertical;
            return current;
        }

        public static void Dispose()
        {
            if (current != null) current.Finish();
            current = null;
        }

        private CanvasAnimation()
        {
            sb = new Storyboard();
            sb.Completed += OnSbCompleted;
            time = new Duration(TimeSpan.FromMilliseconds(100));
            items = new Dictionary<UIElement, int>();
            completed = true;
            vertical = false;
        }

        public event CompleteEventHandler Complete;

        public int Count
        {
            get
            {
                return sb.Children.Count;
            }
        }

        public void Add(UIElement obj, int delta)
        {
            int from = 0;
            DoubleAnimation db = new DoubleAnimation();
            sb.Children.Add(db);
            Storyboard.SetTarget(db, obj);
            if (vertical)
            {
                Storyboard.SetTargetProperty(db, new PropertyPath("(Canvas.Top)"));
                // The start is read from the element's current position; for example, Left 100
                // with delta 120 animates to 220, and 220 is stored for Finish.
                from = (int)Canvas.GetTop(obj);
            }
            else
            {
                Storyboard.SetTargetProperty(db, new PropertyPath("(Canvas.Left)"));
                from = (int)Canvas.GetLeft(obj);
            }
            PowerEase easing = new PowerEase();
            easing.EasingMode = EasingMode.EaseOut;
            easing.Power = 1.35;
            db.To = from + delta;
            db.EasingFunction = easing;
            db.Duration = time;
            // Dictionary.Add throws if the same element is added twice to one animation.
            items.Add(obj, from + delta);
        }

        public void Play()
        {
            try
            {
                completed = false;
                sb.Begin();
            }
            catch
            {
                // If Begin throws, completion is reported at once so callers waiting on Complete
                // still continue.
                completed = true;
                if (Complete != null) Complete(new EventArgs());
            }
        }

        private void Finish()
        {
            if (completed) return;
            try
            {
                sb.Stop();
                foreach (UIElement item in items.Keys)
                {
                    if (vertical) Canvas.SetTop(item, items[item]); 
                    else Canvas.SetLeft(item, items[item]);
                }
            }
            catch
            {
                // Returning from the catch still runs the finally block, so Complete is raised
                // even when snapping fails.
                return;
            }
            finally
            {
                if (Complete != null) Complete(new EventArgs());
            }
        }

        private void OnSbCompleted(object sender, EventArgs e)
        {
            completed = true;
            if (Complete != null) Complete(new EventArgs());
        }
    }
}
