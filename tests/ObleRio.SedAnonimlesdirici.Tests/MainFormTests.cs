/*
 * UI tests that drive the real forms: one masks and restores text through the buttons, one checks
 * that the About dialog's site button reaches the browser through xdg-open, and one runs the built
 * program under Mono to save screenshots of both windows. Controls are found by type and caption,
 * so the tests depend on button texts and on the order controls are added.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObleRio.Anon;
using Xunit;

namespace ObleRio.SedAnonimlesdirici.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Depth-first walk in Controls order that yields matches and still descends into them; the
        /// indexed TextBox access below relies on this order following the order MainForm adds its
        /// panels.
        /// </summary>
        static IEnumerable<T> All<T>(Control c) where T : Control
        {
            foreach (Control x in c.Controls)
            {
                if (x is T t) yield return t;
                foreach (var y in All<T>(x)) yield return y;
            }
        }

        [Fact]
        public void MaskThenRestoreTheAnswer()
        {
            using (var f = new MainForm())
            {
                f.Show();
                var box = All<TextBox>(f).ToList();   // orijinal, anonim, cədvəl, AI cavabı, bərpa
                // Telephone is unticked, so the number must survive masking and the status counts
                // only the name and e-mail.
                All<CheckBox>(f).Single(c => c.Text == "Telefon").Checked = false;
                box[0].Text = "Aynur Həsənova (aynur@example.com, 050 123 45 67) ödəyəcək.";
                All<Button>(f).Single(b => b.Text == "Anonimləşdir").PerformClick();
                Assert.Equal("[AD_01] ([EPOCT_01], 050 123 45 67) ödəyəcək.", box[1].Text);
                Assert.Equal("[AD_01]  →  Aynur Həsənova\r\n[EPOCT_01]  →  aynur@example.com\r\n", box[2].Text);
                Assert.Equal("2 dəyər əvəz olundu", f.Status);

                box[3].Text = "Hörmətli [AD_01], cavabı [EPOCT_01] ünvanına göndərdik.";
                All<Button>(f).Single(b => b.Text == "Bərpa et").PerformClick();
                Assert.Equal("Hörmətli Aynur Həsənova, cavabı aynur@example.com ünvanına göndərdik.", box[4].Text);
            }
        }

        [Fact]
        public void SiteButtonHandsTheAddressToTheBrowser()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), browser = Path.Combine(dir, "browser"), got = Path.Combine(dir, "url");
            Directory.CreateDirectory(dir);
            // The script writes a temporary file and renames it, so the polling loop never reads a
            // half-written file; echo's newline is why the expected text ends in a line break.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > " + got + ".tmp && mv " + got + ".tmp " + got + "\n");
            Process.Start("chmod", "+x " + browser).WaitForExit();
            System.Environment.SetEnvironmentVariable("BROWSER", browser);   // xdg-open ünvanı bu brauzerə verir
            using (var ab = new KyAbout("a", "b", "c"))
            {
                ab.Show();
                All<Button>(ab).Single(b => b.Text == "sayt.example saytına keç").PerformClick();
            }
            // Polls for up to 100 × 100 ms, about ten seconds, because OpenUrl does not wait for
            // the process it starts.
            for (int i = 0; i < 100 && !File.Exists(got); i++) System.Threading.Thread.Sleep(100);
            Assert.Equal("https://sayt.example\n", File.ReadAllText(got));
        }

        // Proqram README-dəki kimi başladılır: mono ... --kyshot=FAYL.png [--kyabout]
        [Fact]
        public void ShotOfTheWindowAndOfTheAboutDialog()
        {
            string dir = System.AppDomain.CurrentDomain.BaseDirectory;
            // Finds the built program by swapping the test project path for the source project
            // path, so both must share the same output layout beneath them.
            string exe = Path.Combine(dir.Replace(Path.Combine("tests", "ObleRio.SedAnonimlesdirici.Tests"), Path.Combine("src", "ObleRio.SedAnonimlesdirici")), "ObleRio.SedAnonimlesdirici.exe");
            using (var main = new Bitmap(Shot(exe, "")))
                Assert.Equal(new Size(1200, 780), main.Size);
            using (var about = new Bitmap(Shot(exe, " --kyabout")))
                Assert.True(about.Width < 1200 && about.Height < 780, about.Size.ToString());
        }

        static string Shot(string exe, string more)
        {
            string png = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            // Quotes the executable and the shot argument so paths with spaces survive; any extra
            // flag arrives in more with its own leading space.
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" \"--kyshot=" + png + "\"" + more); psi.UseShellExecute = false;
            using (var p = Process.Start(psi))
                if (!p.WaitForExit(60000)) { p.Kill(); Assert.Fail("--kyshot özü bağlanmadı"); }
            Assert.True(File.Exists(png), exe);
            return png;
        }
    }
}
