/*
 * Reports false only when Unity sees no network reachability at all.
 */
using UnityEngine;

public static class MyUtil
{
    public static bool CheckInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
