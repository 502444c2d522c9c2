/*
 * Keeps the game's persisted settings and per-mode statistics in the application's isolated
 * storage settings. On construction it loads one ModeStatistic per mode from colon-joined strings,
 * then folds in best scores kept under two older keys. SetScore and IncGames route updates to the
 * statistic of the given mode. Save writes all statistics back as strings and commits the whole
 * store, including the Sound and DarkTheme values. Until Save runs, changes live only in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.IsolatedStorage;
using System.ComponentModel;

namespace G2048Plus.Game.System
{
    public class GameRegistry : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The shared application settings store; every read and write here goes through it.
        /// </summary>
        IsolatedStorageSettings Settings;
        // Properties
        public bool Sound
        {
            // When no key is stored, Sound defaults to on and DarkTheme to off. The setters change
            // Settings at once, but Settings.Save is called only from Save.
            get { return GetValue<bool>("Sound", true); }
            set { Settings["Sound"] = value; OnPropertyChanged("Sound"); }
        }
        
        public bool DarkTheme
        {
            get { return GetValue<bool>("DarkTheme", false); }
            set { Settings["DarkTheme"] = value; OnPropertyChanged("DarkTheme"); }
        }
        
        public ModeStatistic StatClassic { get; private set; }
        public ModeStatistic StatPractice { get; private set; }
        public ModeStatistic StatFive { get; private set; }
        public ModeStatistic StatSix { get; private set; }
        public ModeStatistic StatX { get; private set; }
       
        public GameRegistry()
        {
            Settings = IsolatedStorageSettings.ApplicationSettings;

            // InitializeTop must run first, because ImportOld merges into the StatPractice and
            // StatFive objects that it creates.
            InitializeTop();
            ImportOld();
        }

        void InitializeTop()
        {
            // A missing key yields an empty string, which FromString cannot parse, so that mode
            // starts with all counters at zero.
            StatClassic = ModeStatistic.FromString(GameMode.Classic, GetValue<string>("StatClassic", String.Empty));
            StatPractice = ModeStatistic.FromString(GameMode.Practice, GetValue<string>("StatPractice", String.Empty));
            StatFive = ModeStatistic.FromString(GameMode.Five, GetValue<string>("StatFive", String.Empty));
            StatSix = ModeStatistic.FromString(GameMode.Six, GetValue<string>("StatSix", String.Empty));
            StatX = ModeStatistic.FromString(GameMode.X, GetValue<string>("StatX", String.Empty));
        }

        void ImportOld()
        {
            // Each import sits in its own try, so a failure in the first does not block the
            // second. A failure can be a missing key, a wrong type, too few parts or non-numeric
            // text, and a failed import leaves its key untouched.
            try
            {
                var top = (string)Settings["X4Top1"];
                // The old value is split on ':' and only parts 1 and 2 are used, as score and
                // tile. For 0:1500:128 this records score 1500 with tile 128 and 0 moves, but only
                // if 1500 beats the current best.
                var parts = top.Split(':');
                var score = Convert.ToInt32(parts[1]);
                var tile = Convert.ToInt32(parts[2]);
                StatPractice.SetScore(score, tile, 0);
                // The key is removed only after a successful parse, and the removal is stored on
                // the next Save.
                Settings.Remove("X4Top1");
            }
            catch { }

            try
            {
                var top = (string)Settings["X5Top1"];
                var parts = top.Split(':');
                var score = Convert.ToInt32(parts[1]);
                var tile = Convert.ToInt32(parts[2]);
                StatFive.SetScore(score, tile, 0);
                Settings.Remove("X5Top1");
            }
            catch { }
        }

        /// <summary>
        /// The cast throws if the stored value has a type other than T.
        /// </summary>
        T GetValue<T>(string key, T def)
        {
            if (!Settings.Contains(key))
                return def;
            else
                return (T)Settings[key];
        }

        /// <summary>
        /// A mode not listed in the switch changes nothing, and the same holds for IncGames.
        /// </summary>
        public void SetScore(GameMode Mode, int score, int tile, int moves)
        {
            switch (Mode)
            {
                case GameMode.Classic:
                    StatClassic.SetScore(score, tile, moves);
                    break;
                case GameMode.Practice:
                    StatPractice.SetScore(score, tile, moves);
                    break;
                case GameMode.Five:
                    StatFive.SetScore(score, tile, moves);
                    break;
                case GameMode.Six:
                    StatSix.SetScore(score, tile, moves);
                    break;
                case GameMode.X:
                    StatX.SetScore(score, tile, moves);
                    break;
            }
        }

        public void IncGames(GameMode Mode, bool win)
        {
            switch (Mode)
            {
                case GameMode.Classic:
                    StatClassic.IncGames(win);
                    break;
                case GameMode.Practice:
                    StatPractice.IncGames(win);
                    break;
                case GameMode.Five:
                    StatFive.IncGames(win);
                    break;
                case GameMode.Six:
                    StatSix.IncGames(win);
                    break;
                case GameMode.X:
                    StatX.IncGames(win);
                    break;
            }
        }

        /// <summary>
        /// Only Sound and DarkTheme report changes here; the statistic objects raise their own
        /// notifications.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Save()
        {
            Settings["StatClassic"] = StatClassic.ToString();
            Settings["StatPractice"] = StatPractice.ToString();
            Settings["StatFive"] = StatFive.ToString();
            Settings["StatSix"] = StatSix.ToString();
            Settings["StatX"] = StatX.ToString();
            
            Settings.Save();
        }

        /// <summary>
        /// Resets the counters in memory only; storage keeps the old values until Save.
        /// </summary>
        public void Clear()
        {
            StatClassic.Clear();
            StatPractice.Clear();
            StatFive.Clear();
            StatSix.Clear();
            StatX.Clear();
        }
    }
}
