// Stand-in for Voxel Busters Native Plugins (billing): nothing is paid unless a test calls MarkProductPaid; the product list comes on the next frame, other answers at once.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        private readonly HashSet<string> paid = new HashSet<string>();

        public void MarkProductPaid(string productIdentifier)
        {
            paid.Add(productIdentifier);
        }

        public void RequestForBillingProducts(BillingProduct[] products)
        {
            // The products are echoed back exactly as passed, with no store lookup, so their
            // details are whatever the caller filled in.
            BillingResponse.Later(() => DidFinishRequestForBillingProductsEvent?.Invoke(products, null));
        }

        public void BuyProduct(BillingProduct product)
        {
            eBillingTransactionState state = IsProductPurchased(product) ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED;
            DidFinishProductPurchaseEvent?.Invoke(new BillingTransaction(product.ProductIdentifier, state, eBillingTransactionVerificationState.SUCCESS));
        }

        public bool IsProductPurchased(BillingProduct product)
        {
            return paid.Contains(product.ProductIdentifier);
        }

        public void RestorePurchases()
        {
            List<BillingTransaction> restored = new List<BillingTransaction>();
            foreach (string id in paid)
            {
                restored.Add(new BillingTransaction(id, eBillingTransactionState.PURCHASED, eBillingTransactionVerificationState.SUCCESS));
            }
            DidFinishRestoringPurchasesEvent?.Invoke(restored.ToArray(), null);
        }
    }
}
