/*
 * Exposes the current game values for binding. Field, score and maximum tile all read History[0],
 * the board side comes from the mode, and undo is offered only in Practice while an older state
 * remains.
 */
namespace G2048Plus.Game
{
    partial class GameEngine
    {
        /// <summary>
        /// Five and Six give 5 and 6 cells per side. Every other mode, including Practice and X,
        /// plays on 4.
        /// </summary>
        public int FieldSize
        {
            get
            {
                switch(Mode)
                {
                    case GameMode.Five:
                        return 5;
                    case GameMode.Six:
                        return 6;
                    default:
                        return 4;
                }
            }
        }
        public int[,] Field
        {
            get
            {
                return History[0].Field;
            }
        }
        public int Score
        {
            get
            {
                return History[0].Score;
            }
        }
        public int MaxTile
        {
            get
            {
                return History[0].MaxTile;
            }
        }
        public int State { get; private set; }
        public bool IsCheckWin { get; private set; }
        private bool IsNeedTile { get; set; }
        public bool CanUndo
        {
            get
            {
                return Mode == GameMode.Practice && History.Count > 1;
            }
        }
    }
}
