/*
 * Internal contract for reading license details, adding a license file, assigning licenses to
 * devices with a per-call result, and deallocating licenses per group.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;

namespace LocksmithBusinessLogic.LicenseMgmt
{
    internal interface ILicenseManager
    {
        LicenseDetails GetLicenseDetails();
        Boolean AddLicense(LicenseFileData licenseFileData);
        AssignLicenseResultsVO AssignLicenses(List<Guid> deviceIds);
        Boolean DeallocateLicensesFromUnsupportedDevices(Guid groupId);
    }
}
