/// <summary>
/// State of a stage, held by GameInterface.gameState.
/// </summary>
public enum GAMESTATE { loading, ready, tutorial, game, win, lose }

// Imported by SOUNDTYPE.cs; the game's states are global, so nothing else lives here.
namespace CHState
{
}
