// Stand-in for the billing service: it answers unpaid. Only a test's own call sets paid.
public static class Billing
{
    public static bool paid;

    public static void pay(int billingId, System.Action<bool> done)
    {
        UnityEngine.Debug.Log("Billing " + billingId + (paid ? ": paid" : ": unpaid"));
        done(paid);
    }
}
