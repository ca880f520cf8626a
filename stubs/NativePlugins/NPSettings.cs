// Stand-in for Voxel Busters Native Plugins: the settings' product list, set by the host.
namespace VoxelBusters.NativePlugins
{
    public static class NPSettings
    {
        public static class Billing
        {
            public static BillingProduct[] Products = new BillingProduct[0];
        }
    }
}
