/// <summary>
/// The in-game heads-up display; HUD implements it.
/// </summary>
public interface IHUD {
}
