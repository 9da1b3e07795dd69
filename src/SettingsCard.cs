/*
 * Turns a chosen theme and font size into a background color, accent color and size, and passes
 * them to ThemeChanged subscribers when Apply is pressed; picking a theme only toggles the accent
 * button. customAccent, set from the color dialog, colors only the custom theme. Save and Load
 * copy theme, size and accent through the user-scoped Settings store, and Load only refills the
 * controls without raising the event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ClosedXML.Excel;
using LibraryTracker.Properties;
using Microsoft.VisualBasic;

namespace LibraryTracker
{
    public class SettingsCard : UserControl
    {
        private ComboBox cmbTheme;
        private ComboBox cmbLanguage;
        private Button btnApply;
        private Button btnSaveDefault;
        private Button btnLoadDefault;
        private Label lblFont;
        private NumericUpDown numFontSize;
        private ColorDialog colorDialog;
        private Button btnAccentColor;
        /// <summary>
        /// Raised by Apply with background, accent and font size, in that order.
        /// </summary>
        public event Action<Color, Color, float>? ThemeChanged;
        /// <summary>
        /// Starts as the light theme's accent, so the custom theme matches it until a color is
        /// picked.
        /// </summary>
        private Color customAccent = Color.LightGray;

        public SettingsCard()
        {
            cmbTheme = new ComboBox { Top = 20, Left = 20, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            // These exact Turkish strings are matched in BtnApply_Click and
            // CmbTheme_SelectedIndexChanged and stored as the saved theme, so renaming an item
            // breaks all three.
            cmbTheme.Items.AddRange(new object[] { "Açık Tema", "Koyu Tema", "Mavi Tema", "Yeşil Tema", "Pembe Tema", "Turuncu Tema", "Özel Renk", "Sistem Teması" });
            cmbTheme.SelectedIndex = 0;
            cmbTheme.SelectedIndexChanged += CmbTheme_SelectedIndexChanged;

            cmbLanguage = new ComboBox { Top = 20, Left = 240, Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbLanguage.Items.AddRange(new object[] { "Türkçe", "English" });
            cmbLanguage.SelectedIndex = 0;
            cmbLanguage.SelectedIndexChanged += CmbLanguage_SelectedIndexChanged;

            btnApply = new Button { Text = "Uygula", Top = 60, Left = 20, Width = 200 };
            btnApply.Click += BtnApply_Click;

            btnAccentColor = new Button { Text = "Aksan Rengi Seç", Top = 100, Left = 20, Width = 200, Visible = false };
            btnAccentColor.Click += BtnAccentColor_Click;

            lblFont = new Label { Text = "Yazı Boyutu:", Top = 140, Left = 20, Width = 100 };
            // The range 8 to 24 is also what BtnLoadDefault_Click checks a saved size against.
            numFontSize = new NumericUpDown { Top = 140, Left = 130, Width = 90, Minimum = 8, Maximum = 24, Value = 10 };

            btnSaveDefault = new Button { Text = "Varsayılanı Kaydet", Top = 180, Left = 20, Width = 120 };
            btnSaveDefault.Click += BtnSaveDefault_Click;

            btnLoadDefault = new Button { Text = "Varsayılanı Yükle", Top = 180, Left = 160, Width = 120 };
            btnLoadDefault.Click += BtnLoadDefault_Click;

            colorDialog = new ColorDialog();

            Controls.Add(cmbTheme);
            Controls.Add(cmbLanguage);
            Controls.Add(btnApply);
            Controls.Add(btnAccentColor);
            Controls.Add(lblFont);
            Controls.Add(numFontSize);
            Controls.Add(btnSaveDefault);
            Controls.Add(btnLoadDefault);
        }

        private void BtnApply_Click(object? sender, EventArgs e)
        {
            // These defaults stay if the selected text matches no case.
            Color bg = Color.White, accent = Color.LightGray;
            switch (cmbTheme.SelectedItem.ToString())
            {
                case "Açık Tema": bg = Color.White; accent = Color.LightGray; break;
                case "Koyu Tema": bg = Color.FromArgb(40, 40, 40); accent = Color.FromArgb(60, 60, 60); break;
                case "Mavi Tema": bg = Color.LightBlue; accent = Color.DodgerBlue; break;
                case "Yeşil Tema": bg = Color.Honeydew; accent = Color.SeaGreen; break;
                case "Pembe Tema": bg = Color.MistyRose; accent = Color.DeepPink; break;
                case "Turuncu Tema": bg = Color.Moccasin; accent = Color.OrangeRed; break;
                // The custom theme keeps a white background and uses whatever the dialog last
                // returned, or light gray if nothing was picked.
                case "Özel Renk": bg = Color.White; accent = customAccent; break;
                case "Sistem Teması":
                    // Follows the Windows app light/dark choice, with the same colors as the dark
                    // or light theme.
                    if (SystemThemeIsDark())
                    {
                        bg = Color.FromArgb(40, 40, 40);
                        accent = Color.FromArgb(60, 60, 60);
                    }
                    else
                    {
                        bg = Color.White;
                        accent = Color.LightGray;
                    }
                    break;
            }
            float fontSize = (float)numFontSize.Value;
            ThemeChanged?.Invoke(bg, accent, fontSize);
        }

        /// <summary>
        /// Index 0 is Turkish. Only button and label captions change, while theme item names stay
        /// Turkish because other handlers compare against them.
        /// </summary>
        private void CmbLanguage_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (cmbLanguage.SelectedIndex == 0)
            {
                btnApply.Text = "Uygula";
                btnAccentColor.Text = "Aksan Rengi Seç";
                btnSaveDefault.Text = "Varsayılanı Kaydet";
                btnLoadDefault.Text = "Varsayılanı Yükle";
                lblFont.Text = "Yazı Boyutu:";
            }
            else
            {
                btnApply.Text = "Apply";
                btnAccentColor.Text = "Choose Accent Color";
                btnSaveDefault.Text = "Save Default";
                btnLoadDefault.Text = "Load Default";
                lblFont.Text = "Font Size:";
            }
        }

        /// <summary>
        /// Reads the per-user AppsUseLightTheme value, where 0 means dark mode. A missing key, a
        /// non-integer value or any registry exception gives false, falling back to light.
        /// </summary>
        private bool SystemThemeIsDark()
        {
            try
            {
                using var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize");
                if (key != null)
                {
                    var val = key.GetValue("AppsUseLightTheme");
                    if (val != null && val is int v)
                        return v == 0;
                }
            }
            catch { }
            return false;
        }

        private void CmbTheme_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Only the custom theme uses customAccent, so the picker is shown just for it.
            btnAccentColor.Visible = cmbTheme.SelectedItem.ToString() == "Özel Renk";
        }

        private void BtnAccentColor_Click(object? sender, EventArgs e)
        {
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                customAccent = colorDialog.Color;
            }
        }

        private void BtnSaveDefault_Click(object? sender, EventArgs e)
        {
            Settings.Default.Theme = cmbTheme.SelectedItem.ToString();
            Settings.Default.FontSize = (float)numFontSize.Value;
            // The accent is saved whatever theme is chosen; ToArgb packs alpha, red, green and
            // blue into one int.
            Settings.Default.AccentColorArgb = customAccent.ToArgb();
            Settings.Default.Save();
            MessageBox.Show("Varsayılan tema kaydedildi.");
        }

        private void BtnLoadDefault_Click(object? sender, EventArgs e)
        {
            string? theme = Settings.Default.Theme;
            float fontSize = Settings.Default.FontSize;
            int accentArgb = Settings.Default.AccentColorArgb;
            // An empty theme, the setting's default, leaves the current selection. A change of
            // selection fires CmbTheme_SelectedIndexChanged, so the accent button follows.
            if (!string.IsNullOrEmpty(theme))
                cmbTheme.SelectedItem = theme;
            // Values outside 8 to 24 would make NumericUpDown throw, so they are ignored; the
            // default 10 passes.
            if ((decimal)fontSize >= numFontSize.Minimum && (decimal)fontSize <= numFontSize.Maximum)
                numFontSize.Value = (decimal)fontSize;
            // 0 is the setting's default and counts as nothing saved, so the current accent stays.
            if (accentArgb != 0)
                customAccent = Color.FromArgb(accentArgb);
        }
    }
}
