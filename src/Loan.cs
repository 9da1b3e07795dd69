/*
 * Records one book lent to one student; a null ReturnDate marks the loan as still open.
 */
using System;

namespace LibraryTracker
{
    public class Loan
    {
        public Book Book { get; set; }
        public Student Student { get; set; }
        public DateTime LoanDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime? ReturnDate { get; set; }
    }
}
