/*
 * A completed purchase, identified by ProductId and finalized with FinishPurchase.
 */
namespace GoogleMobileAds.Api
{
    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        void FinishPurchase();
    }
}
