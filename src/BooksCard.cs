/*
 * Lets the user add, edit, delete and search books in a list that other cards also use. The grid
 * never shows the shared list itself but filteredBooks, which ApplyFilter rebuilds from it by
 * title or author match. Each change handler edits the shared list or a book in it, then calls
 * ApplyFilter so the grid catches up. Clicking a row copies that book into the entry fields, and
 * Update and Delete act on the grid's current row. Rows of lent books are painted pink.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace LibraryTracker
{
    public class BooksCard : UserControl
    {
        private DataGridView dgv;
        private TextBox txtTitle, txtAuthor, txtYear, txtSearch;
        private ComboBox cmbStatus;
        private Button btnAdd, btnUpdate, btnDelete;
        /// <summary>
        /// The list passed in by the caller, so additions and removals here are seen by every other
        /// card holding it.
        /// </summary>
        private List<Book> books;
        /// <summary>
        /// Holds only the subset matching the search box; it is cleared and refilled in place,
        /// never replaced.
        /// </summary>
        private List<Book> filteredBooks;

        public BooksCard(List<Book> books)
        {
            this.books = books;
            // A copy, not the same list, so clearing it in ApplyFilter leaves the shared books
            // untouched; with no search text it starts out showing every book.
            filteredBooks = new List<Book>(books);

            dgv = new DataGridView
            {
                Dock = DockStyle.Bottom,
                ReadOnly = true,
                AutoGenerateColumns = true,
                Height = 200
            };
            dgv.DataSource = filteredBooks;

            txtSearch = new TextBox { PlaceholderText = "Kitaplarda Ara...", Top = 10, Left = 200, Width = 200 };
            txtSearch.TextChanged += TxtSearch_TextChanged;

            txtTitle = new TextBox { PlaceholderText = "Kitap Adı", Top = 10, Left = 10, Width = 150 };
            txtAuthor = new TextBox { PlaceholderText = "Yazar", Top = 40, Left = 10, Width = 150 };
            txtYear = new TextBox { PlaceholderText = "Yayın Yılı", Top = 70, Left = 10, Width = 150 };
            cmbStatus = new ComboBox { Top = 100, Left = 10, Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbStatus.Items.AddRange(new string[] { "Rafta", "Ödünçte" });
            // Starting at index 0 keeps SelectedItem non-null, so the ToString calls in the add
            // and update handlers have a value.
            cmbStatus.SelectedIndex = 0;

            btnAdd = new Button { Text = "Kitap Ekle", Top = 130, Left = 10, Width = 90 };
            btnAdd.Click += BtnAdd_Click;

            btnUpdate = new Button { Text = "Güncelle", Top = 130, Left = 110, Width = 90 };
            btnUpdate.Click += BtnUpdate_Click;

            btnDelete = new Button { Text = "Sil", Top = 130, Left = 210, Width = 90 };
            btnDelete.Click += BtnDelete_Click;

            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.MultiSelect = false;
            dgv.CellClick += Dgv_CellClick;
            dgv.RowPrePaint += Dgv_RowPrePaint;

            Controls.Add(txtSearch);
            Controls.Add(txtTitle);
            Controls.Add(txtAuthor);
            Controls.Add(txtYear);
            Controls.Add(cmbStatus);
            Controls.Add(btnAdd);
            Controls.Add(btnUpdate);
            Controls.Add(btnDelete);
            Controls.Add(dgv);
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            // Checks emptiness first and parsing second, so a blank year gets the fill-in message
            // rather than the number message.
            if (string.IsNullOrWhiteSpace(txtTitle.Text) || string.IsNullOrWhiteSpace(txtAuthor.Text) || string.IsNullOrWhiteSpace(txtYear.Text))
            {
                MessageBox.Show("Lütfen tüm alanları doldurun.");
                return;
            }
            // Any whole number passes, for example "-300" or "99999"; "19a5" is rejected.
            if (!int.TryParse(txtYear.Text, out int year))
            {
                MessageBox.Show("Yayın yılı sayı olmalı.");
                return;
            }
            var book = new Book { Title = txtTitle.Text, Author = txtAuthor.Text, Year = year, Status = cmbStatus.SelectedItem.ToString() };
            books.Add(book);
            ApplyFilter();
            // The status box goes back to its first entry, the same state as a fresh card.
            txtTitle.Text = ""; txtAuthor.Text = ""; txtYear.Text = ""; cmbStatus.SelectedIndex = 0;
            dgv.ClearSelection();
        }

        private void BtnUpdate_Click(object sender, EventArgs e)
        {
            // Nothing happens if no row is current; the book is the object in the shared list, so
            // editing it changes that list directly.
            if (dgv.CurrentRow?.DataBoundItem is Book book)
            {
                if (string.IsNullOrWhiteSpace(txtTitle.Text) || string.IsNullOrWhiteSpace(txtAuthor.Text) || string.IsNullOrWhiteSpace(txtYear.Text))
                {
                    MessageBox.Show("Lütfen tüm alanları doldurun.");
                    return;
                }
                if (!int.TryParse(txtYear.Text, out int year))
                {
                    MessageBox.Show("Yayın yılı sayı olmalı.");
                    return;
                }
                book.Title = txtTitle.Text;
                book.Author = txtAuthor.Text;
                book.Year = year;
                book.Status = cmbStatus.SelectedItem.ToString();
                // The edited book may no longer match the search text, in which case it drops out
                // of the grid here.
                ApplyFilter();
                dgv.ClearSelection();
            }
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            if (dgv.CurrentRow?.DataBoundItem is Book book)
            {
                // Book does not override Equals, so this removes that exact object from the shared
                // list.
                books.Remove(book);
                ApplyFilter();
                txtTitle.Text = ""; txtAuthor.Text = ""; txtYear.Text = ""; cmbStatus.SelectedIndex = 0;
                dgv.ClearSelection();
            }
        }

        private void Dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is a click on the column header, which has no bound book.
            if (e.RowIndex >= 0 && dgv.Rows[e.RowIndex].DataBoundItem is Book book)
            {
                txtTitle.Text = book.Title;
                txtAuthor.Text = book.Author;
                txtYear.Text = book.Year.ToString();
                cmbStatus.SelectedItem = book.Status;
            }
        }

        private void Dgv_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            var row = dgv.Rows[e.RowIndex];
            // The colour is stored on the row's style and persists, so a book put back on the
            // shelf needs the explicit white branch.
            if (row.DataBoundItem is Book book)
            {
                if (book.Status == "Ödünçte")
                    row.DefaultCellStyle.BackColor = Color.MistyRose;
                else
                    row.DefaultCellStyle.BackColor = Color.White;
            }
        }

        private void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            ApplyFilter();
        }

        private void ApplyFilter()
        {
            // Lower-casing both sides makes the match case-insensitive; an empty search matches
            // every book, because every string contains "". Searching "ali" finds an author
            // "Sabahattin Ali".
            string searchText = txtSearch.Text.ToLower();
            filteredBooks.Clear();
            foreach (var b in books)
            {
                if (b.Title.ToLower().Contains(searchText) || b.Author.ToLower().Contains(searchText))
                    filteredBooks.Add(b);
            }
            // Resetting to null first forces the grid to rebind, since reassigning the same list
            // instance would not refresh the rows; a fresh BindingContext drops the old currency
            // manager, whose position can point past the end of the shrunk list.
            dgv.BindingContext = new BindingContext();
            dgv.DataSource = null; 
            dgv.DataSource = filteredBooks; 
        }
    }
}
