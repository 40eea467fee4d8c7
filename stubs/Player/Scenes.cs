// Stand-in for the game's Unity scenes (Unity host): builds each scene's root objects, the ones the game's code shows the
// scene holds; everything else comes from the game's code, its Resources and its bundles. Used by the Player and the tests.
using UnityEngine;

public static class Scenes
{
    public const string Menu = "Menu";

    public static void Register()
    {
        Host.RegisterScene(Menu, 0, BuildMenu);
    }

    // Menu scene: the canvas the menus are put under, the main camera UIManager measures, and the boot object.
    static void BuildMenu()
    {
        Host.CreateRoot("Main Camera", typeof(Camera)).tag = "MainCamera";
        Host.CreateRoot("mainCanvas", typeof(RectTransform), typeof(Canvas));
        Host.CreateRoot("MenuInstantiator", typeof(MenuInstantiator));
    }
}
