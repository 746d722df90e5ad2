/*
 * Reports whether any network interface is up, not whether the internet answers.
 */
using System.Net.NetworkInformation;

public static class NetworkCheck
{
    public static bool IsInternetConnection()
    {
        return NetworkInterface.GetIsNetworkAvailable();
    }
}
