/*
 * Two enums for the ESX file-system controls: one is a set of bit flags for which view columns to
 * show, and one lists the kinds of items the views display.
 */
namespace Cyleno.Controls
{
    using System;

    public enum ViewESXColumns
    {
        Name = 1,
        Type = 2,
        Size = 4,
        DateModified = 8,
        Rights = 16,
        Owner = 32,
        Group = 64,
        LinkTarget = 128,
        /// <summary>
        /// All is 255, the sum of the eight single-bit flags 1 through 128, so it turns on every
        /// column.
        /// </summary>
        All = 255
    }

    /// <summary>
    /// These members have no explicit values, so each one is numbered from 0 in declaration order.
    /// </summary>
    public enum VisualItemType
    {
        Sessions,
        Backups,
        Backup,
        Jobs,
        CustomFolder,
        EsxFolder,
        VcFolder,
        Datacenter,
        Cluster,
        Host,
        Servers,
        ESX,
        VC,
        Linux,
        File,
        Unknown,
        EsxFolderLink,
        VirtualMachine,
        Job,
        Datastore,
        Replicas,
        Windows,
        Datastores,
        ServiceConsole,
        VirtualMachineTemplate
    }
}
