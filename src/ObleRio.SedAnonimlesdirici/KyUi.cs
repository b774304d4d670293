/*
 * Builds the shared main window frame: a white header with an icon, title, subtitle and a
 * right-aligned button strip, then a two-colour stripe, a dark status bar, and a padded Body panel
 * that subclasses fill. The about dialog opens from the header icon, the header button or F1.
 * KyAbout builds that dialog as an auto-sized layout of logo, wrapped text and buttons. A
 * command-line screenshot mode waits for the window to settle and lets subclasses prepare it
 * through PrepareShotAsync or PrepareShot. It then captures ShotTarget (a dialog shown through
 * ShowCentered) or the window itself, writes a PNG and exits the application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObleRio
{
    /// <summary>Başlıqlar, ObleRio izi və aşağı zolaqla ümumi çərçivə.</summary>
    public class KyForm : Form
    {
        /// <summary>
        /// Content area for derived forms. It fills the space left between the header, the stripe
        /// and the status bar.
        /// </summary>
        protected readonly Panel Body;
        /// <summary>
        /// Derived forms can add their own buttons here, next to the about button. The panel docks
        /// right and grows with its contents.
        /// </summary>
        protected readonly FlowLayoutPanel HeaderButtons;
        readonly Label _status;
        readonly string _title, _subtitle, _aboutText;

        /// <summary>
        /// Used only in screenshot mode, to read the window's on-screen rectangle instead of
        /// Form.Bounds.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("dwmapi.dll", EntryPoint = "DwmGetWindowAttribute")]
        static extern int DwmGetWindowAttribute(IntPtr hwnd, int attr, out RECT rect, int size);
        /// <summary>
        /// Field order must stay L, T, R, B, because the native call fills the struct in sequential
        /// layout.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        struct RECT { public int L, T, R, B; }

        public KyForm(string title, string subtitle, string aboutText)
        {
            _title = title; _subtitle = subtitle; _aboutText = aboutText;
            // The window caption adds a fixed suffix to the given title. The header shows the
            // title unchanged.
            Text = title + " – ObleRio"; Icon = Ky.AppIcon; Font = Ky.UiFont; BackColor = Ky.Back;
            AutoScaleMode = AutoScaleMode.Dpi;
            StartPosition = FormStartPosition.CenterScreen;
            MinimumSize = new Size(900, 600); Size = new Size(1200, 780);

            // Başlıq zolağı
            var header = new Panel(); header.Dock = DockStyle.Top; header.Height = 68; header.BackColor = Color.White;
            var icon = new PictureBox(); icon.Image = Ky.Mark; icon.SizeMode = PictureBoxSizeMode.Zoom;
            icon.Size = new Size(48, 48); icon.Location = new Point(14, 10); icon.Cursor = Cursors.Hand;
            // Clicking the header icon opens the modal about dialog, as the header button and F1
            // do.
            icon.Click += (s, e) => ShowAbout();
            var t = new Label(); t.Text = title; t.Font = Ky.TitleFont; t.ForeColor = Ky.Dark;
            t.AutoSize = true; t.Location = new Point(70, 9);
            var sub = new Label(); sub.Text = subtitle; sub.Font = Ky.SubFont; sub.ForeColor = Ky.Gray;
            sub.AutoSize = true; sub.Location = new Point(72, 40);
            // HeaderButtons is added to the header first, so it docks at the right edge. The icon
            // and labels stay at fixed positions to its left.
            HeaderButtons = new FlowLayoutPanel(); HeaderButtons.Dock = DockStyle.Right;
            HeaderButtons.AutoSize = true; HeaderButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            HeaderButtons.WrapContents = false; HeaderButtons.Padding = new Padding(0, 18, 12, 0);
            HeaderButtons.BackColor = Color.White;
            HeaderButtons.Controls.Add(Ky.Btn("ObleRio haqqında", false, (s, e) => ShowAbout()));
            header.Controls.AddRange(new Control[] { HeaderButtons, icon, t, sub });

            var stripe = new Panel(); stripe.Dock = DockStyle.Top; stripe.Height = 4;
            stripe.Paint += (s, e) =>
            {
                // The first 62% of the width is red and the rest is yellow. A width of 1000 gives
                // 620 red pixels and 380 yellow.
                int wr = stripe.Width * 62 / 100;
                using (var br = new SolidBrush(Ky.Red)) e.Graphics.FillRectangle(br, 0, 0, wr, 4);
                using (var br = new SolidBrush(Ky.Yellow)) e.Graphics.FillRectangle(br, wr, 0, stripe.Width - wr, 4);
            };
            // The split depends on the current width, so the stripe is repainted whenever its size
            // changes.
            stripe.Resize += (s, e) => stripe.Invalidate();

            // Statusbar
            var bar = new Panel(); bar.Dock = DockStyle.Bottom; bar.Height = 28; bar.BackColor = Ky.Dark;
            _status = new Label(); _status.Dock = DockStyle.Fill; _status.ForeColor = Color.White;
            _status.TextAlign = ContentAlignment.MiddleLeft; _status.Padding = new Padding(10, 0, 0, 0);
            _status.Text = "Hazırdır";
            var site = new LinkLabel(); site.Dock = DockStyle.Right; site.AutoSize = true;
            site.TextAlign = ContentAlignment.MiddleRight;
            site.Padding = new Padding(0, 6, 10, 0);
            site.Text = "ObleRio · 1C proqramlaşdırma və təhsil mərkəzi · sayt.example";
            site.LinkColor = Ky.Yellow; site.ActiveLinkColor = Color.White;
            site.LinkBehavior = LinkBehavior.HoverUnderline;
            // The link area starts at text length minus the address length, so only the trailing
            // address can be clicked.
            site.LinkArea = new LinkArea(site.Text.Length - "sayt.example".Length, "sayt.example".Length);
            site.LinkClicked += (s, e) => Ky.OpenUrl("https://sayt.example");
            bar.Controls.Add(_status); bar.Controls.Add(site);

            Body = new Panel(); Body.Dock = DockStyle.Fill; Body.Padding = new Padding(12); Body.BackColor = Ky.Back;
            // Body is added first so that docking lays it out last: the bar takes the bottom, the
            // header and then the stripe take the top, and Body fills what remains.
            Controls.Add(Body); Controls.Add(stripe); Controls.Add(header); Controls.Add(bar);

            // KeyPreview lets the form see F1 even when a child control has focus. Setting Handled
            // stops the key from reaching that control.
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.F1) { ShowAbout(); e.Handled = true; } };

            // Yoxlama üçün ekran şəkli (.exe-də --kyshot=yol, --kyabout)
            string shot = Array.Find(Environment.GetCommandLineArgs(), a => a.StartsWith("--kyshot="));
            // Screenshot mode is active only when an argument starts with the prefix. Without one,
            // no Shown handler is attached.
            if (shot != null)
            {
                bool about = Array.Exists(Environment.GetCommandLineArgs(), a => a == "--kyabout");
                // The delays give layout and painting time to finish. Exceptions from preparation
                // are swallowed, so the capture still happens.
                Shown += async (s, e) =>
                {
                    await System.Threading.Tasks.Task.Delay(1500);
                    try { await PrepareShotAsync(); } catch { }
                    await System.Threading.Tasks.Task.Delay(1500);
                    // Uses the last dialog shown through ShowCentered, or this window when there
                    // is none. With the about flag, the about dialog is captured instead.
                    Form target = ShotTarget ?? this;
                    if (about)
                    {
                        var ab = new KyAbout(_title, _subtitle, _aboutText);
                        ab.StartPosition = FormStartPosition.CenterParent;
                        ab.Show(this); target = ab;
                        await System.Threading.Tasks.Task.Delay(800);
                    }
                    // CopyFromScreen copies whatever pixels are on screen, so the target is raised
                    // to the top, activated and painted before the capture.
                    target.TopMost = true; target.Activate(); target.Refresh();
                    await System.Threading.Tasks.Task.Delay(600);
                    Rectangle bounds = target.Bounds;
                    RECT rect;
                    // If the native call returns zero, its rectangle replaces Bounds. Otherwise
                    // the plain form bounds are kept.
                    if (DwmGetWindowAttribute(target.Handle, 9, out rect, System.Runtime.InteropServices.Marshal.SizeOf(typeof(RECT))) == 0)
                        bounds = Rectangle.FromLTRB(rect.L, rect.T, rect.R, rect.B);
                    using (var bmp = new Bitmap(bounds.Width, bounds.Height))
                    {
                        using (var gx = Graphics.FromImage(bmp)) gx.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                        // Substring(9) strips the nine-character prefix, leaving the output path.
                        // The application exits right after the PNG is saved.
                        bmp.Save(shot.Substring(9), System.Drawing.Imaging.ImageFormat.Png);
                    }
                    Application.Exit();
                };
            }
        }

        /// <summary>Ekran şəkli çəkilməzdən əvvəl pəncərəni hazırlayır (yoxlama).</summary>
        protected virtual void PrepareShot() { }

        /// <summary>
        /// The default calls the synchronous PrepareShot. Derived forms can override either method,
        /// or this one when they need to await work.
        /// </summary>
        protected virtual System.Threading.Tasks.Task PrepareShotAsync()
        {
            PrepareShot();
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>Dialoqu valideyn pəncərəsinin mərkəzinə yerləşdirir.</summary>
        protected void ShowCentered(Form f)
        {
            // Showing the dialog first gives it its final size. It is then centred: with Left 100,
            // Width 1200 and a dialog width of 400, x = 100 + (1200 − 400) / 2 = 500.
            f.StartPosition = FormStartPosition.Manual;
            f.Show(this);
            f.Location = new Point(Left + (Width - f.Width) / 2, Top + (Height - f.Height) / 2);
            // The dialog is shown modeless and recorded as the screenshot target, so it is
            // captured instead of the main window.
            ShotTarget = f;   // şəkil yoxlamasında həmin dialoqdan alınsın
        }
        protected Form ShotTarget;

        /// <summary>
        /// Refresh repaints the label at once, so a status set just before long work on the UI
        /// thread becomes visible.
        /// </summary>
        public string Status { get { return _status.Text; } set { _status.Text = value; _status.Refresh(); } }

        public void ShowAbout()
        {
            // The dialog is modal to this window and is disposed when it closes.
            using (var ab = new KyAbout(_title, _subtitle, _aboutText))
                ab.ShowDialog(this);
        }
    }

    /// <summary>ObleRio haqqında — loqolar böyük görsənsin deyə böyük icmal dialoqu.</summary>
    public class KyAbout : Form
    {
        /// <summary>
        /// The dialog sizes itself to its content: a logo next to a stacked text column, a stripe,
        /// fixed paragraphs and a button row.
        /// </summary>
        public KyAbout(string app, string subtitle, string aboutApp)
        {
            // Labels auto-size but are capped at the given width. A maximum height of 0 leaves
            // height unlimited, so long text wraps instead of widening the dialog.
            Label L(string text, Font font, Color color, int width, Padding margin)
            {
                var l = new Label(); l.Text = text; l.Font = font; l.ForeColor = color;
                l.AutoSize = true; l.MaximumSize = new Size(width, 0); l.Margin = margin;
                return l;
            }

            Text = "ObleRio haqqında"; Icon = Ky.AppIcon; Font = Ky.UiFont;
            BackColor = Color.White; FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false; ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; Padding = new Padding(20);

            var main = new TableLayoutPanel();
            main.ColumnCount = 1; main.AutoSize = true; main.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            main.Location = new Point(20, 20);

            var row = new TableLayoutPanel();
            row.ColumnCount = 2; row.AutoSize = true; row.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            row.Margin = new Padding(0);
            var logo = new PictureBox(); logo.Image = Ky.Logo; logo.SizeMode = PictureBoxSizeMode.Zoom;
            logo.Size = new Size(200, 200); logo.Margin = new Padding(0, 0, 16, 0);
            var txt = new FlowLayoutPanel(); txt.FlowDirection = FlowDirection.TopDown;
            txt.AutoSize = true; txt.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txt.WrapContents = false; txt.Margin = new Padding(0);
            txt.Controls.Add(L(app, Ky.TitleFont, Ky.Dark, 424, new Padding(0, 4, 0, 2)));
            txt.Controls.Add(L("Versiya " + Ky.Version + " · pulsuz tətbiq", Ky.SubFont, Ky.Gray, 424, new Padding(2, 0, 0, 10)));
            txt.Controls.Add(L(aboutApp, Ky.UiFont, Ky.Dark, 424, new Padding(2, 0, 0, 0)));
            row.Controls.Add(logo, 0, 0);
            row.Controls.Add(txt, 1, 0);
            main.Controls.Add(row);

            // The separator uses the same 62% red and yellow split as the main window stripe.
            var sep = new Panel(); sep.Size = new Size(640, 3); sep.Margin = new Padding(0, 14, 0, 10);
            sep.Paint += (s, e) =>
            {
                e.Graphics.FillRectangle(new SolidBrush(Ky.Red), 0, 0, sep.Width * 62 / 100, 3);
                e.Graphics.FillRectangle(new SolidBrush(Ky.Yellow), sep.Width * 62 / 100, 0, sep.Width, 3);
            };
            main.Controls.Add(sep);

            main.Controls.Add(L("ObleRio – 1C proqramlaşdırma və təhsil mərkəzi", Ky.UiBold, Ky.Red, 640, new Padding(0, 0, 0, 6)));
            main.Controls.Add(L("ObleRio Bakıda fəaliyyət göstərən komandadır: 1C proqramlaşdırma, sistem inteqrasiyası, n8n əsaslı biznes avtomatlaşdırması və 1C təlimləri (fərdi və korporativ kurslar) üzrə xidmət göstərir.",
                Ky.UiFont, Ky.Dark, 640, new Padding(0, 0, 0, 8)));
            main.Controls.Add(L("sayt.example saytında pulsuz 1C emalları, onlayn alətlər (əmək haqqı, kredit, ƏDV kalkulyatorları, QR Studio), 1C xətaları kataloqu, kurs proqramı və məqalələr var. Bu tətbiq ObleRio tərəfindən pulsuz paylanır.",
                Ky.UiFont, Ky.Dark, 640, new Padding(0, 0, 0, 8)));
            main.Controls.Add(L("Sayt: sayt.example   ·   Telefon: +994 00 000 00 00", Ky.UiFont, Ky.Gray, 640, new Padding(0, 0, 0, 12)));

            // The row flows right to left, so the first button added, Close, sits at the far
            // right.
            var row2 = new FlowLayoutPanel(); row2.FlowDirection = FlowDirection.RightToLeft;
            row2.Size = new Size(640, 40); row2.Margin = new Padding(0);
            Button bClose = Ky.Btn("Bağla", false, (s, e) => Close());
            Button bWeb = Ky.Btn("sayt.example saytına keç", true, (s, e) => Ky.OpenUrl("https://sayt.example"));
            row2.Controls.Add(bClose); row2.Controls.Add(bWeb);
            main.Controls.Add(row2);

            // Close serves as both the accept and cancel button, so Enter and Esc both close the
            // dialog.
            AcceptButton = bClose; CancelButton = bClose;
            Controls.Add(main);
        }
    }
}
