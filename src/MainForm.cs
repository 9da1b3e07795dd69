/*
 * The main window swaps one card at a time into the content panel, chosen by the side menu
 * buttons. The form owns the books, students and loans lists and hands them to every new card, so
 * the data survives switching between cards. The settings card reports theme changes through
 * ThemeChanged, and ApplyTheme recolours the form, its menu and the current card. Program starts
 * the form on an STA thread.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace LibraryTracker
{
    public class MainForm : Form
    {
        MenuStrip menuStrip;
        Panel panelMenu;
        Panel panelContent;
        Button btnStudents, btnBooks, btnLoans;
        List<Book> books = new List<Book>();
        List<Student> students = new List<Student>();
        List<Loan> loans = new List<Loan>();
        float currentFontSize = 10f; 
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            InitializeComponent();

            btnStudents.Click += (s, e) => ShowCard("students");
            btnBooks.Click += (s, e) => ShowCard("books");
            btnLoans.Click += (s, e) => ShowCard("loans");

            // Added after InitializeComponent, 50 pixels below the loans button, in the same step
            // as the other menu buttons.
            Button btnSettings = new Button { Text = "Ayarlar", Top = 170, Left = 10, Width = 160, Height = 40 };
            btnSettings.Click += (s, e) => ShowCard("settings");
            panelMenu.Controls.Add(btnSettings);

            // The books card is shown when the window opens.
            ShowCard("books");
        }

        /// <summary>
        /// Clearing and creating a new card each time means cards keep no state beyond the shared
        /// lists; an unknown name leaves the panel empty. The old card is disposed, not only
        /// removed, so its window handles are released.
        /// </summary>
        void ShowCard(string card)
        {
            for (int i = panelContent.Controls.Count - 1; i >= 0; i--) panelContent.Controls[i].Dispose();
            panelContent.Controls.Clear();
            UserControl uc = null;

            switch (card)
            {
                case "students": uc = new StudentsCard(students); break;
                case "books": uc = new BooksCard(books); break;
                case "loans": uc = new LoansCard(books, students, loans); break;
                case "settings":
                    var sc = new SettingsCard();
                    sc.ThemeChanged += ApplyTheme; // Tema event'i burasında yakalanıyor
                    uc = sc;
                    break;
            }

            if (uc != null)
            {
                uc.Dock = DockStyle.Fill;
                panelContent.Controls.Add(uc);
            }
        }

        void ApplyTheme(Color backColor, Color accentColor, float fontSize)
        {
            this.BackColor = backColor;
            panelMenu.BackColor = accentColor;
            panelContent.BackColor = backColor;
            menuStrip.BackColor = accentColor;
            currentFontSize = fontSize;

            foreach (Control c in panelMenu.Controls)
            {
                if (c is Button btn)
                {
                    btn.BackColor = accentColor;
                    // Text colour follows the background, not the accent: a background with
                    // brightness below 0.5 gets white text, otherwise black.
                    btn.ForeColor = backColor.GetBrightness() < 0.5 ? Color.White : Color.Black;
                    btn.Font = new Font(btn.Font.FontFamily, fontSize);
                }
            }

            // Only the card itself is set here; its child controls that do not set their own font
            // or colour take these from it.
            foreach (Control c in panelContent.Controls)
            {
                c.BackColor = backColor;
                c.Font = new Font(c.Font.FontFamily, fontSize);
            }
        }

        void InitializeComponent()
        {
            menuStrip = new MenuStrip();
            panelMenu = new Panel();
            panelContent = new Panel();
            btnStudents = new Button();
            btnBooks = new Button();
            btnLoans = new Button();

            menuStrip.Location = new Point(0, 0);
            menuStrip.Size = new Size(900, 24);
            menuStrip.TabIndex = 0;
            menuStrip.Text = "menuStrip";

            panelMenu.Location = new Point(0, 24);
            panelMenu.Size = new Size(180, 576);
            panelMenu.BackColor = Color.LightGray;
            panelMenu.TabIndex = 1;

            btnStudents.Text = "Öğrenciler";
            btnStudents.Location = new Point(10, 20);
            btnStudents.Size = new Size(160, 40);

            btnBooks.Text = "Kitaplar";
            btnBooks.Location = new Point(10, 70);
            btnBooks.Size = new Size(160, 40);

            btnLoans.Text = "Ödünç İşlemleri";
            btnLoans.Location = new Point(10, 120);
            btnLoans.Size = new Size(160, 40);

            panelMenu.Controls.Add(btnStudents);
            panelMenu.Controls.Add(btnBooks);
            panelMenu.Controls.Add(btnLoans);

            panelContent.Location = new Point(180, 24);
            panelContent.Size = new Size(720, 576);
            panelContent.BackColor = Color.WhiteSmoke;
            panelContent.TabIndex = 2;

            ClientSize = new Size(900, 600);
            Controls.Add(menuStrip);
            Controls.Add(panelMenu);
            Controls.Add(panelContent);
            MainMenuStrip = menuStrip;
            Text = "Kütüphane Takip";
        }
    }

    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for features such as the clipboard and
        /// drag-and-drop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before the first window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
