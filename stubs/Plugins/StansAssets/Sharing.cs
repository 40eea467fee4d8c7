// Stand-in for Stan's Assets gallery and sharing (UM_Camera, UM_ShareUtility): prints what it is given.
using System;
using UnityEngine;

public class UM_Camera : SA.Common.Pattern.Singleton<UM_Camera>
{
    public void SaveImageToGalalry(Texture2D image)
    {
        Console.WriteLine("[Gallery] SaveImageToGalalry " + UM_ShareUtility.Size(image));
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message, Texture2D image)
    {
        Console.WriteLine("[Share] '" + caption + "' '" + message + "' " + Size(image));
    }

    internal static string Size(Texture2D image)
    {
        return image == null ? "no image" : "image " + image.width + "x" + image.height;
    }
}
