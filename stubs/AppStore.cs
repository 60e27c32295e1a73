// Stands in for the app store's in-app purchase of a gold pack: it answers "not paid" unless a test
// has switched it to "paid".
using UnityEngine;

public static class AppStore
{
    static bool paid;

    public static bool Buy(int index)
    {
        Debug.Log("AppStore buy " + index + (paid ? ": paid" : ": not paid"));
        return paid;
    }

    public static void SetPaidForTest(bool paid) => AppStore.paid = paid;
}
