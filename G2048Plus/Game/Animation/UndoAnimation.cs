/*
 * Fades a batch of elements in or out together in one 80 ms storyboard. Callers add elements with
 * Add, choosing for each whether it hides or shows, then call Play once. Complete is raised when
 * the storyboard ends, or at once if starting it throws.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows;

namespace G2048Plus.Game.Animation
{
    public class UndoAnimation
    {
        public delegate void CompleteEventHandler(EventArgs e);
        public event CompleteEventHandler Complete;

        Storyboard sb;
        Duration duration;
        
        public UndoAnimation()
        {
            sb = new Storyboard();
            sb.Completed += new EventHandler(OnSbCompleted);

            duration = new Duration(TimeSpan.FromMilliseconds(80));
            // The storyboard's own duration is set to the same 80 ms, so Completed fires as the
            // fades end.
            sb.Duration = duration;
        }

        public void Add(UIElement obj, bool hide = false)
        {
            // Непосредственно анимация
            DoubleAnimation Opac = new DoubleAnimation();
            Opac.Duration = duration;

            sb.Children.Add(Opac);
            Storyboard.SetTarget(Opac, obj);
            Storyboard.SetTargetProperty(Opac, new PropertyPath("(UIElement.Opacity)"));

            // Hiding runs opacity from 1 to 0; otherwise it runs from 0 to 1, so a shown element
            // starts fully transparent.
            if (hide)
            {
                Opac.From = 1;
                Opac.To = 0;
            }
            else
            {
                Opac.From = 0;
                Opac.To = 1;
            }

        }

        public void Play()
        {
            try
            {
                sb.Begin();
            }
            catch
            {
                if (Complete != null)
                    Complete(new EventArgs());
            }
        }

        void OnSbCompleted(object sender, EventArgs e)
        {
            if (Complete != null)
                Complete(new EventArgs());
        }
    }
}
