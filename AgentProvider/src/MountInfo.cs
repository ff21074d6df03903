/*
 * Pairs a disk file name with its mount point. Mount fills the first from each reply line and
 * leaves the second empty.
 */
namespace AgentProvider 
{
    public class MountInfo
    {
        public readonly string VMDKFile;
        public readonly string MountPoint;

        public MountInfo(string vmdk, string mntPnt)
        {
            VMDKFile = vmdk;
            MountPoint = mntPnt;
        }
    }
}
