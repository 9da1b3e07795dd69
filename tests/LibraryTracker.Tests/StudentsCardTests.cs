/*
 * These tests drive the students card: importing from CSV and Excel through temporary files,
 * editing a student through two input dialogs, searching and deleting. Each test checks the form's
 * private "students" list and the bound grid. In both import tests, lines without a usable number
 * are skipped and students are kept in file order.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace LibraryTracker.Tests
{
    public class StudentsCardTests
    {
        static MainForm OpenStudents()
        {
            var form = Ui.Open();
            Ui.Click(form, "Öğrenciler");
            return form;
        }

        [Fact]
        public void ImportsStudentsFromCsvAndExcel()
        {
            using var form = OpenStudents();
            var students = Ui.Shared<Student>(form, "students");
            // " 101" is stored as "101". The one-field line "başlık" is skipped, and the third
            // field "9-A" is ignored.
            Ui.ImportStudents(form, ".csv", path => File.WriteAllLines(path, new[] { "Ayşe Yılmaz, 101", "başlık", "Mehmet Demir,102,9-A" }));
            Ui.ImportStudents(form, ".xlsx", path =>
            {
                using var wb = new XLWorkbook();
                var ws = wb.AddWorksheet("Öğrenciler");
                // The numeric cell 103 ends up as the string "103".
                ws.Cell(1, 1).Value = "Zeynep Kaya"; ws.Cell(1, 2).Value = 103;
                // A row with a name but no number adds no student.
                ws.Cell(2, 1).Value = "Numarasız";
                wb.SaveAs(path);
            });

            Assert.Equal(new[] { ("Ayşe Yılmaz", "101"), ("Mehmet Demir", "102"), ("Zeynep Kaya", "103") },
                students.Select(s => (s.Name, s.Number)));
            // Both imports, one after the other, sum to the three grid rows.
            Assert.Equal(3, Ui.Grid(Ui.Card<StudentsCard>(form)).Rows.Count);
        }

        [Fact]
        public void UpdatesThroughTwoInputBoxesUnlessOneIsCancelled()
        {
            using var form = OpenStudents();
            var students = Ui.Shared<Student>(form, "students");
            Ui.ImportStudents(form, ".csv", path => File.WriteAllLines(path, new[] { "Ayşe Yılmaz,101", "Mehmet Demir,102" }));
            var card = Ui.Card<StudentsCard>(form);

            Ui.Pick(Ui.Grid(card), 1);
            // Update opens a name dialog and then a number dialog, answered in that order.
            Ui.Answering(() => Ui.Click(card, "Güncelle"), Ui.Type("Mehmet Öz"), Ui.Type("202"));
            Assert.Equal(("Mehmet Öz", "202"), (students[1].Name, students[1].Number));

            Ui.Pick(Ui.Grid(card), 0);
            // Cancelling the number leaves the name unchanged too, even though "Ayşe Kaya" was
            // already typed.
            Ui.Answering(() => Ui.Click(card, "Güncelle"), Ui.Type("Ayşe Kaya"), Ui.Cancel);
            Assert.Equal(("Ayşe Yılmaz", "101"), (students[0].Name, students[0].Number));
        }

        [Fact]
        public void SearchesByNameOrNumberAndDeletesTheLastRow()
        {
            using var form = OpenStudents();
            var students = Ui.Shared<Student>(form, "students");
            Ui.ImportStudents(form, ".csv", path => File.WriteAllLines(path, new[] { "Ayşe Yılmaz,101", "Mehmet Demir,102", "Zeynep Kaya,203" }));
            var card = Ui.Card<StudentsCard>(form);
            var grid = Ui.Grid(card);
            var search = Ui.Box(card, "Öğrencilerde Ara...");

            Ui.Pick(grid, 2);
            // "MEHMET" matches "Mehmet Demir", so the name search ignores case.
            search.Text = "MEHMET";
            Assert.Equal("Mehmet Demir", ((Student)Assert.Single(grid.Rows.Cast<DataGridViewRow>()).DataBoundItem).Name);
            // "20" matches only number 203, since 101 and 102 don't contain it.
            search.Text = "20";
            Assert.Equal("Zeynep Kaya", ((Student)Assert.Single(grid.Rows.Cast<DataGridViewRow>()).DataBoundItem).Name);
            // Clearing the search brings back all three rows, so row 2 exists again for the
            // delete.
            search.Text = "";

            Ui.Pick(grid, 2);
            // Delete raises no dialog and removes Zeynep Kaya from both the list and the grid.
            Ui.Click(card, "Sil");
            Assert.Equal(new[] { "Ayşe Yılmaz", "Mehmet Demir" }, students.Select(s => s.Name));
            Assert.Equal(2, grid.Rows.Count);
        }
    }
}
