/*
 * These tests drive the books card of a shown MainForm through the Ui helpers. They check the
 * results in two places: the form's private "books" list, read by reflection, and the grid bound
 * to it. Each test opens its own form. OpenWithThreeBooks builds the shared starting state: two
 * books left at status index 0 and a third, the last row, added at index 1. The tests cover adding
 * with input checks, editing and deleting through a picked row, search and row colours.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LibraryTracker.Tests
{
    public class BooksCardTests
    {
        /// <summary>
        /// Two books on the shelf and a lent third one, the last row.
        /// </summary>
        static MainForm OpenWithThreeBooks()
        {
            // The form is not disposed here; each caller wraps it in a using declaration.
            var form = Ui.Open();
            Ui.AddBook(form, "Dune", "Frank Herbert", "1965");
            Ui.AddBook(form, "Sefiller", "Victor Hugo", "1862");
            // Status index 1 is the only one not left at the default 0, which makes this the lent
            // book that later tests expect in row 2.
            Ui.AddBook(form, "Nutuk", "Atatürk", "1927", 1);
            return form;
        }

        [Fact]
        public void AddsBooksAndRefusesAnEmptyFieldOrAYearThatIsNoNumber()
        {
            using var form = Ui.Open();
            var books = Ui.Shared<Book>(form, "books");
            Ui.AddBook(form, "Dune", "Frank Herbert", "1965");

            var book = Assert.Single(books);
            // The year text "1965" is stored as the int 1965, and the default status index 0 gives
            // "Rafta".
            Assert.Equal(("Dune", "Frank Herbert", 1965, "Rafta"), (book.Title, book.Author, book.Year, book.Status));
            // Assert.Same requires the grid row to be bound to the very object held in the shared
            // list.
            Assert.Same(book, Ui.Grid(Ui.Card<BooksCard>(form)).Rows[0].DataBoundItem);

            // An author of one space counts as empty. Answering needs exactly one modal dialog,
            // closed with OK, or the test fails.
            Ui.Answering(() => Ui.AddBook(form, "Nutuk", " ", "1927"), Ui.Ok);
            Ui.Answering(() => Ui.AddBook(form, "Nutuk", "Atatürk", "19x9"), Ui.Ok);
            Assert.Single(books);
        }

        [Fact]
        public void PicksARowUpdatesItAndDeletesTheLastRow()
        {
            using var form = OpenWithThreeBooks();
            var books = Ui.Shared<Book>(form, "books");
            var card = Ui.Card<BooksCard>(form);
            var grid = Ui.Grid(card);

            // Picking the lent row fills the edit boxes and shows its status, "Ödünçte", in the
            // single status combo.
            Ui.Pick(grid, 2);
            Assert.Equal(("Nutuk", "Atatürk", "1927", "Ödünçte"),
                (Ui.Box(card, "Kitap Adı").Text, Ui.Box(card, "Yazar").Text, Ui.Box(card, "Yayın Yılı").Text, card.Controls.OfType<ComboBox>().Single().Text));

            Ui.Pick(grid, 1);
            Ui.Box(card, "Kitap Adı").Text = "Les Misérables";
            Ui.Box(card, "Yayın Yılı").Text = "1863";
            // Update writes into the picked object at index 1 in place, so the list keeps its
            // order and count.
            Ui.Click(card, "Güncelle");
            Assert.Equal(("Les Misérables", 1863), (books[1].Title, books[1].Year));

            Ui.Pick(grid, 2);
            Ui.Click(card, "Sil");
            Assert.Equal(new[] { "Dune", "Les Misérables" }, books.Select(b => b.Title));
            // The grid drops to two rows straight after the delete, without any further refresh.
            Assert.Equal(2, grid.Rows.Count);
        }

        [Fact]
        public void SearchesByTitleOrAuthorInAnyCaseAndColoursLentBooks()
        {
            using var form = OpenWithThreeBooks();
            var card = Ui.Card<BooksCard>(form);
            var grid = Ui.Grid(card);
            // The row colours are read only after a repaint.
            grid.Refresh();
            // Only the lent book's row is MistyRose; both on-shelf rows stay White.
            Assert.Equal(new[] { Color.White, Color.White, Color.MistyRose },
                grid.Rows.Cast<DataGridViewRow>().Select(r => r.DefaultCellStyle.BackColor));

            Ui.Pick(grid, 2);
            // "DUNE" still finds "Dune", so the title match ignores case. Row 2 was current before
            // this filter hid it.
            Ui.Box(card, "Kitaplarda Ara...").Text = "DUNE";
            Assert.Equal("Dune", ((Book)Assert.Single(grid.Rows.Cast<DataGridViewRow>()).DataBoundItem).Title);
            // "hugo" matches no title, only the author "Victor Hugo".
            Ui.Box(card, "Kitaplarda Ara...").Text = "hugo";
            Assert.Equal("Sefiller", ((Book)Assert.Single(grid.Rows.Cast<DataGridViewRow>()).DataBoundItem).Title);
            // Searching filters only the grid; the shared list still holds all three books.
            Assert.Equal(3, Ui.Shared<Book>(form, "books").Count);
        }
    }
}
