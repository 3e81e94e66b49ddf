/*
 * Calls a named Java method on the current Android activity, found through the UnityPlayer class's
 * static currentActivity field, with no argument or with one string, int or object argument. Each
 * overload returns true once the call completes, and catches any exception from the lookup or the
 * call and returns false instead, so the caller learns only whether the call went through.
 */
using UnityEngine;

public class AndroidExtension {

    public static bool CallMethod(string methodName)
    {
        try
        {
            // Both Java references are disposed when each call ends and nothing is cached, so
            // every call looks the activity up again.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(methodName);
                }
            }
            return true;
        }
        catch
        {
            // Because of this catch, a missing method, a wrong argument type or a failed activity
            // lookup all give the caller the same false.
            return false;
        }
    }

    public static bool CallMethod(string methodName, string value)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(methodName, value);
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static bool CallMethod(string methodName, int value)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(methodName, value);
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static bool CallMethod(string methodName, object value)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(methodName, value);
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }




}
