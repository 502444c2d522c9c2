namespace G2048Plus.Game
{

    /// <summary>
    /// Направления перемещения плиток на поле
    /// </summary>
    public enum Route { Left, Up, Right, Down };

    /// <summary>
    /// Byte values run 0 to 5 in listed order; Five displays 6x6.
    /// </summary>
    public enum GameMode : byte { Classic, Practice, Five, Six, X, Time };

    /// <summary>
    /// Values of GameEngine.State: 0 in play, 1 won, 2 lost.
    /// </summary>
    public static class GameState { public const int Game = 0, Win = 1, Lose = 2; }
}
