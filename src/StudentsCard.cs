/*
 * Shows a searchable, read-only grid of students with import, edit and delete. The students list
 * comes from the constructor and is edited in place, so the caller's list sees every addition,
 * edit and removal. The grid is bound to filteredStudents, a separate list that ApplyFilter
 * rebuilds from students after each search keystroke, import, update or delete. Handlers change
 * students and then call ApplyFilter, never editing the filtered list directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using Microsoft.VisualBasic;

namespace LibraryTracker
{
    public class StudentsCard : UserControl
    {
        private DataGridView dgv;
        private Button btnImport;
        private Button btnUpdate;
        private Button btnDelete;
        private TextBox txtSearch;
        private List<Student> students;
        private List<Student> filteredStudents;

        public StudentsCard(List<Student> students)
        {
            this.students = students;
            // A copy, so clearing it in ApplyFilter never empties the master list.
            this.filteredStudents = new List<Student>(students);

            dgv = new DataGridView { Dock = DockStyle.Bottom, ReadOnly = true, AutoGenerateColumns = true, Height = 200 };
            dgv.DataSource = filteredStudents;

            txtSearch = new TextBox { PlaceholderText = "Öğrencilerde Ara...", Top = 10, Left = 250, Width = 200 };
            txtSearch.TextChanged += TxtSearch_TextChanged;

            btnImport = new Button { Text = "E-okuldan Öğrenci Ekle (CSV/Excel)", Top = 10, Left = 10, Width = 220 };
            btnImport.Click += BtnImport_Click;

            btnUpdate = new Button { Text = "Güncelle", Top = 50, Left = 10, Width = 100 };
            btnUpdate.Click += BtnUpdate_Click;

            btnDelete = new Button { Text = "Sil", Top = 50, Left = 120, Width = 100 };
            btnDelete.Click += BtnDelete_Click;

            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Single full-row selection makes CurrentRow the one student that Update and Delete
            // act on.
            dgv.MultiSelect = false;
            dgv.CellClick += Dgv_CellClick;

            Controls.Add(btnImport);
            Controls.Add(btnUpdate);
            Controls.Add(btnDelete);
            Controls.Add(txtSearch);
            Controls.Add(dgv);
        }

        private void BtnUpdate_Click(object? sender, EventArgs e)
        {
            if (dgv.CurrentRow?.DataBoundItem is Student s)
            {
                // InputBox returns an empty string on Cancel, and both prompts are shown before
                // either answer is checked.
                string yeniIsim = Microsoft.VisualBasic.Interaction.InputBox("Yeni isim girin:", "Öğrenci Güncelle", s.Name);
                string yeniNo = Microsoft.VisualBasic.Interaction.InputBox("Yeni numara girin:", "Öğrenci Güncelle", s.Number);

                // A cancelled or blank answer to either prompt leaves the student unchanged.
                if (!string.IsNullOrWhiteSpace(yeniIsim) && !string.IsNullOrWhiteSpace(yeniNo))
                {
                    s.Name = yeniIsim;
                    s.Number = yeniNo;
                    // Refiltering rebinds the grid so the edited values show, and drops the
                    // student if it no longer matches the search.
                    ApplyFilter();
                    dgv.ClearSelection();
                }
            }
        }

        private void BtnDelete_Click(object? sender, EventArgs e)
        {
            if (dgv.CurrentRow?.DataBoundItem is Student s)
            {
                // Removed from the master list; ApplyFilter then rebuilds the grid's list without
                // it.
                students.Remove(s);
                ApplyFilter();
                dgv.ClearSelection();
            }
        }

        private void Dgv_CellClick(object? sender, DataGridViewCellEventArgs e)
        {
        }

        private void BtnImport_Click(object? sender, EventArgs e)
        {
            using OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "CSV veya Excel Dosyası (*.csv;*.xlsx)|*.csv;*.xlsx";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The extension decides the parser; any other chosen file adds nothing yet
                    // still reaches the success message.
                    if (dlg.FileName.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
                    {
                        var lines = File.ReadAllLines(dlg.FileName);
                        foreach (var line in lines)
                        {
                            // Plain comma split without quote handling: the first two fields
                            // become name and number, later ones are ignored, and lines with fewer
                            // than two are skipped.
                            var parts = line.Split(',');
                            if (parts.Length < 2) continue;
                            // Rows are appended with no duplicate check, so importing a file twice
                            // adds each student again.
                            students.Add(new Student { Name = parts[0].Trim(), Number = parts[1].Trim() });
                        }
                    }
                    else if (dlg.FileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                    {
                        using var wb = new XLWorkbook(dlg.FileName);
                        // Only the first worksheet is read, with column A as name and column B as
                        // number.
                        var ws = wb.Worksheet(1);
                        foreach (var row in ws.RowsUsed())
                        {
                            var name = row.Cell(1).GetString().Trim();
                            var number = row.Cell(2).GetString().Trim();
                            // Unlike the CSV path, rows with an empty name or number are skipped.
                            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(number))
                                students.Add(new Student { Name = name, Number = number });
                        }
                    }
                    ApplyFilter();
                    MessageBox.Show("Öğrenciler başarıyla eklendi.");
                }
                catch
                {
                    MessageBox.Show("Dosya okunamadı veya format hatalı.");
                }
            }
        }

        private void TxtSearch_TextChanged(object? sender, EventArgs e)
        {
            ApplyFilter();
        }

        private void ApplyFilter()
        {
            // Lowercasing both sides gives a case-insensitive substring match; an empty search
            // matches every student, since Contains("") is true.
            var search = txtSearch.Text.ToLower();
            filteredStudents.Clear();
            foreach (var student in students)
            {
                if (student.Name.ToLower().Contains(search) || (student.Number != null && student.Number.ToLower().Contains(search)))
                    filteredStudents.Add(student);
            }
            // Clearing DataSource first makes the grid rebind, since setting it to the same list
            // object again would not refresh the rows; a fresh BindingContext drops the old
            // currency manager, whose position can point past the end of the shrunk list.
            dgv.BindingContext = new BindingContext();
            dgv.DataSource = null;
            dgv.DataSource = filteredStudents;
        }
    }
}
