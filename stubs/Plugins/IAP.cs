// Stand-in for the Telrolin in-app purchase plugin (Telrolin.Plugins.IAP): serves the product list
// that the host gives it and answers every purchase unpaid; only a test's own call may make it
// answer paid. Not the real store.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Telrolin.Plugins.IAP
{
    public class ProductInfo
    {
        public string Id;
        public string Alias;
        public decimal Price;
        public string LocalizedPrice;
    }

    public class InAppsController
    {
        static InAppsController instance;
        public static InAppsController Instance { get { return instance ?? (instance = new InAppsController()); } }

        ProductInfo[] products = new ProductInfo[0];
        readonly List<ProductInfo> paid = new List<ProductInfo>();
        bool answersPaid;

        public event Action<ProductInfo[]> OnProductDataRecieved;
        public event Action<Product, bool> OnProductPurchaseComplete;
        public event Action<Product, PurchaseFailureReason> OnProductPurchaseFailed;
        public event Action OnProductRestoreComplete;
        public event Action OnProductRestoreFailed;

        public bool StoreIsInitialized { get; private set; }

        /// <summary>The products on sale, as the store's console lists them.</summary>
        public void SetProducts(ProductInfo[] list) { products = list; }

        /// <summary>For tests only: the store takes the player's money from now on.</summary>
        public void AnswerPaidForTests() { answersPaid = true; }

        public void InitializeStore()
        {
            StoreIsInitialized = true;
            OnProductDataRecieved?.Invoke(products);
        }

        public ProductInfo GetProductInfo(Product product) { return products.FirstOrDefault(p => p.Id == product.definition.id); }

        public string GetProductIdFromAlias(string alias) { return products.FirstOrDefault(p => p.Alias == alias)?.Id; }

        public void PurchaseProduct(ProductInfo product) { PurchaseProduct(product.Id); }

        public void PurchaseProduct(string productId)
        {
            ProductInfo info = products.FirstOrDefault(p => p.Id == productId);
            Product product = new Product { definition = new ProductDefinition { id = productId } };
            if (info == null || !answersPaid)
            {
                Debug.Log("Store: purchase of " + productId + " not paid");
                OnProductPurchaseFailed?.Invoke(product, info == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
                return;
            }
            paid.Add(info);
            Debug.Log("Store: " + productId + " paid");
            OnProductPurchaseComplete?.Invoke(product, true);
        }

        /// <summary>On the next frame, delivers again what was paid, then reports the restore done.</summary>
        public void RestoreProducts()
        {
            Engine.NextFrame(() =>
            {
                foreach (ProductInfo info in paid.ToList())
                    OnProductPurchaseComplete?.Invoke(new Product { definition = new ProductDefinition { id = info.Id } }, true);
                Debug.Log("Store: restored " + paid.Count + " purchases");
                OnProductRestoreComplete?.Invoke();
            });
        }
    }
}
