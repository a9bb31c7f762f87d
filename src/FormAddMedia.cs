/*
 * A plain "please wait" form whose AddMedia scans the user's music folder for files through
 * MusicLibraryManager.ProcessDir. It reads an ID3 tag for each path and hands all of them to the
 * library in one batch.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace iMulator
{
    public class FormAddMedia : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        public FormAddMedia()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Busca los mp3 en la carpeta de música del usuario y los agrega a la libreria
        /// </summary>
        public void AddMedia(MusicLibraryManager Library)
        {
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            // When the folder is missing the library is not touched at all.
            if (!Directory.Exists(dir))
                return;

            string[] files = MusicLibraryManager.ProcessDir(dir);
            IDv3Tag[] tags = new IDv3Tag[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                tags[i] = new IDv3Tag();
                // The result of loadFromFile is not checked, so every path found adds one tag to
                // the batch.
                tags[i].loadFromFile(files[i]);
            }
            // All tags go in through the array overload in a single call.
            Library.AddIDv3Tag(tags);
        }

        #region Código generado por el Diseñador de Windows Forms

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(480, 696);
            this.label1.Text = "Adding media to library, please wait...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormAddMedia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 696);
            this.Controls.Add(this.label1);
            this.Location = new System.Drawing.Point(0, 52);
            this.Name = "FormAddMedia";
            this.Text = "iMulator";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
