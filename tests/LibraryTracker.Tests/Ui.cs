using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LibraryTracker.Tests
{
    /// <summary>
    /// Drives MainForm as a user does: finds controls by type and text, clicks buttons and answers
    /// the modal dialogs, which under Mono are ordinary Forms, from a timer tick.
    /// </summary>
    static class Ui
    {
        public static MainForm Open()
        {
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static List<T> Shared<T>(MainForm form, string field) =>
            (List<T>)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        public static IEnumerable<Control> All(Control root) =>
            root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        public static T Card<T>(MainForm form) where T : UserControl => All(form).OfType<T>().Single();

        public static void Click(Control root, string text) =>
            All(root).OfType<Button>().First(b => b.Text == text).PerformClick();

        public static TextBox Box(Control card, string hint) =>
            All(card).OfType<TextBox>().Single(t => t.PlaceholderText == hint);

        public static DataGridView Grid(Control card) => All(card).OfType<DataGridView>().Single();

        /// <summary>
        /// Adds a book through the books card, which must be the one shown.
        /// </summary>
        public static void AddBook(MainForm form, string title, string author, string year, int status = 0)
        {
            var card = Card<BooksCard>(form);
            Box(card, "Kitap Adı").Text = title;
            Box(card, "Yazar").Text = author;
            Box(card, "Yayın Yılı").Text = year;
            All(card).OfType<ComboBox>().Single().SelectedIndex = status;
            Click(card, "Kitap Ekle");
        }

        /// <summary>
        /// Imports a file that write makes at a temporary path with the given extension, through the
        /// students card, which must be the one shown.
        /// </summary>
        public static void ImportStudents(MainForm form, string extension, Action<string> write)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + extension);
            write(path);
            Answering(() => Click(Card<StudentsCard>(form), "E-okuldan Öğrenci Ekle (CSV/Excel)"), File(path), Ok);
            System.IO.File.Delete(path);
        }

        /// <summary>
        /// Makes the row current and raises CellClick, as a mouse click on its first cell does.
        /// </summary>
        public static void Pick(DataGridView grid, int row)
        {
            grid.CurrentCell = grid.Rows[row].Cells[0];
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, row) });
        }

        /// <summary>
        /// Runs the action while answering, in order, each modal dialog it opens; fails when a
        /// dialog was expected and none came, or one came that no answer was given for.
        /// </summary>
        public static void Answering(Action act, params Action<Form>[] answers)
        {
            var queue = new Queue<Action<Form>>(answers);
            var answered = new HashSet<Form>();
            int unexpected = 0;
            using var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !answered.Contains(f));
                if (dialog == null) return;
                answered.Add(dialog);
                if (queue.Count > 0) queue.Dequeue()(dialog);
                else { unexpected++; Ok(dialog); }
            };
            timer.Start();
            act();
            timer.Stop();
            Assert.Empty(queue);
            Assert.Equal(0, unexpected);
        }

        public static void Ok(Form dialog) =>
            (dialog.AcceptButton as Button ?? dialog.Controls.OfType<Button>().First(b => b.Text == "OK")).PerformClick();

        public static Action<Form> Type(string text) => dialog =>
        {
            dialog.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text = text;
            Ok(dialog);
        };

        public static void Cancel(Form dialog) => dialog.Controls.OfType<Button>().First(b => b.Text == "Cancel").PerformClick();

        /// <summary>
        /// Answers the open file dialog: the path goes into its file name box, the editable combo.
        /// </summary>
        public static Action<Form> File(string path) => dialog =>
        {
            dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Ok(dialog);
        };
    }
}
