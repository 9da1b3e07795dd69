/*
 * These tests lend and take back books through the loans card, then check the shared "loans" and
 * "books" lists, the book combo and the grid. OpenLoans adds three on-shelf books, then imports
 * three students while the students card is shown. Lend sets the student combo by index and the
 * book combo by title, sets the due date relative to now, and answers the one dialog that lending
 * raises. Rows appear in lending order, which the colour test relies on.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LibraryTracker.Tests
{
    public class LoansCardTests
    {
        /// <summary>
        /// Opens the loans card once while there are no students, then again after three books and
        /// three students are added, so the new card's student combo must not follow the old one's.
        /// </summary>
        static MainForm OpenLoans()
        {
            var form = Ui.Open();
            Ui.AddBook(form, "Dune", "Frank Herbert", "1965");
            Ui.AddBook(form, "Sefiller", "Victor Hugo", "1862");
            Ui.AddBook(form, "Nutuk", "Atatürk", "1927");
            Ui.Click(form, "Ödünç İşlemleri");
            Ui.Click(form, "Öğrenciler");
            // The students come in file order, so student combo index 0, 1 and 2 mean Ayşe Yılmaz,
            // Mehmet Demir and Zeynep Kaya.
            Ui.ImportStudents(form, ".csv", path => File.WriteAllLines(path, new[] { "Ayşe Yılmaz,101", "Mehmet Demir,102", "Zeynep Kaya,103" }));
            Ui.Click(form, "Ödünç İşlemleri");
            return form;
        }

        // The card's direct children: combos and pickers are added book before student, due before loan date.
        static ComboBox Combo(LoansCard card, int i) => card.Controls.OfType<ComboBox>().ElementAt(i);

        static void Lend(LoansCard card, int student, string title, int dueInDays = 15)
        {
            Combo(card, 1).SelectedIndex = student;
            // The book combo holds Book objects. Single throws when the title isn't offered, for
            // example when that book is already lent.
            Combo(card, 0).SelectedItem = Combo(card, 0).Items.Cast<Book>().Single(b => b.Title == title);
            // Per the comment above, the first picker is the due date. A negative dueInDays gives
            // a date that has already passed.
            card.Controls.OfType<DateTimePicker>().First().Value = DateTime.Now.AddDays(dueInDays);
            Ui.Answering(() => Ui.Click(card, "Kitap Ver"), Ui.Ok);
        }

        [Fact]
        public void LendsAnOnShelfBookAndTakesItBackOnce()
        {
            using var form = OpenLoans();
            var card = Ui.Card<LoansCard>(form);
            var books = Ui.Shared<Book>(form, "books");
            Lend(card, 2, "Sefiller");

            var loan = Assert.Single(Ui.Shared<Loan>(form, "loans"));
            Assert.Equal(("Zeynep Kaya", "Ödünçte"), (loan.Student.Name, books[1].Status));
            // Once Sefiller is lent, it leaves the book combo and only the on-shelf books remain.
            Assert.Equal(new[] { "Dune", "Nutuk" }, Combo(card, 0).Items.Cast<Book>().Select(b => b.Title));
            var row = Ui.Grid(card).Rows[0];
            // The Book and Student cells display the title and the name rather than the objects
            // themselves.
            Assert.Equal(("Sefiller", "Zeynep Kaya"), ((string)row.Cells["Book"].FormattedValue, (string)row.Cells["Student"].FormattedValue));

            Ui.Pick(Ui.Grid(card), 0);
            Ui.Answering(() => Ui.Click(card, "Teslim Al"), Ui.Ok);
            Assert.Equal("Rafta", books[1].Status);
            var returned = loan.ReturnDate;
            Assert.NotNull(returned);

            // The status is put back to "Ödünçte" by hand, so a second return on the already
            // returned loan can be seen to change nothing.
            books[1].Status = "Ödünçte";
            Ui.Answering(() => Ui.Click(card, "Teslim Al"), Ui.Ok);
            // The second return still shows one dialog, but it leaves ReturnDate and the book's
            // status as they were.
            Assert.Equal((returned, "Ödünçte"), (loan.ReturnDate, books[1].Status));
        }

        [Fact]
        public void DeletingAnOpenLoanFreesItsBook()
        {
            using var form = OpenLoans();
            var card = Ui.Card<LoansCard>(form);
            Lend(card, 0, "Dune");
            Lend(card, 1, "Nutuk");

            // Row 1 is the Nutuk loan. Its delete raises no dialog, since it isn't wrapped in
            // Answering.
            Ui.Pick(Ui.Grid(card), 1);
            Ui.Click(card, "Kaydı Sil");
            Assert.Equal("Dune", Assert.Single(Ui.Shared<Loan>(form, "loans")).Book.Title);
            // Index 2 of the books list is Nutuk, which is back to "Rafta" after its open loan is
            // deleted.
            Assert.Equal("Rafta", Ui.Shared<Book>(form, "books")[2].Status);
            Assert.Contains("Nutuk", Combo(card, 0).Items.Cast<Book>().Select(b => b.Title));
        }

        [Fact]
        public void ColoursOverdueAndDueSoonLoans()
        {
            using var form = OpenLoans();
            var card = Ui.Card<LoansCard>(form);
            // A due date one day in the past should mark the loan as overdue.
            Lend(card, 0, "Dune", -1);
            Lend(card, 1, "Sefiller", 2);
            Lend(card, 2, "Nutuk");
            var grid = Ui.Grid(card);
            grid.Refresh();
            // The overdue loan is LightPink, the loan due in 2 days is LightYellow, and the one
            // due in 15 days stays White.
            Assert.Equal(new[] { Color.LightPink, Color.LightYellow, Color.White },
                grid.Rows.Cast<DataGridViewRow>().Select(r => r.DefaultCellStyle.BackColor));
        }
    }
}
