/*
 * Lends books to students, takes them back and deletes loan records, all on the same books,
 * students and loans lists the other cards use. Lending adds a Loan and marks the book as lent;
 * returning stamps ReturnDate and marks it as on the shelf again; deleting an open loan also puts
 * the book back. After each change UpdateBookCombo rebuilds the book choices from books on the
 * shelf, so a lent book cannot be picked again. Grid rows are coloured by how close the due date
 * is.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace LibraryTracker
{
    public class LoansCard : UserControl
    {
        private DataGridView dgv;
        private Button btnGiveBook, btnReturnBook, btnDeleteLoan;
        private ComboBox cmbStudent, cmbBook;
        private DateTimePicker dtLoan, dtDue;

        private List<Loan> loans;
        private List<Book> books;
        private List<Student> students;

        public LoansCard(List<Book> books, List<Student> students, List<Loan> loans)
        {
            this.books = books;
            this.students = students;
            this.loans = loans;
            // A card of its own currency managers, so its combos do not follow the positions an
            // earlier loans card left on the shared lists.
            BindingContext = new BindingContext();

            dgv = new DataGridView { Dock = DockStyle.Bottom, Height = 200, ReadOnly = true, AutoGenerateColumns = true };
            // Bound to the shared list directly, so after items are added or removed it must be
            // rebound to show them.
            dgv.DataSource = loans;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.MultiSelect = false;
            dgv.RowPrePaint += Dgv_RowPrePaint;

            btnGiveBook = new Button { Text = "Kitap Ver", Dock = DockStyle.Top, Height = 30 };
            btnReturnBook = new Button { Text = "Teslim Al", Dock = DockStyle.Top, Height = 30 };
            btnDeleteLoan = new Button { Text = "Kaydı Sil", Dock = DockStyle.Top, Height = 30 };
            btnDeleteLoan.Click += BtnDeleteLoan_Click;

            cmbStudent = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbBook = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            dtLoan = new DateTimePicker { Dock = DockStyle.Top, Value = DateTime.Now };
            // The due date defaults to fifteen days after the loan date.
            dtDue = new DateTimePicker { Dock = DockStyle.Top, Value = DateTime.Now.AddDays(15) };
            // Bound directly to the shared students list, showing each student's Name.
            cmbStudent.DataSource = students;
            cmbStudent.DisplayMember = "Name";

            UpdateBookCombo();

            btnGiveBook.Click += BtnGiveBook_Click;
            btnReturnBook.Click += BtnReturnBook_Click;

            // Dock layout handles controls from the last added to the first, so this reversed
            // order stacks student, book, loan date, due date and then the three buttons from the
            // top down.
            Controls.Add(dgv);
            Controls.Add(btnDeleteLoan);
            Controls.Add(btnReturnBook);
            Controls.Add(btnGiveBook);
            Controls.Add(dtDue);
            Controls.Add(dtLoan);
            Controls.Add(cmbBook);
            Controls.Add(cmbStudent);
        }

        private void BtnGiveBook_Click(object sender, EventArgs e)
        {
            // If no student exists or no book is on the shelf, the click does nothing and shows no
            // message.
            if (cmbStudent.SelectedItem is Student student && cmbBook.SelectedItem is Book book)
            {
                loans.Add(new Loan
                {
                    Student = student,
                    Book = book,
                    LoanDate = dtLoan.Value,
                    DueDate = dtDue.Value,
                    ReturnDate = null
                });
                // Changing the status removes the book from the choices when UpdateBookCombo runs
                // below.
                book.Status = "Ödünçte";
                // Clearing the source first forces the grid to pick up the new loan; assigning the
                // same list again would not.
                dgv.DataSource = null;
                dgv.DataSource = loans;
                UpdateBookCombo();
                MessageBox.Show($"{student.Name} adlı öğrenciye '{book.Title}' kitabı verildi.");
            }
        }

        private void BtnReturnBook_Click(object sender, EventArgs e)
        {
            // Needs a current row holding an open loan; the one message below covers both no
            // selection and an already returned loan.
            if (dgv.CurrentRow?.DataBoundItem is Loan loan && loan.ReturnDate == null)
            {
                loan.ReturnDate = DateTime.Now;
                loan.Book.Status = "Rafta";
                // Only a repaint is needed here, because the loan object changed in place and the
                // row count stayed the same.
                dgv.Refresh();
                UpdateBookCombo();
                MessageBox.Show($"'{loan.Book.Title}' kitabı {loan.Student.Name} tarafından teslim edildi.");
            }
            else
            {
                MessageBox.Show("Teslim edilecek bir ödünç seçin veya kitap zaten teslim edilmiş.");
            }
        }

        private void BtnDeleteLoan_Click(object sender, EventArgs e)
        {
            if (dgv.CurrentRow?.DataBoundItem is Loan loan)
            {
                loans.Remove(loan);
                // A returned loan's book is already on the shelf, so only an open loan changes its
                // book's status.
                if (loan.ReturnDate == null) loan.Book.Status = "Rafta";
                // A fresh BindingContext drops the old currency manager, whose position can point
                // past the end of the shrunk list.
                dgv.BindingContext = new BindingContext();
                dgv.DataSource = null;
                dgv.DataSource = loans;
                UpdateBookCombo();
            }
        }

        private void UpdateBookCombo()
        {
            // FindAll builds a new list on each call; with statuses on the shelf, lent, on the
            // shelf it holds the first and third books.
            var availableBooks = books.FindAll(b => b.Status == "Rafta");
            cmbBook.DataSource = null;
            cmbBook.DataSource = availableBooks;
            cmbBook.DisplayMember = "Title";
        }

        private void Dgv_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            var row = dgv.Rows[e.RowIndex];
            if (row.DataBoundItem is Loan loan)
            {
                // Open loans past their due date are pink; open loans due within three days are
                // yellow, for example 2.5 days left gives 2.5 <= 3. The overdue test comes first,
                // so a negative remainder never turns yellow, and returned loans stay white.
                if (loan.ReturnDate == null && loan.DueDate < DateTime.Now)
                    row.DefaultCellStyle.BackColor = Color.LightPink;
                else if (loan.ReturnDate == null && (loan.DueDate - DateTime.Now).TotalDays <= 3)
                    row.DefaultCellStyle.BackColor = Color.LightYellow;
                else
                    row.DefaultCellStyle.BackColor = Color.White;
            }
        }
    }
}
