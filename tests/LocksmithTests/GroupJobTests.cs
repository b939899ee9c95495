/*
 * Drives group management three ways: through the Locksmith endpoint channel, directly on the
 * BizLogicMgr singleton, and through GroupManager as a web layer would call it. Each test makes
 * its own groups under the custom root with names made unique by a fresh Guid, so tests sharing
 * the one database do not collide. The Database collection keeps these tests from running in
 * parallel with the other classes in it. Mgr brings up the in-process host before handing out the
 * manager, and Client keeps one channel in a static field. Auto-group membership fills in the
 * background, so those checks poll through WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BusinessObjects;
using Common;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.GroupMgmt;
using LocksmithCore;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// The group jobs: the Locksmith group operations over the endpoint, the BizLogicMgr calls
    /// behind those that need a Windows caller, auto groups and GroupManager.
    /// </summary>
    [Collection("Database")]
    public class GroupJobTests
    {
        private static ILocksmithClient client;

        private static ILocksmithClient Client
        {
            // The null-coalescing assignment opens the channel on first access; later accesses
            // reuse it.
            get { return client ?? (client = TestHost.Channel<ILocksmithClient>("Locksmith")); }
        }

        private static BizLogicMgr Mgr
        {
            get
            {
                // Start is called on every access so that whichever test touches Mgr first brings
                // the host up.
                TestHost.Start();
                return BizLogicMgr.Instance;
            }
        }

        private static Guid CustomRoot
        {
            // Looked up again on each use rather than cached.
            get { return Mgr.GetRootGroup(0, GroupType.RootCustom).GroupID; }
        }

        private static Guid NewGroup(string name, Guid parent)
        {
            // The Guid suffix keeps names unique; false with null criteria makes a manual group,
            // whereas the auto-group calls below pass true with a filter string.
            return Mgr.AddGroup(name + " " + Guid.NewGuid().ToString("N"), parent, new QueryFilterDeviceVO(), true, true, false, null).GroupID;
        }

        private static Guid NewDevice(string ipAddress)
        {
            // Adds a device at the given address with an empty credentials request and returns its
            // id.
            return Mgr.TestAddDevice(ipAddress, new CredentialsSetRequestVO());
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 100 ms, about ten seconds, then asserts once more so a
            // timeout fails the test.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(condition());
        }

        [Fact]
        public void RootsChildrenRenameAndMoveOverTheEndpoint()
        {
            IList<LSGroupVO> roots = Client.GetRootGroups();
            // The custom root id seen over the endpoint matches the one BizLogicMgr reports, and
            // the all-groups root carries the name All Devices.
            Assert.Equal(CustomRoot, roots.Single(r => r.GroupType == GroupType.RootCustom).ID);
            Assert.Equal("All Devices", roots.Single(r => r.GroupType == GroupType.RootAllGroups).Name);
            Guid parent = NewGroup("parent", CustomRoot);
            Guid child = NewGroup("child", parent);

            // HasChildren on the parent reflects the child just added.
            Assert.True(Client.GetGroupChildren(CustomRoot).Single(g => g.ID == parent).HasChildren);
            Client.RenameGroup(child, "renamed " + child);
            // MoveGroup takes the group object as fetched and returns it after the move, already
            // carrying the new name.
            LSGroupVO moved = Client.MoveGroup(Client.GetGroupChildren(parent).Single(), CustomRoot);

            Assert.Equal("renamed " + child, moved.Name);
            // The move is checked on the manager side too: the child now sits under the custom
            // root and the old parent has no children left.
            Assert.Equal(CustomRoot, Mgr.GetGroup(child).ParentID);
            Assert.Empty(Client.GetGroupChildren(parent));
        }

        [Fact]
        public void DevicesAreAddedAndRemovedWithAndWithoutTheChildGroupsOverTheEndpoint()
        {
            Guid parent = NewGroup("members", CustomRoot);
            Guid child = NewGroup("child members", parent);
            Guid first = NewDevice("10.40.0.1");
            Guid second = NewDevice("10.40.0.2");
            // The first device is put in both parent and child so the removal below can show what
            // the child-group flag does.
            Client.AddDevicesToGroup(parent, new List<Guid> { first, second });
            Client.AddDevicesToGroup(child, new List<Guid> { first });

            // Removing with true also takes the device out of child groups, leaving the child
            // empty while the second device stays in the parent.
            Client.RemoveDevicesFromGroup(parent, new List<Guid> { first }, true);
            Assert.Equal(new[] { second }, Mgr.GetGroupMembers(parent));
            Assert.Empty(Mgr.GetGroupMembers(child));
            // Removing a device the group does not hold faults with FaultDeviceNotFoundInGroup.
            Assert.Throws<FaultException<FaultDeviceNotFoundInGroup>>(() => Client.RemoveDevicesFromGroup(child, new List<Guid> { second }, false));
            Client.RemoveDevicesFromGroup(parent, new List<Guid> { second }, false);
            Assert.Empty(Mgr.GetGroupMembers(parent));
        }

        [Fact]
        public void BadGroupArgumentsAreRefusedOverTheEndpoint()
        {
            Guid first = NewGroup("first", CustomRoot);
            Guid second = NewGroup("second", CustomRoot);
            string firstName = Mgr.GetGroup(first).Name;

            // A sibling's name is a duplicate; an empty name, unknown group ids, an empty device
            // list and moving a root group all fault as invalid arguments.
            Assert.Throws<FaultException<FaultDuplicateName>>(() => Client.RenameGroup(second, firstName));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => Client.RenameGroup(second, string.Empty));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => Client.RenameGroup(Guid.NewGuid(), "no such group"));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => Client.GetGroupChildren(Guid.NewGuid()));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => Client.AddDevicesToGroup(first, new List<Guid>()));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => Client.MoveGroup(Client.GetRootGroups()[0], first));
            // Moving a group under itself is refused and leaves it where it was.
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => Client.MoveGroup(Mgr.GetGroup(first), first));
            Assert.Equal(CustomRoot, Mgr.GetGroup(first).ParentID);
        }

        [Fact]
        public void OperationsThatNeedTheCallersWindowsIdentityAreDeniedUnderMono()
        {
            Guid group = NewGroup("identity", CustomRoot);
            // Going by the test's name these need the caller's Windows identity; over this channel
            // each one is expected to fault with FaultPermissionDenied.
            Action[] calls =
            {
                () => Client.GetGroup(group),
                () => Client.GetGroupMembers(group),
                () => Client.GetDevicesForGroup(new QueryFilterDeviceVO { GroupID = group }),
                () => Client.AddGroup("denied", CustomRoot, new QueryFilterDeviceVO()),
                () => Client.SaveGroup(Mgr.GetGroup(group)),
                () => Client.DeleteGroup(group)
            };
            foreach (Action call in calls)
            {
                Assert.Throws<FaultException<FaultPermissionDenied>>(call);
            }
        }

        [Fact]
        public void AddGetAndSaveGroupBehindTheEndpoint()
        {
            Guid group = NewGroup("saved", CustomRoot);
            LSGroupVO vo = Mgr.GetGroup(group);
            Assert.Equal(GroupType.Custom, vo.GroupType);
            // BizLogicMgr.AddGroup does not fail on an existing name: the new group is stored
            // under a different name.
            Assert.NotEqual(vo.Name, Mgr.AddGroup(vo.Name, CustomRoot, new QueryFilterDeviceVO(), true, true, false, null).Name);
            // Groups cannot be created under the all-groups root, under an unknown parent, or
            // under an auto group.
            Assert.Throws<ExceptionInvalidOperation>(() => NewGroup("under all devices", Mgr.GetRootGroup(0, GroupType.RootAllGroups).GroupID));
            Assert.Throws<ArgumentException>(() => NewGroup("no parent", Guid.NewGuid()));
            // The fourth flag set to true plus a filter string makes this an auto group.
            Guid auto = Mgr.AddGroup("auto " + group, CustomRoot, new QueryFilterDeviceVO(), true, true, true, "EQ([IP_ADDRESS],[10.0.0.1])").GroupID;
            Assert.Throws<ArgumentException>(() => NewGroup("under auto", auto));

            vo.Name = "saved as " + group;
            // SaveGroup stores the new name and returns the saved group with it.
            Assert.Equal(vo.Name, Mgr.SaveGroup(vo, true).Name);
            Assert.Equal(vo.Name, Mgr.GetGroup(group).Name);
            // Pointing the same object at the auto group makes the save clash with the name just
            // given to the first group; an unknown id is an argument error.
            vo.ID = auto;
            Assert.Throws<ExceptionDuplicateName>(() => Mgr.SaveGroup(vo, true));
            vo.ID = Guid.NewGuid();
            vo.Name = "missing " + group;
            Assert.Throws<ArgumentException>(() => Mgr.SaveGroup(vo, true));
        }

        [Fact]
        public void MembersDevicesAndDeleteBehindTheEndpoint()
        {
            Guid parent = NewGroup("listed", CustomRoot);
            Guid child = NewGroup("deleted with parent", parent);
            Guid device = NewDevice("10.40.1.1");
            Mgr.AddDevicesToGroup(parent, new List<Guid> { device });

            Assert.Equal(new[] { device }, Mgr.GetGroupMembers(parent));
            // The new device also shows up among the members of the all-groups root.
            Assert.Contains(device, Mgr.GetGroupMembers(Mgr.GetRootGroup(0, GroupType.RootAllGroups).GroupID));
            // GetDevicesForGroup returns a DataSet whose first table holds one row per member,
            // with an IpAddress column.
            DataTable devices = Mgr.GetDevicesForGroup(new QueryFilterDeviceVO { GroupID = parent }).Tables[0];
            Assert.Equal("10.40.1.1", Assert.Single(devices.Rows.Cast<DataRow>())["IpAddress"]);
            Assert.Throws<ArgumentException>(() => Mgr.GetGroupMembers(Guid.NewGuid()));

            // Deleting with true removes the child too, so fetching it afterwards is an argument
            // error.
            Mgr.DeleteGroup(parent, true);
            Assert.Throws<ArgumentException>(() => Mgr.GetGroup(child));
            Assert.DoesNotContain(Mgr.GetGroupChildren(CustomRoot), g => g.ID == parent);
            // A root group cannot be deleted.
            Assert.Throws<ExceptionInvalidOperation>(() => Mgr.DeleteGroup(CustomRoot, true));
            // Deleting a group that is already deleted again does not throw.
            Mgr.DeleteGroup(parent, true);
        }

        [Fact]
        public void AutoGroupsGetTheDevicesTheirFilterSelects()
        {
            GroupManager manager = new GroupManager();
            Guid first = NewDevice("10.41.0.1");
            NewDevice("10.42.0.1");
            // The filter joins a status check and an address prefix with and; only the first
            // device fits the prefix, so it alone becomes a member.
            LSGroupVO auto = manager.AddGroup(new LSGroupVO { Name = "auto " + first, ParentID = CustomRoot, IsAutoGroup = true, GroupFilterCriteria = "EQ([DEVICE_STATUS],[NotTried]) and StartsWith([IP_ADDRESS],[10.41.])" });
            WaitFor(() => Mgr.GetGroupMembers(auto.ID).SequenceEqual(new[] { first }));

            // Devices added later join when the auto groups task applies the filters again.
            Guid second = NewDevice("10.41.0.2");
            // Running the auto groups processor applies the filters again, so the device added
            // after the group was made now joins.
            new TaskManager.AutoGroupsProcessor(Guid.NewGuid()).DoWork();
            WaitFor(() => Mgr.GetGroupMembers(auto.ID).Count == 2);

            // New criteria replace the membership: only the device the new filter selects remains,
            // and a term that matches no device adds nothing.
            manager.UpdateGroup(auto.ID, new LSGroupVO { IsAutoGroup = true, GroupFilterCriteria = "EQ([IP_ADDRESS],[10.41.0.2]) or EQ([IP_ADDRESS],[10.42.0.9])" });
            WaitFor(() => Mgr.GetGroupMembers(auto.ID).SequenceEqual(new[] { second }));
            // The web layer sends only the new criteria; the group's own auto flag decides.
            manager.UpdateGroup(auto.ID, new LSGroupVO { GroupFilterCriteria = "EQ([IP_ADDRESS],[10.41.0.1])" });
            WaitFor(() => Mgr.GetGroupMembers(auto.ID).SequenceEqual(new[] { first }));
            // Devices cannot be added to an auto group by hand.
            Assert.Throws<ArgumentException>(() => manager.AddDevicesToGroup(auto.ID, new List<Guid> { first }));
            // Unknown functions and unsupported filter values are refused with these exact
            // messages, and an auto group with no filter is refused as well.
            Assert.Equal("Specified function Foo does not exist as part of supported filter functions",
                Assert.Throws<ArgumentException>(() => manager.UpdateGroup(auto.ID, new LSGroupVO { GroupFilterCriteria = "Foo([IP_ADDRESS],[10])" })).Message);
            Assert.Equal("Filter value 10.x is not supported for: IP_ADDRESS",
                Assert.Throws<ArgumentException>(() => manager.AddGroup(new LSGroupVO { Name = "bad " + first, ParentID = CustomRoot, IsAutoGroup = true, GroupFilterCriteria = "StartsWith([IP_ADDRESS],[10.x])" })).Message);
            Assert.Throws<ArgumentException>(() => manager.AddGroup(new LSGroupVO { Name = "no filter " + first, ParentID = CustomRoot, IsAutoGroup = true }));
        }

        [Fact]
        public void GroupManagerAsTheWebLayerCallsIt()
        {
            GroupManager manager = new GroupManager();
            string name = "managed " + Guid.NewGuid().ToString("N");
            LSGroupVO group = manager.AddGroup(new LSGroupVO { Name = name, ParentID = CustomRoot });
            Guid other = NewGroup("new parent", CustomRoot);
            Guid device = NewDevice("10.43.0.1");
            // Unlike BizLogicMgr.AddGroup, GroupManager throws ExceptionDuplicateName on a taken
            // name; it also refuses a blank name and a filter on a group that is not an auto
            // group.
            Assert.Throws<ExceptionDuplicateName>(() => manager.AddGroup(new LSGroupVO { Name = name, ParentID = CustomRoot }));
            Assert.Throws<ArgumentException>(() => manager.AddGroup(new LSGroupVO { Name = " ", ParentID = CustomRoot }));
            Assert.Throws<ArgumentException>(() => manager.AddGroup(new LSGroupVO { Name = "manual " + name, ParentID = CustomRoot, GroupFilterCriteria = "EQ([IP_ADDRESS],[10.0.0.1])" }));

            manager.AddDevicesToGroup(group.ID, new List<Guid> { device });
            // One UpdateGroup call both renames and re-parents the group.
            manager.UpdateGroup(group.ID, new LSGroupVO { Name = "updated " + name, ParentID = other });
            LSGroupVO updated = manager.GetGroup(group.ID);
            Assert.Equal("updated " + name, updated.Name);
            Assert.Equal(other, updated.ParentID);
            Assert.Contains(manager.GetGroups(), g => g.ID == group.ID);
            // Making a group its own parent is refused; removing devices from an unknown group
            // throws ExceptionNotFound.
            Assert.Throws<ArgumentException>(() => manager.UpdateGroup(group.ID, new LSGroupVO { ParentID = group.ID }));
            Assert.Throws<ExceptionNotFound>(() => manager.RemoveDevicesFromGroup(Guid.NewGuid(), new List<Guid> { device }, false));

            manager.RemoveDevicesFromGroup(group.ID, new List<Guid> { device }, false);
            Assert.Empty(Mgr.GetGroupMembers(group.ID));
            manager.DeleteGroup(group.ID);
            Assert.DoesNotContain(manager.GetGroups(), g => g.ID == group.ID);
            Assert.Throws<ExceptionInvalidOperation>(() => manager.DeleteGroup(CustomRoot));
            // The filter metadata lists IP_ADDRESS with StartsWith among its functions, the
            // pairing the auto-group filters above rely on.
            Assert.Contains(manager.GetGroupFilterMetaData().GroupFilterProperties, p => p.Name == FilterProperty.IP_ADDRESS && p.SupportedFunctions.Contains(FilterFunction.StartsWith));
        }
    }
}
