// Stand-in for the PathologicalGames namespace: the game imports it (EngineSelectionMenu) but uses none of its types.
namespace PathologicalGames
{
    // Placeholder so that `using PathologicalGames;` compiles.
    internal static class NamespacePlaceholder { }
}
