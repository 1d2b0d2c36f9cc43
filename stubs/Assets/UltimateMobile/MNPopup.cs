// Stand-in for Mobile Native Popups (MNPopup, MNDialogResult): a shown popup waits in
// MNPopup.Open until the host chooses one of its buttons (Press); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MNDialogResult
{
    YES,
    NO
}

public class MNPopup
{
    /// <summary>
    /// Popups shown and not yet answered, oldest first.
    /// </summary>
    public static readonly List<MNPopup> Open = new List<MNPopup>();

    public readonly string Title;
    public readonly string Message;

    private readonly List<KeyValuePair<string, Action>> actions = new List<KeyValuePair<string, Action>>();

    public MNPopup(string title, string message)
    {
        Title = title;
        Message = message;
    }

    /// <summary>
    /// The newest popup still open, or null.
    /// </summary>
    public static MNPopup Top
    {
        get { return Open.Count > 0 ? Open[Open.Count - 1] : null; }
    }

    /// <summary>
    /// Button titles in the order they were added.
    /// </summary>
    public string[] Buttons
    {
        get
        {
            string[] titles = new string[actions.Count];
            for (int i = 0; i < actions.Count; i++)
            {
                titles[i] = actions[i].Key;
            }
            return titles;
        }
    }

    public void AddAction(string title, Action action)
    {
        actions.Add(new KeyValuePair<string, Action>(title, action));
    }

    /// <summary>
    /// Nothing dismisses a popup here: the host answers it with a button.
    /// </summary>
    public void AddDismissListener(Action listener)
    {
    }

    public void Show()
    {
        Open.Add(this);
        Debug.Log("Popup: " + Title + " / " + Message + " [" + string.Join(", ", Buttons) + "]");
    }

    /// <summary>
    /// Presses the button with this title: the popup closes, then the button's action runs.
    /// Returns false when the popup has no such button or is not open.
    /// </summary>
    public bool Press(string buttonTitle)
    {
        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i].Key == buttonTitle)
            {
                return Press(i);
            }
        }
        return false;
    }

    /// <summary>
    /// Presses the button at this index, counted in the order the buttons were added.
    /// </summary>
    public bool Press(int index)
    {
        if (!Open.Contains(this) || index < 0 || index >= actions.Count)
        {
            return false;
        }
        Open.Remove(this);
        Action action = actions[index].Value;
        if (action != null)
        {
            action();
        }
        return true;
    }
}
