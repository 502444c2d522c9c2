/*
 * Plays one short sound at a time: Play returns at once when sound is off in the registry,
 * disposes the previous effect, loads the WAV file for the requested kind at its own volume, and
 * plays it. Errors are swallowed, so a missing file or audio failure just means silence.
 */
using System.Windows;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace G2048Plus.Game.Addons
{
    public static class GameSound
    {
        private static SoundEffect effect;

        public static void Play(Sounds type)
        {
            try
            {
                if (!App.Registry.Sound) return;
                Stop();
                string uri = "Game/Addons/Sounds/";
                float vol = 1.0F;
                switch (type)
                {
                    case Sounds.Move:
                        uri += "Move.wav";
                        vol = 0.5F;
                        break;
                    case Sounds.Tap:
                        uri += "Tap.wav";
                        vol = 0.3F;
                        break;
                    case Sounds.Win:
                        uri += "Win.wav";
                        vol = 0.7F;
                        break;
                    case Sounds.Lose:
                        uri += "Lose.wav";
                        vol = 0.8F;
                        break;
                }
                using (Stream str = TitleContainer.OpenStream(uri))
                    effect = SoundEffect.FromStream(str);
                // XNA audio needs the framework dispatcher pumped when no XNA game loop runs, so
                // it is updated before playing.
                FrameworkDispatcher.Update();
                effect.Play(vol, 0.0F, 0.0F);
            }
            catch
            {

            }
        }

        public static void Stop()
        {
            try
            {
                // Before the first Play, effect is null and the exception ends in the empty catch.
                effect.Dispose();
            }
            catch
            {

            }
        }
    }
}
