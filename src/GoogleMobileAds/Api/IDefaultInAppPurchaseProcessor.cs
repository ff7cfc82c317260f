/*
 * Checks SKUs, handles completed purchase results and supplies a read-only Android public key.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        
        string AndroidPublicKey {
            get;
            
        }
    }
}
