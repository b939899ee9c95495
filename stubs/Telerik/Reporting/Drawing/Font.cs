// Stand-in for the commercial report renderer: the font of a report part. A family the PDF font
// resolver cannot find is drawn in the resolver's default font.
namespace Telerik.Reporting.Drawing
{
    public class Font
    {
        public Font()
        {
            this.Name = "Microsoft Sans Serif";
            this.Size = 10;
        }

        public string Name { get; set; }

        /// <summary>
        /// Size in points.
        /// </summary>
        public double Size { get; set; }

        public bool Bold { get; set; }
    }
}
