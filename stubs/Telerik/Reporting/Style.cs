// Stand-in for the commercial report renderer: the look of a report part (its font).
namespace Telerik.Reporting
{
    public class Style
    {
        public Style()
        {
            this.Font = new Drawing.Font();
        }

        public Drawing.Font Font { get; private set; }
    }
}
