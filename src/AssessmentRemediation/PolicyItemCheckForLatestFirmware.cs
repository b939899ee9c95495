/*
 * Checks whether a device runs the newest firmware listed in a firmware index, in one of two modes
 * chosen by Identity.Name: device firmware or network-interface firmware. Assess gathers the
 * device's firmware version, model, date code and description. Depending on the source option and
 * the age of the stored index, it then loads index entries from the web, from a local index file,
 * or from what earlier runs saved in the database. Newly loaded entries are saved to the database
 * before the device's model is looked up there and its version compared with CompareVersions. The
 * web-retry times live in static DataConstants fields, so every instance and call shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TrustedPlatformManagement;
using DataObjects;
using PolicyFramework;
using Common;
using LocksmithBusinessLogic;
using McoTranslation.Message;
using System.Net;
using System.IO;

namespace AssessmentRemediation
{
    /// <summary>
    /// PolicyItem specific to Device Firmware version and JetDirect Firmware version 
    /// </summary>
    class PolicyItemCheckForLatestFirmware : PolicyItem
    {
        /// <summary>
        /// Label names for device-firmware mode. Identity.Name equal to
        /// PL_CHECK_FOR_LATEST_FIRMWARE selects this mode, and any other name selects
        /// network-firmware mode.
        /// </summary>
        private const string PL_CHECK_FOR_LATEST_FIRMWARE = "PLCheckForLatestFirmware";       
        private const string PL_LATEST_FW_SRC_OPTION = "PLLatestFirmwareSourceOption";
        private const string PL_FW_IDX_PATH = "PLFirmwareIndexPath";
        private const string DEVICE_FW_VER = "DeviceFirmwareVersion";
        private const string DEVICE_MODEL = "DeviceModel";
        private const string DEVICE_FW_DATE_CODE = "DeviceFirmwareDateCode";
        private const string DEVICE_FIRMWARE_DESC = "FirmwareDescription";

        /// <summary>
        /// Names used in network-firmware mode. The device-item loop in Assess accepts both the
        /// device and the network names in either mode.
        /// </summary>
        private const string PL_LATEST_NW_FW_SRC_OPTION = "PLLatestNetworkFirmwareSourceOption";
        private const string PL_NW_FW_IDX_PATH = "PLNetworkFirmwareIndexPath";
        private const string DEVICE_NW_FW_VER = "NetworkFirmwareVersion";
        private const string NETWORK_MODEL = "NetworkModelNumber";
        private const string DEVICE_NW_FW_DATE_CODE = "JetDirectFirmwareDateCode";

        /// <summary>
        /// Column names passed to the database lookups and deletes in Assess.
        /// </summary>
        private const string DB_COL_UPDATED_FROM = "UpdatedFrom";
        private const string DB_COL_FW_IDX_LOC_TYPE = "FirmwareIdxLocationType";
        private const string DB_COL_SUPPORTED_MODELS = "SupportedModels";
        private const string DB_COL_IMAGE_TYPE = "ImageType";
        
        /// <summary>
        /// parameterized constructor
        /// </summary>
        /// <param name="id">ID of the policy item.</param>
        /// <param name="policy">Policy containing this item.</param>
        public PolicyItemCheckForLatestFirmware(ItemId id, Policy policy)
            : base(id, policy)
        {
        }

        /// <summary>
        /// Assess the given value
        /// </summary>
        /// <param name="response"></param>
        /// <param name="device"></param>
        /// <param name="allowRemediation"></param>
        /// <returns></returns>
        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, Device device, bool allowRemediation)
        {
            // The item's own label supplies severity, remediation and unsupported behaviour. The
            // source and index-path labels are fetched separately below.
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);
            PolicyItemAssessmentResult result = new PolicyItemAssessmentResult();
            result.Severity = policyLabel.Severity;

            PolicyLabel firmwareSrcPolicyLabel;
            string firmwareSrc;
            PolicyLabel firmwareIndexPath;
            string firmwareIndexPathVal;
            FirmwareType indexFileImageType;
            // MvType is read only for the vendor check in the missing-data branch. mvtypedevice
            // can come back null, which that check tests for.
            ItemId mvtypeid = new ItemId("MvType");
            bool identified;
            McoResultCode resultCode = McoResultCode.Success;
            McoResultReason resultReason = McoResultReason.Unknown;
            LabelValue mvtypedevice;
            response.TryMcoValue(mvtypeid, out resultCode, out resultReason, out identified, out mvtypedevice);
            string hpWebURL;

            // Only the source option, the index path, the web URL and the index file's image type differ
            // between the two modes.
            // Everything after this point is shared code that branches on Identity.Name again
            // where needed.
            if (Identity.Name.Equals(PL_CHECK_FOR_LATEST_FIRMWARE))
            {
                firmwareSrcPolicyLabel = policy.GetPolicyLabelInstance(new ItemId(PL_LATEST_FW_SRC_OPTION));
                firmwareIndexPath = policy.GetPolicyLabelInstance(new ItemId(PL_FW_IDX_PATH));
                hpWebURL = DataConstants.PRINTER_FW_URL;
                indexFileImageType = FirmwareType.DEVICE_FIRMWARE;
            }
            else
            {
                firmwareSrcPolicyLabel = policy.GetPolicyLabelInstance(new ItemId(PL_LATEST_NW_FW_SRC_OPTION));
                firmwareIndexPath = policy.GetPolicyLabelInstance(new ItemId(PL_NW_FW_IDX_PATH));
                hpWebURL = DataConstants.JD_FW_URL;
                indexFileImageType = FirmwareType.JETDIRECT_FIRMWARE;
            }
            // The source option decides the load path: the web value or "best" go to the web
            // first, and "best" alone falls back to the index file. Any other value reads only the
            // file at firmwareIndexPathVal.
            firmwareSrc = firmwareSrcPolicyLabel.Value.ValueAsString();
            firmwareIndexPathVal = firmwareIndexPath.Value.ValueAsString();
            DeviceValue deviceFirmwareVersion = null;
            DeviceValue deviceModelInFw = null;
            DeviceValue deviceFWModelValue = null;
            DeviceValue deviceNameValueInFwInfo = null;
            bool isFirmwareBeta = false;
            bool isAssessToBePerformed = false;

            Reason deviceReason = new Reason();
            deviceReason.PolicyItemId = Identity;
            // Each device item is sorted by name into one of four slots. If two items share a
            // slot, the later one overwrites the earlier.
            foreach (DeviceItem di in DeviceItems)
            {
                if (di.DatItemId.Name.Equals(DEVICE_FW_VER) || di.DatItemId.Name.Equals(DEVICE_NW_FW_VER))
                {
                    deviceFirmwareVersion = di.GetDeviceValue(response, device);
                }
                else if (di.DatItemId.Name.Equals(DEVICE_MODEL) || di.DatItemId.Name.Equals(NETWORK_MODEL))
                {
                    deviceModelInFw = di.GetDeviceValue(response, device);
                }
                else if (di.DatItemId.Name.Equals(DEVICE_FW_DATE_CODE) || di.DatItemId.Name.Equals(DEVICE_NW_FW_DATE_CODE))
                {
                    deviceFWModelValue = di.GetDeviceValue(response, device);
                }
                else if (di.DatItemId.Name.Equals(DEVICE_FIRMWARE_DESC))
                {
                    deviceNameValueInFwInfo = di.GetDeviceValue(response, device);
                }
            }
            // A description of "beta" in any letter case marks the firmware as beta. Beta firmware
            // is then reported even when the device is ahead of the index.
            if (deviceNameValueInFwInfo != null && DeviceValueStatusType.Success == deviceNameValueInFwInfo.ValueStatus)
            {
                if (deviceNameValueInFwInfo.Value.ValueAsString().ToUpper().Equals("BETA"))
                {
                    isFirmwareBeta = true;
                }
            }

            // Version, model and date code must all be present and read successfully. Otherwise
            // the else branch at the end works out why they are missing.
            if (deviceModelInFw != null && deviceFirmwareVersion != null && deviceFWModelValue != null && DeviceValueStatusType.Success == deviceModelInFw.ValueStatus && DeviceValueStatusType.Success == deviceFirmwareVersion.ValueStatus && DeviceValueStatusType.Success == deviceFWModelValue.ValueStatus)
            {

                //defining delegate to handle server certificate..
                ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(BizLogicMgr.ValidateServerCertificate);

                try
                {
                    // These locals are filled by the load helpers through ref parameters.
                    // firmwareDetailsFromWeb also holds entries read from a file, and
                    // deviceFirmwareIdxFileInfo is the index record to save.
                    List<FirmwareInfo> firmwareDetailsFromWeb = new List<FirmwareInfo>();
                    FirmwareIndexFileInfo deviceFirmwareIdxFileInfo = new FirmwareIndexFileInfo();
                    bool getFromWebSucceded = false;
                    bool getFromFileSucceded = false;
                    FirmwareIndexFileInfo deviceFirmwareIdxFileInDB = new FirmwareIndexFileInfo();
                    if (firmwareSrc.Equals("hpweb") || firmwareSrc.Equals("best"))
                    {
                        try
                        {
                            if (Identity.Name.Equals(PL_CHECK_FOR_LATEST_FIRMWARE))
                            {
                                // Looks for an index record saved from the web.
                                // GetFirmwareImagesFromWebIndex marks such records NotUpdated,
                                // while file loads are marked COPIEDFILE, so copied files are not
                                // matched here.
                                deviceFirmwareIdxFileInDB = deviceFirmwareIdxFileInDB.DB.Get(typeof(FirmwareIndexFileInfo), DB_COL_FW_IDX_LOC_TYPE, FirmwareIndexLocationType.HPWEBSITE, DB_COL_UPDATED_FROM, FirmwareIndexFileUpdatedFrom.NotUpdated) as FirmwareIndexFileInfo;
                            }
                            else
                            {
                                deviceFirmwareIdxFileInDB = deviceFirmwareIdxFileInDB.DB.Get(typeof(FirmwareIndexFileInfo), DB_COL_FW_IDX_LOC_TYPE, FirmwareIndexLocationType.JDHPWEBSITE, DB_COL_UPDATED_FROM, FirmwareIndexFileUpdatedFrom.NotUpdated) as FirmwareIndexFileInfo;
                            }

                            if (null != deviceFirmwareIdxFileInDB)
                            {
                                // A stored index older than the threshold is checked against the
                                // web copy's version. A recent one is used as is, without any
                                // download.
                                if ((System.DateTime.Now - deviceFirmwareIdxFileInDB.TimeStamp) > DataConstants.firmwareIndexUpdateThreshold)
                                {
                                    string firmwareIndexVersionOnWeb;
                                    if (Identity.Name.Equals(PL_CHECK_FOR_LATEST_FIRMWARE))
                                    {
                                        firmwareIndexVersionOnWeb = GetFirmwareIndexVersionFromWeb(DataConstants.PRINTER_FW_URL, FirmwareType.DEVICE_FIRMWARE);
                                    }
                                    else
                                    {
                                        firmwareIndexVersionOnWeb = GetFirmwareIndexVersionFromWeb(DataConstants.JD_FW_URL, FirmwareType.JETDIRECT_FIRMWARE);
                                    }
                                    // A matching LastModified means nothing changed, so only
                                    // TimeStamp is refreshed and saved, which restarts the
                                    // threshold wait. GetFirmwareIndexVersionFromWeb returns an
                                    // empty string on error, which differs from any non-empty
                                    // stored value and so leads to a full download attempt.
                                    if (string.Compare(firmwareIndexVersionOnWeb, deviceFirmwareIdxFileInDB.LastModified) != 0)
                                    {
                                        GetFirmwareFromWeb(hpWebURL, ref firmwareDetailsFromWeb, ref deviceFirmwareIdxFileInfo, ref getFromWebSucceded);
                                    }
                                    else
                                    {
                                        getFromWebSucceded = true;
                                        isAssessToBePerformed = true;
                                        deviceFirmwareIdxFileInDB.TimeStamp = System.DateTime.Now;
                                        deviceFirmwareIdxFileInDB.Save();
                                    }
                                }
                                else
                                {
                                    getFromWebSucceded = true;
                                    isAssessToBePerformed = true;
                                }

                            }
                            else if (Identity.Name.Equals(PL_CHECK_FOR_LATEST_FIRMWARE))
                            {
                                // With no stored index, downloads are throttled by a static
                                // last-attempt time. Example: if the threshold is one day and the
                                // last attempt was two hours ago, no download happens and
                                // getFromWebSucceded stays false.
                                if ((System.DateTime.Now - DataConstants.devicefirmwareIndexUpdateLastAttemptedTime) > DataConstants.firmwareIndexUpdateThreshold)
                                {
                                    GetFirmwareFromWeb(hpWebURL, ref firmwareDetailsFromWeb, ref deviceFirmwareIdxFileInfo, ref getFromWebSucceded);
                                    DataConstants.devicefirmwareIndexUpdateLastAttemptedTime = System.DateTime.Now;
                                }

                            }
                            else if ((System.DateTime.Now - DataConstants.jetdirectfirmwareIndexUpdateLastAttemptedTime) > DataConstants.firmwareIndexUpdateThreshold)
                            {
                                GetFirmwareFromWeb(hpWebURL, ref firmwareDetailsFromWeb, ref deviceFirmwareIdxFileInfo, ref getFromWebSucceded);
                                DataConstants.jetdirectfirmwareIndexUpdateLastAttemptedTime = System.DateTime.Now;
                            }

                        }
                        catch (Exception ex)
                        {
                            // Errors here are only logged. getFromWebSucceded keeps whatever value
                            // it had, so the "best" fallback below still runs.
                            LocksmithLog.ServiceLogger.Error("Assess Item FirmwareCheck Error :" + ex.Message);
                        }

                        // For "best", a failed or skipped web load falls back to the configured
                        // index file.
                        if (!getFromWebSucceded && firmwareSrc.Equals("best"))
                        {
                            GetFirmwareFromFile(firmwareIndexPathVal, indexFileImageType, ref firmwareDetailsFromWeb, ref deviceFirmwareIdxFileInfo, ref getFromFileSucceded);
                            if (!getFromFileSucceded)
                            {
                                //Since the index file is unavailable now
                                //fall back to the index info already stored in the DB
                                if (Identity.Name.Equals(PL_CHECK_FOR_LATEST_FIRMWARE))
                                {
                                    // Once the file also fails, any stored record for this
                                    // location type is accepted, whatever its UpdatedFrom value.
                                    // If the first lookup found nothing, the variable stays null
                                    // and the assessment ends with FIRMWARE_FILE_NOT_FOUND.
                                    deviceFirmwareIdxFileInDB = deviceFirmwareIdxFileInDB == null ? null : deviceFirmwareIdxFileInDB.DB.Get(typeof(FirmwareIndexFileInfo), DB_COL_FW_IDX_LOC_TYPE, FirmwareIndexLocationType.HPWEBSITE, false) as FirmwareIndexFileInfo;
                                }
                                else
                                {
                                    deviceFirmwareIdxFileInDB = deviceFirmwareIdxFileInDB == null ? null : deviceFirmwareIdxFileInDB.DB.Get(typeof(FirmwareIndexFileInfo), DB_COL_FW_IDX_LOC_TYPE, FirmwareIndexLocationType.JDHPWEBSITE, false) as FirmwareIndexFileInfo;
                                }
                                if (null != deviceFirmwareIdxFileInDB)
                                {
                                    isAssessToBePerformed = true;
                                }
                            }
                        }
                    }
                    else
                    {

                        GetFirmwareFromFile(firmwareIndexPathVal, indexFileImageType, ref firmwareDetailsFromWeb, ref deviceFirmwareIdxFileInfo, ref getFromFileSucceded);
                    }

                    // The list has entries only when a web or file load just succeeded. On the
                    // cached paths it stays empty, and isAssessToBePerformed was already set.
                    if (firmwareDetailsFromWeb.Count > 0)
                    {
                        // The flag is false in device mode and true in network mode. It is passed
                        // as the last argument to both DeleteAll calls.
                        bool deleteExistingBaseImagesInDB = true;
                        if (Identity.Name.Equals(PL_CHECK_FOR_LATEST_FIRMWARE))
                        {
                            deleteExistingBaseImagesInDB = false;
                        }

                        FirmwareInfo unknownFWInfo = new UnknownFirmwareInfo();
                        unknownFWInfo.DeleteAll(typeof(FirmwareInfo).Name, DB_COL_IMAGE_TYPE, Convert.ToInt32(FirmwareType.JETDIRECT_FIRMWARE).ToString(), deleteExistingBaseImagesInDB);
                        deviceFirmwareIdxFileInfo.DeleteAll(typeof(FirmwareIndexFileInfo).Name, DB_COL_FW_IDX_LOC_TYPE, Convert.ToInt32(FirmwareIndexLocationType.JDHPWEBSITE).ToString(), deleteExistingBaseImagesInDB);
                        // The new entries and index record are written before the model lookup
                        // below, because that lookup reads from the database and not from
                        // firmwareDetailsFromWeb.
                        unknownFWInfo.Save(firmwareDetailsFromWeb.ToList<object>(), firmwareDetailsFromWeb.Count);
                        deviceFirmwareIdxFileInfo.Save();
                        
                        isAssessToBePerformed = true;
                        // After a file load, the last-attempt time is set to 1900-01-01. That
                        // makes the elapsed time exceed the threshold, so the next assessment
                        // without a stored web index tries the web again.
                        if (getFromFileSucceded)
                        {
                            if (Identity.Name.Equals(PL_CHECK_FOR_LATEST_FIRMWARE))
                            {
                                DataConstants.devicefirmwareIndexUpdateLastAttemptedTime = new DateTime(1900, 1, 1);
                            }
                            else
                            {
                                DataConstants.jetdirectfirmwareIndexUpdateLastAttemptedTime = new DateTime(1900, 1, 1);
                            }
                        }
                    } 
                    if (isAssessToBePerformed)
                    {
                        FirmwareInfo firmwareInfo = FirmwareImageInfoFactory.CreateUnknownFirmwareInfo();
                        // The upper-cased model is wrapped in % characters. For example, a model
                        // "m404" is passed as "%M404%" against SupportedModels. A null result
                        // leads to the model-not-found branch.
                        firmwareInfo = firmwareInfo.DB.Get(typeof(FirmwareInfo), DB_COL_SUPPORTED_MODELS, "%" + deviceModelInFw.Value.ValueAsString().ToUpperInvariant() + "%", true) as FirmwareInfo;

                        if (null != firmwareInfo)
                        {
                            // 1900-01-01 is used when no date code is parsed. A failed TryParse
                            // instead leaves DateTime.MinValue, its default.
                            DateTime deviceFirmwareDateCode = new DateTime(1900, 1, 1);
                            if (DeviceValueStatusType.Success == deviceFWModelValue.ValueStatus)
                            {
                                int year = 1900, month = 1, day = 1;
                                try
                                {
                                    string dateCodeVal = deviceFWModelValue.Value.ValueAsString();
                                    try
                                    {
                                        // The formats are tried in order under en-US. In
                                        // "yyyy/MM/dd", the middle field is the month. An example
                                        // of the first format: "20150312" parses to 12 March 2015.
                                        string[] formatStrings = { "yyyyMMdd", "yyyy/MM/dd", "MM/dd/yy", "M/dd/yy"};

                                        deviceFirmwareDateCode = DateTime.ParseExact(dateCodeVal,
                                                                       formatStrings,
                                                                       new System.Globalization.CultureInfo("en-US", false),
                                                                       System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                                    }
                                    catch (FormatException)
                                    {
                                        // The format list failed, so parsing falls back to the
                                        // current culture's general parser, whose result is not
                                        // checked.
                                        DateTime.TryParse(dateCodeVal, out deviceFirmwareDateCode);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any other failure, such as one thrown while reading the
                                    // value, resets the date to 1900-01-01 and logs it.
                                    deviceFirmwareDateCode = new DateTime(year, month, day);
                                    LocksmithLog.ServiceLogger.Error("PolicyItemCheckForLatestFirmware Assess : Date Code Parse Error :" + ex.Message);
                                }
                            }

                            // A positive result reports that the index has a newer version, with
                            // Required set to the index version and Actual to the device's. Zero
                            // passes.
                            int compResult = firmwareInfo.CompareVersions(deviceFirmwareVersion.Value.ValueAsString(), deviceFirmwareDateCode);
                            // A negative result means the device is ahead of the index. That
                            // passes, unless the firmware is beta, which is still reported as a
                            // beta failure.
                            if (compResult < 0)
                            {
                                if (isFirmwareBeta)
                                {
                                    deviceReason.ReasonId = ReasonId.LATEST_FIRMWARE_CHECK_NEWERVER_AVAILABLE_BETA;
                                    deviceReason.ReasonValues.Add(ReasonValueName.Required, new ReasonValue(new LabelValue(firmwareInfo.Version, ValueContentsType.Text, ValueTypeType.String)));
                                    deviceReason.ReasonValues.Add(ReasonValueName.Actual, new ReasonValue(deviceFirmwareVersion.Value));
                                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, deviceReason);
                                }
                                else
                                {
                                    SetPassStatus(result, deviceReason);
                                }
                            }
                            else if (compResult > 0)
                            {
                                if (isFirmwareBeta)
                                {
                                    deviceReason.ReasonId = ReasonId.LATEST_FIRMWARE_CHECK_NEWERVER_AVAILABLE_BETA;
                                }
                                else
                                {
                                    deviceReason.ReasonId = ReasonId.LATEST_FIRMWARE_CHECK_NEWERVER_AVAILABLE;
                                }
                                deviceReason.ReasonValues.Add(ReasonValueName.Required, new ReasonValue(new LabelValue(firmwareInfo.Version, ValueContentsType.Text, ValueTypeType.String)));
                                deviceReason.ReasonValues.Add(ReasonValueName.Actual, new ReasonValue(deviceFirmwareVersion.Value));
                                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, deviceReason);
                            }
                            else
                            {
                                SetPassStatus(result, deviceReason);

                            }
                            result.Reasons.Add(deviceReason);
                        }
                        else
                        {
                            // Device mode treats an unknown model as a model-not-found failure,
                            // with a beta variant. Network mode treats it as unsupported and
                            // applies the label's UnsupportedBehavior.
                            if (Identity.Name.Equals(PL_CHECK_FOR_LATEST_FIRMWARE))
                            {
                                if (isFirmwareBeta)
                                {
                                    deviceReason.ReasonId = ReasonId.LATEST_FIRMWARE_CHECK_MODEL_MATCH_NOT_FOUND_BETA;
                                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, deviceReason);
                                }
                                else
                                {
                                    deviceReason.ReasonId = ReasonId.LATEST_FIRMWARE_CHECK_MODEL_MATCH_NOT_FOUND;
                                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, deviceReason);
                                }
                            }
                            else
                            {
                                deviceReason.ReasonId = ReasonId.NOT_SUPPORTED;
                                if (UnsupportedBehaviorType.Pass == policyLabel.UnsupportedBehavior)
                                {
                                    result.Status = RecommendationAssessmentStatus.Pass;
                                    deviceReason.AssessmentStatus = ReasonStatus.Pass;
                                }
                                else //UnsupportedBehaviorType.Fail
                                {
                                    result.Status = RecommendationAssessmentStatus.Fail;
                                    deviceReason.AssessmentStatus = ReasonStatus.Fail;
                                }
                            }
                            result.Reasons.Add(deviceReason);
                        }
                    }
                    else
                    {
                        // No entries were loaded and no usable stored index was found.
                        deviceReason.ReasonId = ReasonId.FIRMWARE_FILE_NOT_FOUND;
                        DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, deviceReason);
                        result.Reasons.Add(deviceReason);
                    }
                }
                catch (System.Exception e)
                {
                    LocksmithLog.ServiceLogger.Error("Assess Item FirmwareCheck Error :" + e.Message);
                    // Any exception during loading, saving or comparison ends as a general
                    // communication error, but still adds a reason to the result.
                    deviceReason.ReasonId = ReasonId.COMMUNICATION_GENERAL_ERROR;
                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, deviceReason);
                    result.Reasons.Add(deviceReason);
                }
                finally
                {
                    // The handler added before the try block is removed here on every path.
                    // Delegate removal matches by method and target, so a new delegate instance
                    // removes the one added earlier.
                    ServicePointManager.ServerCertificateValidationCallback -= new System.Net.Security.RemoteCertificateValidationCallback(BizLogicMgr.ValidateServerCertificate);
                }

            }
            else
            {
                // Only network mode checks this. A date code or version the device reports as
                // unsupported becomes NOT_SUPPORTED, which passes or fails according to
                // UnsupportedBehavior.
                if (!Identity.Name.Equals(PL_CHECK_FOR_LATEST_FIRMWARE) && ((deviceFWModelValue != null && McoResultCode.UnsupportedByDevice == deviceFWModelValue.Result) || (deviceFirmwareVersion != null && McoResultCode.UnsupportedByDevice == deviceFirmwareVersion.Result)))
                {
                    deviceReason.ReasonId = ReasonId.NOT_SUPPORTED;
                    if (UnsupportedBehaviorType.Pass == policyLabel.UnsupportedBehavior)
                    {
                        result.Status = RecommendationAssessmentStatus.Pass;
                        deviceReason.AssessmentStatus = ReasonStatus.Pass;
                    }
                    else //UnsupportedBehaviorType.Fail
                    {
                        result.Status = RecommendationAssessmentStatus.Fail;
                        deviceReason.AssessmentStatus = ReasonStatus.Fail;
                    }
                }
                else if ((mvtypedevice != null) && (mvtypedevice.ValueAsString().ToUpper() == VendorType.KYOCERA.ToString().ToUpper()))
                {
                    deviceReason.ReasonId = ReasonId.NOT_SUPPORTED;
                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, deviceReason);
                }
                else if (deviceModelInFw!=null && (deviceModelInFw.ValueStatus == DeviceValueStatusType.FailureDeviceCommunicationError) || (deviceFirmwareVersion != null && deviceFirmwareVersion.ValueStatus == DeviceValueStatusType.FailureDeviceCommunicationError))
                {
                    deviceReason.ReasonId = ReasonId.COMMUNICATION_ERROR;
                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, deviceReason);
                }
                else
                {
                    // In every other case, such as a value that is absent or read with another
                    // failure status, the reason is MISSING_DEVICE_INFO.
                    deviceReason.ReasonId = ReasonId.MISSING_DEVICE_INFO;
                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, deviceReason);
                }
                result.Reasons.Add(deviceReason);
            }
            return result;
        }

        /// <summary>
        /// The URL decides the firmware type and location type. Only PRINTER_FW_URL means device
        /// firmware, and any other URL is treated as network firmware. The caller's list is
        /// replaced with the one the helper creates, and success requires at least one entry.
        /// </summary>
        private void GetFirmwareFromWeb(string firmwareIndexURL, ref List<FirmwareInfo> firmwareDetailsFromWeb, ref FirmwareIndexFileInfo deviceFirmwareIdxFileInfo, ref bool getFromWebSucceded)
        {
            getFromWebSucceded = false;
            if (firmwareIndexURL.Equals(DataConstants.PRINTER_FW_URL))
            {
                GetFirmwareImagesFromWebIndex(firmwareIndexURL, FirmwareType.DEVICE_FIRMWARE, out firmwareDetailsFromWeb, out deviceFirmwareIdxFileInfo);

                if (deviceFirmwareIdxFileInfo != null)
                {
                    deviceFirmwareIdxFileInfo.FirmwareIdxLocationType = FirmwareIndexLocationType.HPWEBSITE;
                }


            }
            else
            {
                GetFirmwareImagesFromWebIndex(firmwareIndexURL, FirmwareType.JETDIRECT_FIRMWARE, out firmwareDetailsFromWeb, out deviceFirmwareIdxFileInfo);
                if (deviceFirmwareIdxFileInfo != null)
                {
                    deviceFirmwareIdxFileInfo.FirmwareIdxLocationType = FirmwareIndexLocationType.JDHPWEBSITE;
                }

            }
            if (firmwareDetailsFromWeb.Count > 0)
            {
                getFromWebSucceded = true;
            }

        }
        /// <summary>
        /// Opens the index URL only to read the index's version, without loading entries. Any error
        /// is logged and produces an empty string, which the caller compares with the stored
        /// LastModified.
        /// </summary>
        private string GetFirmwareIndexVersionFromWeb(string indexUrl, FirmwareType imageType)
        {
            string firmwareIndexVersion = string.Empty;
            
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    using (Stream infoStream = webClient.OpenRead(indexUrl))
                    {
                        firmwareIndexVersion = FirmwareImageInfoFactory.GetVersionOfFirmwareIndexFromWebStream(infoStream, imageType);
                    }

                }
            }
            catch (WebException ex)
            {
                string msg = string.Empty;
                switch (ex.Status)
                {
                    // The trust-failure and timeout cases get fixed messages, and every other web
                    // status logs the exception's own message.
                    case WebExceptionStatus.TrustFailure: msg = "Could not connect to the firmware index site.The site is not trusted Fabrikam site."; break;
                    case WebExceptionStatus.Timeout: msg = "Could not connect to the fabrikam.example site.The connection timed out. Please try again later."; break;
                    default: msg = "Caught web exception in GetFirmwareIndexVersionFromWeb" + ex.Message; break;
                }
                LocksmithLog.ServiceLogger.Error(msg);
            }
            catch (System.Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("Error occurred in GetFirmwareIndexVersionFromWeb" + ex.Message);
            }

            return firmwareIndexVersion;
        }


        /// <summary>
        /// Downloads the firmware images from index from given url
        /// </summary>
        /// <param name="indexUrl"></param>
        /// <param name="imageType"></param>
        /// <param name="imageInfos"></param>
        /// <param name="firmwareIdxFileInfo"></param>
        private void GetFirmwareImagesFromWebIndex(string indexUrl, FirmwareType imageType, out List<FirmwareInfo> imageInfos, out FirmwareIndexFileInfo firmwareIdxFileInfo)
        {
            // Both outputs are set before the try block, so on any error the caller gets an empty
            // list and a null index record.
            imageInfos = new List<FirmwareInfo>();
            firmwareIdxFileInfo = null;
            string lastModifiedDateTime = string.Empty;
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    using (Stream infoStream = webClient.OpenRead(indexUrl))
                    {
                        // The index record is built only after parsing returns. It is marked
                        // NotUpdated, which is the marker the stored-index lookup in Assess
                        // searches for.
                        FirmwareImageInfoFactory.CreateImagesFromWebIndexStream(infoStream, imageType, ref imageInfos, ref lastModifiedDateTime);
                        firmwareIdxFileInfo = new FirmwareIndexFileInfo();
                        firmwareIdxFileInfo.UpdatedFrom = FirmwareIndexFileUpdatedFrom.NotUpdated;
                        firmwareIdxFileInfo.Name = indexUrl;
                        firmwareIdxFileInfo.LastModified = lastModifiedDateTime;
                    }

                }
            }
            catch (WebException ex)
            {
                string msg = string.Empty;
                switch (ex.Status)
                {
                    case WebExceptionStatus.TrustFailure: msg = "Could not connect to the firmware index site.The site is not trusted Fabrikam site."; break;
                    case WebExceptionStatus.Timeout: msg = "Could not connect to the fabrikam.example site.The connection timed out. Please try again later."; break;
                    default: msg = "Caught web exception in GetFirmwareImagesFromWebIndex" + ex.Message; break;
                }
                LocksmithLog.ServiceLogger.Error(msg);
            }
            catch (System.Exception ex)
            {
                LocksmithLog.ServiceLogger.Error ("Error occurred in GetFirmwareImagesFromWebIndex" + ex.Message);
            }
        }


        /// <summary>
        /// Reads a local index file with the same stream parser used for the web. New entries are
        /// added to the caller's list.
        /// </summary>
        private void GetFirmwareFromFile(string fileName, FirmwareType imageType, ref List<FirmwareInfo> firmwareDetailsFromFile, ref FirmwareIndexFileInfo deviceFirmwareIdxFileInfo, ref bool getFromFileSucceded)
        {
            getFromFileSucceded = false;
            string lastModifiedDateTime = string.Empty;
            try
            {
                using (Stream infoStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    FirmwareImageInfoFactory.CreateImagesFromWebIndexStream(infoStream, imageType, ref firmwareDetailsFromFile, ref lastModifiedDateTime);
                    // A record marked COPIEDFILE is created even when the file holds no entries.
                    // Success, however, still requires at least one entry.
                    deviceFirmwareIdxFileInfo = new FirmwareIndexFileInfo();
                    deviceFirmwareIdxFileInfo.UpdatedFrom = FirmwareIndexFileUpdatedFrom.COPIEDFILE;
                    deviceFirmwareIdxFileInfo.Name = fileName;
                    deviceFirmwareIdxFileInfo.LastModified = lastModifiedDateTime;
                    if (firmwareDetailsFromFile.Count > 0)
                    {
                        getFromFileSucceded = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A missing or unreadable file is only logged, and getFromFileSucceded stays
                // false.
                LocksmithLog.ServiceLogger.Error("GetFirmwareFromFile :" + ex.Message);
            }
        }

        
    }
}
