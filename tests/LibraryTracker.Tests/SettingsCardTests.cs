/*
 * These tests cover the settings card, where the first combo picks the theme, the second picks the
 * language, and a single NumericUpDown sets the font size. Apply subscribes to ThemeChanged,
 * clicks "Uygula" and returns the last background, accent and size raised. The tests check those
 * values, how MainForm recolours its menu, the relabelling on a language change, and saving and
 * loading a default.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LibraryTracker.Tests
{
    public class SettingsCardTests
    {
        static SettingsCard OpenSettings(MainForm form)
        {
            Ui.Click(form, "Ayarlar");
            return Ui.Card<SettingsCard>(form);
        }

        static ComboBox Theme(SettingsCard card) => card.Controls.OfType<ComboBox>().First();
        static NumericUpDown FontSize(SettingsCard card) => card.Controls.OfType<NumericUpDown>().Single();

        static (Color, Color, float) Apply(SettingsCard card)
        {
            (Color, Color, float) raised = default;
            // If the event never fires, Apply returns the default tuple: empty colours and size 0.
            card.ThemeChanged += (bg, accent, size) => raised = (bg, accent, size);
            Ui.Click(card, "Uygula");
            return raised;
        }

        [Fact]
        public void AppliesTheChosenThemeAndMainFormRecoloursItsMenu()
        {
            using var form = Ui.Open();
            var card = OpenSettings(form);
            var menuButton = Ui.All(form).OfType<Button>().First(b => b.Text == "Kitaplar");

            Theme(card).SelectedItem = "Mavi Tema";
            FontSize(card).Value = 12;
            // "Mavi Tema" at size 12 raises a LightBlue background, a DodgerBlue accent and 12f.
            Assert.Equal((Color.LightBlue, Color.DodgerBlue, 12f), Apply(card));
            // The menu strip and the menu button's parent take the accent, while the button text
            // is Black at size 12.
            Assert.Equal((Color.DodgerBlue, Color.DodgerBlue, Color.Black, 12f),
                (form.MainMenuStrip.BackColor, menuButton.Parent.BackColor, menuButton.ForeColor, menuButton.Font.Size));

            Theme(card).SelectedItem = "Koyu Tema";
            Apply(card);
            // The dark theme gives menu buttons a 60,60,60 background with White text, and the
            // card itself 40,40,40.
            Assert.Equal((Color.FromArgb(60, 60, 60), Color.White), (menuButton.BackColor, menuButton.ForeColor));
            Assert.Equal(Color.FromArgb(40, 40, 40), card.BackColor);
        }

        [Fact]
        public void TheLanguageComboRelabelsTheCard()
        {
            using var form = Ui.Open();
            var card = OpenSettings(form);
            var language = card.Controls.OfType<ComboBox>().ElementAt(1);

            language.SelectedIndex = 1;
            // Index 1 switches to English. The expected order is the order of the card's buttons
            // and labels in Controls.
            Assert.Equal(new[] { "Apply", "Choose Accent Color", "Font Size:", "Save Default", "Load Default" },
                card.Controls.OfType<Control>().Where(c => c is Button || c is Label).Select(c => c.Text));
            language.SelectedIndex = 0;
            Assert.Equal(new[] { "Uygula", "Aksan Rengi Seç", "Yazı Boyutu:", "Varsayılanı Kaydet", "Varsayılanı Yükle" },
                card.Controls.OfType<Control>().Where(c => c is Button || c is Label).Select(c => c.Text));
        }

        [Fact]
        public void LoadingTheSavedDefaultBringsBackThemeFontSizeAndAccent()
        {
            using var form = Ui.Open();
            var card = OpenSettings(form);
            Theme(card).SelectedItem = "Özel Renk";
            // The colour dialog opens on black and is accepted as it is.
            Ui.Answering(() => Ui.Click(card, "Aksan Rengi Seç"), Ui.Ok);
            FontSize(card).Value = 14;
            Ui.Answering(() => Ui.Click(card, "Varsayılanı Kaydet"), Ui.Ok);

            // Opening "Ayarlar" again builds a new settings card, so nothing carries over in
            // memory.
            card = OpenSettings(form);
            // Before loading, the new card's accent is LightGray, not the saved black, so opening
            // does not apply the saved default.
            Assert.Equal(Color.LightGray, Apply(card).Item2);
            Ui.Click(card, "Varsayılanı Yükle");
            Assert.Equal(("Özel Renk", 14m), (Theme(card).Text, FontSize(card).Value));
            // The colours are compared by ToArgb because Color equality also compares names. A
            // loaded colour with the value of Color.Black would not equal the named Color.Black.
            Assert.Equal(Color.Black.ToArgb(), Apply(card).Item2.ToArgb());
        }
    }
}
