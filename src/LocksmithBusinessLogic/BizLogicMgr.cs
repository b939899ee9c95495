/*
 * Holds the private business-logic helpers for a manager object. They mark device-related records
 * for deletion, keep an in-memory tree of device groups (marking subtrees, removing devices,
 * syncing database IDs, collecting the devices under a group), and load or create single
 * configuration records: data keys, server config and serial number filters. Most mutating methods
 * serialize on the shared bizLogicMgrLock. Each database read opens its own DBSession and closes
 * it in a finally block, so a thrown exception still releases the session. The keys and server
 * config are cached in fields after their first load, so later calls skip the database.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceProcess;

using DataObjects;
using LocksmithCore;
using Common;
using BusinessObjects;
#endregion last using

namespace LocksmithBusinessLogic
{
	public sealed partial class BizLogicMgr
	{
		#region constants

		private const int WAIT_TIME_BETWEEN_RETRIES = 2000;		// wait 2 seconds inbetween retries

		private const string LOCAL_HOST = "localhost";

		/// <summary>
		/// Column names passed to DBSession queries as filter keys; their spelling must match the
		/// mapped columns.
		/// </summary>
		private const string DB_COLUMN_HAS_CREDENTIALS_SET = "HasCredentialsSet";
		private const string DB_COLUMN_GROUP_TYPE = "GroupType";
		private const string DB_COLUMN_QUERY_NAME = "QueryName";
		private const string DB_COLUMN_GROUP_ID = "GroupID";
		private const string DB_COLUMN_NAME = "Name";

		private const string DB_COLUMN_DEVICE_ID_DATE = "deviceId";
		private const string DB_COLUMN_ASSESSMENT_ID_DATE = "assessmentID";

		/// <summary>
		/// MAX_UNIQUE_NAME_RETRY is public, so other classes can read it as well as this partial
		/// class.
		/// </summary>
		private const int MAX_HOURS_LAST_USED_ON_POLICY = 1;
		public const int MAX_UNIQUE_NAME_RETRY = 10;

		private const string DB_COLUMN_TOKEN = "Token";
		private const string DB_COLUMN_STATE = "State";
		private const string DB_COLUMN_TOKEN_TYPE = "TokenType";
		private const string DB_COLUMN_TOKEN_USAGE_TYPE = "TokenUsageType";
		private const string AuditLoggerId = "Audit";
		private const string FunctionLoggerId = "Function";
		// Adding product id of SCCM so that the assessment for SCCM collection is not published to external system.
		private const string SCCM_PRODUCT_ID = "BAF70825-E48A-465F-93B1-79B7B282B05C";
		// Adding product id of HPSM so that the assessment for HPSM collection is not published to the external system.
		private const string HPSM_PRODUCT_ID = "75C77ED5-438D-42F4-B17C-D0766EAFC594";

		#endregion constants

		#region members

		/// <summary>
		/// Backing fields for the data loaded from the database; dataKeys doubles as the cache that
		/// GetKeysConfigPrivate checks before querying.
		/// </summary>
		private DataObjects.ServerConfig serverConfig;
		private DataObjects.DataKeys dataKeys;

		private DataObjects.LSGroups lsGroups;

		/// <summary>
		/// Static loggers shared by every instance of the manager.
		/// </summary>
		public static Common.AuditLogging.ILogger AuditLog;
		public static Common.AuditLogging.ILogger FunctionLog;

		#endregion last members

		#region Private members

		/// <summary>
		/// Per-instance helper that performs the mark-for-deletion updates built by the
		/// MarkForDeletionAll methods below.
		/// </summary>
		private BizLogicMgrHelper helper = new BizLogicMgrHelper();
		private Credentials credentials = new Credentials();
		private bool hasCredentialsSet = false;
		#endregion registry fixups

		#region Warn UI

		/// <summary>
		/// Each of these times starts at DateTime.MaxValue.
		/// </summary>
		private DateTime adminCredentialWorksWhen = DateTime.MaxValue;
		private DateTime snmpV1ReadWorksWhen = DateTime.MaxValue;
		private DateTime snmpV1ReadWriteWorksWhen = DateTime.MaxValue;
		private DateTime snmpV3WorksWhen = DateTime.MaxValue;
		private DateTime pjlCredentialWorksWhen = DateTime.MaxValue;
		private DateTime bootLoaderCredentialWorksWhen = DateTime.MaxValue;
		private DateTime diskEncryptionCredentialWorksWhen = DateTime.MaxValue;

		#endregion Warn UI

		/// <summary>
		/// Builds one device filter that holds every ID in the list and hands it to the helper in a
		/// single call. An empty list still makes the call, with a filter that has no device IDs.
		/// </summary>
		private void MarkForDeletionAllRecommendationsWithDeviceIDs(List<Guid> deviceIDs)
		{
			LocksmithLog.ServiceLogger.Debug("BizLogicMgr.MarkForDeletionAllRecommendations # devices: " + deviceIDs.Count);
			QueryFilterDevice queryFilterDevice = new QueryFilterDevice();
			foreach (Guid id in deviceIDs)
			{
				queryFilterDevice.AddDeviceID(id);
			}
			this.helper.SetRecommendationsMarkForDeletion(queryFilterDevice, false);
		}

		/// <summary>
		/// Same pattern as the recommendation variant, but it fills a QueryFilterDeviceChange and
		/// asks the helper to mark the devices themselves.
		/// </summary>
		private void MarkForDeletionAllDevices(List<Guid> deviceIDs)
		{
			LocksmithLog.ServiceLogger.Debug("BizLogicMgr.MarkForDeletionAllDevices # devices: " + deviceIDs.Count);
			QueryFilterDeviceChange queryFilterDeviceChange = new QueryFilterDeviceChange();
			foreach (Guid id in deviceIDs)
			{
				queryFilterDeviceChange.AddDeviceID(id);
			}
			this.helper.SetDeviceMarkForDeletion(queryFilterDeviceChange, false);
		}

		/// <summary>
		/// Uses the same filter type as MarkForDeletionAllDevices, but the helper call targets
		/// device change records instead.
		/// </summary>
		private void MarkForDeletionAllDeviceChanges(List<Guid> deviceIDs)
		{
			LocksmithLog.ServiceLogger.Debug("BizLogicMgr.MarkForDeletionAllDeviceChanges # devices: " + deviceIDs.Count);
			QueryFilterDeviceChange queryFilterDeviceChange = new QueryFilterDeviceChange();
			foreach (Guid id in deviceIDs)
			{
				queryFilterDeviceChange.AddDeviceID(id);
			}
			this.helper.SetDeviceChangeMarkForDeletion(queryFilterDeviceChange, false);
		}

		/// <summary>
		/// Collects the IDs into an assessment-log filter so the helper can mark the matching
		/// assessment summaries.
		/// </summary>
		private void MarkForDeletionAllDeviceAssessmentSummarys(List<Guid> deviceIDs)
		{
			LocksmithLog.ServiceLogger.Debug("BizLogicMgr.MarkForDeletionAllDeviceAssessmentSummarys # devices: " + deviceIDs.Count);
			QueryFilterDeviceAssessmentLog queryFilterDeviceAssessmentLog = new QueryFilterDeviceAssessmentLog();
			foreach (Guid id in deviceIDs)
			{
				queryFilterDeviceAssessmentLog.AddDeviceID(id);
			}
			this.helper.SetDeviceAssessmentSummaryMarkForDeletion(queryFilterDeviceAssessmentLog, false);
		}

		/// <summary>
		/// Depth-first: active children are marked before their parent, so a whole subtree ends up
		/// TO_BE_DELETED. Children that aren't ACTIVE are skipped along with their own descendants.
		/// </summary>
		private void MarkGroupAndAllChildrenForDeletion(LSGroup node)
		{
			try
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr  - MarkGroupAndAllChildrenForDeletion - for group: " + node.Name);

				foreach (KeyValuePair<Guid, LSGroup> child in node.Children)
				{
					if (child.Value.State == Common.State.ACTIVE)
					{
						this.MarkGroupAndAllChildrenForDeletion(child.Value);
					}
				}
				// Clearing ParentID and GroupID detaches the node from the tree's identifiers once
				// it is marked.
				node.State = Common.State.TO_BE_DELETED;
				node.ParentID = Guid.Empty;
				node.GroupID = Guid.Empty;
			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed, so a failure partway through can leave only
				// part of the subtree marked.
				LocksmithLog.ServiceLogger.Warn("BizLogicMgr  - MarkGroupAndAllChildrenForDeletion - Error: " + ex.Message);
			}
		}

		private void UpdateLicenseInfo()
		{

			try
			{
				bool doLogErrors = false;
				// Arguments are evaluated left to right, so ShouldLogError runs and sets
				// doLogErrors before doLogErrors is passed as the second argument.
				TaskManager.LicenseMgr.Instance.Heartbeat(TaskManager.ScheduleTaskManager.ShouldLogError(TaskManager.LicenseTaskManager.LastTimeLoggingError, out doLogErrors), doLogErrors);
			}
			catch (ExceptionDatabaseConnection)
			{
				// Database connection and database-full errors are rethrown without logging; only
				// other exceptions are logged here first.
				throw;
			}
			catch (ExceptionDatabaseFull)
			{
				throw;
			}
			catch (Exception e)
			{
				LocksmithLog.ServiceLogger.Error("BizLogic.UpdateLicenseInfo - unexpected ERROR: " + e.ToString());
				throw;
			}
		}


		/// <summary>
		/// Builds a CUSTOM root group with no parent (Guid.Empty), an empty string argument and an
		/// empty device filter, then persists it under the lock.
		/// </summary>
		private LSGroup CreateAndSaveCustomRootGroup()
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - CreateAndSaveCustomRootGroup()");
				LSGroup newRootGroup = new LSGroup(GroupType.CUSTOM
					, String.Format(Properties.Resources.CustomRootGroupName)
					, Guid.Empty
					, String.Empty
					, new QueryFilterDeviceVO()
					, true /*root group*/
					, false /*all devices group*/
					, null
				);

				newRootGroup.Save();

				return newRootGroup;
			}
		}

		/// <summary>
		/// Same construction as the custom root, but with GroupType.ALL and the all-devices root
		/// name.
		/// </summary>
		private LSGroup CreateAndSaveAllGroupsRootGroup()
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - Initializing LSGroups - CreateAndSaveAllGroupsRootGroup()");
				LSGroup newRootGroup = new LSGroup(GroupType.ALL
					, String.Format(Properties.Resources.AllDevicesRootGroupName)
					, Guid.Empty
					, String.Empty
					, new QueryFilterDeviceVO()
					, true /*root group*/
					, false /*all devices group*/
					, null
				);

				newRootGroup.Save();

				return newRootGroup;
			}
		}

		/// <summary>
		/// Every task tied to the deleted group's GroupID gets the FUTURE_DELETED_GROUP status, a
		/// recomputed next run time and its group data cleared from its filter, and is then saved.
		/// The flag is true here and false in the policy variant.
		/// </summary>
		private void RemoveTaskAssociatedWithDeletedGroup(LSGroup deletedGroup)
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RemoveTaskAssociatedWithDeletedGroup for group: " + deletedGroup.Name);
				DBSession dbSession = null;
				try
				{
					dbSession = new DBSession();

					List<ScheduledTask> tasksWithGroupIDOrPolicy = dbSession.GetTasksWithGroupIDOrPolicyID(deletedGroup.GroupID, true);

					foreach (ScheduledTask task in tasksWithGroupIDOrPolicy)
					{
						LocksmithLog.ServiceLogger.Debug("BizLogicMgr.RemoveTaskAssociatedWithDeletedGroup changing task: " + task.Name);
						// Status is set before SetNextRunTimeAndUpdateStatus, so that call works
						// from the new status.
						task.Status = TaskStatus.FUTURE_DELETED_GROUP;
						bool success;
						task.SetNextRunTimeAndUpdateStatus(out success);
						task.GetQueryFilterDevice().ClearGroupInformation();
						task.Save();
					}
				}
				finally
				{
					if (dbSession != null) dbSession.CloseSession();
				}
			}
		}

		/// <summary>
		/// Policy counterpart of RemoveTaskAssociatedWithDeletedGroup. It looks tasks up by
		/// policyId with the flag false, sets FUTURE_DELETED_POLICY and clears policy data from
		/// each task's filter.
		/// </summary>
		private void RemoveTaskAssociatedWithDeletedPolicy(Guid policyId, string name)
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - RemoveTaskAssociatedWithDeletedPolicy for policy: " + name);
				DBSession dbSession = null;
				try
				{
					dbSession = new DBSession();

					List<ScheduledTask> tasksWithGroupIDOrPolicy = dbSession.GetTasksWithGroupIDOrPolicyID(policyId, false);

					foreach (ScheduledTask task in tasksWithGroupIDOrPolicy)
					{
						LocksmithLog.ServiceLogger.Debug("BizLogicMgr.RemoveTaskAssociatedWithDeletedPolicy changing task: " + task.Name);
						task.Status = TaskStatus.FUTURE_DELETED_POLICY;
						bool success;
						task.SetNextRunTimeAndUpdateStatus(out success);
						task.GetQueryFilterDevice().ClearPolicyInformation();
						task.Save();
					}
				}
				finally
				{
					if (dbSession != null) dbSession.CloseSession();
				}
			}
		}


		/// <summary>
		/// Fetches LSGroup rows matching State == ACTIVE OR GroupType == CUSTOM, so an inactive
		/// custom group is returned too. The result is an untyped IList.
		/// </summary>
		private IList GetRootGroupsFromDB()
		{
			LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetRootGroupsFromDB()");
			IList listForRootGroups = null;
			DBSession dbSession = null;
			try
			{
				dbSession = new DBSession();
				listForRootGroups = dbSession.
					GetListWithAnOR(typeof(LSGroup),
						DB_COLUMN_STATE, Common.State.ACTIVE,
						DB_COLUMN_GROUP_TYPE, Common.GroupType.CUSTOM
					);
				return listForRootGroups;
			}
			finally
			{
				if (dbSession != null) dbSession.CloseSession();
			}
		}

		/// <summary>
		/// Returns the active LSGroups from the database, or a new empty LSGroups when none is
		/// found, so callers never get null from this method.
		/// </summary>
		private LSGroups GetLSGroupsFromDB()
		{
			LocksmithLog.ServiceLogger.Debug("Initializing LSGroups - GetLSGroupsFromDB()");
			LSGroups lsGroups = new LSGroups();
			DBSession dbSession = null;
			try
			{
				dbSession = new DBSession();
				LSGroups lsGroupsFromDb = (LSGroups)dbSession.Get(typeof(LSGroups)
							, DB_COLUMN_STATE, Common.State.ACTIVE
				);
				if (lsGroupsFromDb != null)
				{
					return lsGroupsFromDb;
				}
				else
				{
					return lsGroups;
				}
			}
			finally
			{
				if (dbSession != null) dbSession.CloseSession();
			}
		}
		/// <summary>
		/// Scans the flat Groups dictionary and keeps only the entries whose IsRootGroup is true;
		/// the result is empty when there are none.
		/// </summary>
		private IList<LSGroup> GetRootGroupsPrivate()
		{
			IList<LSGroup> groupList = new List<LSGroup>();
			LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetRootGroupsPrivate");
			foreach (KeyValuePair<Guid, LSGroup> keyVal in Groups.Groups)
			{
				if (keyVal.Value.IsRootGroup())
				{
					groupList.Add(keyVal.Value);
				}
			}

			return groupList;
		}

		/// <summary>
		/// Debug aid: logs each root, then walks its children with PrintTreeNode starting at level
		/// 1.
		/// </summary>
		private void PrintGroupTree()
		{
			LocksmithLog.ServiceLogger.Debug("BizLogicMgr - Start PrintGroupTree --------------------------------------");
			IList<LSGroup> listOfRoots = this.GetRootGroupsPrivate();
			foreach (LSGroup root in listOfRoots)
			{
				LocksmithLog.ServiceLogger.Debug("Root: " + root.Name + " id: " + root.ID);
				this.PrintTreeNode(root, 1);
			}

			LocksmithLog.ServiceLogger.Debug("BizLogicMgr - End PrintGroupTree --------------------------------------");
		}

		/// <summary>
		/// Indents by five spaces per level, e.g. level 2 gives 10 spaces. Each child is logged
		/// before its own children, then recursed at level + 1.
		/// </summary>
		private void PrintTreeNode(LSGroup node, int level)
		{
			string spaces = string.Empty;
			for (int i = 0; i < 5 * level; i++)
			{
				spaces += " ";
			}

			foreach (KeyValuePair<Guid, LSGroup> child in node.Children)
			{
				LocksmithLog.ServiceLogger.Debug(spaces + child.Value.Name
					+ " ID Guid: " + child.Value.ID
					+ " GroupID: " + child.Value.GroupID
				);
				this.PrintTreeNode(child.Value, level + 1);
			}
		}
		/// <summary>
		/// Removes every listed device from the groups found under the custom root and under the
		/// ALL root. Each group changed at least once is recorded in a dictionary keyed by group
		/// ID, so a group is saved once even if several devices were removed from it.
		/// </summary>
		private void DeleteDevicesFromAllGroups(List<Guid> guidList)
		{
			IList<LSGroup> lsGroupList = new List<LSGroup>();
			IDictionary<Guid, LSGroup> lsGroupModifiedList = new Dictionary<Guid, LSGroup>();

			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - DeleteDeviceFromAllGroups #: " + guidList.Count);
				LSGroup cRootGroup = this.GetRootGroup(0, GroupType.CUSTOM);
				cRootGroup.FindAllLSGroups(cRootGroup, ref lsGroupList);
				foreach (LSGroup group in lsGroupList)
				{
					foreach (Guid guid in guidList)
					{
						if (group.RemoveDevice(guid))
						{
							if (!lsGroupModifiedList.ContainsKey(group.ID))
								lsGroupModifiedList.Add(group.ID, group);
						}
					}
				}

				LSGroup dynamicRootGroup = this.GetRootGroup(0, GroupType.ALL);
				// The same lsGroupList instance is passed again, so this search works on the list
				// already filled from the custom root.
				cRootGroup.FindAllLSGroups(dynamicRootGroup, ref lsGroupList);
				foreach (LSGroup group in lsGroupList)
				{
					foreach (Guid guid in guidList)
					{
						if (group.RemoveDevice(guid))
						{
							if (!lsGroupModifiedList.ContainsKey(group.ID))
								lsGroupModifiedList.Add(group.ID, group);
						}
					}
				}

				// Saving is deferred until all removals are done, which gives one save per
				// modified group.
				foreach (KeyValuePair<Guid, LSGroup> lsGroupModified in lsGroupModifiedList)
				{
					lsGroupModified.Value.Save();
				}
			}
		}

		/// <summary>
		/// Recursively gathers the descendants whose NeedsToBeDeleted is true into deletedGroups,
		/// skipping ones already present. The group passed in is only returned, never added, so a
		/// top-level call collects descendants only.
		/// </summary>
		private LSGroup GetListOfLSGroupsMarkedForDeletion(LSGroup lsGroup, ref IList<LSGroup> deletedGroups)
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetListOfLSGroupsMarkedForDeletion");

				foreach (KeyValuePair<Guid, LSGroup> keyvalChild in lsGroup.Children)
				{
					LSGroup child = keyvalChild.Value;

					LSGroup deletedlsGroup = this.GetListOfLSGroupsMarkedForDeletion(child
						, ref deletedGroups); // recursive

					if (deletedlsGroup.NeedsToBeDeleted && !deletedGroups.Contains(deletedlsGroup))
					{
						deletedGroups.Add(deletedlsGroup);
					}
				}
				return lsGroup;
			}
		}

		/// <summary>
		/// Finds the in-memory node by its GroupID and copies the database ID from the newly saved
		/// group into it. The node is re-saved only if the ID changed. A GroupID missing from the
		/// tree throws ArgumentException.
		/// </summary>
		private void SyncLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID(Guid groupID, LSGroup newLSGroup)
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - SynchLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID - group name, Group ID: " + newLSGroup.Name + " : " + groupID.ToString() + " new DB ID: " + newLSGroup.ID.ToString());
				LSGroup currentNode, parent;

				if (!this.FindGroup(groupID, out currentNode, out parent))
				{
					throw new ArgumentException("BizLogicMgr - SynchLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID - Error current groupID node NOT FOUND: "
						+ groupID.ToString());
				}

				if (currentNode.ID != newLSGroup.ID)
				{
					LocksmithLog.ServiceLogger.Debug("BizLogicMgr - SynchLSGroupDataBaseIDAfterSaveWithCollectionBasedOnGroupID - DB ID changed from: "
						+ currentNode.ID.ToString() + " To: " + newLSGroup.ID.ToString());
					currentNode.ID = newLSGroup.ID;
					currentNode.Save();
				}
			}
		}

		/// <summary>
		/// Returns the distinct device IDs in the group and all of its descendants. An unknown
		/// groupID yields an empty list. This method doesn't take bizLogicMgrLock.
		/// </summary>
		public IList<Guid> GetDevicesForGroupID(Guid groupID)
		{
			Dictionary<Guid, Guid> devices = new Dictionary<Guid, Guid>();
			IList<Guid> deviceList = new List<Guid>();
			{
				LSGroup currentNode, parent;
				if (this.FindGroup(groupID, out currentNode, out parent))
				{
					this.GetDevicesForGroup(currentNode, ref devices);
					foreach (Guid deviceID in devices.Keys)
					{
						deviceList.Add(deviceID);
					}
				}
			}
			return deviceList;
		}
		/// <summary>
		/// Uses the dictionary as a set: each device ID is stored as both key and value, so a
		/// device in several subgroups appears once. It then recurses into every child regardless
		/// of state.
		/// </summary>
		private void GetDevicesForGroup(LSGroup group, ref Dictionary<Guid, Guid> devices)
		{
			foreach (KeyValuePair<Guid, DBNodeIdenity> keyValPair in group.Filter.GetDeviceIDs())
			{
				if (!devices.ContainsKey(keyValPair.Key))
				{
					devices.Add(keyValPair.Key, keyValPair.Key);
				}
			}

			foreach (KeyValuePair<Guid, LSGroup> lsChild in group.Children)
			{
				GetDevicesForGroup(lsChild.Value, ref devices);
			}
		}



		#region Keys

		/// <summary>
		/// True when at least one DataKeys row exists; the row count alone decides.
		/// </summary>
		private bool HasKeysConfig()
		{
			DBSession dbSession = null;
			try
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - HasKeysConfig");
				dbSession = new DBSession();
				if (dbSession.GetCountOf(typeof(DataKeys)) == 0)
				{
					return false;
				}
				return true;
			}
			finally
			{
				if (dbSession != null) dbSession.CloseSession();
			}
		}

		/// <summary>
		/// Refuses to run if any DataKeys row exists. Otherwise it generates fresh entropy,
		/// passphrase and salt, saves them, and leaves the new object cached in dataKeys.
		/// </summary>
		private DataKeys CreateKeysConfigPrivate()
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("Method : BizLogicMgr.CreateKeysConfigPrivate. Enter");
				if (this.HasKeysConfig())
				{
					throw new ExceptionDuplicateKeysConfigCreation("Keys object already exists, not allowed to create another one");
				}

				// Assigning the field, not a local, means GetKeysConfigPrivate will return this
				// object without querying.
				dataKeys = new DataKeys();
				dataKeys.Entropy = RandomPassword.GenerateEntropy();
				dataKeys.PassPhrase = RandomPassword.Generate();
				dataKeys.SaltValue = RandomPassword.Generate();
				LocksmithLog.ServiceLogger.Debug("CreateKeysConfigPrivate - Created new Data keys.");
				dataKeys.Save();
				LocksmithLog.ServiceLogger.Debug("CreateKeysConfigPrivate - new Data keys saved in DB .");


				return dataKeys;
			}
		}

		/// <summary>
		/// Returns the cached keys if loaded; otherwise it loads the active row and throws
		/// ExceptionNotFound when there is none. It then takes one of two repair paths before
		/// caching the result.
		/// </summary>
		private DataKeys GetKeysConfigPrivate()
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("Method : BizLogicMgr.GetKeysConfigPrivate. Enter");
				if (dataKeys == null)
				{
					DBSession dbSession = null;
					try
					{
						dbSession = new DBSession();
						DBSchemaVersion dbSchemaVersions = DBSchemaVersion.GetDBSchemaVersion(DataConstants.DBConnectionString, DataConstants.QUERY_TABLE_PREFIX);
						LocksmithLog.ServiceLogger.Info("Current Version - " + dbSchemaVersions.SchemaVersion);

						dataKeys = (DataKeys)dbSession.Get(typeof(DataKeys)
							, DB_COLUMN_STATE, Common.State.ACTIVE
						);
						if (dataKeys == null)
						{

							throw new ExceptionNotFound("Keys config object not found");
						}
						// A row with no entropy gets new entropy, and its encrypted passphrase and
						// salt are assigned back through the plain properties and saved.
						if (dataKeys.Entropy == null)
						{
							LocksmithLog.ServiceLogger.Debug("GetKeysConfigPrivate - dataKeys.Entropy is null");
							//didnt have entropy before, this is from an old config. 
							string dataPassPhrase = dataKeys.PassPhraseEncrypted;
							string dataSaltValue = dataKeys.SaltValueEncrypted;
							dataKeys.Entropy = RandomPassword.GenerateEntropy();
							dataKeys.PassPhrase = dataPassPhrase;
							dataKeys.SaltValue = dataSaltValue;
							LocksmithLog.ServiceLogger.Debug("CreateKeysConfigPrivate - new entropy created and old passphrase /salt retained in Data keys.");
							dataKeys.Save();
							LocksmithLog.ServiceLogger.Debug("GetKeysConfigPrivate - Data keys saved in DB .");
						}
						//Used the DPAPI to Encrypt the PassPhrase and SaltValue
						else if (dbSchemaVersions.SchemaVersion >= 5)
						{
							LocksmithLog.ServiceLogger.Debug("GetKeysConfigPrivate - Schema version >=5.");
							//Decrypt the PassPhrase with DPAPI using the static char[] entropy
							String decryptedPassPhrase = DataProtection.DecryptUsingDPAPI(dataKeys.PassPhraseEncrypted,
								DataKeys.StaticEntropy, "DataKeys - PassPhrase", true);

							//Decrypt the Salt with DPAPI using the static char[] entropy
							String decryptedSaltValue = DataProtection.DecryptUsingDPAPI(dataKeys.SaltValueEncrypted,
								DataKeys.StaticEntropy, "DataKeys - SaltValue", true);
							//Set the decrypted PassPhrase and SaltValue
							if (!String.Empty.Equals(decryptedSaltValue) && !String.Empty.Equals(decryptedPassPhrase))
							{
								dataKeys.PassPhrase = decryptedPassPhrase;
								dataKeys.SaltValue = decryptedSaltValue;
								LocksmithLog.ServiceLogger.Debug("CreateKeysConfigPrivate - DPAPI decrypted succesfully and old Data keys retrieved.");
								dataKeys.Save();
								LocksmithLog.ServiceLogger.Debug("GetKeysConfigPrivate - Data keys saved in DB .");
							}
						}

						return dataKeys;
					}
					finally
					{
						if (dbSession != null) dbSession.CloseSession();
					}
				}
				else
				{
					return dataKeys;
				}
			}
		}

		#endregion keys Config

		#region SerialNumberFilters

		/// <summary>
		/// Reads the active SerialNumberFilters row into the SerialNumberFilters property; when no
		/// row exists, it creates and saves a new one.
		/// </summary>
		internal SerialNumberFilters GetSerialNumberFilter()
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr.GetSerialNumberFilter");

				DBSession dbSession = null;
				try
				{
					dbSession = new DBSession();
					this.SerialNumberFilters = (SerialNumberFilters)dbSession.Get(typeof(SerialNumberFilters)
						, DB_COLUMN_STATE, Common.State.ACTIVE
					);
					if (this.SerialNumberFilters == null)
					{
						serialNumberFilter = new SerialNumberFilters();
						serialNumberFilter.Save();
					}
					return serialNumberFilter;
				}
				finally
				{
					if (dbSession != null) dbSession.CloseSession();
				}
			}
		}

		#endregion SerialNumberFilters

		#region ServerConfig

		/// <summary>
		/// Same count-based existence check as HasKeysConfig, applied to ServerConfig.
		/// </summary>
		private bool HasServerConfig()
		{
			DBSession dbSession = null;
			try
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - HasServerConfig");
				dbSession = new DBSession();
				if (dbSession.GetCountOf(typeof(ServerConfig)) == 0)
				{
					return false;
				}
				return true;
			}
			finally
			{
				if (dbSession != null) dbSession.CloseSession();
			}
		}

		/// <summary>
		/// Wraps the uncached GetServerConfig result in a value object for callers outside this
		/// class.
		/// </summary>
		internal BusinessObjects.ServerConfigVO GetServerConfigVO()
		{
			return DataObjects.VOHelper.CreateServerConfigVO(GetServerConfig());
		}

		/// <summary>
		/// Reads the active ServerConfig row on every call with no caching, and throws
		/// ExceptionNotFound when it is absent.
		/// </summary>
		private ServerConfig GetServerConfig()
		{
			LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetServerConfig");

			DBSession dbSession = null;
			try
			{
				dbSession = new DBSession();
				ServerConfig returnObject = (ServerConfig)dbSession.Get(typeof(ServerConfig)
					, DB_COLUMN_STATE, Common.State.ACTIVE
				);

				if (returnObject == null)
				{
					throw new ExceptionNotFound("Server Config object not found");
				}
				return returnObject;
			}
			catch (ExceptionDatabaseConnection)
			{
				throw;
			}
			catch (ExceptionDatabaseFull)
			{
				throw;
			}
			catch (ExceptionNotFound)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - Error - not found - GetServerConfig");
				throw;
			}
			catch (Exception e)
			{
				LocksmithLog.ServiceLogger.Error("BizLogicMgr.GetServerConfig - Unexpected Error: " + e.ToString());
				throw;
			}
			finally
			{
				if (dbSession != null) dbSession.CloseSession();
			}
		}

		/// <summary>
		/// Cached variant: loads the active ServerConfig once into the ServerConfig property. If
		/// its GlobalCredentialID is Guid.Empty, it calls InsertCredentials before returning.
		/// </summary>
		private ServerConfig GetServerConfigPrivate()
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetServerConfigPrivate");
				if (this.ServerConfig == null)
				{
					DBSession dbSession = null;
					try
					{
						dbSession = new DBSession();
						ServerConfig = (ServerConfig)dbSession.Get(typeof(ServerConfig)
							, DB_COLUMN_STATE, Common.State.ACTIVE
						);

						if (ServerConfig == null)
						{
							throw new ExceptionNotFound("Server Config object not found");
						}

						if (ServerConfig.GlobalCredentialID == Guid.Empty)
						{
							InsertCredentials();
						}

						return ServerConfig;
					}
					finally
					{
						if (dbSession != null) dbSession.CloseSession();
					}
				}
				else
				{
					return this.ServerConfig;
				}
			}
		}

		/// <summary>
		/// Fails with ExceptionDuplicateServerConfigCreation if any ServerConfig row exists.
		/// Otherwise it initializes a new config, inserts credentials, then saves, and the new
		/// config stays in the serverConfig field.
		/// </summary>
		private ServerConfig CreateServerConfigPrivate()
		{
			lock (bizLogicMgrLock)
			{
				LocksmithLog.ServiceLogger.Debug("CreateServerConfigPrivate ");
				if (this.HasServerConfig())
				{
					throw new ExceptionDuplicateServerConfigCreation("ServerConfig object already exists, not allowed to create another one");
				}

				this.serverConfig = new DataObjects.ServerConfig();
				serverConfig.Init();
				// InsertCredentials runs after Init and before Save, so whatever it sets on the
				// config is included in the single save.
				this.InsertCredentials();

				this.serverConfig.Save();
				return this.serverConfig;
			}
		}

		#endregion

	}
}
