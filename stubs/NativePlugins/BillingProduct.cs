// Stand-in for Voxel Busters Native Plugins (billing): a product listed in NPSettings.
namespace VoxelBusters.NativePlugins
{
    public class BillingProduct
    {
        public string ProductIdentifier { get; set; }
        public bool IsConsumable { get; set; }

        public BillingProduct(string identifier, bool consumable)
        {
            ProductIdentifier = identifier;
            IsConsumable = consumable;
        }
    }
}
