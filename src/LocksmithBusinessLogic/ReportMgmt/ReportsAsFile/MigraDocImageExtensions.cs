using System;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using Image = MigraDocCore.DocumentObjectModel.Shapes.Image;

namespace LocksmithBusinessLogic.ReportMgmt.ReportsAsFile
{
    /// <summary>
    /// AddImage with an image name, as the report code calls it: "base64:" followed by the image
    /// file's bytes in Base64. MigraDocCore takes an image source instead of a name; these make one
    /// from the name. Any other name (the report code passes "" for a status without an icon) gives
    /// an image that cannot be read, which the renderer draws as its "image could not be read" box,
    /// as MigraDoc drew an image it could not find.
    /// </summary>
    public static class MigraDocImageExtensions
    {
        private const string Base64Prefix = "base64:";

        public static Image AddImage(this Paragraph paragraph, string name)
        {
            return paragraph.AddImage(ToImageSource(name));
        }

        public static Image AddImage(this Cell cell, string name)
        {
            return cell.AddImage(ToImageSource(name));
        }

        private static ImageSource.IImageSource ToImageSource(string name)
        {
            if (ImageSource.ImageSourceImpl == null)
            {
                ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
            }

            if (name.StartsWith(Base64Prefix, StringComparison.Ordinal))
            {
                byte[] data = Convert.FromBase64String(name.Substring(Base64Prefix.Length));
                return ImageSource.FromBinary(name, () => data);
            }
            return new UnreadableImageSource(name);
        }

        /// <summary>
        /// An image source whose image cannot be read; the renderer asks for it only when it lays
        /// the image out.
        /// </summary>
        private class UnreadableImageSource : ImageSource.IImageSource
        {
            private readonly string name;

            public UnreadableImageSource(string name)
            {
                this.name = name;
            }

            public string Name
            {
                get { return this.name; }
            }

            public int Width
            {
                get { throw this.NotFound(); }
            }

            public int Height
            {
                get { throw this.NotFound(); }
            }

            public bool Transparent
            {
                get { return false; }
            }

            public void SaveAsJpeg(MemoryStream ms)
            {
                throw this.NotFound();
            }

            public void SaveAsPdfBitmap(MemoryStream ms)
            {
                throw this.NotFound();
            }

            private FileNotFoundException NotFound()
            {
                return new FileNotFoundException("Image not found: '" + this.name + "'", this.name);
            }
        }
    }
}
