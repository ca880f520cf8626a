// Stand-in for Voxel Busters Native Plugins (billing): the result of a purchase or restore.
namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED,
        RESTORED
    }

    public enum eBillingTransactionVerificationState
    {
        NOT_CHECKED,
        SUCCESS,
        FAILED
    }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; set; }
        public eBillingTransactionState TransactionState { get; set; }
        public eBillingTransactionVerificationState VerificationState { get; set; }

        public BillingTransaction(string productIdentifier, eBillingTransactionState state, eBillingTransactionVerificationState verification)
        {
            ProductIdentifier = productIdentifier;
            TransactionState = state;
            VerificationState = verification;
        }
    }
}
