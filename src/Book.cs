/*
 * A plain book record; its Status text decides loan availability and row colour.
 */
namespace LibraryTracker
{
    public class Book
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public int Year { get; set; }
        public string Status { get; set; }

        public override string ToString() => Title;
    }
}
