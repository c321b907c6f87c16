// Stand-in for VoxelBusters NativePlugins' NPBinding: the entry point to the Billing, NotificationService and Sharing stand-ins.
namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static readonly Billing Billing = new Billing();
        public static readonly NotificationService NotificationService = new NotificationService();
        public static readonly Sharing Sharing = new Sharing();
    }
}
