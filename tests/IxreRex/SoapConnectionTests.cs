using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonTools;
using IxreRex;
using Xunit;

namespace Cyleno.Tests.SoapLayer
{
    /// <summary>
    /// The VI SOAP layer's jobs through CSoapConnection, against the stand-in VI host (one host per test).
    /// </summary>
    public class SoapConnectionTests
    {
        static CSoapConnection Connect(ViHost vi)
        {
            return new CSoapConnection(vi.Host, vi.Port, vi.User, vi.Password, false, null, 0);
        }

        static CVm FindVm(CSoapConnection conn, string name)
        {
            return CHierarchyHelper.SearchByType<CVm>(conn.GetHierarchy().HostsAndVms(), CEntity.EType.VirtualMachine).FirstOrDefault(v => v.Name == name);
        }

        [Fact]
        public void ConnectLoadsTheInventory()
        {
            using (ViHost vi = new ViHost())
            using (CSoapConnection conn = Connect(vi))
            {
                Assert.Equal(CSoapConnection.EHostType.Esx, conn.HostType);
                Assert.Equal("2.0.0", conn.About.apiVersion);

                CVm vm = FindVm(conn, "vm1");
                Assert.Equal("[ds1] vm1/vm1.vmx", vm.VmxFile.FullName);
                Assert.Equal("/vmfs/volumes/" + vi.DatastoreUuid + "/vm1/vm1.vmx", vm.VmxFile.ScPath);
                // a service-console path under the datastore's name names the same file
                Assert.Equal("[ds1] vm1/vm1.vmx", CSoapPath.CreateFromSshPath("/vmfs/volumes/ds1/vm1/vm1.vmx", vm.Datastores, vm.VmxFile.DatacenterRef, vm.VmxFile.HostRef).FullName);
                Assert.Equal("[ds1] vm1/vmware.log", vm.LogFiles.Single().FullName);
                Assert.Equal(new[] { "[ds1] vm1/vm1.vmdk", "[ds1] vm1/vm1-flat.vmdk" }, vm.DiskLayouts.Single().Paths.Select(p => p.FullName));
                Assert.Equal(VimApi.VirtualMachinePowerState.poweredOff, vm.PowerState);
                Assert.Equal(vi.DatastoreUuid, vm.Datastores.Single().Uuid);

                SoapEntity host = conn.ViewHost().Cast<SoapEntity>().Single(e => e.Type == "HostSystem");
                Assert.Equal("esx", host.ProductLineId);
                Assert.Equal(vm.Host.Uuid, conn.GetHardwareInfo().Single().Uuid);
                Assert.Equal(CSoapConnection.ELicenseEdition.LicenseEditionCylenoStandard, conn.GetLicenseEdition());
            }
        }

        [Fact]
        public void WrongPasswordFailsToLogin()
        {
            using (ViHost vi = new ViHost())
            {
                CommonException e = Assert.Throws<CommonException>(() => new CSoapConnection(vi.Host, vi.Port, vi.User, "wrong", false, null, 0));
                Assert.StartsWith("Failed to login to \"localhost\" by SOAP", e.Message);
                Assert.Contains("incorrect user name or password", e.InnerException.Message);
            }
        }

        [Fact]
        public void PowerOffAndOnIsSeenByUpdateInfo()
        {
            using (ViHost vi = new ViHost())
            using (CSoapConnection conn = Connect(vi))
            {
                CVm vm = FindVm(conn, "vm1");
                conn.PowerOn(vm.Ref, 60000);
                vm.UpdateInfo(conn);
                Assert.Equal(VimApi.VirtualMachinePowerState.poweredOn, vm.PowerState);
                Assert.Equal(CGuestOs.EState.Running, vm.GuestOs.State);

                conn.PowerOff(vm.Ref, 60000);
                vm.UpdateInfo(conn);
                Assert.Equal(VimApi.VirtualMachinePowerState.poweredOff, vm.PowerState);

                // a task that fails on the host surfaces as the host's message
                CommonException e = Assert.Throws<CommonException>(() => conn.PowerOff(vm.Ref, 60000));
                Assert.Contains("current state (Powered off)", e.Message);
            }
        }

