/*
 * Tests the shared foundation types: ItemId equality, hashing, config ids and ordering; LabelValue
 * comparison and typed reads; the numeric order of the status and severity enums; DataConstants
 * loading from an app config; and DataProtection encryption of XML elements and text. The test
 * classes share no state. The DataConstants test does its reads inside a separate AppDomain that
 * has a config file of its own, so the static values it fills come from that file and stay out of
 * the test process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Common;
using Xunit;

namespace LocksmithTests
{
    public class ItemIdTests
    {
        [Fact]
        public void IdsWithTheSameNameUsageAndResourceAreTheSameKey()
        {
            // A fresh ItemId built from the same name finds the stored value, so both equality and
            // the hash code go by content rather than by reference.
            var values = new Dictionary<ItemId, string> { { new ItemId("PLKeyLength"), "2048" } };

            Assert.Equal("2048", values[new ItemId("PLKeyLength")]);
            Assert.True(new ItemId("Cert", "Usage") == new ItemId("Cert", "Usage"));
            Assert.True(new ItemId("Cert", "Usage") != new ItemId("Cert"));
            // Equals also compares the resource type, while IdentityMatches ignores it: the same
            // name under DB and DeviceItem is unequal yet matches.
            Assert.False(new ItemId("Serial", ResourceType.DB).Equals(new ItemId("Serial", ResourceType.DeviceItem)));
            Assert.True(new ItemId("Serial", ResourceType.DB).IdentityMatches(new ItemId("Serial", ResourceType.DeviceItem)));
        }

        [Fact]
        public void ConfigItemIdJoinsNameAndUsageAndOrderingIsByName()
        {
            // GetConfigItemId and ToString both join name and usage with a hyphen, and ToString of
            // an id without a usage is just the name.
            Assert.Equal("CertDeviceIdentity-Install", new ItemId("CertDeviceIdentity", "Install").GetConfigItemId());
            Assert.Equal("MvType", new ItemId("MvType").ToString());

            var ids = new List<ItemId> { new ItemId("b"), new ItemId("a", "2"), new ItemId("a") };
            // Sorting goes by name first and puts the id without a usage ahead of the one with a
            // usage, so b, a-2, a sorts to a, a-2, b.
            ids.Sort();
            Assert.Equal(new[] { "a", "a-2", "b" }, ids.ConvertAll(id => id.ToString()));
        }
    }

    public class LabelValueTests
    {
        [Fact]
        public void ValuesMatchComparesListsAsSetsAndCaseOnlyWhenAsked()
        {
            // The two lists hold the same items in a different order; ValuesMatch treats string
            // lists as sets, so they match.
            var policy = new LabelValue(new List<string> { "TLS1.2", "TLS1.3" }, ValueContentsType.StringList, ValueTypeType.STRING_ARRAY);
            var device = new LabelValue(new List<string> { "TLS1.3", "TLS1.2" }, ValueContentsType.StringList, ValueTypeType.STRING_ARRAY);

            Assert.True(policy.ValuesMatch(device));
            // Plain ValuesMatch is case-sensitive; only ValuesMatchIgnoreCase equates Enabled and
            // enabled.
            Assert.False(new LabelValue("Enabled").ValuesMatch(new LabelValue("enabled")));
            Assert.True(new LabelValue("Enabled").ValuesMatchIgnoreCase(new LabelValue("enabled")));
            // ValuesContain checks whether the single value is one of the list's items.
            Assert.True(device.ValuesContain(new LabelValue("TLS1.2")));
            Assert.False(device.ValuesContain(new LabelValue("SSL3")));
        }

        [Fact]
        public void SetValueKeepsTheValueAndTypedReadsFollowTheValueType()
        {
            // Simple contents with an integer value type make the typed reads return ints: after
            // SetValue(42) the string form is "42" and GetTypedValue returns an int 42.
            var value = new LabelValue(ValueContentsType.Simple, ValueTypeType.IntegerValue);
            value.SetValue(42);

            Assert.Equal("42", value.ValueAsString());
            Assert.Equal(42, value.ValueAsInt());
            Assert.Equal(42, value.GetTypedValue());
            Assert.True(value.ValidateContentsAndType());

            // SetValue takes a non-numeric string without complaint, but ValidateContentsAndType
            // then reports the mismatch with the integer type.
            value.SetValue("x");
            Assert.False(value.ValidateContentsAndType());
            // Setting null empties the value, which IsEmpty reports.
            value.SetValue(null);
            Assert.True(value.IsEmpty);
        }
    }

    public class OrderedEnumTests
    {
        [Fact]
        public void WorseResultsAndHigherSeveritiesHaveHigherValues()
        {
            // Passed and Pass are two names for one value.
            Assert.Equal(RecommendationAssessmentStatus.Passed, RecommendationAssessmentStatus.Pass);
            // A worse result has a higher number: informational is below NotAssessed, which is
            // below Passed, and Remediated is below NoFixReason.
            Assert.True(RecommendationAssessmentStatus.informational < RecommendationAssessmentStatus.NotAssessed);
            Assert.True(RecommendationAssessmentStatus.NotAssessed < RecommendationAssessmentStatus.Passed);
            Assert.True(RecommendationAssessmentStatus.Remediated < RecommendationAssessmentStatus.NoFixReason);
            Assert.True(SeverityType.low < SeverityType.medium && SeverityType.medium < SeverityType.high);
            // These fixed numbers are pinned, so renumbering the enums fails here.
            Assert.Equal(5, (int)SeverityType.high5);
            Assert.Equal(2, (int)State.active);
        }
    }

    public class DataConstantsTests
    {
        [Fact]
        public void InitializeFromAppConfigReadsTheHostSettingsAndKeepsDefaultsForMissingKeys()
        {
            // A Guid in the file name keeps repeated or parallel runs from sharing a config file.
            string configFile = Path.Combine(Path.GetTempPath(), "FoundationTests-" + Guid.NewGuid().ToString("N") + ".config");
            // The config sets the connection string and three of the app settings read back, but
            // leaves numberDevicesInEAPRequest out, so its default of 100 is expected.
            File.WriteAllText(configFile,
                "<?xml version=\"1.0\"?><configuration>" +
                "<connectionStrings><add name=\"DBConnectionString\" connectionString=\"Data Source=127.0.0.1,14330;Initial Catalog=Test\" /></connectionStrings>" +
                "<appSettings><add key=\"QUERY_TABLE_PREFIX\" value=\"Test.dbo\" /><add key=\"timeBetweenEapRetry\" value=\"250\" />" +
                "<add key=\"inDebugMode\" value=\"true\" /><add key=\"autoGroupFilterExecutionFrequency\" value=\"00:05:00\" /></appSettings>" +
                "</configuration>");
            // The new domain takes this file as its configuration, so config reads inside it see
            // these settings rather than the test host's own config.
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile };
            AppDomain domain = AppDomain.CreateDomain("DataConstantsTest", null, setup);
            try
            {
                // SettingsReader derives from MarshalByRefObject, so the call returns a proxy and
                // Read runs inside the new domain.
                var reader = (SettingsReader)domain.CreateInstanceAndUnwrap(typeof(SettingsReader).Assembly.FullName, typeof(SettingsReader).FullName);
                string[] values = reader.Read();

                // The expected values follow the order in Read; inDebugMode comes back as True
                // because Read formats the value with ToString.
                Assert.Equal(new[] { "Data Source=127.0.0.1,14330;Initial Catalog=Test", "Test.dbo", "250", "True", "00:05:00", "100" }, values);
            }
            finally
            {
                // Unloading and deleting sit in finally, so neither the domain nor the temp file
                // is left behind when an assertion fails.
                AppDomain.Unload(domain);
                File.Delete(configFile);
            }
        }

        public class SettingsReader : MarshalByRefObject
        {
            public string[] Read()
            {
                // InitializeFromAppConfig fills the static DataConstants members from the current
                // domain's config; the new instance is not kept.
                new DataConstants().InitializeFromAppConfig();
                return new[]
                {
                    DataConstants.DBConnectionString,
                    DataConstants.QUERY_TABLE_PREFIX,
                    DataConstants.timeBetweenEapRetry.ToString(),
                    DataConstants.inDebugMode.ToString(),
                    DataConstants.autoGroupFilterExecutionFrequency.ToString(),
                    DataConstants.numberDevicesInEAPRequest.ToString()
                };
            }
        }
    }

    public class DataProtectionTests
    {
        /// <summary>
        /// The namespaced prefix policy:Policy is the element name handed to EncryptXml below.
        /// </summary>
        private const string PolicyXml = "<policy:PolicySet xmlns:policy=\"urn:test-policy\"><policy:Policy Name=\"Office\"><policy:Label Id=\"PLKeyLength\">2048</policy:Label></policy:Policy></policy:PolicySet>";

        [Fact]
        public void EncryptedPolicyElementDecryptsOnlyWithTheSamePassPhrase()
        {
            var document = new XmlDocument();
            document.LoadXml(PolicyXml);
            // EncryptXml replaces the Policy element with ciphertext in place, so its label id no
            // longer shows in the serialized document.
            DataProtection.EncryptXml(document, "policy:Policy", "correct horse", string.Empty);
            string encrypted = document.OuterXml;
            Assert.DoesNotContain("PLKeyLength", encrypted);

            var wrong = new XmlDocument();
            wrong.LoadXml(encrypted);
            // Each decrypt loads its own copy because DecryptXml changes the document it gets; a
            // wrong pass phrase is reported as PassPhraseMismatch rather than thrown.
            Assert.Equal(DataProtection.DecryptionStatus.PassPhraseMismatch, DataProtection.DecryptXml(wrong, "battery staple", string.Empty));

            var right = new XmlDocument();
            right.LoadXml(encrypted);
            Assert.Equal(DataProtection.DecryptionStatus.Success, DataProtection.DecryptXml(right, "correct horse", string.Empty));
            // A successful decrypt restores the exact original XML text.
            Assert.Equal(PolicyXml, right.OuterXml);

            var plain = new XmlDocument();
            plain.LoadXml(PolicyXml);
            // A document with nothing encrypted in it gives Failed, not Success.
            Assert.Equal(DataProtection.DecryptionStatus.Failed, DataProtection.DecryptXml(plain, "correct horse", string.Empty));
        }

        [Fact]
        public void TextDecryptsWithTheSameKeyAndGivesEmptyTextOtherwise()
        {
            string token = DataProtection.Encrypt("DOMAIN\\operator", "pass phrase", "salt value");

            Assert.Equal("DOMAIN\\operator", DataProtection.Decrypt(token, "pass phrase", "salt value"));
            // Decrypt answers a different salt, a different pass phrase or input that is not a
            // token alike, with an empty string instead of an exception.
            Assert.Equal(string.Empty, DataProtection.Decrypt(token, "pass phrase", "other salt"));
            Assert.Equal(string.Empty, DataProtection.Decrypt(token, "other phrase", "salt value"));
            Assert.Equal(string.Empty, DataProtection.Decrypt("not a token", "pass phrase", "salt value"));
        }
    }
}
