/*
 * A UserControl holding a designer component container and a background-image path string;
 * painting is passed straight to the base class.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;

namespace iMulator.Components
{
    public class TransparentControl : UserControl
    {
        private string m_bgImage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

        }

        #endregion

        #region Custom Code

        public TransparentControl()
        {
            InitializeComponent();
        }


        #region Properties

        /// <summary>
        /// Stores only the path string; setting it loads nothing and triggers no repaint.
        /// </summary>
        public string BGImage
        {
            get { return m_bgImage; }
            set { m_bgImage = value; }
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        private Bitmap LoadImage(string location)
        {
            // Opens the file read-only while letting other readers share it, builds a Bitmap from
            // the stream, and disposes the stream before returning the bitmap.
            FileStream f_str = new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read);

            Bitmap B = new Bitmap(f_str);
            f_str.Dispose();


            return B;

        }


        #endregion

        private System.ComponentModel.IContainer components = null;
    }
}
