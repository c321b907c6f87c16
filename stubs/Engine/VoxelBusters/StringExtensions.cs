// Stand-in for VoxelBusters.Utility's string extension GetPrintableString.
namespace VoxelBusters.Utility
{
    public static class StringExtensions
    {
        public static string GetPrintableString(this string _string)
        {
            return _string == null ? "null" : _string;
        }
    }
}
