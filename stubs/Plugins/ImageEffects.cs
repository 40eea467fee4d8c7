// Stand-in for the UnityStandardAssets.ImageEffects namespace: the game imports it (WeatherInitialiser) but uses none of its types.
namespace UnityStandardAssets.ImageEffects
{
    // Placeholder so that `using UnityStandardAssets.ImageEffects;` compiles.
    internal static class NamespacePlaceholder { }
}
