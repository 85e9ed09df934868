// Stand-in for the native rate dialog plug-in. Start logs the dialog's title, message and
// buttons, then answers with `answer`: REMIND unless a test sets another.
using System;
using UnityEngine;

public enum MNDialogResult
{
    RATED,
    REMIND,
    DECLINED
}

public class MobileNativeRateUs
{
    public static MNDialogResult answer = MNDialogResult.REMIND;

    readonly string title, message, yes, later, no;
    string androidUrl;

    public event Action<MNDialogResult> OnComplete;

    public MobileNativeRateUs(string title, string message, string yes, string later, string no)
    {
        this.title = title;
        this.message = message;
        this.yes = yes;
        this.later = later;
        this.no = no;
    }

    /// <summary>
    /// The stand-in plays Android, so the Apple id goes unused.
    /// </summary>
    public void SetAppleId(string id)
    {
    }

    public void SetAndroidAppUrl(string url)
    {
        androidUrl = url;
    }

    public void Start()
    {
        Debug.Log("Rate dialog: " + title + " | " + message + " | [" + yes + "] [" + later + "] [" + no + "] " + androidUrl);
        OnComplete?.Invoke(answer);
    }
}
