/*
 * Moving between cards disposes the old card, while the books and students held by MainForm
 * survive. A freshly built card then shows them again.
 */
using System.IO;
using Xunit;

namespace LibraryTracker.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void SwitchingCardsKeepsTheSharedLists()
        {
            using var form = Ui.Open();
            Ui.AddBook(form, "Dune", "Frank Herbert", "1965");
            var booksCard = Ui.Card<BooksCard>(form);
            Ui.Click(form, "Öğrenciler");
            // IsDisposed proves the books card is thrown away, not just hidden.
            Assert.True(booksCard.IsDisposed);
            Ui.ImportStudents(form, ".csv", path => File.WriteAllLines(path, new[] { "Ayşe Yılmaz,101" }));

            Ui.Click(form, "Kitaplar");
            Assert.Equal("Dune", ((Book)Ui.Grid(Ui.Card<BooksCard>(form)).Rows[0].DataBoundItem).Title);
            Ui.Click(form, "Öğrenciler");
            Assert.Equal("Ayşe Yılmaz", ((Student)Ui.Grid(Ui.Card<StudentsCard>(form)).Rows[0].DataBoundItem).Name);
        }
    }
}
