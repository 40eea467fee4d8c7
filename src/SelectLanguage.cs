/*
 * translate returns its input unchanged, and Init always returns true. Only messageTranslate does
 * work, by looking text up in the static Language instance LMan.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SelectLanguage : MonoBehaviour
{

    public string languageFile;
    private static Text[] tempLabelUI;
    private static string[] permanentLabel;

    public static Language LMan;
    private static String currentLang;
    String lang;
    public static int length;
    public static Font rus, eng, esp;
    public static Material rusM, engM, espM;

    public bool Init()
    {
        return true;
    }

    public void findStaticText()
    {
    }

    public void chooseLanguage(GameObject g)
    {
    }

    public static void changeLanguage()
    {
    }

    public static string translate(string text)    //translate function
    {
        return text;
    }

    public static string messageTranslate(string text)    
    {
        // LMan is static and must be assigned before this call, or a null reference exception is
        // thrown.
        return LMan.getString(text);
    }

    public static void changeFont(Text t)
    {


    }

    public void changeFont()
    {
    }
}
