/// <summary>
/// The two phases of a level: still playing, or ended.
/// </summary>
public enum GameState
{
    Playing, EndGame
}
