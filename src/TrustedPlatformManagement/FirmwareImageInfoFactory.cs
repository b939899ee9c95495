using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Common;

namespace TrustedPlatformManagement
{
    /// <summary>
    /// Reads a firmware index, from the index web site or from a local file of the same form:
    ///   &lt;FirmwareIndex&gt;
    ///     &lt;Images type="DEVICE_FIRMWARE" lastModified="..."&gt;
    ///       &lt;Image version="..." dateCode="yyyyMMdd"&gt;&lt;Model&gt;...&lt;/Model&gt;...&lt;/Image&gt;
    ///     &lt;/Images&gt;
    ///     &lt;Images type="JETDIRECT_FIRMWARE" lastModified="..."&gt;...&lt;/Images&gt;
    ///   &lt;/FirmwareIndex&gt;
    /// Each Images element lists the images of one FirmwareType; its lastModified is the
    /// version of that list and changes whenever the list does.
    /// </summary>
    public static class FirmwareImageInfoFactory
    {
        private const string DATE_CODE_FORMAT = "yyyyMMdd";

        /// <summary>
        /// The lastModified of the index's list for the image type; empty when it has none.
        /// </summary>
        public static string GetVersionOfFirmwareIndexFromWebStream(Stream indexStream, FirmwareType imageType)
        {
            XmlElement images = ReadImages(indexStream, imageType);
            return images == null ? string.Empty : images.GetAttribute("lastModified");
        }

        /// <summary>
        /// Adds the images the index lists for the image type to imageInfos and sets
        /// lastModifiedDateTime to the list's version; adds nothing when it has no such list.
        /// </summary>
        public static void CreateImagesFromWebIndexStream(Stream indexStream, FirmwareType imageType, ref List<FirmwareInfo> imageInfos, ref string lastModifiedDateTime)
        {
            XmlElement images = ReadImages(indexStream, imageType);
            if (images == null)
            {
                return;
            }

            lastModifiedDateTime = images.GetAttribute("lastModified");
            foreach (XmlElement image in images.SelectNodes("Image"))
            {
                FirmwareInfo imageInfo = new FirmwareInfo();
                imageInfo.ImageType = imageType;
                imageInfo.Version = image.GetAttribute("version");
                imageInfo.DateCode = DateTime.ParseExact(image.GetAttribute("dateCode"), DATE_CODE_FORMAT, CultureInfo.InvariantCulture);

                StringBuilder models = new StringBuilder(";");
                foreach (XmlElement model in image.SelectNodes("Model"))
                {
                    models.Append(model.InnerText.Trim().ToUpperInvariant()).Append(';');
                }
                imageInfo.SupportedModels = models.ToString();
                imageInfos.Add(imageInfo);
            }
        }

        public static FirmwareInfo CreateUnknownFirmwareInfo()
        {
            return new UnknownFirmwareInfo();
        }

        private static XmlElement ReadImages(Stream indexStream, FirmwareType imageType)
        {
            XmlDocument index = new XmlDocument();
            index.Load(indexStream);
            foreach (XmlElement images in index.DocumentElement.SelectNodes("Images"))
            {
                if (images.GetAttribute("type") == imageType.ToString())
                {
                    return images;
                }
            }
            return null;
        }
    }
}
