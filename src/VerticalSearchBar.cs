/*
 * Draws A to Z down a narrow strip split into 26 equal bands. Pressing or dragging over a band
 * shades it gray, restores the previously chosen band to white and raises OnCharacterSelect with
 * 'A' plus the band index. Releasing clears the highlight. All drawing goes through one shared
 * Graphics field, which the paint handler temporarily points at the paint event's surface.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace iMulator
{
    public class VerticalSearchBar: UserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(40, 600);
            this.panel.Paint += new System.Windows.Forms.PaintEventHandler(this.VerticalSearchBar_Paint);
            this.panel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.VerticalSearchBar_MouseMove);
            this.panel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.VerticalSearchBar_MouseDown);
            this.panel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.VerticalSearchBar_MouseUp);
            // 
            // VerticalSearchBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.Controls.Add(this.panel);
            this.Name = "VerticalSearchBar";
            this.Size = new System.Drawing.Size(40, 600);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.VerticalSearchBar_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.VerticalSearchBar_MouseMove);
            this.Validated += new System.EventHandler(this.VerticalSearchBar_Validated);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.VerticalSearchBar_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.VerticalSearchBar_MouseUp);
            this.ResumeLayout(false);
        }

        public event OnCharacterSelectHandler OnCharacterSelect;
        private Panel panel;
        /// <summary>
        /// Shared drawing surface, normally created from the inner panel and swapped during
        /// painting.
        /// </summary>
        private Graphics graphics;
        /// <summary>
        /// Band height, assigned only by AllignSearch, so mouse selection relies on a paint having
        /// happened first.
        /// </summary>
        private float SearchLabelHeight;
        /// <summary>
        /// −1 means no band is highlighted.
        /// </summary>
        private int PreviousCharacter=-1;
        private int FontHeight;

        public VerticalSearchBar()
        {            
            InitializeComponent();
            this.graphics = panel.CreateGraphics();
        }

        private void VerticalSearchBar_Paint(object sender, PaintEventArgs e)
        {
            // The old panel surface is disposed before the swap. Afterwards the field gets a new
            // panel surface, so the next paint never disposes the event's own Graphics.
            this.graphics.Dispose();
            this.graphics = e.Graphics;
            this.AllignSearch();
            this.graphics = panel.CreateGraphics();
        }

        public void AllignSearch()
        {
            // Division happens in integers before the result is stored as a float, so a height of
            // 600 gives 23.
            this.SearchLabelHeight = this.Size.Height / 26;
            Graphics g = this.CreateGraphics();
            int i;
            Font f;
            SizeF s;
            // Tries sizes from 20 downward and keeps one point above the first size whose "A" fits
            // the band. If no size fits, FontHeight keeps its previous value.
            for (i = 20; i > 0; i--)
            {
                f = new Font("Tahoma", i, FontStyle.Regular);
                s = g.MeasureString("A", f);
                f.Dispose();
                if (s.Height <= (int)this.SearchLabelHeight)
                {
                    this.FontHeight = i + 1;
                    break;
                }
            }
            for (i = 0; i < 26; i++)
            {
                this.DrawCharacter(i, this.FontHeight);
            }
            g.Dispose();
            Pen p = new Pen(Color.Black, 1);
            // Black line along the left edge. The band fills start at x = 1 so that they leave
            // this line intact.
            this.graphics.DrawLine(p, 0, 0, 0, this.Height);
            p.Dispose();
        }

        private void UpdateBackground(Color color, int character)
        {
            Brush b = new SolidBrush(color);
            int x = 1;
            // For band 2 with a band height of 23, the fill starts at y = 47. The letter is then
            // redrawn over the fill.
            int y = (int)Math.Round(SearchLabelHeight * character) + 1;
            int width = this.Width;
            int height = (int)Math.Round(SearchLabelHeight);
            this.graphics.FillRectangle(b, x, y, width, height);
            b.Dispose();
            DrawCharacter(character, FontHeight);
        }

        private void DrawCharacter(int i, int FHeight)
        {
            SolidBrush s = new SolidBrush(Color.Black);
            Font f;
            f = new Font("Tahoma", FHeight, FontStyle.Regular);
            SizeF widthSize = this.graphics.MeasureString(Convert.ToChar(65 + i).ToString(), f);
            float middle = widthSize.Width / 2;
            // Centers the letter horizontally, with its top at the band's top.
            this.graphics.DrawString(Convert.ToChar(65 + i).ToString(), f, s, (this.Width / 2) - middle, this.SearchLabelHeight * i);
            s.Dispose();
            f.Dispose();
        }

        private void VerticalSearchBar_MouseDown(object sender, MouseEventArgs e)
        {
            // For example, Y 100 / 23 gives band 4, which is 'E'. Bands past the 26th are ignored.
            int selection = (int)(e.Y / this.SearchLabelHeight);
            if (selection > 25) return;
            this.UpdateBackground(Color.Gray, selection);
            // The previous band is restored only after the new one is shaded, and only if it
            // differs.
            if (selection != this.PreviousCharacter && this.PreviousCharacter>-1) this.UpdateBackground(Color.White, this.PreviousCharacter);
            this.PreviousCharacter = selection;
            if (OnCharacterSelect != null)
                OnCharacterSelect(this, Convert.ToChar(65 + selection));
        }

        private void VerticalSearchBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None) return;
            int selection = (int)(e.Y / this.SearchLabelHeight);
            // Also rejects negative bands, which arise when the drag leaves the top of the
            // control.
            if (selection < 0 || selection > 25) return;
            this.UpdateBackground(Color.Gray, selection);
            if (selection != this.PreviousCharacter && this.PreviousCharacter > -1) this.UpdateBackground(Color.White, this.PreviousCharacter);
            this.PreviousCharacter = selection;
            if(OnCharacterSelect!=null)
                OnCharacterSelect(this, Convert.ToChar(65 + selection));
        }

        private void VerticalSearchBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing clears the highlight, so the next press starts with no previous band.
            if (this.PreviousCharacter > -1) this.UpdateBackground(Color.White, this.PreviousCharacter);
            this.PreviousCharacter = -1;
        }

        private void VerticalSearchBar_Validated(object sender, EventArgs e)
        {
            this.AllignSearch();
        }
    }
}
