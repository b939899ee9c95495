/*
 * Group-maintenance operations (move, add devices, remove devices, rename), a remediation test
 * run, a configuration upload entry point, a ping and a version query are exposed here as WCF
 * operations of the partial Locksmith class. Each guarded operation follows the same order: write
 * a debug entry, check the caller's Windows identity against a Permission through the BizLogicMgr
 * singleton, reject missing or empty arguments, then forward to the BizLogicMgr method of the same
 * name. Recognised internal exceptions become FaultException<T> whose detail type matches a
 * FaultContract on the operation, so clients can catch them by type. Anything else becomes an
 * untyped FaultException and is also written to the Windows event log. The methods share no state
 * of their own; everything they act on sits behind BizLogicMgr.Instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.Security.Principal;
using Common;
using DataObjects;
using BusinessObjects;
using LocksmithCore;
using LocksmithBusinessLogic;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// Implemenation of the Locksmith service
    /// Methods here accepts WCF messages, performs security validation and calls the main Business Logic
    /// </summary>
    public partial class Locksmith
    {
        /// <summary>
        /// Returns the updated group
        /// </summary>
        /// <param name="group"></param>
        /// <param name="newParent"></param>
        /// <returns></returns>
        [FaultContract(typeof(FaultInvalidArgument))] 
		[OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
		[FaultContract(typeof(FaultDatabaseConnection))]
        public LSGroupVO MoveGroup(LSGroupVO group, Guid newParent)
        {
            // The permission check, the argument check and the business call all sit inside this
            // try. Their exceptions, including those raised on purpose below, therefore reach the
            // mapping catches.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - MoveGroup");

                // WindowsIdentity.GetCurrent returns the identity the current thread runs under.
                // That identity, not anything in the message body, is what the permission check
                // tests and what the error message names.
                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                // Every group operation in this file builds this same GROUPS permission with both
                // flags true. Changing what group edits require means changing it in all four
                // places.
                Permission perm = new Permission(PermissionType.GROUPS, true, true);
                // Authorization comes before argument validation. An unauthorized caller who also
                // sends bad arguments receives a permission fault, not an invalid-argument fault.
                if (false == BizLogicMgr.Instance.Authorized(perm, wi))
                {
                    string msg = "Permission Error - MoveGroup - for user:  " + wi.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    // Thrown inside the try on purpose: the ExceptionPermissionDenied catch below
                    // turns it into FaultException<FaultPermissionDenied>, with this text as the
                    // fault reason.
                    throw new ExceptionPermissionDenied(msg);
                }

                // Short-circuit order matters here, because group is tested for null before
                // GroupType is read. Only LOCATION groups pass, so a non-null group of any other
                // GroupType is rejected even when newParent is valid. The group's own ID is not
                // checked at this level.
                if (newParent.Equals(Guid.Empty) || group == null || group.GroupType != GroupType.LOCATION)
                {
                    string msg = "Invalid argument - MoveGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    // The ArgumentException catch maps this to FaultInvalidArgument.
                    // ArgumentNullException and ArgumentOutOfRangeException derive from
                    // ArgumentException, so the same mapping applies if the business layer throws
                    // either of them.
                    throw new ArgumentException(msg);
                }

                // The result is whatever object BizLogicMgr.MoveGroup returns; the group passed in
                // serves only as input.
                return BizLogicMgr.Instance.MoveGroup(group, newParent);
            }
			/*
			* These catch are included to catch the exceptions thrown by the underlying methods
			* It will log the exception and convert them into Fault message.
			* This is not best practice for WCF. Correctly, we sould throw a FaultException when something goes wrong.
			* However, for project efficency, this is the way the is used.
			*/
            catch (ExceptionDatabaseConnection ex)
            {
                // Only the exception message crosses the wire, as the fault reason. The detail
                // object is created empty, so clients tell these errors apart by the detail type
                // alone.
                var fr = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                // Logged at Debug with ex.ToString(), which includes the stack trace. The full
                // detail stays in the service log, while the client receives only the message.
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                // An exception thrown from inside a catch clause is not caught by the other catch
                // clauses of the same try. This fault therefore leaves the method as it is and
                // never falls into the general Exception handler.
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
			catch (ExceptionDatabaseFull ex)
			{
			    var fr = new FaultReason(ex.Message);
			    // Database-full and database-connection errors each get their own fault type, so a
			    // client can tell a storage problem from a rejected request.
			    var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
			    throw new FaultException<FaultDatabaseFull>(fault, fr);
			}
			catch (ExceptionPermissionDenied ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (ArgumentException ex)
            {
                // Besides the validation failure raised above, this clause also catches any
                // ArgumentException thrown from inside the business call.
                var fr = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, fr);
            }
            catch (ExceptionInvalidOperation ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultInvalidOperation();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, fr);
            }
            catch (Exception e)
            {
                // Catch clauses are tried top to bottom and the first matching type wins. This
                // clause therefore sees only exceptions that none of the specific clauses match,
                // and it logs them at Error level instead of Debug.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                // The entry goes to the Windows event log under a fixed source name, so unexpected
                // failures show up there as well as in the service log. Only the message goes
                // there, not the stack trace.
                EventLog.WriteEntry("Fabrikam Print Guard", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                // An untyped FaultException has no detail type, so clients cannot match it to any
                // FaultContract declared on this operation and see only the reason text.
                throw new FaultException(new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Method for adding existing devices to a group. The devices already existing in the group/system are not impacted.
        /// </summary>
        /// <param name="groupID"></param>
		/// <param name="deviceIDs"></param>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
		[FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public void AddDevicesToGroup(Guid groupID, List<Guid> deviceIDs)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - AddDevicesToGroup");

                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                Permission perm = new Permission(PermissionType.GROUPS, true, true);
                if (false == BizLogicMgr.Instance.Authorized(perm, wi))
                {
                    string msg = "Permission Error - AddDevicesToGroup - for user:  " + wi.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // An empty list is rejected just like a null one, so a call with zero devices
                // fails with an invalid-argument fault instead of succeeding as a no-op. Duplicate
                // or Guid.Empty entries inside the list are not checked here and reach the
                // business layer unchanged.
                if (groupID.Equals(Guid.Empty) || deviceIDs == null || deviceIDs.Count == 0)
                {
                    string msg = "Invalid argument - AddDevicesToGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // The same List instance is forwarded. Because the operation returns nothing,
                // success is signalled only by returning without a fault.
                BizLogicMgr.Instance.AddDevicesToGroup(groupID, deviceIDs);
                // Reached only when the business call returns normally, so this entry in the log
                // marks a completed add.
                LocksmithLog.ServiceLogger.Debug("WCF - AddDevicesToGroup - done");
            }
            /*
			* These catch are included to catch the exceptions thrown by the underlying methods
			* It will log the exception and convert them into Fault message.
			* This is not best practice for WCF. Correctly, we sould throw a FaultException when something goes wrong.
			* However, for project efficency, this is the way the is used.
			*/
            catch (ExceptionDatabaseConnection ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
			catch (ExceptionDatabaseFull ex)
			{
			    var fr = new FaultReason(ex.Message);
			    var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
			    throw new FaultException<FaultDatabaseFull>(fault, fr);
			}
			catch (ExceptionPermissionDenied ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (ArgumentException ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, fr);
            }
            catch (ExceptionInvalidOperation ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultInvalidOperation();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, fr);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("Fabrikam Print Guard", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }
        
        /// <summary>
        /// Method for removing device(s) from the group.
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="deviceIDs"></param>
        /// <param name="removeFromChildrenGroups"></param>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
		[FaultContract(typeof(FaultInvalidOperation))]
		[FaultContract(typeof(FaultDeviceNotFoundInGroup))]		
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public void RemoveDevicesFromGroup(Guid groupID, List<Guid> deviceIDs, bool removeFromChildrenGroups)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - RemoveDevicesFromGroup");

                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                Permission perm = new Permission(PermissionType.GROUPS, true, true);
                if (false == BizLogicMgr.Instance.Authorized(perm, wi))
                {
                    string msg = "Permission Error - RemoveDevicesFromGroup - for user:  " + wi.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // Same rule as AddDevicesToGroup: a non-empty group ID and at least one device ID
                // are required. removeFromChildrenGroups is a plain bool and needs no check.
                if (groupID.Equals(Guid.Empty) || deviceIDs == null || deviceIDs.Count == 0)
                {
                    string msg = "Invalid argument - RemoveDevicesFromGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // removeFromChildrenGroups is passed through unchanged, so whether child groups
                // are affected is decided entirely by BizLogicMgr.
                BizLogicMgr.Instance.RemoveDevicesFromGroup(groupID, deviceIDs, removeFromChildrenGroups);
                LocksmithLog.ServiceLogger.Debug("WCF - RemoveDevicesFromGroup - done");
            }
            /*
			* These catch are included to catch the exceptions thrown by the underlying methods
			* It will log the exception and convert them into Fault message.
			* This is not best practice for WCF. Correctly, we sould throw a FaultException when something goes wrong.
			* However, for project efficency, this is the way the is used.
			*/
            catch (ExceptionDatabaseConnection ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
			catch (ExceptionDatabaseFull ex)
			{
			    var fr = new FaultReason(ex.Message);
			    var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
			    throw new FaultException<FaultDatabaseFull>(fault, fr);
			}
			catch (ExceptionPermissionDenied ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (ArgumentException ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, fr);
            }
            catch (ExceptionInvalidOperation ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultInvalidOperation();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, fr);
            }
			catch (ExceptionDeviceNotFoundInGroup ex)
			{
			    // This clause serves the extra FaultDeviceNotFoundInGroup contract declared on
			    // this operation, letting clients catch that case by type. It comes after the
			    // other specific clauses, so it runs only for exceptions they do not match.
			    var fr = new FaultReason(ex.Message);
			    var fault = new FaultDeviceNotFoundInGroup();

				LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
			    throw new FaultException<FaultDeviceNotFoundInGroup>(fault, fr);			    
			}
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("Fabrikam Print Guard", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Renames a group
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="name"></param>
        [OperationContract] 
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultInvalidOperation))]
		[FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public void RenameGroup(Guid groupID, string name)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - RenameGroup");

                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                Permission perm = new Permission(PermissionType.GROUPS, true, true);
                if (false == BizLogicMgr.Instance.Authorized(perm, wi))
                {
                    string msg = "Permission Error - RenameGroup - for user:  " + wi.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // Null and empty names are rejected, but a whitespace-only name such as " " passes
                // this check and is forwarded. Name uniqueness is not tested at this level.
                if (groupID.Equals(Guid.Empty) || name == null || name.Equals(string.Empty))
                {
                    string msg = "Invalid argument - RenameGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }
                // If a name clash is reported as ExceptionDuplicateName, the catch below maps it
                // to FaultDuplicateName. In this file, that contract is declared only on
                // RenameGroup.
                BizLogicMgr.Instance.RenameGroup(groupID, name);
                LocksmithLog.ServiceLogger.Debug("WCF - RenameGroup done");
            }
            /*
			* These catch are included to catch the exceptions thrown by the underlying methods
			* It will log the exception and convert them into Fault message.
			* This is not best practice for WCF. Correctly, we sould throw a FaultException when something goes wrong.
			* However, for project efficency, this is the way the is used.
			*/
            catch (ExceptionDatabaseConnection ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
			catch (ExceptionDatabaseFull ex)
			{
			    var fr = new FaultReason(ex.Message);
			    var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
			    throw new FaultException<FaultDatabaseFull>(fault, fr);
			}	
			catch (ExceptionDuplicateName ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultDuplicateName();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDuplicateName>(fault, fr);
            }
            catch (ExceptionPermissionDenied ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (ArgumentException ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, fr);
            }
            catch (ExceptionInvalidOperation ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultInvalidOperation();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, fr);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("Fabrikam Print Guard", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }
		
        [OperationContract]
		[FaultContract(typeof(FaultPermissionDenied))]
		[FaultContract(typeof(FaultInvalidArgument))]
		[FaultContract(typeof(FaultDatabaseConnection))]
		[FaultContract(typeof(FaultDatabaseFull))]		
        public bool UploadNAPConfigFile(string fileContent)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - UploadNAPConfigFile");

				return true;
			}
            /*
			* These catch are included to catch the exceptions thrown by the underlying methods
			* It will log the exception and convert them into Fault message.
			* This is not best practice for WCF. Correctly, we sould throw a FaultException when something goes wrong.
			* However, for project efficency, this is the way the is used.
			*/
            catch (ExceptionPermissionDenied ex)
            {
                var fr = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
			catch (ArgumentException ex)
			{
			    var fr = new FaultReason(ex.Message);
			    var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
			    throw new FaultException<FaultInvalidArgument>(fault, fr);
			}
			catch (ExceptionDatabaseConnection ex)
			{
			    var fr = new FaultReason(ex.Message);
			    var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
			    throw new FaultException<FaultDatabaseConnection>(fault, fr);
			}
			catch (ExceptionDatabaseFull ex)
			{
			    var fr = new FaultReason(ex.Message);
			    var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
			    throw new FaultException<FaultDatabaseFull>(fault, fr);
			}		
			catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("Fabrikam Print Guard", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }

        }

        /// <summary>
        /// Takes no arguments, runs no permission check and calls nothing else. A true result shows
        /// only that the service answered the call.
        /// </summary>
        [OperationContract]
        public bool Ping()
        {
            return true;
        }

        /// <summary>
        /// There is no permission check and no try/catch here. Any exception from
        /// BizLogicMgr.GetServerVersion is therefore not mapped to a typed fault and is left to
        /// WCF's default handling.
        /// </summary>
        [OperationContract]
        public string GetServerVersion()
        {
	        string version = BizLogicMgr.Instance.GetServerVersion();
            return version;
        }

		/*
        * Tests the remediation applied in the recomendation against a sample device.
		* 
		* Returns the sample device ID created for testing
		*/
		[FaultContract(typeof(FaultDatabaseFull))] 
		[FaultContract(typeof(FaultPermissionDenied))]
		[FaultContract(typeof(FaultDatabaseConnection))]
		[OperationContract]
		[FaultContract(typeof(FaultInvalidOperation))]
		[FaultContract(typeof(FaultInvalidArgument))]
		public Guid TestRemediationRecommendations(Guid policyID, string deviceIP, CredentialsSetRequestVO credentialsSetRequestVO)
		{
			// Starts as Guid.Empty. Every catch below rethrows, so a caller only ever receives the
			// value assigned from the business call.
			Guid deviceId = Guid.Empty;
			try
			{
				LocksmithLog.ServiceLogger.Debug("WCF - TestRemediationRecommendations");

				WindowsIdentity wi = WindowsIdentity.GetCurrent();
				// Checked against RunAssessment rather than GROUPS, and built with different flag
				// values (false, true) from the group operations.
				Permission perm = new Permission(PermissionType.RunAssessment, false, true);
				if (false == BizLogicMgr.Instance.Authorized(perm, wi))
				{
					string msg = "Permission Error - TestRemediationRecommendations - for user:  " + wi.Name;
					LocksmithLog.ServiceLogger.Error(msg);
					throw new ExceptionPermissionDenied(msg);
				}
                
				// All four inputs are required: a non-empty policy ID, a non-null and non-empty
				// device IP, and a credentials object. The IP text is not parsed here, so a
				// malformed address passes this check and reaches the business layer.
				if(policyID.Equals(Guid.Empty) || deviceIP == null || deviceIP.Equals(string.Empty) || credentialsSetRequestVO == null) 
				{
					string msg = "Invalid argument - TestRemediationRecommendations";
					LocksmithLog.ServiceLogger.Error(msg);
					throw new ArgumentException(msg);                    
				}
                
				// The returned device ID is logged before it is returned, so each test run can be
				// matched to its device in the service log.
				deviceId = BizLogicMgr.Instance.TestRemediationRecommendations(policyID, deviceIP, credentialsSetRequestVO);
                
				LocksmithLog.ServiceLogger.Debug("WCF - TestRemediationRecommendations - done deviceId: " + deviceId.ToString());
                
				return deviceId;
			}
			catch(ExceptionDatabaseConnection ex)
			{
				var fr = new FaultReason(ex.Message);
				var fault = new FaultDatabaseConnection();
                
				// Log lines in this method carry the operation name instead of the generic "WCF
				// Exception" prefix used by the other operations, which makes these entries easier
				// to pick out.
				LocksmithLog.ServiceLogger.Debug("WCF TestRemediationRecommendations: " + ex.ToString() + " fault: " + fault.GetType().ToString());
				throw new System.ServiceModel.FaultException<FaultDatabaseConnection>(fault, fr);
			}
			catch(ExceptionDatabaseFull ex)
			{
				var fr = new FaultReason(ex.Message);
				var fault = new FaultDatabaseFull();
                
				LocksmithLog.ServiceLogger.Debug("WCF TestRemediationRecommendations Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
				throw new FaultException<FaultDatabaseFull>(fault, fr);
			}
			catch(ExceptionPermissionDenied ex)
			{
				var fr = new FaultReason(ex.Message);
				var fault = new FaultPermissionDenied();
                
				LocksmithLog.ServiceLogger.Debug("WCF TestRemediationRecommendations Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
			}
			catch(ArgumentException ex)
			{
				var fr = new FaultReason(ex.Message);
				var fault = new FaultInvalidArgument();
                
				LocksmithLog.ServiceLogger.Debug("WCF TestRemediationRecommendations Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
				throw new FaultException<FaultInvalidArgument>(fault, fr);
			}
			catch(ExceptionInvalidOperation ex)
			{
				var fr = new FaultReason(ex.Message);
				var fault = new FaultInvalidOperation();
                
				LocksmithLog.ServiceLogger.Debug("WCF TestRemediationRecommendations Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
				throw new FaultException<FaultInvalidOperation>(fault, fr);
			}
			catch(Exception e)
			{
				// Same last-resort path as the group operations, except that the event-log text
				// also names this operation.
				LocksmithLog.ServiceLogger.Error(e.ToString());
                
				EventLog.WriteEntry("Fabrikam Print Guard", "WCF TestRemediationRecommendations Unhandled exception: " + e.Message, EventLogEntryType.Error);
                
				throw new FaultException(new FaultReason(e.Message));
			}
		}
    }    

}
