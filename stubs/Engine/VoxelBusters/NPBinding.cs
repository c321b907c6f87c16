// Stand-in for VoxelBusters NativePlugins' NPBinding: the entry point to the Billing and NotificationService stand-ins.
namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static readonly Billing Billing = new Billing();
        public static readonly NotificationService NotificationService = new NotificationService();
    }
}
