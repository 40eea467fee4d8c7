// Stand-in for Stan's Assets Android pop-ups (AndroidToast, AndroidMessage, AndroidDialog, ImmersiveMode): prints them; a dialog waits for AndroidDialog.Answer.
using System;

public enum AndroidDialogResult { YES, NO }

public static class AndroidToast
{
    public static void ShowToastNotification(string text, int duration = 0)
    {
        Console.WriteLine("[Toast] " + text);
    }
}

public class AndroidMessage
{
    public string Title, Message;

    public static AndroidMessage Create(string title, string message)
    {
        Console.WriteLine("[Message] '" + title + "' '" + message + "'");
        return new AndroidMessage { Title = title, Message = message };
    }
}

public class AndroidDialog
{
    public string Title, Message;
    public event Action<AndroidDialogResult> ActionComplete;

    // The dialog on screen waiting for an answer (null if none).
    public static AndroidDialog Pending { get; private set; }

    public static AndroidDialog Create(string title, string message)
    {
        Pending = new AndroidDialog { Title = title, Message = message };
        Console.WriteLine("[Dialog] '" + title + "' '" + message + "' (YES/NO)");
        return Pending;
    }

    // Player-facing: answers the pending dialog and fires its ActionComplete; false if none is pending.
    public static bool Answer(AndroidDialogResult result)
    {
        AndroidDialog d = Pending;
        if (d == null) return false;
        Pending = null;
        Console.WriteLine("[Dialog] answered " + result);
        if (d.ActionComplete != null) d.ActionComplete(result);
        return true;
    }
}

public class ImmersiveMode : SA.Common.Pattern.Singleton<ImmersiveMode>
{
    public void EnableImmersiveMode()
    {
        Console.WriteLine("[ImmersiveMode] EnableImmersiveMode");
    }
}
