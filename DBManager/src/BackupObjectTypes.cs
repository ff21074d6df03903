namespace DBManager
{
    /// <summary>
    /// Database object types - for disks and servers
    /// </summary>
    public enum BackupObjectTypes
    {
        DbObject,
        ViObject,
        Dir
    }

    /// <summary>
    /// Filter used when selecting hosts; returning true keeps the host.
    /// </summary>
    public delegate bool HostGettingPredicate(CDBHost host);
}
