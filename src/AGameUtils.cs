/*
 * Static helpers that open either a store listing built from PACKAGE_NAME or the more-apps search
 * address through Application.OpenURL.
 */
using UnityEngine;

public class AGameUtils : MonoBehaviour
{
    public static string PACKAGE_NAME = "com.simulator.city.coach.bus.driving.driver2017";
    public static string MORE_APPS_URL = "market://search?q=pub:Sample+Studio";


    public static void rateUsLink()
    {
        // The listing link appends the package id to a fixed store address and adds an English
        // language parameter.
        string link = "https://play.google.com/store/apps/details?id="+PACKAGE_NAME+"&hl=en";
        Application.OpenURL(link);
    }

    public static void moreAppsLink()
    {Application.OpenURL(MORE_APPS_URL);}  
 
}
