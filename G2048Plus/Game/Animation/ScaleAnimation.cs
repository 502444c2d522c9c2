/*
 * Collects tile scale animations into one shared storyboard and plays them together, reporting the
 * end through Complete. Add gives a tile a short pulse that grows it and brings it back. AddAsShow
 * makes a tile appear by growing and fading in from 80 percent. Calls to both can be mixed in the
 * same storyboard before a single call to Play. Complete is raised once the whole storyboard
 * finishes, or at once if starting it throws.
 */
using System;
using System.Windows.Media.Animation;
using TileControl;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace G2048Plus.Game.Animation
{
    public class ScaleAnimation
    {
        public delegate void CompleteEventHandler(EventArgs e);
        public event CompleteEventHandler Complete;

        /// <summary>
        /// One storyboard holds every animation added. They all start together when Play runs, and
        /// its Completed fires only after the longest child ends.
        /// </summary>
        Storyboard sb;
        /// <summary>
        /// A pulse lasts 90 ms each way. The appear effect waits 30 ms, then runs for 120 ms, so it
        /// ends 150 ms after Play.
        /// </summary>
        TimeSpan boomT;
        TimeSpan showT1;
        TimeSpan showT2;
        
        /// <summary>
        /// Counts timelines, not tiles: two per Add and three per AddAsShow, so three pulses and
        /// one appear give 9.
        /// </summary>
        public int Count
        {
            get { return sb.Children.Count; }
        }

        public ScaleAnimation()
        {
            sb = new Storyboard();
            sb.Completed += new EventHandler(OnSbCompleted);

            boomT = TimeSpan.FromMilliseconds(90);
            showT1 = TimeSpan.FromMilliseconds(30);
            showT2 = TimeSpan.FromMilliseconds(120);
        }

        public void Add(Tile obj)
        {
            // Теперь трансформируем центр (иначе идет трансформация из точки 0 0)
            ScaleTransform scale = new ScaleTransform();
            // Centering the transform keeps the tile in place while it scales; for a tile 100
            // wide, CenterX is 50. Any earlier RenderTransform on the tile is replaced.
            scale.CenterX = obj.Width / 2;
            scale.CenterY = obj.Height / 2;
            obj.RenderTransform = scale;

            // Непосредственно анимация
            DoubleAnimation Xanim = new DoubleAnimation();
            DoubleAnimation Yanim = new DoubleAnimation();

            sb.Children.Add(Xanim);
            sb.Children.Add(Yanim);

            Storyboard.SetTarget(Xanim, scale);
            Storyboard.SetTarget(Yanim, scale);

            Storyboard.SetTargetProperty(Xanim, new PropertyPath("(ScaleTransform.ScaleX)"));
            Storyboard.SetTargetProperty(Yanim, new PropertyPath("(ScaleTransform.ScaleY)"));

            Xanim.Duration = new Duration(boomT);
            Yanim.Duration = new Duration(boomT);

            // AutoReverse plays the growth back, so the tile reaches 1.1 and returns to its
            // starting scale, taking 180 ms in all.
            Xanim.AutoReverse = true;
            Yanim.AutoReverse = true;

            Xanim.To = 1.1;
            Yanim.To = 1.1;
        }

        public void AddAsShow(Tile obj)
        {
            // Теперь трансформируем центр (иначе идет трансформация из точки 0 0)
            ScaleTransform scale = new ScaleTransform();
            scale.CenterX = obj.Width / 2;
            scale.CenterY = obj.Height / 2;
            obj.RenderTransform = scale;
            
            // Непосредственно анимация
            DoubleAnimation animX = new DoubleAnimation();
            DoubleAnimation animY = new DoubleAnimation();
            DoubleAnimation animO = new DoubleAnimation();
              
            sb.Children.Add(animX);
            sb.Children.Add(animY);
            sb.Children.Add(animO);

            Storyboard.SetTarget(animX, scale);
            Storyboard.SetTarget(animY, scale);
            Storyboard.SetTarget(animO, obj);

            Storyboard.SetTargetProperty(animX, new PropertyPath("(ScaleTransform.ScaleX)"));
            Storyboard.SetTargetProperty(animY, new PropertyPath("(ScaleTransform.ScaleY)"));
            Storyboard.SetTargetProperty(animO, new PropertyPath("(Opacity)"));

            // All three animations start 30 ms after Play and run together for 120 ms.
            animX.BeginTime = showT1;
            animY.BeginTime = showT1;
            animO.BeginTime = showT1;

            animX.Duration = new Duration(showT2);
            animY.Duration = new Duration(showT2);
            animO.Duration = new Duration(showT2);

            animX.From = 0.8;
            animY.From = 0.8;
            animO.From = 0.8;

            animX.To = 1;
            animY.To = 1;
            animO.To = 1;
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
