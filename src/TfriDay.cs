/*
 * Static bridge to Java methods on the running Android activity. BuyProduct starts a purchase with
 * a product name and a price. Each Get method calls a same-named Java method and stores its return
 * value in the matching static field, where other code reads the latest value. The using blocks
 * dispose the Java class and activity references after every call, and these calls work only
 * inside an Android player.
 */
using UnityEngine;
using System;

public class TfriDay {
    /// <summary>
    /// Each field keeps its last fetched value until the matching Get method runs again.
    /// </summary>
    public static int m_Amount = 0;
    public static string m_Sn = String.Empty;
    public static string m_ProductId = String.Empty;
    public static string m_CustId = String.Empty;

    /// <summary>
    /// Passes the name and price strings straight to the activity's BuyProduct method; nothing is
    /// returned here.
    /// </summary>
    public static void BuyProduct(string iProductName , string iPrice) {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call("BuyProduct", iProductName, iPrice);
            }
        }
    }

    public static void GetSn() {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                m_Sn = jo.Call<string>("GetSn");
            }
        }
    }

    public static void GetProductId() {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                m_ProductId = jo.Call<string>("GetProductId");
            }
        }
    }

    public static void GetAmount() {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                // Uses the generic Call<int>, so the Java method must return an int value.
                m_Amount = jo.Call<int>("GetAmount");
            }
        }
    }

    public static void GetCustId() {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                m_CustId = jo.Call<string>("GetCustId");
            }
        }
    }
}
