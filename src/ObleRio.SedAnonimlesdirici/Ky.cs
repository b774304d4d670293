/*
 * Holds the shared look of the ObleRio windows: colours, fonts, images embedded in the assembly,
 * the version string, a factory for flat buttons and a helper that opens an address in the system
 * browser. Every member is static and is built when Ky is first used, so all forms share the same
 * Font, Image and Icon instances.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace ObleRio
{
    /// <summary>ObleRio dəsti: rənglər, şriftlər, şəkillər və düymələr.</summary>
    public static class Ky
    {
        public static readonly Color Back = Color.FromArgb(245, 246, 248), Dark = Color.FromArgb(33, 37, 41),
            Gray = Color.FromArgb(108, 117, 125), Red = Color.FromArgb(200, 16, 46), Yellow = Color.FromArgb(255, 196, 0);

        public static readonly Font UiFont = new Font("Segoe UI", 9.75f), UiBold = new Font("Segoe UI", 9.75f, FontStyle.Bold),
            TitleFont = new Font("Segoe UI", 16f, FontStyle.Bold), SubFont = new Font("Segoe UI", 9.75f);

        // Şəkillər assembly-yə daxil edilib (Resources qovluğu)
        public static readonly Image Mark = Image.FromStream(Res("mark.png")), Logo = Image.FromStream(Res("logo.png"));
        public static readonly Icon AppIcon = new Icon(Res("app.ico"));

        public static readonly string Version = typeof(Ky).Assembly.GetName().Version.ToString();

        /// <summary>
        /// The name must match the manifest resource name exactly, because these streams are read
        /// during Ky's static initialisation; a missing resource makes the type initializer throw,
        /// and every later use of Ky fails.
        /// </summary>
        static System.IO.Stream Res(string name) { return typeof(Ky).Assembly.GetManifestResourceStream(name); }

        public static Button Btn(string text, bool primary, EventHandler onClick)
        {
            var b = new Button(); b.Text = text; b.AutoSize = true; b.Padding = new Padding(10, 4, 10, 4);
            b.FlatStyle = FlatStyle.Flat; b.Font = UiBold; b.Cursor = Cursors.Hand;
            // Primary buttons get the red fill with white text, others a white face with dark text
            // and a gray border.
            b.BackColor = primary ? Red : Color.White; b.ForeColor = primary ? Color.White : Dark;
            b.FlatAppearance.BorderColor = primary ? Red : Gray;
            b.Click += onClick;
            return b;
        }

        /// <summary>Ünvanı sistemin brauzerinə verir (Mono ünvanı özü açmır, orada xdg-open açır).</summary>
        public static void OpenUrl(string url)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", url); else Process.Start(url);
        }
    }
}
