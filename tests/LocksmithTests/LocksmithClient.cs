/*
 * Declares the client side of the Locksmith service for the WCF tests, as a single interface that
 * WCF turns into request and reply messages. The contract name and namespace in the attribute,
 * followed by each method name, make up the default SOAP action, in the form
 * <namespace>/Locksmith/GetCerts. Renaming a method or changing either value therefore stops calls
 * from matching the server's operations. Every operation except Ping and GetServerVersion declares
 * at least FaultDatabaseConnection, FaultDatabaseFull and FaultPermissionDenied. A fault of a
 * declared type reaches the test as FaultException<T> with its detail readable. Arguments and
 * results are Guids, strings, DataSets and BusinessObjects value objects, all carried by WCF
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using BusinessObjects;
using Common;

namespace LocksmithTests
{
    /// <summary>
    /// The client contract of the "Locksmith" service shared by the WCF tests: the operations they call, each
    /// with the FaultContract attributes of the real operation (Mono's client can't read an undeclared fault).
    /// </summary>
    [ServiceContract(Name = "Locksmith", Namespace = "http://tempuri.org/")]
    public interface ILocksmithClient
    {
        /// <summary>
        /// Takes no argument and declares only the three faults shared by all faulting operations
        /// here, so it lists no FaultInvalidArgument. The certificates come back as a List of
        /// CertInfoVO.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        List<CertInfoVO> GetCerts();

        /// <summary>
        /// The entries travel as one XML string, and groupID names the group the devices are
        /// imported into. The counts and outcome come back in one DeviceImportResultsVO rather than
        /// as separate values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        DeviceImportResultsVO ImportDevicesXML(string entries, Guid groupID);

        /// <summary>
        /// Filtered device rows come back as a DataSet. WCF serializes it with its schema, so the
        /// tests read the tables and columns by name on the client side.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        DataSet GetDeviceDataSet(QueryFilterDeviceVO filterVO);

        /// <summary>
        /// Takes the same QueryFilterDeviceVO type as GetDeviceDataSet and declares the same four
        /// faults, differing only in the operation name and therefore the action.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        DataSet GetDeviceFilterDataSet(QueryFilterDeviceVO filterVO);

        /// <summary>
        /// Returns a plain int for a QueryFilterDeviceVO. Its fault list is identical to that of
        /// the two DataSet queries above it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        int GetDeviceFilterDataSetCount(QueryFilterDeviceVO filterVO);

        /// <summary>
        /// Returns nothing, so any failure surfaces only as a fault. FaultNotFound is declared
        /// here, unlike for the device queries.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultNotFound))]
        void SaveDevice(DeviceVO deviceVO);

        /// <summary>
        /// Takes an address string and a set of credentials and returns a Guid. It is one of the
        /// operations that also declare FaultInvalidOperation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        Guid TestAddDevice(string deviceIP, CredentialsSetRequestVO credentialsSetRequestVO);

        /// <summary>
        /// Returns the serial number filters as one string and declares only the three shared
        /// faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        string GetSerialNumberFilters();

        /// <summary>
        /// Sends the filters back as one string. Adding FaultInvalidArgument to its declared faults
        /// lets a rejected string come back as a typed fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        void SaveSerialNumberFilters(string entries);

        /// <summary>
        /// Takes no argument, returns nothing, and declares only the three shared faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        void ClearSerialNumberFilters();

        /// <summary>
        /// Applies one CredentialsSetRequestVO to whatever a QueryFilterDeviceVO selects, so both
        /// values go in a single request.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        void SetCredentials(QueryFilterDeviceVO filterVO, CredentialsSetRequestVO credentialsSetRequestVO);

        /// <summary>
        /// The out parameter is carried back in the reply message. The caller declares a variable
        /// for it and receives the CredentialsSetRequestVO through that variable, not as a return
        /// value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        void GetCredentialsState(Guid id, out CredentialsSetRequestVO credentialsRequestVO);

        /// <summary>
        /// Identified by a single Guid rather than a device filter. It declares the same four
        /// faults as GetCredentialsState.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        void SetGlobalCredentials(Guid id, CredentialsSetRequestVO credentialsSetRequestVO);

        /// <summary>
        /// The flag is sent alongside the filter. Both values travel in the same request, so one
        /// call covers every device the filter selects.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        void SetDeviceEnforceSslCertValidation(QueryFilterDeviceVO filterVO, bool enforceSslCertifcateValidation);

        /// <summary>
        /// Takes the device ids as a List of Guid. Each element is serialized into the request.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        void ClearDeviceRecommendations(List<Guid> guidList);

        /// <summary>
        /// Takes only a name and returns the created QueryFilterDeviceVO. It is the first operation
        /// in this list to declare FaultDuplicateName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        QueryFilterDeviceVO CreateDeviceFilter(string name);

        /// <summary>
        /// Both saving and renaming can collide, so this operation declares FaultDuplicateName as
        /// well as FaultNotFound. The saved filter is returned to the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        QueryFilterDeviceVO SaveDeviceFilter(QueryFilterDeviceVO filterVO);

        /// <summary>
        /// Returns an IList of filters and declares only the three shared faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        IList<QueryFilterDeviceVO> GetListDeviceFilters();

        /// <summary>
        /// Identifies the filter by Guid. FaultNotFound is declared for an id that does not
        /// resolve.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        void DeleteDeviceFilter(Guid id);

        /// <summary>
        /// Declares FaultTaskTimeInPast. Only CreateTask, TestExecuteTaskNow and SaveTask declare
        /// that fault in this contract. The task comes back as a ScheduledTaskVO.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultTaskTimeInPast))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        ScheduledTaskVO CreateTask(ScheduledTaskVO taskVO);

        /// <summary>
        /// Returns one ScheduledTaskVO by id. Unlike GetGroup, it declares FaultNotFound.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        ScheduledTaskVO GetTask(Guid id);

        /// <summary>
        /// Takes no argument and returns the top-level groups as an IList of LSGroupVO.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        IList<LSGroupVO> GetRootGroups();

        /// <summary>
        /// Takes the parent's Guid and returns the child groups. FaultInvalidArgument is declared
        /// for this operation, which GetRootGroups does not declare.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        IList<LSGroupVO> GetGroupChildren(Guid groupID);

        /// <summary>
        /// Sends the whole LSGroupVO plus the Guid of the new parent and returns the moved group.
        /// FaultInvalidOperation is declared alongside the argument fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        LSGroupVO MoveGroup(LSGroupVO group, Guid newParent);

        /// <summary>
        /// The id comes first and the name second, which is the reverse of RenameTask. Positional
        /// callers must keep that order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        void RenameGroup(Guid groupID, string name);

        /// <summary>
        /// Takes the group's Guid followed by a List of device Guids. It returns nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        void AddDevicesToGroup(Guid groupID, List<Guid> deviceIDs);

        /// <summary>
        /// FaultDeviceNotFoundInGroup is declared only here. The boolean is the third argument and
        /// travels with the request.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDeviceNotFoundInGroup))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        void RemoveDevicesFromGroup(Guid groupID, List<Guid> deviceIDs, bool removeFromChildrenGroups);

        /// <summary>
        /// Returns a single LSGroupVO. Its fault list names no FaultNotFound.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        LSGroupVO GetGroup(Guid groupID);

        /// <summary>
        /// Returns only the member Guids, not whole value objects.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        IList<Guid> GetGroupMembers(Guid groupID);

        /// <summary>
        /// Takes a QueryFilterDeviceVO, not a group Guid, and returns a DataSet like the other
        /// device queries.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        DataSet GetDevicesForGroup(QueryFilterDeviceVO filterVO);

        /// <summary>
        /// Identifies the group by Guid. FaultInvalidOperation is declared besides the argument
        /// fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        void DeleteGroup(Guid id);

        /// <summary>
        /// Takes a name, a parent Guid and a QueryFilterDeviceVO, and returns the new group. It
        /// declares both FaultDuplicateName and FaultInvalidOperation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultDatabaseFull))]
        LSGroupVO AddGroup(string name, Guid parentGroupID, QueryFilterDeviceVO filterVO);

        /// <summary>
        /// Sends and returns a whole LSGroupVO. Its fault list matches AddGroup.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultDatabaseFull))]
        LSGroupVO SaveGroup(LSGroupVO groupVO);

        /// <summary>
        /// Declares no faults at all. A server fault here reaches the client only as a non-generic
        /// FaultException.
        /// </summary>
        [OperationContract]
        bool Ping();

        /// <summary>
        /// Like Ping, declares no faults. It returns a plain string.
        /// </summary>
        [OperationContract]
        string GetServerVersion();

        /// <summary>
        /// Takes no argument and returns one ServerConfigVO. FaultNotFound is among its faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        ServerConfigVO GetServerConfig();

        /// <summary>
        /// The licence file travels as a byte array alongside its file name, and a bool is
        /// returned. It declares six faults, the most of any licence operation here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidOperation))]
        bool AddLicenseFile(byte[] licenseFile, string fileName);

        /// <summary>
        /// Takes a device filter and returns the outcome as an AssignLicenseResultsVO.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        AssignLicenseResultsVO AssignLicenses(QueryFilterDeviceVO filterVO);

        /// <summary>
        /// Takes no argument, returns nothing, and declares only the three shared faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        void ResetLicenseContext();

        /// <summary>
        /// Returns a bool and declares only the three shared faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        bool TestLicenseServer();

        /// <summary>
        /// Returns a bool and declares only the three shared faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        bool IsLicenseCMPS();

        /// <summary>
        /// Takes a QueryFilterRecommendationVO rather than a device filter. That filter type is
        /// shared with GetRecommendationList, GetAssessmentSummary and GetRecommendationDataSet.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        ScoreReportVO GetScoreReport(QueryFilterRecommendationVO filterVO);

        /// <summary>
        /// Returns an IList of RoleVO and declares only the three shared faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        IList<RoleVO> GetListUserRoles();

        /// <summary>
        /// Identifies the role by Guid. It does not declare FaultNotFound.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        void DeleteUserRole(Guid id);

        /// <summary>
        /// Sends and returns a whole RoleVO. It declares both FaultNotFound and FaultDuplicateName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultDuplicateName))]
        RoleVO SaveUserRole(RoleVO roleVO);

        /// <summary>
        /// Takes only a name and returns the created RoleVO. FaultDuplicateName is declared.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        RoleVO CreateUserRole(string name);

        /// <summary>
        /// Returns one RoleVO by id. FaultNotFound is declared.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        RoleVO GetUserRole(Guid id);

        /// <summary>
        /// Sends a whole ServerConfigVO and returns nothing. It declares six faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        void SaveServerConfig(ServerConfigVO serverConfigVO);

        /// <summary>
        /// The file content travels as a string, not a byte array as in AddLicenseFile. A bool is
        /// returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        bool UploadNAPConfigFile(string fileContent);

        /// <summary>
        /// Takes a QueryFilterRecommendationVO and returns an IList of RecommendationVO.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        IList<RecommendationVO> GetRecommendationList(QueryFilterRecommendationVO filterVO);

        /// <summary>
        /// Declares seven faults, including FaultTaskTimeInPast and FaultDuplicateName. It takes
        /// device Guids, a policy Guid and a TaskJob.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultTaskTimeInPast))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        void TestExecuteTaskNow(List<Guid> deviceIds, Guid policyID, TaskJob job);

        /// <summary>
        /// Takes a policy Guid, an address string and credentials, and returns a Guid. It declares
        /// FaultInvalidOperation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultInvalidArgument))]
        Guid TestRemediationRecommendations(Guid policyID, string deviceIP, CredentialsSetRequestVO credentialsSetRequestVO);

        /// <summary>
        /// Takes a QueryFilterDeviceChangeVO, a filter type used by no other operation in this
        /// contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        DataSet GetDeviceChangeDataSet(QueryFilterDeviceChangeVO filterVO);

        /// <summary>
        /// Returns a DataSet for a QueryFilterRecommendationVO. It declares the same four faults as
        /// GetScoreReport.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        DataSet GetAssessmentSummary(QueryFilterRecommendationVO filterVO);

        /// <summary>
        /// The boolean travels with the filter in the same request.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        DataSet GetRecommendationDataSet(QueryFilterRecommendationVO filterVO, bool returnCompactDataSet);

        /// <summary>
        /// Takes a QueryFilterTaskVO and returns a DataSet.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        DataSet GetTaskDataSet(QueryFilterTaskVO filterVO);

        /// <summary>
        /// Sends a whole ScheduledTaskVO and returns nothing. It declares seven faults, among them
        /// FaultTaskTimeInPast.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultTaskTimeInPast))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        void SaveTask(ScheduledTaskVO scheduledTaskVO);

        /// <summary>
        /// The name comes before the task id, which is the opposite order to RenameGroup.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        void RenameTask(string name, Guid taskID);

        /// <summary>
        /// FaultTaskCannotRerun is declared only here. The bool is sent with the whole
        /// ScheduledTaskVO.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultTaskCannotRerun))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        void RerunTask(ScheduledTaskVO scheduledTaskVO, bool runNow);

        /// <summary>
        /// Identifies the task by Guid. FaultNotFound is declared.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        void StopTask(Guid id);

        /// <summary>
        /// Identifies the task by Guid. Unlike StopTask, it does not declare FaultNotFound.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        void DeleteTask(Guid id);
    }
}
