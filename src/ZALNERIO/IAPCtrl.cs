/*
 * Maps the game's diamond ids to store product ids and forwards each purchase to one shared
 * Purchaser, which is initialized in Awake. Callers get the outcome through a bool callback.
 */
using UnityEngine;

namespace ZALNERIO{
    public class IAPCtrl :MonoBehaviour
    {
        /// <summary>
        /// Static, so all components and the static BuyProduct share one Purchaser.
        /// </summary>
        private static Purchaser _Purchaser = new Purchaser();

        void Awake()
        {
            _Purchaser.Init();
        }


        //传过来的ID是钻石ID
        public static void BuyProduct(string productId, System.Action<bool> iapResult)
        {
            string strPID = string.Empty;
            // An id outside this list leaves strPID empty, and the empty id is still passed on.
            if (productId == "1000")
            {
                strPID = "commodity1";
            }
            else if (productId == "30")
            {
                strPID = "commodity2";
            }
            else if (productId == "31")
            {
                strPID = "commodity3";
            }
            else if (productId == "32")
            {
                strPID = "commodity4";
            }
            else if (productId == "33")
            {
                strPID = "commodity5";
            }
            else if (productId == "34")
            {
                strPID = "commodity6";
            }
            else if (productId == "35")
            {
                strPID = "commodity7";
            }

            // The callback is added and never removed here, so callbacks from earlier purchases
            // stay attached.
            _Purchaser.IapResult += iapResult;
            _Purchaser.BuyProductID( strPID);
        }

    }


}
