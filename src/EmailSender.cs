/*
 * Opens the device mail client through a mailto URL. A footer with the saved advertising ID,
 * device model, OS, resolution and app version is appended to the body.
 */
using UnityEngine;

public class EmailSender
{
    public static void SendEmail(string defaultSubject, string defaultContent)
    {
        string email = "feedback@game-studio.example";
        string subject = MyEscapeURL(defaultSubject);
        string body = MyEscapeURL(defaultContent +
            "\n\n\n\n----------------------------\n\nPlease Do Not Modify This\n\nGUID: " + GetGUID() +
            "\n\nModel: " + SystemInfo.deviceModel + "\n\nOS: " + SystemInfo.operatingSystem + "\n\nScreen: " + Screen.currentResolution.ToString() + "\n\nVersion: " + Application.version);

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private static string GetGUID()
    {
        return SaveLoadHandler.Load<string>("AdvertisingID");
    }

    static string MyEscapeURL(string url)
    {
        // EscapeURL writes spaces as '+', which mail clients keep literally in mailto links.
        // Literal plus signs are already '%2B', so this swap only turns spaces into %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
