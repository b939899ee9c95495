/*
 * Builds a device report as a PDF in memory from one DeviceSummaryReportsResult, using MigraDoc
 * for layout and PdfSharpCore for rendering. The constructor fixes everything that later steps
 * read: the report type, the page orientation, the display group name, the English display
 * strings, the user's time format and the icons as base64 image strings. GetPDFReport runs
 * CreateDocument, which must define styles and the page section before GenerateReportData, because
 * the data table is appended to the document's last section. CallbackResolveObject is the
 * thread-pool entry point; it stores the rendered stream back on the shared result object and then
 * signals completion.
 */
using LocksmithBusinessLogic.Localization;
using PdfSharpCore.Fonts;
using System;
using System.Collections.Generic;
using MigraDocCore.DocumentObjectModel;
using Orientation = MigraDocCore.DocumentObjectModel.Orientation;
using Paragraph = MigraDocCore.DocumentObjectModel.Paragraph;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using Image = MigraDocCore.DocumentObjectModel.Shapes.Image;
using MigraDocCore.Rendering;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using LocksmithCore;
using Common;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace LocksmithBusinessLogic.ReportMgmt.ReportsAsFile
{
    using MigraDoc = MigraDocCore;

    /// <summary>
    /// Holds the state of one report render; each instance serves one result and one group, and its
    /// methods read the fields set by the constructor.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GeneratePDF
    {
        /// <summary>
        /// The report data; its ReportType picks the column set, the widths, the legend content and
        /// the page orientation.
        /// </summary>
        DeviceSummaryReportsResult reportsResult;
        /// <summary>
        /// Shared with the caller: the finished PDF stream is written to its memoryStream property.
        /// </summary>
        DeviceSummaryReportsResultWithMemoryStream ReportsResultWithMemory;
        /// <summary>
        /// English display strings, looked up by lower-case key; a missing key makes the Dictionary
        /// indexer throw.
        /// </summary>
        Dictionary<string, string> dictResourceStrings;
        /// <summary>
        /// Portrait unless the constructor sees a Recommendation report, which needs the wider
        /// landscape page for its seven columns.
        /// </summary>
        Orientation reportOrientation = MigraDoc.DocumentObjectModel.Orientation.Portrait;
        ReportType reportType;
        /// <summary>
        /// With several files, only the first file's first page shows the device count, and no file
        /// shows page numbers.
        /// </summary>
        bool isMultipleFiles, isFirstFile = true;
        /// <summary>
        /// Shown in brackets after the count label on the first page header.
        /// </summary>
        int totalDevices;
        Common.PreferenceValue timeFormat;
        string groupName = String.Empty;
        /// <summary>
        /// Each of these holds a base64 image source made by LoadImage in the constructor, so the
        /// images are encoded once per instance instead of once per row.
        /// </summary>
        string imgURLStatusError = string.Empty;
        string imgURLStatusPassed = string.Empty;
        string imgURLStatusLowRisk = string.Empty;
        string imgURLStatusMediumRisk = string.Empty;
        string imgURLStatusHighRisk = string.Empty;

        string imgURLDeviceGood = string.Empty;
        string imgURLDeviceNoInfo = string.Empty;
        string imgURLDeviceError = string.Empty;

        string imgURLHPLogo = string.Empty;

        /// <summary>
        ///  Constructor
        /// </summary>
        public GeneratePDF(DeviceSummaryReportsResultWithMemoryStream _reportsResultWithMemory, string _groupName, bool _isFirstFile, bool _isMultipleFiles, int _totalDevices, string userName)
        {
            // The wrapper is kept so CallbackResolveObject can store the stream on it; its inner
            // result is also cached for direct reads.
            this.ReportsResultWithMemory = _reportsResultWithMemory;
            this.reportsResult = _reportsResultWithMemory.ReportsResult;
            this.isFirstFile = _isFirstFile;
            this.isMultipleFiles = _isMultipleFiles;
            this.totalDevices = _totalDevices;

            // The check ignores case because of ToUpper, so the two known aggregate group names
            // are shown as friendlier labels whatever casing they arrive in.
            if (_groupName.ToUpper() == "CUSTOM GROUPS")
            {
                this.groupName = "All Groups";
            }
            else if (_groupName.ToUpper() == "ALL DEVICES GROUP")
            {
                this.groupName = "All Devices";
            }
            else
            {
                this.groupName = _groupName;
            }

            // Each embedded resource image is turned into a "base64:" string that MigraDoc can
            // take where it expects an image file name.
            imgURLStatusError = LoadImage(LocksmithBusinessLogic.Properties.Resources.status_error);
            imgURLStatusPassed = LoadImage(LocksmithBusinessLogic.Properties.Resources.status_passed);
            imgURLStatusLowRisk = LoadImage(LocksmithBusinessLogic.Properties.Resources.failure_low_risk);
            imgURLStatusMediumRisk = LoadImage(LocksmithBusinessLogic.Properties.Resources.failure_medium_risk);
            imgURLStatusHighRisk = LoadImage(LocksmithBusinessLogic.Properties.Resources.failure_high_risk);

            imgURLDeviceError = LoadImage(LocksmithBusinessLogic.Properties.Resources.device_error);
            imgURLDeviceNoInfo = LoadImage(LocksmithBusinessLogic.Properties.Resources.device_noinfo);
            imgURLDeviceGood = LoadImage(LocksmithBusinessLogic.Properties.Resources.device_good);

            imgURLHPLogo = LoadImage(LocksmithBusinessLogic.Properties.Resources.logo_50px);

            reportType = this.reportsResult.ReportType;

            //Localization
            DisplayStringsManager displayStringsManager = new DisplayStringsManager();
            // The culture is fixed, so every report uses English strings whatever the user's
            // settings.
            dictResourceStrings = displayStringsManager.Get("en-US");
            // Read once here and used for the header timestamp and the Compliance report's
            // last-remediated dates.
            timeFormat = BizLogicMgr.Instance.GetUserTimeFormat(userName);

            if (reportsResult.ReportType == ReportType.Recommendation)
            {
                this.reportOrientation = Orientation.Landscape;
            }
        }


        /// <summary>
        /// Runs on a worker thread with a ThreadStateInfo as its state; if the job is not canceled
        /// it renders the PDF, allowing one retry after the first exception.
        /// </summary>
        public void CallbackResolveObject(object stateInfo)
        {
            ThreadStateInfo tsi = (ThreadStateInfo)stateInfo;
            if (tsi.Canceled == false)
            {
                // The loop runs at most twice: the first exception sets isRetried and repeats the
                // render, a second exception falls through to break, leaving memoryStream at its
                // previous value.
                bool isRetried = false;
                while (true)
                {
                    try
                    {
                        ReportsResultWithMemory.memoryStream = GetPDFReport();
                    }
                    catch (Exception)
                    {
                        if (!isRetried)
                        {
                            isRetried = true;
                            continue;
                        }
                    }
                    break;
                }
            }
            // Called on every path, canceled, succeeded or failed twice, so the coordinator can
            // count this job as done.
            tsi.ThreadsFinishedCheck();
        }

        /// <summary>
        /// return the memory stream.
        /// </summary>
        /// <returns></returns>
        public MemoryStream GetPDFReport()
        {
            // Create a MigraDoc document
            Document document = CreateDocument();

            // Create a renderer and prepare (=layout) the document
            MigraDoc.Rendering.PdfDocumentRenderer renderer = new MigraDoc.Rendering.PdfDocumentRenderer(true);
            // The renderer's constructor argument is passed as true; RenderDocument lays out all
            // pages, which also resolves the page and page-count fields in the header.
            renderer.Document = document;
            renderer.RenderDocument();

            // convert to stream
            MemoryStream memoryStream = new MemoryStream();
            // Passing false keeps the stream open after saving, so the caller receives a usable
            // MemoryStream.
            renderer.PdfDocument.Save(memoryStream, false);

            return memoryStream;
        }

        /// <summary>
        /// Document creation method 
        /// </summary>
        /// <returns></returns>
        Document CreateDocument()
        {
            // Create a new MigraDoc document 
            Document document = new Document();
            // An exception in any step ends the build early, and the document holding whatever was
            // added before it is still returned and rendered.
            try
            {
                //get all strings
                document.Info.Title = dictResourceStrings["stringhpsmreport"];
                document.Info.Subject = "";
                document.Info.Author = dictResourceStrings["stringhpjetadvantagesecuritymanager"];

                // Order matters: styles must exist before headers and cells name them, and the
                // section must exist before GenerateReportData adds its table to
                // document.LastSection.
                DefineStyles(document);
                DefineContentSection(document);
                GenerateReportData(document);
            }
            catch (Exception)
            {
            }
            return document;
        }

        /// <summary>
        /// Define Style for the pdf
        /// </summary>
        /// <param name="document"></param>
        void DefineStyles(Document document)
        {
            // Get the predefined style Normal font type, size
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            if (!(GlobalFontSettings.FontResolver is DemoFontResolver))
            {
                // GlobalFontSettings is process-wide, so the resolver is installed only when a
                // resolver of this type is not already set, and is then shared by every render.
                GlobalFontSettings.FontResolver = new DemoFontResolver();
            }

            // Every other style below derives from Normal, so this font and size apply anywhere a
            // style does not override them.
            Style style = document.Styles["Normal"];
            style.Font.Name = "HPSimplified";
            style.Font.Size = Unit.FromPoint(10);

            // Create default for other styles.
            document.AddStyle("NormalBold", "Normal");
            document.AddStyle("NormalHeader", "Normal");
            document.AddStyle("HeaderBold", "Normal");            
            document.AddStyle("PageNumbers", "Normal");
            document.AddStyle("Footer", "Normal");

            // Define Normal style
            style = document.Styles["NormalBold"];
            style.Font.Name = "HPSimplified";
            style.Font.Size = Unit.FromPoint(10);
            style.Font.Bold = true;

            // Define Normal style
            style = document.Styles["NormalHeader"];
            style.Font.Name = "HPSimplified";
            style.Font.Size = Unit.FromPoint(12);

            // Define Normal style
            style = document.Styles["HeaderBold"];
            style.Font.Name = "HPSimplified";
            style.Font.Size = Unit.FromPoint(12);
            style.Font.Bold = true;

            // Define Normal style
            style = document.Styles["PageNumbers"];
            style.Font.Name = "HPSimplified";
            style.Font.Color = Colors.Gray;
            style.Font.Size = Unit.FromPoint(8);

            // Define Normal style            
            style = document.Styles["Footer"];
            style.Font.Name = "HPSimplified";
            style.Font.Color = Colors.Gray;
            style.Font.Size = Unit.FromPoint(5);
        }

        /// <summary>
        /// Method to define section and page settings for the pdf
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        MigraDoc.DocumentObjectModel.Section DefinePageSetup(Document document)
        {
            // Creates the only section of the document; its headers, footers and the report table
            // all attach to it.
            MigraDoc.DocumentObjectModel.Section section = document.AddSection();
            // A clone is used so the section's settings do not change the document's default page
            // setup.
            section.PageSetup = document.DefaultPageSetup.Clone();

            section.PageSetup.PageFormat = PageFormat.A4;

            // The group name is wrapped in 80-character lines in the header, so the top margin
            // grows with the line count.
            int lineCount = EnumerateByLength(groupName, 80).Count();
            
            // One line or an empty name keeps 3.6cm; for example a 170-character name gives three
            // lines (80, 80, 10), so the margin is 3.6 + 2 × 0.45 = 4.5cm.
            section.PageSetup.TopMargin = lineCount > 1 ? Unit.FromCentimeter(3.600 + (lineCount - 1) * 0.45): "3.6cm";
            section.PageSetup.LeftMargin = "1.2cm";
            section.PageSetup.RightMargin = "1cm";
            section.PageSetup.BottomMargin = "1.2cm";
            section.PageSetup.FooterDistance = "0.5cm";
            section.PageSetup.HeaderDistance = "0.5cm";

            section.PageSetup.Orientation = reportOrientation;
            section.PageSetup.OddAndEvenPagesHeaderFooter = false;
            // Lets the first page carry its own header with the device count, while later pages
            // get the Primary header without it.
            section.PageSetup.DifferentFirstPageHeaderFooter = true;
            section.PageSetup.StartingNumber = 1;
            
            return section;
        }

        /// <summary>
        /// Builds the top header line: a right-aligned "Page n of m" for a single file, or a single
        /// space with the same style when the report is split into several files, which keeps the
        /// row without numbering.
        /// </summary>
        Paragraph DefinePageNumbersInHeader()
        {
            Paragraph paragraph = new Paragraph();
            if (isMultipleFiles == false)
            {
                paragraph.AddTab();
                paragraph.AddText("Page ");
                // The page and page-count fields are placeholders filled in when the renderer lays
                // out the document.
                paragraph.AddPageField();
                paragraph.AddText(" of ");
                paragraph.AddNumPagesField();
                paragraph.Style = "PageNumbers";
                paragraph.Format.Alignment = ParagraphAlignment.Right;
            }
            else
            {
                paragraph.AddText(" ");
                paragraph.Style = "PageNumbers";
            }

            return paragraph;
        }

        /// <summary>
        /// Method to define content section for the pdf
        /// </summary>
        /// <param name="document"></param>
        void DefineContentSection(Document document)
        {
            // DefinePageSetup adds the section, so this must run before anything that reads
            // document.LastSection.
            MigraDoc.DocumentObjectModel.Section section = DefinePageSetup(document);

            // Two separate header tables are built because the first page's legend row shows the
            // device count and later pages do not.
            section.Headers.FirstPage.Add(DefineHeaderTablePageWise(true));
            section.Headers.Primary.Add(DefineHeaderTablePageWise(false));
            DefineFooter(section);
        }

        /// <summary>
        /// Builds the header as four rows: page numbers across both columns, logo beside the report
        /// title block, a spacer row, and the legend row across both columns.
        /// </summary>
        Table DefineHeaderTablePageWise(bool isFirstPage)
        {
            // Create header table.
            Table headerTable = new Table();
            Column col1 = headerTable.AddColumn(Unit.FromCentimeter(0.8));
            col1.Format.Alignment = ParagraphAlignment.Left;
            // The wider column suits the landscape page of Recommendation reports; the logo column
            // adds 0.8cm in both cases.
            double columnWidth = (reportsResult.ReportType == ReportType.Recommendation) ? 26.5 : 18.2;
            Column col2 = headerTable.AddColumn(Unit.FromCentimeter(columnWidth));
            col2.Format.Alignment = ParagraphAlignment.Left;

            Row headerRow = headerTable.AddRow();
            Cell headerCell1 = headerRow.Cells[0];
            // MergeRight = 1 lets the cell span both columns of the two-column header table.
            headerCell1.MergeRight = 1;
            headerCell1.Elements.Add(DefinePageNumbersInHeader());

            Row row1 = headerTable.AddRow();
            Cell cell1 = row1.Cells[0];
            Image image = cell1.AddImage(imgURLHPLogo);
            image.Width = "0.75cm";
            image.Height = "0.75cm";

            Cell cell2 = row1.Cells[1];
            cell2.Elements.Add(GetHeaderContentTable());

            row1 = headerTable.AddRow();
            Cell cell3 = row1.Cells[0];
            // A one-space paragraph merged across both columns acts as a blank spacer between the
            // title block and the legend.
            cell3.MergeRight = 1;
            cell3.AddParagraph(" ");

            row1 = headerTable.AddRow();
            Cell cell4 = row1.Cells[0];
            cell4.MergeRight = 1;
            cell4.Elements.Add(GetLegendContentTable(isFirstPage));

            return headerTable;
        }

        void DefineFooter(MigraDoc.DocumentObjectModel.Section section)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.Style = "Footer";
            paragraph.AddText(dictResourceStrings["stringreportfooter"]);
            paragraph.AddLineBreak();
            paragraph.AddText("© Copyright 2018 Example Corp. ");

            // The first-page footer gets a clone so each footer holds its own paragraph instance.
            section.Footers.FirstPage.Add(paragraph.Clone());           
            section.Footers.Primary.Add(paragraph);
        }

        /// <summary>
        /// Builds a two-column block of four rows: report title and report type, current date and
        /// time, the group label, then the group name wrapped to 80 characters per line.
        /// </summary>
        Table GetHeaderContentTable()
        {
            Table contentTable = new Table();
            
            Column col1 = contentTable.AddColumn(Unit.FromCentimeter(8.2));
            col1.Format.Alignment = ParagraphAlignment.Left;

            Column col2 = contentTable.AddColumn(Unit.FromCentimeter(5));
            col2.Format.Alignment = ParagraphAlignment.Left;

            //First Row
            Row row1 = contentTable.AddRow();

            Cell cell1 = row1.Cells[0];
            cell1.Style = "HeaderBold";
            cell1.AddParagraph(dictResourceStrings["stringhpsmreport"] + ":");

            Cell cell2 = row1.Cells[1];
            cell2.Style = "HeaderBold";
            // The key is made from the enum name and lower-cased; for ReportType.Summary it
            // becomes "stringreportsummarydisplaytext".
            cell2.AddParagraph(dictResourceStrings[("stringReport" + reportType.ToString() + "DisplayText").ToLower()]);

            //Second Row
            row1 = contentTable.AddRow();

            cell1 = row1.Cells[0];
            cell1.Style = "Normal";
            // Uses the time of rendering, not any time carried by the report data, formatted with
            // the user's preference.
            cell1.AddParagraph(Util.GetPreferredDateTime(DateTime.Now, timeFormat));

            cell2 = row1.Cells[1];
            cell2.AddParagraph("\u00A0");

            //Third Row
            row1 = contentTable.AddRow();

            cell1 = row1.Cells[0];
            cell1.Style = "Normal";
            cell1.AddParagraph(dictResourceStrings["stringgroup"] + ":");

            cell2 = row1.Cells[1];
            cell2.AddParagraph("\u00A0");

            //Fourth Row
            row1 = contentTable.AddRow();

            cell1 = row1.Cells[0];
            cell1.Style = "NormalBold";

            // Each 80-character chunk becomes its own paragraph, matching the line count used for
            // the top margin in DefinePageSetup.
            foreach(String line in EnumerateByLength(groupName, 80))
            {
                cell1.AddParagraph(line);
            }

            cell2 = row1.Cells[1];
            cell2.AddParagraph("\u00A0");
            // Zero left padding lines the title text up with the edge of the header cell.
            contentTable.LeftPadding = 0;
            return contentTable;
        }

        /// <summary>
        /// Splits text into consecutive pieces of length characters, the last one shorter; for
        /// example 170 characters with length 80 give pieces of 80, 80 and 10, and an empty string
        /// yields nothing.
        /// </summary>
        private static IEnumerable<String> EnumerateByLength(String text, int length)
        {
            for (int i = 0; i < text.Length; i += length)
            {
                // Math.Min keeps Substring within the string on the last, shorter piece.
                var currentLength = Math.Min(length, text.Length - i);

                yield return text.Substring(i, currentLength);
            }
        }

        /// <summary>
        /// Builds the one-row legend: the device count label in the wide first column, then four
        /// icon-and-label pairs whose content depends on the report type.
        /// </summary>
        Table GetLegendContentTable(bool isFirstPage)
        {
            // Column widths add up to 19cm for portrait reports (8.5 + 0.5 + 2 + 0.5 + 2 + 0.5 +
            // 2.5 + 0.5 + 2) and to 27.2cm for Recommendation reports (16 + ... + 2.7).
            double compliantImageColumnWidth = (reportsResult.ReportType == ReportType.Recommendation) ? 16 : 8.5;
            // Create Footer table.
            Table legendTable = new Table();

            Column col1 = legendTable.AddColumn(Unit.FromCentimeter(compliantImageColumnWidth));
            col1.Format.Alignment = ParagraphAlignment.Left;

            Column col2 = legendTable.AddColumn(Unit.FromCentimeter(0.5));
            col2.Format.Alignment = ParagraphAlignment.Left;

            Column col3 = legendTable.AddColumn(Unit.FromCentimeter(2));
            col2.Format.Alignment = ParagraphAlignment.Left;

            Column col4 = legendTable.AddColumn(Unit.FromCentimeter(0.5));
            col4.Format.Alignment = ParagraphAlignment.Left;

            Column col5 = legendTable.AddColumn(Unit.FromCentimeter(2));
            col5.Format.Alignment = ParagraphAlignment.Left;

            Column col6 = legendTable.AddColumn(Unit.FromCentimeter(0.5));
            col6.Format.Alignment = ParagraphAlignment.Left;

            Column col7 = legendTable.AddColumn(Unit.FromCentimeter(2.5));
            col7.Format.Alignment = ParagraphAlignment.Left;

            Column col8 = legendTable.AddColumn(Unit.FromCentimeter(0.5));
            col8.Format.Alignment = ParagraphAlignment.Left;

            Column col9 = legendTable.AddColumn(Unit.FromCentimeter((reportsResult.ReportType == ReportType.Recommendation) ? 2.7 : 2)); //currently the widest column, so it needs to be slightly higher
            col9.Format.Alignment = ParagraphAlignment.Left;

            Row legend = legendTable.AddRow();
            Cell countCell = legend.Cells[0];
            countCell.Style = "NormalBold";

            // On the first page, the count is shown only for a single file or the first of
            // several; the first page of a later file gets no paragraph in this cell.
            if (isFirstPage)
            {
                if (isMultipleFiles == false || isFirstFile == true)
                {
                    if ((reportsResult.ReportType == ReportType.Configuration || reportsResult.ReportType == ReportType.Recommendation))
                    {
                        // Configuration and Recommendation reports label the count with their
                        // report type name; the other types use the generic devices label.
                        countCell.AddParagraph(dictResourceStrings[("stringReport" + reportType.ToString() + "DisplayText").ToLower()] + " (" + totalDevices + ")");
                    }
                    else
                    {
                        countCell.AddParagraph(dictResourceStrings["stringDevices".ToLower()] + " (" + totalDevices + ")");
                    }
                }
            }
            else
            {
                countCell.AddParagraph("");
            }
            // The passed icon appears only for Compliance and Configuration; the other types keep
            // the two cells with an empty paragraph so the columns stay in place.
            if (reportsResult.ReportType == ReportType.Compliance || reportsResult.ReportType == ReportType.Configuration)
            {
                Cell passedImageCell = legend.Cells[1];
                Image passedImage = passedImageCell.AddImage(imgURLStatusPassed);
                passedImage.Width = "0.4cm";
                passedImage.Height = "0.4cm";

                Cell passedTextCell = legend.Cells[2];
                passedTextCell.Style = "Normal";
                passedTextCell.AddParagraph(dictResourceStrings["passseveritydisplaytext"]);
            }
            else
            {
                Cell passedImageCell = legend.Cells[1];
                SetEmptyCell(passedImageCell);

                Cell passedTextCell = legend.Cells[2];
                SetEmptyCell(passedTextCell);
            }

            // Non-Recommendation reports show the high, medium and low risk icons in the remaining
            // three pairs.
            if ( reportsResult.ReportType != ReportType.Recommendation)
            {
                Cell highImageCell = legend.Cells[3];
                Image highImage = highImageCell.AddImage(imgURLStatusHighRisk);
                highImage.Width = "0.4cm";
                highImage.Height = "0.4cm";

                Cell highTextCell = legend.Cells[4];
                highTextCell.Style = "Normal";
                highTextCell.AddParagraph(dictResourceStrings["highseveritydisplaytext"]);

                Cell mediumImageCell = legend.Cells[5];
                Image mediumImage = mediumImageCell.AddImage(imgURLStatusMediumRisk);
                mediumImage.Width = "0.4cm";
                mediumImage.Height = "0.4cm";

                Cell mediumTextCell = legend.Cells[6];
                mediumTextCell.Style = "Normal";
                mediumTextCell.AddParagraph(dictResourceStrings["mediumseveritydisplaytext"]);

                Cell lowImageCell = legend.Cells[7];
                Image lowImage = lowImageCell.AddImage(imgURLStatusLowRisk);
                lowImage.Width = "0.4cm";
                lowImage.Height = "0.4cm";

                Cell lowTextCell = legend.Cells[8];
                lowTextCell.Style = "Normal";
                lowTextCell.AddParagraph(dictResourceStrings["lowseveritydisplaytext"]);               
            }
            else
            {
                // Recommendation reports blank the high and medium pairs and reuse the last pair
                // for the error icon with the not-assessed label, matching the status icons in
                // their rows.
                Cell highImageCell = legend.Cells[3];
                SetEmptyCell(highImageCell);

                Cell highTextCell = legend.Cells[4];
                SetEmptyCell(highTextCell);

                Cell mediumImageCell = legend.Cells[5];
                SetEmptyCell(mediumImageCell);

                Cell mediumTextCell = legend.Cells[6];
                SetEmptyCell(mediumTextCell);

                Cell lowImageCell = legend.Cells[7];
                Image lowImage = lowImageCell.AddImage(imgURLStatusError);
                lowImage.Width = "0.4cm";
                lowImage.Height = "0.4cm";

                Cell lowTextCell = legend.Cells[8];
                lowTextCell.Style = "Normal";
                lowTextCell.AddParagraph(dictResourceStrings["notassessedseveritydisplaytext"]);
            }

            return legendTable;
        }

        /// <summary>
        /// MigraDoc reads a "base64:" prefixed string in place of a file name as inline image data,
        /// so no temporary file is needed.
        /// </summary>
        private static string MigraDocFilenameFromByteArray(byte[] image)
        {
            return "base64:" + Convert.ToBase64String(image);
        }

        private static string LoadImage(System.Drawing.Image img)
        {
            // Convert the image to byte[]
            ImageConverter converter = new ImageConverter();
            // ImageConverter turns the System.Drawing image into its encoded byte form.
            byte[] imageBytes = (byte[])converter.ConvertTo(img, typeof(byte[]));

            // make MigraDoc image string out of byte arrays
            return MigraDocFilenameFromByteArray(imageBytes);
        }

        /// <summary>
        /// Fills a legend cell with the Normal style and an empty paragraph so the pair stays
        /// visibly blank.
        /// </summary>
        private void SetEmptyCell(Cell cell)
        {
            cell.Style = "Normal";
            cell.AddParagraph("");
        }

        /// <summary>
        /// method to generate the table of the reports data.
        /// </summary>
        /// <param name="document"></param>
        void GenerateReportData(Document document)
        {
            
            // The table comes back with its column set and a header row marked as a heading, so
            // MigraDoc repeats that row on each page the table spans.
            Table table = GenerateReportsTable();
            if (reportsResult.Devices != null && reportsResult.Devices.Count > 0)
            {
                foreach (var device in this.reportsResult.Devices)
                {
                    // One row per device, in the order of reportsResult.Devices.
                    Row row = table.AddRow();
                    Cell firstColCell = row.Cells[0];
                    firstColCell.Format.Alignment = ParagraphAlignment.Center;
                    firstColCell.VerticalAlignment = VerticalAlignment.Center;
                    string assessmentStatusImageSrc = this.assessmentStatusColCellRender(device.AssessmentStatus);
                    Image firstColCellImgControl = firstColCell.AddParagraph().AddImage(assessmentStatusImageSrc);
                    firstColCellImgControl.Width = "0.4cm";
                    firstColCellImgControl.Height = "0.4cm";

                    Cell secondColCell = row.Cells[1];
                    Paragraph paragraph = new Paragraph();
                    // With a host name the cell shows it above the IP address in brackets; without
                    // one only the IP address is shown.
                    if (String.IsNullOrEmpty(device.HostName) == false)
                    {
                        paragraph.AddText(device.HostName);
                        paragraph.AddLineBreak();
                        paragraph.AddText("(" + device.IPAddress + ")");
                    }
                    else
                    {
                        paragraph.AddText(device.IPAddress);
                    }
                    secondColCell.Add(paragraph);

                    Cell thirdColCell = row.Cells[2];
                    thirdColCell.AddParagraph(device.Model);

                    // Non-Recommendation reports have a single fourth column whose value depends
                    // on the type: a non-breaking space for Configuration, the recommendation
                    // count for Summary, and the formatted last-changed date for Compliance.
                    if (reportsResult.ReportType != ReportType.Recommendation)
                    {
                        string cellValue = String.Empty;
                        switch (reportsResult.ReportType)
                        {
                            case (ReportType.Configuration):
                                cellValue = "\u00A0";
                                break;
                            case (ReportType.Summary):
                                cellValue = device.NumberRecommendations.ToString();
                                break;
                            case (ReportType.Compliance):
                                cellValue = Util.GetPreferredDateTime(device.LastChangedDate, timeFormat);
                                break;
                        }
                        Cell fourthColCell = row.Cells[3];
                        fourthColCell.Format.Alignment = ParagraphAlignment.Center;
                        fourthColCell.AddParagraph(cellValue);
                    }
                    else if (reportsResult.ReportType == ReportType.Recommendation)
                    {
                        Cell fourthColCell = row.Cells[3];
                        fourthColCell.Elements.Add(this.deviceStatusColCellRender(device.DeviceStatusExtended));

                        Cell fifthColCell = row.Cells[4];
                        fifthColCell.AddParagraph(this.GetConnectivityStatus(device.ConnectivityStatus));

                        Cell sixthColCell = row.Cells[5];
                        sixthColCell.AddParagraph(GetCredentialsColCellRender(device.HasCredentialsSet, device.CredentialStatus));

                        Cell seventhColCell = row.Cells[6];
                        // The key is made from the supported-status enum name plus a fixed suffix,
                        // lower-cased to match the dictionary keys.
                        seventhColCell.AddParagraph(dictResourceStrings[(device.DeviceSupportedStatus.ToString() + "SupportedStatusDisplayText").ToLower()]);
                    }
                }
            }
            else
            {
                // Must equal the column count made by GenerateReportsTable: 3 shared columns plus
                // 1, or plus 4 for Recommendation.
                int numCols = (reportsResult.ReportType == ReportType.Recommendation) ? 7 : 4;

                Row row = table.AddRow();
                Cell firstColCell = row.Cells[0];
                // MergeRight counts the extra columns spanned, so 7 columns give 6 and 4 give 3,
                // making the "no rows" message one full-width cell.
                firstColCell.MergeRight = numCols-1;
                firstColCell.Format.Alignment = ParagraphAlignment.Left;
                firstColCell.Style = "Normal";
                firstColCell.AddParagraph(dictResourceStrings["stringnorowstoshow"]);
            }

            // Adds to the section created in DefineContentSection, after its headers and footers
            // were set.
            document.LastSection.Add(table);
        }

        /// <summary>
        /// Builds the bordered data table and its header row; the column count and the header texts
        /// must match what GenerateReportData writes into each row.
        /// </summary>
        Table GenerateReportsTable()
        {
            Table table = new Table();
            // Column widths total 4 + 5.5 + 5.5 + 4 = 19cm for portrait reports and 4 + 5.5 + 5.5
            // + 5 + 2.5 + 2.5 + 2.2 = 27.2cm for landscape Recommendation reports.
            table.Borders.Width = 0.75;

            Column firstCol = table.AddColumn(Unit.FromCentimeter(4));
            firstCol.Format.Alignment = ParagraphAlignment.Center;

            table.AddColumn(Unit.FromCentimeter(5.5));
            table.AddColumn(Unit.FromCentimeter(5.5));
            if (reportsResult.ReportType != ReportType.Recommendation)
            {
                table.AddColumn(Unit.FromCentimeter(4));
            }
            else
            {
                table.AddColumn(Unit.FromCentimeter(5));
                table.AddColumn(Unit.FromCentimeter(2.5));
                table.AddColumn(Unit.FromCentimeter(2.5));
                table.AddColumn(Unit.FromCentimeter(2.2));
            }

            Row headerRow = table.AddRow();
            // HeadingFormat makes MigraDoc repeat this row at the top of each page the table
            // spans.
            headerRow.HeadingFormat = true;
            headerRow.Shading.Color = Colors.LightGray;

            Cell firstcell1 = headerRow.Cells[0];
            firstcell1.Format.Alignment = ParagraphAlignment.Center;
            firstcell1.AddParagraph(dictResourceStrings["assessmentstatusheadertext"]);
            firstcell1.Style = "NormalBold";

            Cell secondcell2 = headerRow.Cells[1];
            secondcell2.Format.Alignment = ParagraphAlignment.Center;
            secondcell2.Style = "NormalBold";
            secondcell2.AddParagraph(dictResourceStrings["deviceheadertext"]);

            Cell secondcell1 = headerRow.Cells[2];
            secondcell1.Format.Alignment = ParagraphAlignment.Center;
            secondcell1.Style = "NormalBold";
            secondcell1.AddParagraph(dictResourceStrings["devicemodelheadertext"]);

            if (reportsResult.ReportType != ReportType.Recommendation)
            {
                Cell secondcell3 = headerRow.Cells[3];
                secondcell3.Format.Alignment = ParagraphAlignment.Center;
                secondcell3.Style = "NormalBold";

                string cellRenderResourceText = string.Empty;
                // The fourth header text follows the same type switch as the row values in
                // GenerateReportData.
                switch (reportsResult.ReportType)
                {
                    case (ReportType.Configuration):
                        cellRenderResourceText = "detailsheadertext";
                        break;
                    case (ReportType.Summary):
                        cellRenderResourceText = "recommendationsheadertext";
                        break;
                    case (ReportType.Compliance):
                        cellRenderResourceText = "lastremediatedheadertext";
                        break;
                }
                secondcell3.AddParagraph(dictResourceStrings[cellRenderResourceText]);
            }
            else if(reportsResult.ReportType == ReportType.Recommendation)
            {
                Cell secondcell3 = headerRow.Cells[3];
                secondcell3.Format.Alignment = ParagraphAlignment.Center;
                secondcell3.Style = "NormalBold";
                secondcell3.AddParagraph(dictResourceStrings["notassessedreasonheadertext"]);

                secondcell3 = headerRow.Cells[4];
                secondcell3.Format.Alignment = ParagraphAlignment.Center;
                secondcell3.Style = "NormalBold";
                secondcell3.AddParagraph(dictResourceStrings["connectivityheadertext"]);

                secondcell3 = headerRow.Cells[5];
                secondcell3.Format.Alignment = ParagraphAlignment.Center;
                secondcell3.Style = "NormalBold";
                secondcell3.AddParagraph(dictResourceStrings["credentialsheadertext"]);

                secondcell3 = headerRow.Cells[6];
                secondcell3.Format.Alignment = ParagraphAlignment.Center;
                secondcell3.Style = "NormalBold";
                secondcell3.AddParagraph(dictResourceStrings["supportedheadertext"]);
            }
            return table;
        }

        //START : PROVIDE COLUMN LIST
        private string assessmentStatusColCellRender(UIAssessmentStatus assessmentStatus)
        {
            switch (assessmentStatus)
            {
                case UIAssessmentStatus.Error:
                    return this.imgURLStatusError;
                case UIAssessmentStatus.Passed:
                    return this.imgURLStatusPassed;
                case UIAssessmentStatus.LowRisk:
                    return this.imgURLStatusLowRisk;
                case UIAssessmentStatus.MediumRisk:
                    return this.imgURLStatusMediumRisk;
                case UIAssessmentStatus.HighRisk:
                    return this.imgURLStatusHighRisk;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns a small borderless two-column table, an icon beside the status text, which is
        /// nested inside the fourth column cell of a Recommendation row.
        /// </summary>
        private Table deviceStatusColCellRender(UIDeviceStatusExtended uiDeviceStatusExtended)
        {
            // The text key is the lower-cased enum name followed by "connectivitydisplaytext", so
            // each status value needs a matching entry in the display strings.
            string statusText = dictResourceStrings[uiDeviceStatusExtended.ToString().ToLower() + "connectivitydisplaytext"];
            // Create main right table.
            Table connectivityStatusTable = new Table();

            connectivityStatusTable.Borders.Visible = false;

            Column col1 = connectivityStatusTable.AddColumn(Unit.FromCentimeter(0.5));
            Column col2 = connectivityStatusTable.AddColumn(Unit.FromCentimeter(3.5));

            //First Row
            Row row = connectivityStatusTable.AddRow();

            Cell cell = row.Cells[0];
            cell.Format.Alignment = ParagraphAlignment.Center;            
            cell.VerticalAlignment = VerticalAlignment.Center;
            Image cellImgControl = null;
            // Good and NoInfo have their own icons; every other status shows the error icon.
            switch(uiDeviceStatusExtended)
            {
                case UIDeviceStatusExtended.Good:
                    cellImgControl = cell.AddParagraph().AddImage(imgURLDeviceGood);
                    break;
                case UIDeviceStatusExtended.NoInfo:
                    cellImgControl = cell.AddParagraph().AddImage(imgURLDeviceNoInfo);
                    break;
                default:
                    cellImgControl = cell.AddParagraph().AddImage(imgURLDeviceError); 
                    break;
            }
            // cellImgControl is always assigned because the switch has a default branch.
            cellImgControl.Width = "0.4cm";
            cellImgControl.Height = "0.4cm";

            cell = row.Cells[1];
            cell.AddParagraph(statusText);

            return connectivityStatusTable;
        }

        /// <summary>
        /// Matches on the upper-cased enum name: NoInformation, NotReachable and None share the
        /// "none" text, Success has its own, and any other value shows the unknown-error text.
        /// </summary>
        private string GetConnectivityStatus(ConnectivityStatus connectivityStatus)
        {
            string connectivityStatusText = string.Empty;
            switch (connectivityStatus.ToString().ToUpper())
            {
                case "NOINFORMATION":
                case "NOTREACHABLE":
                case "NONE":
                    connectivityStatusText = dictResourceStrings["NoneRemediationDisplayText".ToLower()];
                    break;
                case "SUCCESS":
                    connectivityStatusText = dictResourceStrings["stringSuccessTitle".ToLower()];
                    break;
                default:
                    connectivityStatusText = dictResourceStrings["stringUnknownError".ToLower()];
                    break;
            }
            return connectivityStatusText;
        }

        /// <summary>
        /// Builds "credential source / credential status": the first part says whether credentials
        /// were set or defaults are used, and the second part comes from the credential status.
        /// </summary>
        private string GetCredentialsColCellRender(bool hasCredentials, LSCredentialStatus credentialsStatus)
        {
            string textToRender = string.Empty;

            // Starts from the default-credentials text and replaces it when hasCredentials is
            // true.
            textToRender = dictResourceStrings["stringDefaultCredentials".ToLower()];
            if (hasCredentials==true)
            {
                textToRender = dictResourceStrings["stringSet".ToLower()];
            }

            // Failed uses a fixed key; NotTried and all other values build the key from the enum
            // name, so for example NotTried looks up "notriedcredentialdisplaytext" with the enum
            // name lower-cased.
            switch (credentialsStatus.ToString().ToUpper())
            {
                case "NOTTRIED":
                    textToRender += " / " + dictResourceStrings[(credentialsStatus.ToString() + "CredentialDisplayText").ToLower()];
                    break;
                case "FAILED":
                    // For example, with credentials set and status Failed, the result is the "set"
                    // text, then " / ", then the text for the unsupported-behavior key.
                    textToRender += " / " + dictResourceStrings["failunsupportedbehaviordisplaytext"];
                    break;
                default:
                    textToRender += " / " + dictResourceStrings[(credentialsStatus.ToString() + "CredentialDisplayText").ToLower()];
                    break;
            }
            
            return textToRender;
        }
    }
}
//END : PROVIDE COLUMN LIST
