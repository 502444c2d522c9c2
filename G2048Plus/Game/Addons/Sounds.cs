namespace G2048Plus.Game.Addons
{
    /// <summary>
    /// Типы звуковых эффектов
    /// </summary>
    public enum Sounds { Move, Tap, Win, Lose };

}
