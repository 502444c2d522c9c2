/*
 * Tracks one game mode's counters and raises a change notification whenever any of them is set.
 * The counters are games played, games won, and the best score with the tile and move count
 * reached in that game. SetScore replaces the best-result trio only as a unit. ToString and
 * FromString convert the counters to and from a colon-separated string in a fixed order, which is
 * how GameRegistry persists them.
 */
using System;
using System.ComponentModel;

namespace G2048Plus.Game.System
{
    public class ModeStatistic : INotifyPropertyChanged
    {
        // Приватные
        private int _GamesCount, _GamesWinCount,
                    _HighScore, _MaxTile, _Moves;

        // Default constructor
        public ModeStatistic()
        {

        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        // Публичные
        public event PropertyChangedEventHandler PropertyChanged;
        public int GamesCount
        {
            get { return _GamesCount; }
            private set { _GamesCount = value; OnPropertyChanged("GamesCount"); }
        }
        public int GamesWinCount
        {
            get { return _GamesWinCount; }
            private set { _GamesWinCount = value; OnPropertyChanged("GamesWinCount"); }
        }
        public int HighScore
        {
            get { return _HighScore; }
            private set { _HighScore = value; OnPropertyChanged("HighScore"); }
        }
        public int MaxTile
        {
            get { return _MaxTile; }
            private set { _MaxTile = value; OnPropertyChanged("MaxTile"); }
        }
        public int Moves
        {
            get { return _Moves; }
            private set { _Moves = value; OnPropertyChanged("Moves"); }
        }
        // Устанавливает счет если нужно
        public void SetScore(int score, int tile, int moves)
        {
            // Only a strictly higher score replaces the record, and then all three values change
            // together. With HighScore at 2000, SetScore(2000, 512, 300) or any lower score
            // changes nothing.
            if (score > HighScore)
            {
                HighScore = score;
                MaxTile = tile;
                Moves = moves;
            }
        }
        // Обновляет счетчики
        public void IncGames(bool win)
        {
            // Each call adds one game, and also one win when win is true.
            GamesCount += 1;
            if (win) GamesWinCount += 1;
        }
        // Очищает счетчики
        public void Clear()
        {
            GamesCount = 0;
            GamesWinCount = 0;
            HighScore = 0;
            MaxTile = 0;
            Moves = 0;
        }
        // Загрузка статистики из строки
        public static ModeStatistic FromString(GameMode Mode, string e)
        {
            // On any failure, such as a null or empty string, fewer than five parts or non-integer
            // text, it returns a fresh instance with all counters at zero.
            try
            {
                var stat = new ModeStatistic();
                // Values are read in the order ToString writes them: games, wins, high score, max
                // tile, moves. Extra parts are ignored.
                var vals = e.Split(':');

                stat.GamesCount = int.Parse(vals[0]);
                stat.GamesWinCount = int.Parse(vals[1]);
                stat.HighScore = int.Parse(vals[2]);
                stat.MaxTile = int.Parse(vals[3]);
                stat.Moves = int.Parse(vals[4]);

                return stat;
            }
            catch
            {
                return new ModeStatistic();
            }
        }
        // Конвертирует статистику в строку
        public override string ToString()
        {
            // For 10 games, 3 wins, score 4096, tile 512 and 900 moves, this gives
            // 10:3:4096:512:900.
            return String.Join(":", GamesCount, GamesWinCount, HighScore, MaxTile, Moves);
        }
    }
}
