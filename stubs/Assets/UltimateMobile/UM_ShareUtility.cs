// Stand-in for Ultimate Mobile's share utility (UM_ShareUtility): shares and mails are kept in a
// list, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class UM_ShareUtility
{
    /// <summary>
    /// One line per share or mail, e.g. "Facebook: " and the text shared.
    /// </summary>
    public static readonly List<string> Sent = new List<string>();

    public static void FacebookShare(string message, Texture2D image)
    {
        Keep("Facebook", message);
    }

    public static void InstagramShare(string message, Texture2D image)
    {
        Keep("Instagram", message);
    }

    public static void TwitterShare(string message, Texture2D image)
    {
        Keep("Twitter", message);
    }

    public static void WhatsappShare(string message, Texture2D image)
    {
        Keep("Whatsapp", message);
    }

    public static void ShareMedia(string caption, string message, Texture2D image)
    {
        Keep("Media", caption + " " + message);
    }

    public static void SendMail(string subject, string body, string recipients)
    {
        Keep("Mail to " + recipients, subject + " " + body);
    }

    private static void Keep(string service, string text)
    {
        string line = service + ": " + text;
        Sent.Add(line);
        Debug.Log("Share " + line);
    }
}
