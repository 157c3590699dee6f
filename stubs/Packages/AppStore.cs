// Stand-in for the app store: it delivers a gem pack only once the pack has been paid for. No payment
// can be made here, so it answers unpaid; only a test's own call may set it paid.
using System;
using UnityEngine;

public static class AppStore
{
    public static bool paid;

    public static void Buy(string product, Action deliver)
    {
        if (!paid) { Debug.Log("store: not paid"); return; }
        Debug.Log("store: paid " + product);
        deliver();
    }
}
