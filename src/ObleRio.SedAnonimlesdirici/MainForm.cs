/*
 * Main window of the anonymiser: the user pastes text, picks which kinds of personal data to hide,
 * masks it and copies the masked text out, then pastes the returned answer and restores the
 * original values. One Pseudonymizer serves both steps, so restoring uses the replacement map
 * built by the most recent masking. A checkbox row and a 3×2 grid of captioned text panels go into
 * the Body from KyForm, and the count of replaced values goes to its Status.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObleRio.Anon
{
    /// <summary>Əsas pəncərə: mətndəki şəxsi məlumatları etiketlərlə əvəz edir və AI cavabında geri qaytarır.</summary>
    public class MainForm : KyForm
    {
        /// <summary>
        /// Shared by MaskText and the restore button; replacing it between the two steps would lose
        /// the map needed to restore the answer.
        /// </summary>
        readonly Pseudonymizer _p = new Pseudonymizer();
        readonly CheckBox _voen = Cb("VÖEN"), _iban = Cb("IBAN"), _phone = Cb("Telefon"), _card = Cb("Kart"),
            _email = Cb("E-poçt"), _amount = Cb("Məbləğ"), _name = Cb("Ad Soyad");
        /// <summary>
        /// Only the source and answer boxes are editable; the masked text, map and restored text
        /// are outputs.
        /// </summary>
        readonly TextBox _src = Tb(false), _masked = Tb(true), _map = Tb(true), _answer = Tb(false), _restored = Tb(true);

        public MainForm() : base("Sənəd anonimləşdirici",
            "Şəxsi məlumatları etiketlərlə əvəz edin, mətni AI-a göndərin, cavabda orijinalları geri qaytarın",
            "Sənəddəki VÖEN, IBAN, telefon, kart, e-poçt, məbləğ və ad soyadları [AD_01] kimi etiketlərlə əvəz edir ki, mətni AI-a göndərmək olsun; sonra AI-ın cavabındakı etiketləri orijinal dəyərlərə qaytarır. Əvəzləmə cədvəli yalnız bu kompüterdə qalır, heç yerə göndərilmir.")
        {
            var kinds = new FlowLayoutPanel(); kinds.Dock = DockStyle.Top; kinds.AutoSize = true; kinds.Padding = new Padding(0, 0, 0, 6);
            var k = new Label(); k.Text = "Gizlədilsin:"; k.Font = Ky.UiBold; k.ForeColor = Ky.Dark; k.AutoSize = true; k.Margin = new Padding(3, 6, 6, 0);
            kinds.Controls.Add(k); kinds.Controls.AddRange(new Control[] { _voen, _iban, _phone, _card, _email, _amount, _name });

            var grid = new TableLayoutPanel(); grid.Dock = DockStyle.Fill; grid.ColumnCount = 3; grid.RowCount = 2;
            for (int i = 0; i < 3; i++) grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
            for (int i = 0; i < 2; i++) grid.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            grid.Controls.Add(Box("1. Orijinal mətn", _src, Ky.Btn("Anonimləşdir", true, (s, e) => MaskText())), 0, 0);
            grid.Controls.Add(Box("2. Anonim mətn (AI-a göndərin)", _masked, null), 1, 0);
            grid.Controls.Add(Box("Əvəzləmə cədvəli (yalnız bu kompüterdə)", _map, null), 2, 0);
            grid.Controls.Add(Box("3. AI-ın cavabı", _answer, Ky.Btn("Bərpa et", false, (s, e) => _restored.Text = _p.Restore(_answer.Text))), 0, 1);
            // The restored-answer panel spans the last two columns of the bottom row, so five
            // panels fill the six cells.
            var res = Box("4. Orijinal dəyərlərlə cavab", _restored, null); grid.Controls.Add(res, 1, 1); grid.SetColumnSpan(res, 2);
            // The Fill grid is added before the Top checkbox row because WinForms docks from the
            // last-added control backwards; reversed, the grid would take the whole body and
            // overlap the checkboxes.
            Body.Controls.Add(grid); Body.Controls.Add(kinds);
        }

        void MaskText()
        {
            // Checkbox states are copied in on every click, so toggling a kind has no effect until
            // the next masking.
            _p.DoVoen = _voen.Checked; _p.DoIban = _iban.Checked; _p.DoPhone = _phone.Checked; _p.DoCard = _card.Checked;
            _p.DoEmail = _email.Checked; _p.DoAmount = _amount.Checked; _p.DoName = _name.Checked;
            _masked.Text = _p.Mask(_src.Text); _map.Text = _p.MapTable();
            Status = _p.Count + " dəyər əvəz olundu";
        }

        static CheckBox Cb(string text)
        {
            var c = new CheckBox(); c.Text = text; c.Checked = true; c.AutoSize = true; c.ForeColor = Ky.Dark; c.Margin = new Padding(6, 4, 6, 0);
            return c;
        }

        static TextBox Tb(bool readOnly)
        {
            var t = new TextBox(); t.Multiline = true; t.ScrollBars = ScrollBars.Vertical; t.Dock = DockStyle.Fill;
            t.ReadOnly = readOnly; t.BackColor = Color.White; t.ForeColor = Ky.Dark;
            return t;
        }

        static Control Box(string caption, TextBox text, Button button)
        {
            var p = new Panel(); p.Dock = DockStyle.Fill; p.Padding = new Padding(4);
            var l = new Label(); l.Text = caption; l.Font = Ky.UiBold; l.ForeColor = Ky.Dark; l.Dock = DockStyle.Top; l.Height = 24;
            // Text is added before the caption and button for the same docking reason: the Fill
            // box must dock last to get only the space the Top label and Bottom button leave.
            p.Controls.Add(text); p.Controls.Add(l);
            if (button != null) { button.Dock = DockStyle.Bottom; p.Controls.Add(button); }
            return p;
        }
    }
}