        [Fact]
        public void SnapshotsAreCreatedRevertedAndRemoved()
        {
            using (ViHost vi = new ViHost())
            using (CSoapConnection conn = Connect(vi))
            {
                CVm vm = FindVm(conn, "vm1");
                Assert.Null(conn.GetRootSnapshot(vm.Ref));

                string first = conn.CreateSnapshot(vm.Ref, 60000, "CYLENO BACKUP RUNNING SNAPSHOT", "first", false, true);
                conn.PowerOn(vm.Ref, 60000);
                string second = conn.CreateSnapshot(vm.Ref, 60000, "child", "second", false, false);

                CSnapshot root = conn.GetRootSnapshot(vm.Ref);
                Assert.Equal(first, root.Reference);
                Assert.Equal("first", root.Description);
                Assert.Equal(second, root.ChildrenRecursive.Single().Reference);
                Assert.Single(conn.GetSnapshotsByName(vm.Ref, "child"));
                vm.UpdateInfo(conn);
                Assert.Equal(2, vm.SnapshotFiles.Count(f => File.Exists(Path.Combine(vi.DatastoreDir, "vm1", f.Name))));

                // the first snapshot was taken powered off, so reverting to it powers the VM off
                conn.RevertSnapshot(first, 60000);
                vm.UpdateInfo(conn);
                Assert.Equal(VimApi.VirtualMachinePowerState.poweredOff, vm.PowerState);

                // removing the root keeps its child, which becomes the root
                conn.RemoveSnapshot(first, 60000);
                Assert.Equal(second, conn.GetRootSnapshot(vm.Ref).Reference);
                conn.RemoveSnapshots(conn.GetSnapshotsByName(vm.Ref, "child"), 60000);
                Assert.Null(conn.GetRootSnapshot(vm.Ref));
                Assert.Empty(Directory.GetFiles(Path.Combine(vi.DatastoreDir, "vm1"), "*.vmsn"));
            }
        }

        [Fact]
        public void RegisterRenameAndReconfigureVm()
        {
            using (ViHost vi = new ViHost())
            using (CSoapConnection conn = Connect(vi))
            {
                ViHost.CreateVm(vi.DatastoreDir, "vm2");
                CHierarchy hierarchy = conn.GetHierarchy();
                HostSystem host = (HostSystem)hierarchy.HostsAndDatastores().GetChild("ha-host", CEntity.EType.HostSystem, true);
                ComputeResource res = (ComputeResource)host.Parent;
                CEntity vmFolder = CHierarchyHelper.GetFirstChildByName(hierarchy.FoldersAndVms(), "vm", true);

                conn.RegisterVM("[ds1] vm2/vm2.vmx", "replica", false, res.ResourcePool.Ref, host.Ref, vmFolder.Ref);
                CVm vm = FindVm(conn, "replica");
                Assert.Equal("[ds1] vm2/vm2.vmx", vm.VmxFile.FullName);

                conn.RenameVm(vm.Ref, "replica2");
                conn.Reload(vm.Ref);
                Assert.NotNull(FindVm(conn, "replica2"));

                conn.SetVmCustomConfigOption(vm.Ref, "uuid.action", "keep");
                conn.UpdateAnnotation(vm.Ref, "notes");
                string vmx = File.ReadAllText(Path.Combine(vi.DatastoreDir, "vm2", "vm2.vmx"));
                Assert.Contains("displayName = \"replica2\"", vmx);
                Assert.Contains("uuid.action = \"keep\"", vmx);
                Assert.Contains("annotation = \"notes\"", vmx);

                CommonException e = Assert.Throws<CommonException>(() => conn.RegisterVM("[ds1] vm2/vm2.vmx", "again", false, res.ResourcePool.Ref, host.Ref, vmFolder.Ref));
                Assert.Contains("already exists", e.Message);
            }
        }

        [Fact]
        public void LogUserEventReachesTheHost()
        {
            using (ViHost vi = new ViHost())
            using (CSoapConnection conn = Connect(vi))
            {
                CVm vm = FindVm(conn, "vm1");
                conn.LogUserEvent(vm.Ref, "VirtualMachine", "backup started");
                Assert.Contains("LogUserEvent " + vm.Ref + " backup started", vi.Log);
            }
        }

