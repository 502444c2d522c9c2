/*
 * Holds a board snapshot: a square grid of cell values, together with the score and the largest
 * tile.
 */
namespace G2048Plus.Game.System
{
    public class FieldState
    {
        public int[,] Field { get; private set; }
        public int Score { get; private set; }
        public int MaxTile { get; set; }
        /// <summary>
        /// Five and Six give 5x5 and 6x6 grids, and every other mode gets 4x4. Score and MaxTile
        /// stay at 0.
        /// </summary>
        public FieldState(GameMode Mode)
        {
            switch (Mode)
            {
                case GameMode.Five:
                    Field = new int[5, 5];
                    break;
                case GameMode.Six:
                    Field = new int[6, 6];
                    break;
                default:
                    Field = new int[4, 4];
                    break;
            }
        }
        /// <summary>
        /// The array is stored by reference, not copied, so later changes to it show through Field.
        /// </summary>
        public FieldState(int[,] field, int score, int maxTile)
        {
            Field = field;
            Score = score;
            MaxTile = maxTile;
        }
    }
}
