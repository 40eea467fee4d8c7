using UnityEngine;

/// <summary>
/// Menu scene objects shared by the menus: the UI root, the menu camera with its train and map
/// positions, and the menu objects.
/// </summary>
public static class MyMenu
{
    public static GameObject MenuScene;
    public static GameObject MenuSceneCamera;
    public static GameObject MenuObjects;
}
