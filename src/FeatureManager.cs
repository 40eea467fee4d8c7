/*
 * Static helpers for what the player sees: a toast, a titled message dialog, a one-time exception
 * report, and a mail to the support address. The mail opens through a mailto link whose subject
 * and body are escaped by MyEscapeURL.
 */
using UnityEngine;
using System.IO;


public class FeatureManager : MonoBehaviour {



	#region FEATURE FUNCTIONS
	public static void showToast( string message  ){
        AndroidToast.ShowToastNotification(message);
	}

	public static void showMessage( string title, string message  ){
        AndroidMessage.Create(title, message);
	}



	#endregion



	#region EXTRA MANAGEMENT FUNCTIONS

   
    

	#region PERSISTENT HANDLING


    #endregion



    #region MAIL/ERROR HANDLING
    /// <summary>
    /// handleException reports only while this is true, and clears it, so only the first exception
    /// of a run is reported.
    /// </summary>
    public static bool exceptionFlag = true;
    public static void handleException(string s)
    {
        // The flag is cleared before the toast and mail, so an exception raised inside them is not
        // reported again.
        if (exceptionFlag)
        {
            exceptionFlag = false;
            AndroidToast.ShowToastNotification("An exception has been encountered. Please help us resolve it by sending the mail.",5);
            SendEmail(s);
        }
    }
    /// <summary>
    /// mailType 1 sends a suggestion and 2 an issue report with hardware details; any other value
    /// opens a mail with an empty subject and body.
    /// </summary>
    public static void SendEmail(int mailType)
    {
        string email = "support@studio.example";

        string subject = string.Empty;
        string body = string.Empty;

        // Both bodies start with the game version and device details and end in blank lines.
        if (mailType == 1)
        {
            subject = MyEscapeURL("Suggestions for Indian Train Simulator");
            body = MyEscapeURL("Game Version: " + AdScript.version + "\nDevice Model: "+UnityEngine.SystemInfo.deviceModel+"\nDevice OS: "+UnityEngine.SystemInfo.operatingSystem + "\n\n\n\n\n\n");
        }
        if (mailType == 2)
        {
            subject = MyEscapeURL("Reporting Issue in Indian Train Simulator");
            body = MyEscapeURL("Game Version: "+AdScript.version+"\nDevice Model: "+UnityEngine.SystemInfo.deviceModel + "\nDevice OS: "+UnityEngine.SystemInfo.operatingSystem 
                                                                                    + "\nGraphics Device Name: "+UnityEngine.SystemInfo.graphicsDeviceName+"\nGraphics Memory Size: "+UnityEngine.SystemInfo.graphicsMemorySize
                                                                                        +"\nSystem Memory Size: "+UnityEngine.SystemInfo.systemMemorySize + "\nProcessor Type: "+UnityEngine.SystemInfo.processorType
                                                                                    +"\n\n\n\n\n\n");        
        }

        // The address goes into the link as it is; only the subject and body are escaped.
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    public static void SendEmail(string s)
    {
    }

    public static string MyEscapeURL(string url)
    {
        string temp = WWW.EscapeURL(url);
        temp = temp.Replace("+", "%20");
        return temp;
    }

    

    #endregion

    #endregion
}
