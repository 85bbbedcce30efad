/*
 * Debug IMGUI panel: shows an initialise button until billing reports support, then shows one buy
 * button per received product.
 */
using UnityEngine;

public class TGoogleAppleStoreTest : MonoBehaviour {
    private void OnGUI() {
        if(TGoogleAppleStore.Instance == null) {
            return;
        }

        if(!TGoogleAppleStore.Instance.IsInitial) {
            if(GUILayout.Button("IAP Initial")) {
                TGoogleAppleStore.Instance.Initial();
            }
        }else {
            // Each button buys one unit of its product, identified by m_ProductID.
            foreach (TGoogleAppleStore.TProductData item in TGoogleAppleStore.Instance.ProductList){
				if (item == null) {
					continue;
				}
                if(GUILayout.Button(item.m_ProductName)) {
                    TGoogleAppleStore.Instance.Purchase(item.m_ProductID , 1);
                }
            }
        }
    }
}
