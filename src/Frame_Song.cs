/*
 * Represents one song row that renders itself to a bitmap. The row has a filled background,
 * optional square album art inset by Padding on the left, a title near the top and a smaller gray
 * subtitle from mid-height. The setters raise OnChange so a listener can redraw. BackColor, State,
 * Title and Subtitle raise it only when the value actually changes, while AlbumArt and Padding
 * raise it on every set. Click recolors the row and then forwards to the OnClick handler.
 */
using System;
using System.Drawing;

namespace iMulator
{
    public class Frame_Song : Frame
    {

        public Frame_Song()
        {
            // These setters raise OnChange, but no handler can be attached yet inside the
            // constructor, so nothing fires here.
            this.Padding = 3;
            State = FrameState.Normal;
            BackColor = Color.White;
            this.Parameter = new ParameterList();
        }

        public Bitmap CreateBitmap(int Width, int Height, Font font)
        {
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            using (SolidBrush brush = new SolidBrush(BackColor)) graphics.FillRectangle(brush, 0, 0, Width, Height);
            int x = Padding;
            // The art is a square with side Height - 2 * Padding, and the text then starts at x =
            // Height. For example, Height 60 and Padding 3 give a 54x54 image at (3, 3) and text
            // at x 60. Without art the text starts at x = Padding.
            if (AlbumArt != null)
            {
                graphics.DrawImage(AlbumArt, new Rectangle(Padding, Padding, Height - 2 * Padding, Height - 2 * Padding), new Rectangle(0, 0, AlbumArt.Width, AlbumArt.Height), GraphicsUnit.Pixel);
                x = Height;
            }
            graphics.DrawString(Title, font, Brushes.Black, x, 5);
            // The subtitle font is one point smaller and regular, and it is drawn at Height / 2 so
            // the two lines split the row.
            using (Font subtitleFont = new Font(font.Name, font.Size - 1, FontStyle.Regular)) graphics.DrawString(Subtitle, subtitleFont, Brushes.Gray, x, Height / 2);
            graphics.Dispose();
            return bitmap;
        }

        public void Click(Frame f, bool Refresh, bool AddToLogger)
        {
            // The color is set before the handler runs, so OnChange fires first when the color
            // differs and the handler sees the row already highlighted. The handler receives the
            // frame passed in as f, not this.
            BackColor = Color.FromArgb(0, 128, 255);
            if (OnClick_M != null) OnClick_M(f, Refresh, AddToLogger);
        }

        private Color p_BackColor;
        private FrameState p_State;
        private string p_Title;
        private string p_Subtitle;
        private Bitmap p_AlbumArt;
        private int p_Padding;
        private FrameClickHandler OnClick_M;
        private EventHandler OnChange_M;
        private ParameterList paramlist;

        public Color BackColor
        {
            get
            {
                return this.p_BackColor;
            }
            set
            {
                // The comparison means that setting the same color twice raises OnChange once.
                if (this.p_BackColor != value)
                {
                    this.p_BackColor = value;
                    if (this.OnChange_M != null)
                    {
                        this.OnChange_M(this, new EventArgs());
                    }
                }
            }
        }

        public FrameState State
        {
            get
            {
                return this.p_State;
            }
            set
            {
                if (this.p_State != value)
                {
                    this.p_State = value;
                    if (OnChange_M != null)
                    {
                        OnChange_M(this, new EventArgs());
                    }
                }
            }
        }

        public ParameterList Parameter
        {
            get
            {
                return this.paramlist;
            }
            set
            {
                this.paramlist = value;
            }
        }

        public string Title
        {
            get
            {
                return this.p_Title;
            }
            set
            {
                if (this.p_Title != value)
                {
                    this.p_Title = value;
                    if (this.OnChange_M != null)
                    {
                        this.OnChange_M(this, new EventArgs());
                    }
                }
            }
        }

        public string Subtitle
        {
            get
            {
                return this.p_Subtitle;
            }
            set
            {
                if (this.p_Subtitle != value)
                {
                    this.p_Subtitle = value;
                    if (this.OnChange_M != null)
                    {
                        this.OnChange_M(this, new EventArgs());
                    }
                }
            }
        }

        public Bitmap AlbumArt
        {
            get
            {
                return this.p_AlbumArt;
            }
            set
            {
                // There is no equality check here, so assigning the same image again still raises
                // OnChange.
                this.p_AlbumArt = value;
                if (this.OnChange_M != null)
                {
                    this.OnChange_M(this, new EventArgs());
                }
            }
        }

        public int Padding
        {
            get
            {
                return this.p_Padding;
            }
            set
            {
                this.p_Padding = value;
                if (this.OnChange_M != null)
                {
                    this.OnChange_M(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Explicit accessors store handlers in private delegate fields, so Click and the setters
        /// can invoke them directly.
        /// </summary>
        public event FrameClickHandler OnClick
        {
            add
            {
                this.OnClick_M += value;
            }
            remove
            {
                this.OnClick_M -= value;
            }
        }

        public event EventHandler OnChange
        {
            add
            {
                this.OnChange_M += value;
            }
            remove
            {
                this.OnChange_M -= value;
            }
        }
    


    }

}
