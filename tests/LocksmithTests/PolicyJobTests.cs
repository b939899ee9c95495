/*
 * Drives policy create, lock, save, rename, export, import and delete against the database,
 * through two layers. One layer is the BizLogicMgr that the service has started; the other is the
 * web layer's PolicyManager, constructed fresh in each test. The two users and their client ids
 * let the tests check who holds a policy's lock. Listed reads the policy listing straight from the
 * manager, and some tests also rewrite a policy's lock time directly through PolicyDB to exercise
 * lock expiry. PolicyTemplateTests then checks which templates each licence type may use and that
 * every kind of policy metadata loads as an XML document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.PolicyMgmt;
using LocksmithCore;
using Xunit;
using static LocksmithTests.TestHost;
using WebPolicyManager = LocksmithBusinessLogic.PolicyMgmt.PolicyManager;

namespace LocksmithTests
{
    /// <summary>
    /// The policy jobs against the SQL Server stand-in: the BizLogicMgr calls behind the Locksmith
    /// policy operations (every one of them reads ServiceSecurityContext, which Mono's WCF never
    /// sets) and the PolicyManager of the web layer.
    /// </summary>
    [Collection("Database")]
    public class PolicyJobTests
    {
        /// <summary>
        /// Two users with distinct client strings let the tests check a lock's holder by name (who)
        /// and by client (id).
        /// </summary>
        private const string Bob = "bob", BobClient = "10.0.0.1:bob", Eve = "eve", EveClient = "10.0.0.2:eve";
        /// <summary>
        /// Returns the manager held by TestHost. Because of the "Database" collection, xUnit runs
        /// these tests one at a time with the other classes in that collection.
        /// </summary>
        private static BizLogicMgr Mgr
        {
            get { return TestHost.InitializedManager; }
        }

        /// <summary>
        /// The state and policyState out values are discarded. Only the returned PolicyVO and its
        /// IsReadOnly flag are checked, and that flag shows whether lockPolicy obtained the lock.
        /// </summary>
        private static PolicyVO Get(Guid id, bool lockPolicy, string user, string client)
        {
            State state;
            PolicyState policyState;
            return Mgr.GetPolicyUI(id, true, lockPolicy, user, client, out state, out policyState);
        }

        /// <summary>
        /// Builds an empty policy filter and searches the first table for the row whose ID equals
        /// id. It returns null when no row matches, and SingleOrDefault throws if more than one row
        /// matches.
        /// </summary>
        private static DataRow Listed(PolicyQueryType queryType, Guid id)
        {
            return Mgr.GetDataSet(new QueryFilterPolicy(new QueryFilterPolicyVO()), queryType).Tables[0].Rows.Cast<DataRow>().SingleOrDefault(r => (Guid)r["ID"] == id);
        }

        /// <summary>
        /// Each call uses a fresh name from Unique, since reusing a name is refused with
        /// ExceptionDuplicateName.
        /// </summary>
        private static PolicyVO CreateInWebLayer(string template, LicenseType licenseType)
        {
            // The web layer's PolicyManager works on the BizLogicMgr the service has started.
            Assert.NotNull(Mgr);
            return new WebPolicyManager().CreatePolicy(new PolicyVO { PolicyMetaDataVO = new PolicyMetaDataVO { Name = Unique("web"), PolicySetId = template } }, Bob, BobClient, licenseType);
        }

        /// <summary>
        /// The policy is saved as Valid before export. In the refusal test, exporting a freshly
        /// created policy is rejected with ArgumentException.
        /// </summary>
        private static XmlDocument ExportValid(WebPolicyManager policies, Guid id, string passPhrase)
        {
            PolicyDetails details = policies.GetPolicy(id, Bob, BobClient);
            details.PolicyState = PolicyState.Valid;
            policies.UpdatePolicy(id, details, Bob, BobClient);
            return policies.ExportPolicy(id, passPhrase, Bob, BobClient);
        }

        [Fact]
        public void ServiceOperationsCreateLockSaveListRenameReleaseAndDeleteAPolicy()
        {
            // The returned PolicyVO is used only for its id.
            Guid id = Mgr.CreatePolicy(Unique("policy"), "PolicySetHPBest", false, Bob, BobClient).PolicyMetaDataVO.ID;
            // Bob takes the lock here, so his copy is writable.
            PolicyVO mine = Get(id, true, Bob, BobClient);
            Assert.False(mine.PolicyMetaDataVO.IsReadOnly);
            // Reading without asking for the lock gives a read-only copy, even to the user who
            // holds the lock.
            Assert.True(Get(id, false, Bob, BobClient).PolicyMetaDataVO.IsReadOnly);

            // Replaces the policy XML with the XML that PolicyFramework builds from the same
            // template, so the saved document carries that template's settings.
            mine.PolicyXML = new PolicyFramework.Policy(new PolicyVO { PolicyMetaDataVO = new PolicyMetaDataVO { PolicySetId = "PolicySetHPBest" } }).PolicyXml;
            mine.PolicyMetaDataVO.PolicyState = PolicyState.Valid;
            Mgr.SavePolicy(mine, Bob, BobClient, true, false, true, true, true);
            // The marker string is checked in the XML read back after the save, which shows the
            // new XML was stored.
            Assert.Contains("PLFips140", Get(id, false, Bob, BobClient).PolicyXML);
            // The listing stores PolicyState as its integer value, so the enum is cast before
            // comparing.
            Assert.Equal((int)PolicyState.Valid, Listed(PolicyQueryType.IN_DEVICE, id)["PolicyState"]);

            Mgr.ReleasePolicyLock(id, Bob, BobClient);
            // Once Bob has released the lock, Eve can take it and gets a writable copy.
            PolicyMetaDataVO metaData = Get(id, true, Eve, EveClient).PolicyMetaDataVO;
            Assert.False(metaData.IsReadOnly);
            metaData.Name = Unique("renamed");
            Mgr.SavePolicyMetaData(metaData, Eve, EveClient);
            // The rename shows up in the listing's PolicyName column.
            Assert.Equal(metaData.Name, Listed(PolicyQueryType.IN_DEVICE, id)["PolicyName"]);

            // After marking for deletion, Get throws ExceptionNotFound, and the policy moves from
            // the IN_DEVICE listing to the Deleted listing.
            Mgr.MarkPolicyForDeletion(id, Bob, BobClient);
            Assert.Throws<ExceptionNotFound>(() => Get(id, false, Bob, BobClient));
            Assert.Null(Listed(PolicyQueryType.IN_DEVICE, id));
            Assert.NotNull(Listed(PolicyQueryType.Deleted, id));
            // One run of the background task takes the policy off the Deleted listing. The
            // PolicyDB record still exists afterwards with State MarkedForDeletion.
            new TaskManager.BackgroundTask().DoWork();
            Assert.Null(Listed(PolicyQueryType.Deleted, id));
            Assert.Equal(State.MarkedForDeletion, ((PolicyDB)BaseDataObjects.Get(id, typeof(PolicyDB))).State);
        }

        [Fact]
        public void ALockedPolicyIsReadOnlyToOthersAndTheyCannotSaveRenameOrDeleteIt()
        {
            string name = Unique("locked");
            Guid id = Mgr.CreatePolicy(name, "PolicySetHPDemo", false, Bob, BobClient).PolicyMetaDataVO.ID;
            // Bob holds the lock from creation, so Eve's request for it yields only a read-only
            // copy.
            PolicyVO theirs = Get(id, true, Eve, EveClient);
            Assert.True(theirs.PolicyMetaDataVO.IsReadOnly);

            Assert.Throws<ExceptionObjectLocked>(() => Mgr.SavePolicy(theirs, Eve, EveClient, true, false, true, true, true));
            Assert.Throws<ExceptionObjectLocked>(() => Mgr.SavePolicyMetaData(theirs.PolicyMetaDataVO, Eve, EveClient));
            Assert.Throws<ExceptionObjectLocked>(() => Mgr.MarkPolicyForDeletion(id, Eve, EveClient));
            // Eve's release leaves Bob's lock in place, as the LockedBy column still shows Bob.
            Mgr.ReleasePolicyLock(id, Eve, EveClient);
            Assert.Equal(Bob, Listed(PolicyQueryType.IN_DEVICE, id)["LockedBy"]);
            // A name already in use is refused even when another user creates the policy.
            Assert.Throws<ExceptionDuplicateName>(() => Mgr.CreatePolicy(name, "PolicySetHPDemo", false, Eve, EveClient));
        }

        [Fact]
        public void WebLayerCreatesEditsRenamesExportsImportsAndDeletesAPolicy()
        {
            WebPolicyManager policies = new WebPolicyManager();
            PolicyVO created = CreateInWebLayer("BasePolicy", LicenseType.AllSecuritySettings);
            Guid id = created.PolicyMetaDataVO.ID;
            Assert.Equal("BasePolicy", created.PolicyMetaDataVO.PolicySetId);
            PolicyDetails details = policies.GetPolicy(id, Bob, BobClient);
            Assert.Equal("BasePolicy", details.PolicyType);
            // The PolicyVersion attribute is looked up in the namespace of the document element
            // itself.
            Assert.Equal("3.1", details.PolicyConfigItems.DocumentElement.GetAttribute("PolicyVersion", details.PolicyConfigItems.DocumentElement.NamespaceURI));

            // The export is taken before the rename. Its XML is later imported with the same pass
            // phrase.
            XmlDocument exported = ExportValid(policies, id, "pass phrase");
            policies.RenamePolicy(id, created.PolicyMetaDataVO.Name + " renamed", Bob, BobClient);
            PolicyVO listed = policies.GetPolicies().Single(p => p.PolicyMetaDataVO.ID == id);
            Assert.Equal(created.PolicyMetaDataVO.Name + " renamed", listed.PolicyMetaDataVO.Name);
            Assert.Equal(PolicyState.Valid, listed.PolicyMetaDataVO.PolicyState);
            // After the export and the rename, the listing shows no lock holder.
            Assert.Equal(string.Empty, listed.PolicyMetaDataVO.LockedBy);

            string importName = Unique("imported");
            // The import is given the same pass phrase the export used.
            PolicyImportResult result = policies.ImportPolicy(new PolicyImport { Name = importName, PassPhrase = "pass phrase", Data = exported.OuterXml }, Bob, BobClient);
            Assert.Equal(Status.Success, result.Status);
            PolicyVO imported = policies.GetPolicies().Single(p => p.PolicyMetaDataVO.Name == importName);
            // An imported policy is listed as Imported, not Valid. It keeps the source's template,
            // and its config XML matches the source's exactly.
            Assert.Equal(PolicyState.Imported, imported.PolicyMetaDataVO.PolicyState);
            Assert.Equal("BasePolicy", imported.PolicyMetaDataVO.PolicySetId);
            Assert.Equal(details.PolicyConfigItems.OuterXml, policies.GetPolicy(imported.PolicyMetaDataVO.ID, Bob, BobClient).PolicyConfigItems.OuterXml);

            policies.DeletePolicy(id, Bob, BobClient);
            // After DeletePolicy, the web layer's GetPolicy returns null. The BizLogicMgr path
            // instead throws ExceptionNotFound.
            Assert.Null(policies.GetPolicy(id, Bob, BobClient));
        }

        [Fact]
        public void WebLayerLocksAreHeldPerUserUntilReleasedOrTwoHoursOld()
        {
            WebPolicyManager policies = new WebPolicyManager();
            Guid id = CreateInWebLayer("LimitedPolicy", LicenseType.Demo).PolicyMetaDataVO.ID;
            // Creating a policy in the web layer leaves the creator holding its lock.
            Assert.Equal(Bob, policies.GetPolicyLockInfo(id).who);
            // Locking again by the holder succeeds. Another user trying to lock or delete gets
            // UnauthorizedAccessException.
            Assert.True(policies.LockPolicy(id, Bob, BobClient));
            Assert.Throws<UnauthorizedAccessException>(() => policies.LockPolicy(id, Eve, EveClient));
            Assert.Throws<UnauthorizedAccessException>(() => policies.DeletePolicy(id, Eve, EveClient));

            // DateLocked is backdated directly through PolicyDB to simulate an older lock without
            // waiting.
            PolicyDB policy = (PolicyDB)BaseDataObjects.Get(id, typeof(PolicyDB));
            policy.PolicyMetaDataVO.DateLocked = DateTime.Now.AddMinutes(-30);
            policy.Save();
            // A lock that is 30 minutes old still belongs to Bob, so Eve cannot unlock it.
            Assert.Equal(Bob, policies.GetPolicyLockInfo(id).who);
            Assert.Throws<UnauthorizedAccessException>(() => policies.UnlockPolicy(id, Eve, EveClient));
            Assert.True(policies.UnlockPolicy(id, Bob, BobClient));
            Assert.True(policies.LockPolicy(id, Eve, EveClient));
            // GetPolicyLockInfo reports the client string in id and the user in who.
            Assert.Equal(EveClient, policies.GetPolicyLockInfo(id).id);

            policy = (PolicyDB)BaseDataObjects.Get(id, typeof(PolicyDB));
            // At 3 hours old the lock is treated as free, both in GetPolicyLockInfo and in the
            // listing. These cases show only that the expiry lies between 30 minutes and 3 hours.
            policy.PolicyMetaDataVO.DateLocked = DateTime.Now.AddHours(-3);
            policy.Save();
            Assert.Equal(string.Empty, policies.GetPolicyLockInfo(id).who);
            Assert.Equal(string.Empty, policies.GetPolicies().Single(p => p.PolicyMetaDataVO.ID == id).PolicyMetaDataVO.LockedBy);
        }

        [Fact]
        public void WebLayerRefusesUnknownOrUnlicensedTemplatesBadNamesAndEditsThatChangeTheTemplateOrState()
        {
            // An unknown template name is refused with ArgumentException. A known template not
            // allowed under the licence is refused with UnauthorizedAccessException, and the Demo
            // licence allows only LimitedPolicy.
            Assert.Throws<ArgumentException>(() => CreateInWebLayer("NoSuchTemplate", LicenseType.AllSecuritySettings));
            Assert.Throws<UnauthorizedAccessException>(() => CreateInWebLayer("BasePolicy", LicenseType.Demo));
            WebPolicyManager policies = new WebPolicyManager();
            // A name containing braces is refused, even under a licence that allows the template.
            Assert.Throws<ArgumentException>(() => policies.CreatePolicy(new PolicyVO { PolicyMetaDataVO = new PolicyMetaDataVO { Name = "a{b}", PolicySetId = "BasePolicy" } }, Bob, BobClient, LicenseType.CMPS));

            Guid id = CreateInWebLayer("BlankPolicy", LicenseType.LimitedPolicy).PolicyMetaDataVO.ID;
            // This policy was never saved as Valid, and its export is refused.
            Assert.Throws<ArgumentException>(() => policies.ExportPolicy(id, "pass phrase", Bob, BobClient));
            PolicyDetails details = policies.GetPolicy(id, Bob, BobClient);
            // Changing the state to InProgress through UpdatePolicy is refused.
            details.PolicyState = PolicyState.InProgress;
            Assert.Throws<ArgumentException>(() => policies.UpdatePolicy(id, details, Bob, BobClient));
            details.PolicyState = PolicyState.Valid;
            // With the state Valid but the config items replaced by another template's XML, the
            // update is still refused.
            details.PolicyConfigItems.LoadXml(policies.GetPolicyXML("PolicySetHPDemo"));
            Assert.Throws<ArgumentException>(() => policies.UpdatePolicy(id, details, Bob, BobClient));
        }

        [Fact]
        public void ImportRefusesAWrongPassPhraseASpecialCharacterInTheNameAndAnUnencryptedPolicy()
        {
            WebPolicyManager policies = new WebPolicyManager();
            Guid id = CreateInWebLayer("LimitedPolicy", LicenseType.AllSecuritySettings).PolicyMetaDataVO.ID;
            string exported = ExportValid(policies, id, "pass phrase").OuterXml;

            // Each failure reason is paired with an import that should produce it, and the loop
            // checks the reported Status and Reason. The name "a/b" triggers FileNameSpecialChars,
            // and plain template XML that was never exported triggers InvalidPolicy.
            Dictionary<PolicyImportFailureReason, PolicyImport> imports = new Dictionary<PolicyImportFailureReason, PolicyImport>
            {
                { PolicyImportFailureReason.InvalidPassphrase, new PolicyImport { Name = Unique("import"), PassPhrase = "wrong", Data = exported } },
                { PolicyImportFailureReason.FileNameSpecialChars, new PolicyImport { Name = "a/b", PassPhrase = "pass phrase", Data = exported } },
                { PolicyImportFailureReason.InvalidPolicy, new PolicyImport { Name = Unique("import"), PassPhrase = "pass phrase", Data = policies.GetPolicyXML("PolicySetHPDemo") } }
            };
            foreach (KeyValuePair<PolicyImportFailureReason, PolicyImport> import in imports)
            {
                PolicyImportResult result = policies.ImportPolicy(import.Value, Bob, BobClient);
                Assert.Equal(Status.Fail, result.Status);
                Assert.Equal(import.Key, result.Reason);
            }
        }
    }

    /// <summary>
    /// Not in the "Database" collection, so xUnit does not serialize it with the database tests.
    /// </summary>
    public class PolicyTemplateTests
    {
        [Fact]
        public void ADemoLicenceGetsOnlyTheLimitedTemplateAndOtherLicencesGetAll()
        {
            TemplateManager templates = new TemplateManager();
            // Maps each template name to the policy set id that ValidatePolicyTemplate should
            // return for it.
            Dictionary<string, string> setIds = new Dictionary<string, string> { { "BlankPolicy", "PolicySetBlank" }, { "BasePolicy", "PolicySetHPBest" }, { "LimitedPolicy", "PolicySetHPDemo" } };
            foreach (LicenseType licenseType in Enum.GetValues(typeof(LicenseType)))
            {
                List<string> allowed = templates.GetPolicyTemplates(licenseType);
                // Assert.Equal compares the two sequences element by element. GetPolicyTemplates
                // must therefore return the templates in the same order as these dictionary keys.
                Assert.Equal(licenseType == LicenseType.Demo ? new[] { "LimitedPolicy" } : setIds.Keys.ToArray(), allowed);
                foreach (KeyValuePair<string, string> template in setIds)
                {
                    string setId;
                    if (allowed.Contains(template.Key))
                    {
                        // Allowed templates validate as true and return their set id. A template
                        // not allowed under the licence throws UnauthorizedAccessException instead
                        // of returning false.
                        Assert.True(templates.ValidatePolicyTemplate(template.Key, licenseType, out setId));
                        Assert.Equal(template.Value, setId);
                    }
                    else
                    {
                        Assert.Throws<UnauthorizedAccessException>(() => templates.ValidatePolicyTemplate(template.Key, licenseType, out setId));
                    }
                }
                string unknown;
                // Passing a set id where a template name is expected returns false, under every
                // licence type.
                Assert.False(templates.ValidatePolicyTemplate("PolicySetHPBest", licenseType, out unknown));
            }
        }

        [Fact]
        public void EachKindOfPolicyMetadataIsAWholeDocumentWithoutComments()
        {
            // Every PolicyMetadataType value must give a document that has a root element and no
            // comment nodes at any depth.
            foreach (PolicyMetadataType type in Enum.GetValues(typeof(PolicyMetadataType)))
            {
                XmlDocument document = new WebPolicyManager().GetPolicyMetadata(type);
                Assert.NotNull(document.DocumentElement);
                Assert.Empty(document.SelectNodes("//comment()").Cast<XmlNode>());
            }
        }
    }
}
