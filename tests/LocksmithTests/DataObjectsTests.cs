/*
 * Round-trips persisted data objects through the database. Each test builds an object graph, calls
 * Save, reloads it with BaseDataObjects.Get or a DBSession query, and asserts that the nested
 * parts come back intact: connections, credentials, reasons, actions, schedule, filters and child
 * groups. The xUnit "Database" collection keeps these tests from running in parallel with the
 * other classes that share it. GUIDs in serial numbers and names stop rows left by earlier runs
 * from matching the queries. A DBSession opened directly is closed in a finally block so the
 * session is released even when an assertion fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using DataObjects;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// Save and reload of the data objects the jobs store, against the SQL Server stand-in.
    /// </summary>
    [Collection("Database")]
    public class DataObjectsTests
    {
        /// <summary>
        /// A scheduled task kind of its own, to see rows come back as the class that saved them.
        /// </summary>
        public class KindOfScheduledTask : ScheduledTask
        {
            /// <summary>
            /// Returns true and does no work, so after a reload the test can tell that the row came
            /// back as this subclass and that its override is the one called.
            /// </summary>
            public override bool ProcessTask()
            {
                return true;
            }
        }

        [Fact]
        public void DeviceIsStoredWithItsCredentialsAndConnections()
        {
            // The GUID suffix makes the serial number unique per run, so the count of active
            // devices with it below is expected to be exactly 1 even when the database holds
            // devices from earlier runs.
            Device device = new Device { SerialNumber = "SN-" + Guid.NewGuid().ToString("N"), Model = "LaserJet 500", Name = "printer" };
            // The first connection carries a host name and is added with the last flag true, the
            // second with it false. After reload, the device's IPAddress and MacAddress are
            // expected to come from the first connection, while the second can still be found by
            // its MAC and IP pair.
            device.AddOrMergeConnection(new Connection("00:11:22:33:44:55", "10.1.0.5", "prn1"), true, false, true);
            device.AddOrMergeConnection(new Connection("00:11:22:33:44:56", "10.1.0.6", string.Empty), true, false, false);
            device.Credentials.SnmpV1GetCommunityName = "public";
            // Both the community name and its Set flag are written; after reload the name is
            // compared and IsOneSet is expected to report true.
            device.Credentials.FlagSnmpV1GetCommunityNameSet = true;
            device.ConnectivityStatus = ConnectivityStatus.connected;
            device.Save();

            Device loaded = (Device)BaseDataObjects.Get(device.ID, typeof(Device));
            Assert.Equal("10.1.0.5", loaded.IPAddress);
            Assert.Equal("00:11:22:33:44:55", loaded.MacAddress);
            Assert.Equal(device.SerialNumber, loaded.SerialNumber);
            Assert.Equal("public", loaded.Credentials.SnmpV1GetCommunityName);
            Assert.True(loaded.Credentials.IsOneSet());
            // AdminCredentialWorksWhen is never set here, and it is expected to read back as
            // DateTime.MaxValue.
            Assert.Equal(DateTime.MaxValue, loaded.AdminCredentialWorksWhen);
            Connection second = null;
            // The ref argument starts null and is filled by the lookup; only the boolean result is
            // asserted.
            Assert.True(loaded.TryGetConnectionMatchingMacAndIpAddress("00:11:22:33:44:56", "10.1.0.6", ref second));

            DBSession session = new DBSession();
            try
            {
                // Looks up by the second connection's MAC alone, with empty IP and host name, in
                // MAC-only mode, and expects exactly one device.
                Assert.Single(session.GetDeviceListViaConnection(new Connection("00:11:22:33:44:56", string.Empty, string.Empty), DeviceQueryMode.UseMacAddressOnly));
                // GetCount takes alternating field and value arguments; here the state is passed
                // as its byte value, while the Get below passes an enum member.
                Assert.Equal(1, session.GetCount(typeof(Device), "SerialNumber", device.SerialNumber, "State", (byte)State.Active));
                Assert.Equal(device.ID, ((Device)session.Get(typeof(Device), "SerialNumber", device.SerialNumber, "Model", "LaserJet 500", "State", State.Activated)).ID);
            }
            finally
            {
                session.CloseSession();
            }
            // An unknown ID throws ExceptionNotFound instead of returning null.
            Assert.Throws<LocksmithCore.ExceptionNotFound>(() => BaseDataObjects.Get(Guid.NewGuid(), typeof(Device)));
        }

        [Fact]
        public void RecommendationIsStoredWithItsReasonsAndActions()
        {
            // This device has only an IP address, with empty MAC and host name; the recommendation
            // keeps that IP through its DeviceReference, which is checked after reload via
            // ConnectionRef.
            Device device = new Device { Name = "printer" };
            device.AddOrMergeConnection(new Connection(string.Empty, "10.1.0.7", string.Empty), false, false, true);
            device.Save();
            // Policy value 8 against device value 4 under PswdMinLength with status Fail; the
            // reload reads back the PolicyValue entry by its key.
            Dictionary<ReasonValueName, ReasonValue> values = new Dictionary<ReasonValueName, ReasonValue>
            {
                { ReasonValueName.PolicyValue, new ReasonValue(new LabelValue("8")) },
                { ReasonValueName.DeviceValue, new ReasonValue(new LabelValue("4")) }
            };
            Reason reason = new Reason(ReasonId.PswdMinLength, values, new ItemId("PLPasswordMinLength"), ReasonStatus.Fail);
            // The action carries the assessment value 8, three item IDs, a parameter map with
            // index 1 and the value 4. After reload the value, the device item ID and the index
            // parameter are compared.
            RecommendationAction action = new RecommendationAction(new AssessmentValue(new ItemId("PLPasswordMinLength"), new LabelValue("8")),
                new ItemId("DatPassword"), new ItemId("DevPassword", "Min"), new ItemId("PLPasswordMinLength"),
                new Dictionary<string, string> { { "index", "1" } }, new LabelValue("4"));
            Recommendation recommendation = new Recommendation(new DeviceReference(device), new PolicyReference(Guid.NewGuid(), "policy"), new ServerReference(),
                DateTime.Now, Guid.NewGuid(), SeverityType.high5, device.Name, new List<RecommendationAction> { action }, new List<Reason> { reason },
                RecommendationAssessmentStatus.NotRemediated, new ItemId("PasswordItem", "Usage"));
            // UpdateRecommendationState runs before Save so that RecState is derived and then
            // stored. The reload expects PolicyExistsDeviceNotManagedAutoRemediation, and
            // OkForAutomaticRemediation to return true.
            recommendation.UpdateRecommendationState();
            recommendation.Save();

            Recommendation loaded = (Recommendation)BaseDataObjects.Get(recommendation.ID, typeof(Recommendation));
            Assert.Equal(RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation, loaded.RecState);
            Assert.True(loaded.OkForAutomaticRemediation());
            Assert.Equal("10.1.0.7", loaded.DeviceRef.ConnectionRef.ConnectionRefIPAddress);
            // The expected value is a new instance, so the assertion relies on ItemId comparing
            // equal by its parts.
            Assert.Equal(new ItemId("PasswordItem", "Usage"), loaded.AssessmentItemId);
            Reason loadedReason = Assert.Single(loaded.Reasons);
            Assert.Equal(ReasonId.PswdMinLength, loadedReason.ReasonId);
            Assert.Equal("8", loadedReason.ReasonValues[ReasonValueName.PolicyValue].LabelValue.ValueAsString());
            RecommendationAction loadedAction = Assert.Single(loaded.RecommendationActions);
            Assert.Equal("8", loadedAction.ActionValue.LabelValue.ValueAsString());
            Assert.Equal(new ItemId("DevPassword", "Min"), loadedAction.DeviceItemId);
            Assert.Equal("1", loadedAction.Parameters["index"]);

            // A DeviceChange built from the reloaded recommendation and action is expected to
            // carry the reason's ReasonId, which the reload of the change confirms.
            DeviceChange change = new DeviceChange(loaded, loadedAction, "task", DateTime.Now, new LabelValue("8"));
            change.Save();
            Assert.Equal(ReasonId.PswdMinLength, ((DeviceChange)BaseDataObjects.Get(change.ID, typeof(DeviceChange))).ReasonId);
        }

        [Fact]
        public void ScheduledTaskComesBackAsItsKindWithScheduleAndFilter()
        {
            // Pending status with NextRunDate one minute in the past makes the task due when
            // GetListOfScheduledTasksWaitingToBeProcessed is asked with DateTime.Now.
            KindOfScheduledTask task = new KindOfScheduledTask { Name = "task " + Guid.NewGuid(), Status = TaskStatus.Pending, NextRunDate = DateTime.Now.AddMinutes(-1) };
            task.Schedule.RepeatCycle = RepeatCycle.Daily;
            task.QueryFilterDevice.GroupID = Guid.NewGuid();
            task.QueryFilterDevice.AddDevice(Guid.NewGuid());
            // One device ID in the filter, one queued address and one recommendation ID, so each
            // of those collections is expected to reload with exactly one entry.
            task.AddDeviceToDevicesRemaining("10.1.0.8", Guid.NewGuid());
            task.RecommendationIDs.Add(Guid.NewGuid());
            task.Save();

            DBSession session = new DBSession();
            try
            {
                // The waiting list can hold other due tasks from the database, so the loop picks
                // this one out by ID; if it is absent, loaded stays null and the IsType check
                // fails.
                IList waiting = session.GetListOfScheduledTasksWaitingToBeProcessed(DateTime.Now);
                ScheduledTask loaded = null;
                foreach (ScheduledTask t in waiting)
                {
                    if (t.ID == task.ID)
                    {
                        loaded = t;
                    }
                }
                // The stored row comes back as the subclass that saved it, not as the base
                // ScheduledTask.
                Assert.IsType<KindOfScheduledTask>(loaded);
                Assert.True(loaded.ProcessTask());
                Assert.Equal(RepeatCycle.Daily, loaded.Schedule.RepeatCycle);
                Assert.Equal(task.QueryFilterDevice.GroupID, loaded.QueryFilterDevice.GroupID);
                Assert.Single(loaded.QueryFilterDevice.DeviceIDs);
                Assert.Single(loaded.DevicesRemaining);
                Assert.Single(loaded.RecommendationIDs);
                // The task must be among the results for its filter's group ID when true is passed
                // as the second argument.
                Assert.Contains(session.GetTasksWithGroupIDOrPolicyID(task.QueryFilterDevice.GroupID, true), t => t.ID == task.ID);

                // Saving the original in-memory task again changes the stored row. The copy loaded
                // before that is then out of date, and its Save is refused with
                // ExceptionDatabaseStaleData.
                task.StatusMessage = "saved again";
                task.Save();
                Assert.Throws<LocksmithCore.ExceptionDatabaseStaleData>(() => loaded.Save());
            }
            finally
            {
                session.CloseSession();
            }
        }

        [Fact]
        public void GroupTreeIsStoredUnderTheRootGroups()
        {
            Guid device = Guid.NewGuid();
            // The root has an empty parent ID and parent name; each child below takes its parent's
            // GroupID and Name.
            LSGroup root = new LSGroup(GroupType.RootCustom, "root", Guid.Empty, string.Empty, null, true, false, null);
            LSGroup child = new LSGroup(GroupType.Custom, "child", root.GroupID, root.Name, null, true, false, null);
            // Only the grandchild gets true as the seventh argument plus a filter text; the reload
            // expects IsAutoGroup true and FilterValue equal to that text.
            LSGroup grandChild = new LSGroup(GroupType.Custom, "grandchild", child.GroupID, child.Name, null, true, true, "Model contains 500");
            grandChild.AddDevice(device);
            // Children are dictionaries keyed by GroupID. Only the root goes into LSGroups, and
            // saving that container is expected to store the whole tree beneath it.
            child.Children.Add(grandChild.GroupID, grandChild);
            root.Children.Add(child.GroupID, child);
            LSGroups groups = new LSGroups();
            groups.Groups.Add(root.GroupID, root);
            groups.Save();

            LSGroups loaded = (LSGroups)BaseDataObjects.Get(groups.ID, typeof(LSGroups));
            LSGroup loadedRoot = loaded.Groups[root.GroupID];
            LSGroup parent = null;
            LSGroup target = null;
            // Searches downward from the given start group and fills parent and target through
            // ref; for the grandchild, the parent is the middle group named child.
            Assert.True(loadedRoot.FindLSGroupAndParent(grandChild.GroupID, loadedRoot, ref parent, ref target));
            Assert.Equal("child", parent.Name);
            Assert.True(target.IsAutoGroup);
            Assert.Equal("Model contains 500", target.FilterValue);
            // TestRemoveDevice only reports whether the device is present to remove; the removal
            // itself follows.
            Assert.True(target.TestRemoveDevice(device));

            target.RemoveDevice(device);
            // Saving the root after a change two levels down is expected to persist that change,
            // which a fresh Get of the grandchild by its own ID confirms with an empty device
            // list.
            loadedRoot.Save();
            LSGroup reloaded = (LSGroup)BaseDataObjects.Get(target.ID, typeof(LSGroup));
            Assert.Empty(reloaded.Filter.DeviceIDs);
        }
    }
}
