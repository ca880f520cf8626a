// Stand-in for Voxel Busters Native Plugins: the entry point to billing and native UI.
using VoxelBusters.NativePlugins;

public static class NPBinding
{
    public static Billing Billing { get; private set; } = new Billing();
    public static NativeUI UI { get; private set; } = new NativeUI();

    public static void Reset()
    {
        Billing = new Billing();
        UI = new NativeUI();
    }
}
