// Stand-in for Taiwan Mobile's billing plugin (TWM_IAPTool). There is no carrier here: it answers
// unpaid. Pay always raises OnCancel; nothing raises OnPaySuccess or OnUnknown.
using System;

public static class TWM_IAPTool
{
    // Only OnCancel is ever raised; the others stay silent here (hence CS0067 off).
#pragma warning disable CS0067
    public static event Action<string> OnCancel;
    public static event Action<string> OnError;
    public static event Action<string> OnLogoutSuccess;
    public static event Action<string> OnNotifyTransNo;
    public static event Action<string> OnPaySuccess;
    public static event Action<string> OnUnknown;
#pragma warning restore CS0067

    public static void Pay(string itemId, string extra)
    {
        Action<string> cancel = OnCancel;
        if (cancel != null)
            cancel("cancel");
    }
}

public class TWM_IAPData
{
    public int paidPrice;
}
