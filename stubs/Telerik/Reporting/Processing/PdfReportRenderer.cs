// Stand-in for the commercial report renderer: lays a report out on A4 portrait pages and draws it
// to PDF with PdfSharpCore. The page header is drawn at the top of every page and the page footer
// at the bottom; between them come the report header (once) and the detail section once per data
// row, starting a new page when the next section does not fit. Text wraps at the width of its box
// and makes its section taller when needed; a list draws its row template once per row of its own
// data source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using PdfSharpCore.Pdf;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace Telerik.Reporting.Processing
{
    internal class PdfReportRenderer
    {
        // Page size and margins in centimetres.
        private const double PageHeight = 29.7;
        private const double Margin = 1.0;

        private readonly Report report;
        private readonly List<object> rows;
        private readonly Dictionary<string, XFont> fonts = new Dictionary<string, XFont>();

        public PdfReportRenderer(Report report)
        {
            this.report = report;
            this.rows = GetRows(report.DataSource);
        }

        /// <summary>
        /// A section placed on a page: its data row, its top (cm) and its height (cm).
        /// </summary>
        private class Band
        {
            public ReportSectionBase Section;
            public object Row;
            public double Top;
            public double Height;
        }

        public byte[] Render()
        {
            PageHeaderSection pageHeader = this.FindSection<PageHeaderSection>();
            ReportHeaderSection reportHeader = this.FindSection<ReportHeaderSection>();
            DetailSection detail = this.FindSection<DetailSection>();
            PageFooterSection pageFooter = this.FindSection<PageFooterSection>();

            // The page sections and the report header read the first data row.
            object firstRow = this.rows.Count > 0 ? this.rows[0] : null;
            XGraphics measure = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);
            double bodyTop = Margin + this.MeasureSection(measure, pageHeader, firstRow);
            double bodyBottom = PageHeight - Margin - this.MeasureSection(measure, pageFooter, firstRow);

            // Layout: which sections go on which page.
            List<List<Band>> pages = new List<List<Band>>();
            pages.Add(new List<Band>());
            double top = bodyTop;
            List<KeyValuePair<ReportSectionBase, object>> body = new List<KeyValuePair<ReportSectionBase, object>>();
            if (reportHeader != null)
            {
                body.Add(new KeyValuePair<ReportSectionBase, object>(reportHeader, firstRow));
            }
            if (detail != null)
            {
                foreach (object row in this.rows)
                {
                    body.Add(new KeyValuePair<ReportSectionBase, object>(detail, row));
                }
            }
            foreach (KeyValuePair<ReportSectionBase, object> part in body)
            {
                double height = this.MeasureSection(measure, part.Key, part.Value);
                if (top + height > bodyBottom && pages[pages.Count - 1].Count > 0)
                {
                    pages.Add(new List<Band>());
                    top = bodyTop;
                }
                pages[pages.Count - 1].Add(new Band { Section = part.Key, Row = part.Value, Top = top, Height = height });
                top += height;
            }

            // Drawing, now that the page count is known.
            PdfDocument document = new PdfDocument();
            for (int i = 0; i < pages.Count; i++)
            {
                PdfPage page = document.AddPage();
                page.Size = PageSize.A4;
                using (XGraphics gfx = XGraphics.FromPdfPage(page))
                {
                    if (pageHeader != null)
                    {
                        this.DrawItems(gfx, pageHeader.Items, firstRow, i + 1, pages.Count, Margin, Margin);
                    }
                    foreach (Band band in pages[i])
                    {
                        this.DrawItems(gfx, band.Section.Items, band.Row, i + 1, pages.Count, Margin, band.Top);
                    }
                    if (pageFooter != null)
                    {
                        this.DrawItems(gfx, pageFooter.Items, firstRow, i + 1, pages.Count, Margin, bodyBottom);
                    }
                }
            }

            using (MemoryStream stream = new MemoryStream())
            {
                document.Save(stream, false);
                return stream.ToArray();
            }
        }

        private static List<object> GetRows(object dataSource)
        {
            List<object> rows = new List<object>();
            IEnumerable list = dataSource as IEnumerable;
            if (list != null)
            {
                foreach (object row in list)
                {
                    rows.Add(row);
                }
            }
            else if (dataSource != null)
            {
                rows.Add(dataSource);
            }
            return rows;
        }

        private T FindSection<T>() where T : ReportSectionBase
        {
            foreach (ReportItemBase item in this.report.Items)
            {
                if (item is T)
                {
                    return (T)item;
                }
            }
            return null;
        }

        /// <summary>
        /// The height of a section in centimetres: its own height, or more when its text needs it.
        /// </summary>
        private double MeasureSection(XGraphics measure, ReportSectionBase section, object row)
        {
            if (section == null)
            {
                return 0;
            }
            return Math.Max(section.Height, this.MeasureItems(measure, section.Items, row));
        }

        private double MeasureItems(XGraphics measure, ReportItemBase.ItemCollection items, object row)
        {
            ReportExpression expression = new ReportExpression(this.report, row, 1, 1);
            double bottom = 0;
            foreach (ReportItemBase item in items)
            {
                ReportItem placed = item as ReportItem;
                if (placed == null)
                {
                    continue;
                }

                double height = placed.Height;
                if (placed is TextBox)
                {
                    XFont font = this.GetFont(placed.Style.Font);
                    string text = Convert.ToString(expression.Evaluate(((TextBox)placed).Value));
                    int lineCount = WrapText(measure, text, font, placed.Width).Count;
                    height = Math.Max(height, XUnit.FromPoint(lineCount * font.GetHeight()).Centimeter);
                }
                else if (placed is Panel)
                {
                    height = Math.Max(height, this.MeasureItems(measure, placed.Items, row));
                }
                else if (placed is List)
                {
                    double rowsHeight = 0;
                    foreach (object listRow in GetRows(((List)placed).DataSource))
                    {
                        rowsHeight += this.MeasureItems(measure, placed.Items, listRow);
                    }
                    height = Math.Max(height, rowsHeight);
                }
                bottom = Math.Max(bottom, placed.Top + height);
            }
            return bottom;
        }

        /// <summary>
        /// Draws items whose container has its top-left corner at (left, top), in centimetres.
        /// </summary>
        private void DrawItems(XGraphics gfx, ReportItemBase.ItemCollection items, object row, int pageNumber, int pageCount, double left, double top)
        {
            ReportExpression expression = new ReportExpression(this.report, row, pageNumber, pageCount);
            foreach (ReportItemBase item in items)
            {
                ReportItem placed = item as ReportItem;
                if (placed == null)
                {
                    continue;
                }

                double x = XUnit.FromCentimeter(left + placed.Left).Point;
                double y = XUnit.FromCentimeter(top + placed.Top).Point;
                if (placed is TextBox)
                {
                    XFont font = this.GetFont(placed.Style.Font);
                    string text = Convert.ToString(expression.Evaluate(((TextBox)placed).Value));
                    foreach (string line in WrapText(gfx, text, font, placed.Width))
                    {
                        gfx.DrawString(line, font, XBrushes.Black, x, y, XStringFormats.TopLeft);
                        y += font.GetHeight();
                    }
                }
                else if (placed is PictureBox)
                {
                    System.Drawing.Image image = expression.Evaluate(((PictureBox)placed).Value) as System.Drawing.Image;
                    if (image != null)
                    {
                        DrawImage(gfx, image, x, y, XUnit.FromCentimeter(placed.Width).Point, XUnit.FromCentimeter(placed.Height).Point);
                    }
                }
                else if (placed is Panel)
                {
                    this.DrawItems(gfx, placed.Items, row, pageNumber, pageCount, left + placed.Left, top + placed.Top);
                }
                else if (placed is List)
                {
                    double rowTop = top + placed.Top;
                    foreach (object listRow in GetRows(((List)placed).DataSource))
                    {
                        this.DrawItems(gfx, placed.Items, listRow, pageNumber, pageCount, left + placed.Left, rowTop);
                        rowTop += this.MeasureItems(gfx, placed.Items, listRow);
                    }
                }
            }
        }

        /// <summary>
        /// Breaks the text into lines no wider than the box (width in centimetres), at spaces and
        /// at line breaks in the text. A single word wider than the box stays on its own line.
        /// </summary>
        private static List<string> WrapText(XGraphics gfx, string text, XFont font, double width)
        {
            double maxWidth = XUnit.FromCentimeter(width).Point;
            List<string> lines = new List<string>();
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                string line = string.Empty;
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > maxWidth)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// Fonts are made once per family, size and weight. A family that the font resolver in use
        /// cannot find is replaced with the resolver's default font.
        /// </summary>
        private XFont GetFont(Drawing.Font font)
        {
            XFontStyle style = font.Bold ? XFontStyle.Bold : XFontStyle.Regular;
            string key = font.Name + "|" + font.Size + "|" + style;
            XFont result;
            if (!this.fonts.TryGetValue(key, out result))
            {
                try
                {
                    result = new XFont(font.Name, font.Size, style);
                }
                catch (InvalidOperationException)
                {
                    result = new XFont(GlobalFontSettings.FontResolver.DefaultFontName, font.Size, style);
                }
                this.fonts[key] = result;
            }
            return result;
        }

        /// <summary>
        /// Draws the image as PNG, scaled to fit the box (in points) with its proportions kept.
        /// </summary>
        private static void DrawImage(XGraphics gfx, System.Drawing.Image image, double x, double y, double width, double height)
        {
            if (ImageSource.ImageSourceImpl == null)
            {
                ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
            }

            byte[] png;
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }

            using (XImage picture = XImage.FromStream(() => new MemoryStream(png)))
            {
                double scale = Math.Min(width / picture.PointWidth, height / picture.PointHeight);
                gfx.DrawImage(picture, x, y, picture.PointWidth * scale, picture.PointHeight * scale);
            }
        }
    }
}