        [Fact]
        public void BrowseDatastoreAndDeleteFile()
        {
            using (ViHost vi = new ViHost())
            using (CSoapConnection conn = Connect(vi))
            {
                CVm vm = FindVm(conn, "vm1");
                Directory.CreateDirectory(Path.Combine(vi.DatastoreDir, "vm1", "sub"));
                File.WriteAllText(Path.Combine(vi.DatastoreDir, "vm1", "old.log"), "12345");

                CSoapDatastore ds = CSoapDatastore.Create(conn, vm.VmxFile.DatastoreRef, vm.VmxFile.DatacenterRef);
                CSoapDatastoreDirectory root = CSoapDatastoreDirectory.Get(ds, "[ds1] ");
                List<CSoapDatastoreDirectory> dirs;
                List<CSoapDatastoreFile> files;
                root.ReadDirectory(out dirs, out files);
                Assert.Equal("[ds1] vm1", dirs.Single().FullName);

                dirs[0].ReadDirectory(out dirs, out files);
                Assert.Equal("[ds1] vm1/sub", dirs.Single().FullName);
                CSoapDatastoreFile old = files.Single(f => f.Path.Name == "old.log");
                Assert.Equal(5, old.GetSize());
                Assert.Equal(1024 * 1024, files.Single(f => f.Path.Name == "vm1-flat.vmdk").GetSize());

                ((CSoapDatastoreFile)CSoapDatastoreItem.Get(conn, old.Path)).Delete();
                Assert.False(File.Exists(Path.Combine(vi.DatastoreDir, "vm1", "old.log")));
                Assert.Null(CSoapDatastoreFile.Find(ds, "[ds1] vm1/old.log"));
            }
        }

        [Fact]
        public void FileOperationsOnApi25Datastore()
        {
            using (ViHost vi = new ViHost(dir => ViHost.CreateVm(dir, "vm1"), "2.5.0"))
            using (CSoapConnection conn = Connect(vi))
            {
                CVm vm = FindVm(conn, "vm1");
                CSoapDatastore25 ds = (CSoapDatastore25)CSoapDatastore.Create(conn, vm.VmxFile.DatastoreRef, vm.VmxFile.DatacenterRef);
                CSoapDatastoreDirectory root = CSoapDatastoreDirectory.Get(ds, "[ds1] ");
                CSoapDatastoreDirectory copies = root.CreateDirectory("copies");
                Assert.True(Directory.Exists(Path.Combine(vi.DatastoreDir, "copies")));

                CSoapDatastoreFile vmx = CSoapDatastoreFile.Get(ds, "[ds1] vm1/vm1.vmx");
                uint opId;
                bool cancelable;
                ds.Copy(vmx, copies, "vm1-copy.vmx", out opId, out cancelable);
                ds.Rename(CSoapDatastoreFile.Get(ds, "[ds1] copies/vm1-copy.vmx"), "renamed.vmx");
                Assert.Equal(File.ReadAllText(Path.Combine(vi.DatastoreDir, "vm1", "vm1.vmx")), File.ReadAllText(Path.Combine(vi.DatastoreDir, "copies", "renamed.vmx")));
                Assert.False(File.Exists(Path.Combine(vi.DatastoreDir, "copies", "vm1-copy.vmx")));

                // a failed copy (the target exists) is reported by the file manager
                Assert.Throws<CommonException>(() => ds.Copy(vmx, copies, "renamed.vmx", out opId, out cancelable));
            }
        }

        [Fact]
        public void FreeEsxiIsDetectedAndStillServesVmTasks()
        {
            using (ViHost vi = new ViHost(dir => ViHost.CreateVm(dir, "vm1"), "2.5.0", true))
            using (CSoapConnection conn = Connect(vi))
            {
                Assert.Equal(CSoapConnection.EHostType.ESXi, conn.HostType);
                Assert.Equal(CSoapConnection.ELicenseEdition.LicenseEditionCylenoESXiFree, conn.GetLicenseEdition());

                // the public API refuses changes; the operations go through the internal dialect
                CVm vm = FindVm(conn, "vm1");
                string snapshot = conn.CreateSnapshot(vm.Ref, 60000, "s", "d", false, false);
                conn.PowerOn(vm.Ref, 60000);
                vm.UpdateInfo(conn);
                Assert.Equal(VimApi.VirtualMachinePowerState.poweredOn, vm.PowerState);
                conn.RevertSnapshot(snapshot, 60000);
                conn.RemoveSnapshot(snapshot, 60000);
                Assert.Null(conn.GetRootSnapshot(vm.Ref));
            }
        }
    }
}
