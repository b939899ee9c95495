/*
 * Exercises device management end to end. Locksmith operations are called over a WCF channel from
 * TestHost, and the results are checked through the BizLogicMgr singleton and the DeviceManager,
 * CredentialManager and ResolveAddressManager classes. Most tests create their own custom group
 * under the custom root and import devices into it from an XML address list, so queries filtered
 * by that group see only the test's devices. Names pass through Unique so repeated runs do not
 * collide with earlier rows. Refusals are checked as FaultException with a typed detail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.CredentialMgmt;
using LocksmithBusinessLogic.DeviceMgmt;
using LocksmithCore;
using Xunit;
using static LocksmithTests.TestHost;

namespace LocksmithTests
{
    /// <summary>
    /// The device jobs as their users run them: the Locksmith operations over the WCF endpoint of
    /// the started service, and the public device and credential managers.
    /// </summary>
    [Collection("Database")]
    public class DeviceJobsTests
    {
        /// <summary>
        /// One channel is created when the class is first used and is shared by every test; Unique
        /// comes in through the static using of TestHost.
        /// </summary>
        private static readonly ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");

        private static BizLogicMgr Mgr
        {
            get { return BizLogicMgr.Instance; }
        }

        private static Guid NewGroup()
        {
            // Adds a custom group under the RootCustom root at index 0, with an empty device
            // filter, and returns only its ID.
            return Mgr.AddGroup(Unique("devices"), Mgr.GetRootGroup(0, GroupType.RootCustom).GroupID, new QueryFilterDeviceVO(), false, true, false, string.Empty).GroupID;
        }

        /// <summary>A new custom group holding the devices imported at the addresses.</summary>
        private static Guid GroupWith(params string[] addresses)
        {
            Guid groupID = NewGroup();
            string entries = "<Devices>" + string.Concat(addresses.Select(a => "<Device>" + a + "</Device>")) + "</Devices>";
            client.ImportDevicesXML(entries, groupID);
            return groupID;
        }

        private static List<Guid> Members(Guid groupID)
        {
            // Turns the group's member device IDs into a list so tests can index and count them.
            return Mgr.GetGroupMembers(groupID).ToList();
        }

        private static CredentialsSetRequestVO Community(string name)
        {
            // Sets the community name together with both its set flag and its update flag; the
            // credential tests pass requests built this way.
            CredentialsSetRequestVO request = new CredentialsSetRequestVO();
            request.SnmpV1GetCommunityName = name;
            request.FlagSnmpV1GetCommunityNameSet = true;
            request.UpdateFlagSnmpV1GetCommunityName = true;
            return request;
        }

        private static List<string> Addresses(DataSet ds)
        {
            // Reads the IpAddress column of the first table in row order, so callers that care
            // about order either sort the result or ask for a sort.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["IpAddress"]).ToList();
        }

        [Fact]
        public void ImportedDevicesAreListedFilteredPagedAndSaved()
        {
            Guid groupID = NewGroup();
            DeviceImportResultsVO results = client.ImportDevicesXML("<Devices><Device>198.51.100.21</Device><Device>198.51.100.22</Device></Devices>", groupID);
            // The sum counts both devices whether this run created them or found them from an
            // earlier run.
            Assert.Equal(2, results.NumberDevicesCreated + results.NumberDevicesFound);
            Assert.Empty(results.FailedEntries);

            QueryFilterDeviceVO filter = new QueryFilterDeviceVO { GroupID = groupID };
            // The sorted addresses are compared element by element with the expected array.
            Assert.Equal(new[] { "198.51.100.21", "198.51.100.22" }, Addresses(client.GetDeviceDataSet(filter)).OrderBy(a => a));
            Assert.Equal(2, client.GetDeviceFilterDataSetCount(filter));
            // With NotAssessed false, none of the freshly imported devices match and the count
            // drops from 2 to 0; the flag is set back to true before the next queries.
            filter.NotAssessed = false;
            Assert.Equal(0, client.GetDeviceFilterDataSetCount(filter));
            filter.NotAssessed = true;

            filter.IPAddress = "100.22";
            Guid id = (Guid)Assert.Single(client.GetDeviceFilterDataSet(filter).Tables[0].Rows.Cast<DataRow>())["ID"];
            Device device = Mgr.GetDevice(id);
            device.Name = Unique("Finance");
            device.Save();
            filter.IPAddress = null;
            // Substring(3) drops the first three characters of the unique name, so the filter is a
            // partial name that still matches only this device.
            filter.DeviceName = device.Name.Substring(3);
            Assert.Equal(new[] { "198.51.100.22" }, Addresses(client.GetDeviceFilterDataSet(filter)));

            filter.DeviceName = null;
            // StartRecord and EndRecord both set to 1, with a descending IpAddress sort, return a
            // one-row page holding the higher address, .22.
            filter.StartRecord = 1;
            filter.EndRecord = 1;
            filter.SortFilterVOs.Add(new SortFilterVO { TableAndFieldName = "IpAddress", Type = LSSortOrder.Descending });
            Assert.Equal(new[] { "198.51.100.22" }, Addresses(client.GetDeviceDataSet(filter)));

            // The edit goes through the value object and SaveDevice over WCF, then is read back
            // from the stored Device.
            DeviceVO vo = Mgr.GetDeviceVO(id);
            vo.CredentialsVO.SnmpV1GetCommunityName = "finance-ro";
            vo.CredentialsVO.FlagSnmpV1GetCommunityNameSet = true;
            client.SaveDevice(vo);
            Assert.Equal("finance-ro", Mgr.GetDevice(id).Credentials.SnmpV1GetCommunityName);
        }

        [Fact]
        public void DeviceCallsRefuseMissingArguments()
        {
            Guid groupID = NewGroup();
            // Each call that follows is refused with a typed fault: blank XML, an unknown group, a
            // null filter, a DeviceVO with the empty ID, a new random ID, an address with a space
            // in it, null credentials, blank serial filters and an empty filter name. Only the
            // random device ID gives FaultNotFound.
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.ImportDevicesXML("  ", groupID));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.ImportDevicesXML("<Devices><Device>198.51.100.23</Device></Devices>", Guid.NewGuid()));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.GetDeviceDataSet(null));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.SaveDevice(new DeviceVO()));
            Assert.Throws<FaultException<FaultNotFound>>(() => client.SaveDevice(new DeviceVO { ID = Guid.NewGuid() }));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.TestAddDevice("printer one", new CredentialsSetRequestVO()));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.SetCredentials(new QueryFilterDeviceVO(), null));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.SaveSerialNumberFilters(" "));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.CreateDeviceFilter(string.Empty));
        }

        [Fact]
        public void TestAddDeviceAddsAManagedLicensedDeviceWithItsCredentials()
        {
            // Adding by address with a community name yields a device that is managed, licensed
            // and stores that community name.
            Guid id = client.TestAddDevice("192.0.2.12", Community("public"));

            Device device = Mgr.GetDevice(id);
            Assert.Equal("192.0.2.12", device.IPAddress);
            Assert.True(device.IsManaged);
            Assert.True(device.IsLicensed);
            Assert.Equal("public", device.Credentials.SnmpV1GetCommunityName);
            // A second add of the same address returns the existing device's ID.
            Assert.Equal(id, client.TestAddDevice("192.0.2.12", Community("public")));
        }

        [Fact]
        public void SerialNumberFiltersAreSavedReadAndCleared()
        {
            // Spaces around a serial number are trimmed on save, so the stored element reads
            // CNB1A2B3C4.
            client.SaveSerialNumberFilters("<SerialNumbers><SerialNumber> CNB1A2B3C4 </SerialNumber><SerialNumber>VNB9Z8Y7X6</SerialNumber></SerialNumbers>");
            Assert.Contains("<SerialNumber>CNB1A2B3C4</SerialNumber>", client.GetSerialNumberFilters());
            // Returns true when the serial was in the list; removing it and saving the list happen
            // in the same call.
            Assert.True(Mgr.TestAndRemoveAndSaveSerialNumberIfPresent("CNB1A2B3C4"));
            Assert.DoesNotContain("CNB1A2B3C4", client.GetSerialNumberFilters());

            // Text that is not XML is refused, the service goes on and the list stays.
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.SaveSerialNumberFilters("<SerialNumbers><SerialNumber>CN1"));
            Assert.Contains("<SerialNumber>VNB9Z8Y7X6</SerialNumber>", client.GetSerialNumberFilters());

            // Clearing empties the whole list, so the remaining serial is gone as well.
            client.ClearSerialNumberFilters();
            Assert.DoesNotContain("VNB9Z8Y7X6", client.GetSerialNumberFilters());
        }

        [Fact]
        public void CredentialsAndTlsEnforcementAreSetForTheDevicesOfTheFilterAndGlobally()
        {
            Guid groupID = GroupWith("198.51.100.31", "198.51.100.32");
            List<Guid> ids = Members(groupID);
            QueryFilterDeviceVO filter = new QueryFilterDeviceVO { GroupID = groupID };

            // Both calls act on every device matched by the group filter; each device is then
            // checked one by one.
            client.SetCredentials(filter, Community("office-ro"));
            client.SetDeviceEnforceSslCertValidation(filter, true);
            foreach (Guid id in ids)
            {
                Device device = Mgr.GetDevice(id);
                Assert.True(device.EnforceSslCertifcateValidation);
                CredentialsSetRequestVO state;
                // GetCredentialsState takes the ID of the device's credentials record, not the
                // device ID, and returns the stored state through an out parameter.
                client.GetCredentialsState(device.Credentials.ID, out state);
                Assert.Equal("office-ro", state.SnmpV1GetCommunityName);
                Assert.True(state.FlagSnmpV1GetCommunityNameSet);
            }

            // The global credentials record's ID comes from the server configuration and is used
            // for both the write and the read.
            Guid globalID = Mgr.ServerConfigVO.GlobalCredentialID;
            client.SetGlobalCredentials(globalID, Community("fleet-ro"));
            CredentialsSetRequestVO global;
            client.GetCredentialsState(globalID, out global);
            Assert.Equal("fleet-ro", global.SnmpV1GetCommunityName);
        }

        [Fact]
        public void ClearDeviceRecommendationsResetsTheDevicesToNotAssessed()
        {
            Guid id = Members(GroupWith("198.51.100.41")).Single();
            Device device = Mgr.GetDevice(id);
            // These assessment fields are set by hand so that ClearDeviceRecommendations has
            // something to reset.
            device.NumberRecommendations = 4;
            device.LastAssessedPolicyName = "Finance policy";
            device.LastAssessedPolicyId = Guid.NewGuid();
            device.LastAssessed = DateTime.Now;
            device.Save();

            client.ClearDeviceRecommendations(new List<Guid> { id });

            device = Mgr.GetDevice(id);
            Assert.Equal(0, device.NumberRecommendations);
            Assert.Equal(string.Empty, device.LastAssessedPolicyName);
            // After clearing, the count is 0, the policy name is empty and the device no longer
            // counts as successfully assessed.
            Assert.False(device.WasSuccessfullyAssessed());
        }

        [Fact]
        public void SavedDeviceFiltersAreCreatedRenamedListedAndDeleted()
        {
            QueryFilterDeviceVO filter = client.CreateDeviceFilter(Unique("printers"));
            // Filter names must be unique: reusing a name gives FaultDuplicateName, both on create
            // and when another filter is renamed to it and saved.
            Assert.Throws<FaultException<FaultDuplicateName>>(() => client.CreateDeviceFilter(filter.QueryName));

            filter.QueryName = Unique("renamed");
            filter.DeviceSupportedStatusError = true;
            client.SaveDeviceFilter(filter);
            QueryFilterDeviceVO listed = client.GetListDeviceFilters().Single(f => f.ID == filter.ID);
            Assert.Equal(filter.QueryName, listed.QueryName);
            Assert.True(listed.DeviceSupportedStatusError);
            QueryFilterDeviceVO other = client.CreateDeviceFilter(Unique("other"));
            other.QueryName = filter.QueryName;
            Assert.Throws<FaultException<FaultDuplicateName>>(() => client.SaveDeviceFilter(other));

            // Deleting the same ID a second time gives FaultNotFound.
            client.DeleteDeviceFilter(filter.ID);
            Assert.DoesNotContain(client.GetListDeviceFilters(), f => f.ID == filter.ID);
            Assert.Throws<FaultException<FaultNotFound>>(() => client.DeleteDeviceFilter(filter.ID));
        }

        [Fact]
        public void DeviceManagerListsExportsAndUpdatesTheDevices()
        {
            Guid groupID = GroupWith("198.51.100.61", "198.51.100.62");
            List<Guid> ids = Members(groupID);
            DeviceManager manager = new DeviceManager();

            // With the group filter and true, the returned devices carry their group memberships;
            // both imported devices must list this group.
            Assert.Equal(2, manager.GetDevices(new QueryFilterDeviceVO { GroupID = groupID }, true).Count(d => d.Groups.Any(g => g.ID == groupID)));
            Assert.Contains(manager.GetAllDevices(false), d => d.Id == ids[0]);
            Assert.True(manager.AllDevicesCount() >= 2);
            Assert.Equal(new[] { "198.51.100.61", "198.51.100.62" }, manager.GetDevicesExportData(ids).Select(d => d.IpAddress).OrderBy(a => a));
            // A filter with no group, combined with false, makes GetDevices throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => manager.GetDevices(new QueryFilterDeviceVO(), false));

            manager.SetDeviceTlsEnforcement(true, ids);
            manager.SetDeviceToNotNew(ids);
            // Mgr.GetDevice is passed as a method group to reload each device after the two bulk
            // updates.
            Assert.All(ids.Select(Mgr.GetDevice), d => Assert.True(d.EnforceSslCertifcateValidation && !d.IsNewDevice));

            manager.SetDeviceCredential(ids[0], Community("copy-me"));
            Assert.Equal("copy-me", manager.GetDeviceCredential(ids[0]).SnmpV1GetCommunityName);
            // Copies the first device's credentials onto each listed target; an unknown source ID
            // throws ExceptionNotFound.
            manager.CopyAndPasteCredentials(ids[0], new List<Guid> { ids[1] });
            Assert.Equal("copy-me", manager.GetDevice(ids[1]).CredentialsVO.SnmpV1GetCommunityName);
            DeviceVO vo = manager.GetDevice(ids[1]);
            vo.CredentialsVO.SnmpV1GetCommunityName = "updated";
            // UpdateDevice returns the device as stored, so the returned credentials already show
            // the change.
            Assert.Equal("updated", manager.UpdateDevice(vo).CredentialsVO.SnmpV1GetCommunityName);
            Assert.Throws<ExceptionNotFound>(() => manager.CopyAndPasteCredentials(Guid.NewGuid(), ids));

            manager.SetDeviceToUnassessed(ids);
            // Locksmith.GetDevice and DeleteDevice(s) need a Windows caller, which Mono's WCF never
            // gives: the BizLogicMgr calls behind them (GetDeviceVO, DeleteDevices) are run here.
            manager.DeleteDevices(new List<Guid> { ids[0] });
            // The deleted device drops out of the group's members and the group query, yet it can
            // still be fetched, with State MarkedForDeletion.
            Assert.Equal(new[] { ids[1] }, Members(groupID));
            Assert.Equal(ids[1], manager.GetDevices(new QueryFilterDeviceVO { GroupID = groupID }, false).Single().Id);
            Assert.Equal(State.MarkedForDeletion, manager.GetDevice(ids[0]).State);
            // For an unknown ID the manager returns null, whereas BaseDataObjects.Get throws.
            Assert.Null(manager.GetDevice(Guid.NewGuid()));
        }

        [Fact]
        public void CredentialManagerUpdatesTheGlobalAndDeviceCredentials()
        {
            List<Guid> ids = Members(GroupWith("198.51.100.71"));
            CredentialManager manager = new CredentialManager();

            // The global and per-device updates take the same kind of request; only the target
            // differs.
            manager.UpdateGlobalCredentials(Community("global-ro"));
            Assert.Equal("global-ro", manager.GetGlobalCredentials().SnmpV1GetCommunityName);
            manager.UpdateDeviceCredentials(ids, Community("device-ro"));
            Assert.Equal("device-ro", Mgr.GetDevice(ids[0]).Credentials.SnmpV1GetCommunityName);
        }

        [Fact]
        public void ResolveAddressesFillsInTheMissingHalfOfEachAddress()
        {
            List<AddressDetails> addresses = new List<AddressDetails>
            {
                new AddressDetails { HostName = "localhost" },
                new AddressDetails { IPAddress = "127.0.0.1" },
                new AddressDetails { HostName = "bad name!" }
            };

            // Fills the list in place: an entry with only a host name gets its IP, an entry with
            // only an IP gets a host name, and a name that cannot be resolved sets Status.Error on
            // that entry.
            new ResolveAddressManager().ResolveAddresses(addresses);

            Assert.Equal("127.0.0.1", addresses[0].IPAddress);
            Assert.False(string.IsNullOrEmpty(addresses[1].HostName));
            Assert.Equal(Status.Error, addresses[2].Status);
            // A null entry in the list throws ArgumentNullException instead of being skipped.
            Assert.Throws<ArgumentNullException>(() => new ResolveAddressManager().ResolveAddresses(new List<AddressDetails> { null }));
        }
    }
}
