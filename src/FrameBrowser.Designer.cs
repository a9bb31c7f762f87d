using System.IO;

namespace iMulator
{
    partial class FrameBrowser
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.FrameContainer = new iMulator.FrameContainer(this.components);
            this.SearchBar = new iMulator.VerticalSearchBar();
            this.TitleBar = new ThreeWayTitleBar();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.FrameContainer);
            this.panel1.Controls.Add(this.SearchBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 80);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(480, 616);
            // 
            // FrameContainer
            // 
            this.FrameContainer.Alphabetic = false;
            this.FrameContainer.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.FrameContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FrameContainer.Location = new System.Drawing.Point(0, 0);
            this.FrameContainer.Name = "FrameContainer";
            this.FrameContainer.ScrollFriction = 0.5F;
            this.FrameContainer.ScrollPosition = 0;
            this.FrameContainer.Size = new System.Drawing.Size(440, 616);
            // 
            // SearchBar
            // 
            this.SearchBar.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.SearchBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.SearchBar.Location = new System.Drawing.Point(440, 0);
            this.SearchBar.Name = "SearchBar";
            this.SearchBar.Size = new System.Drawing.Size(40, 616);
            this.SearchBar.TabIndex = 0;
            this.SearchBar.OnCharacterSelect += new OnCharacterSelectHandler(this.SearchBar_OnCharacterSelect);
            // 
            // TitleBar
            // 
            this.TitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.TitleBar.Location = new System.Drawing.Point(0, 0);
            this.TitleBar.Name = "TitleBar";
            this.TitleBar.Size = new System.Drawing.Size(480, 80);
            this.TitleBar.TabIndex = 1;
            // 
            // FrameBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.TitleBar);
            this.Name = "FrameBrowser";
            this.Size = new System.Drawing.Size(480, 696);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        public MusicLibraryManager Library { get { return p_Library; } set { try { p_Library = value; this.FrameContainer.Items.ImageFolder = value.ImageFolder; this.TitleBar.BackgroundImage = Path.Combine(value.ImageFolder, "TopBar_BG.jpg"); TitleBar.ButtonLeftImage = Path.Combine(value.ImageFolder, "TitleBar_ButtonLeft.jpg"); TitleBar.ButtonRightImage = Path.Combine(value.ImageFolder, "TitleBar_ButtonRight.jpg"); TitleBar.ButtonRightVisible = true; TitleBar.Repaint(); } catch { } } }
        public ContainerFillerLogger Logger { get { return p_Logger; } set {  p_Logger = value; } }
        private MusicLibraryManager p_Library;
        public string ImageFolder { get { try { return Library.ImageFolder; } catch { return ""; } } set { if (this.Library != null) this.Library.ImageFolder = value; } }
        public bool ShowSearchBar { get { return p_ShowSearchBar; } set { p_ShowSearchBar = value; if (p_ShowSearchBar) { this.SearchBar.Visible = true; this.FrameContainer.Width = this.Width - this.SearchBar.Width; this.FrameContainer.Items.Width = this.FrameContainer.Width; } else { this.SearchBar.Visible = false; this.FrameContainer.Width = this.Width; this.FrameContainer.Items.Width = this.FrameContainer.Width; } } }
        private bool p_ShowSearchBar;

        #endregion

        private VerticalSearchBar SearchBar;
        private System.Windows.Forms.Panel panel1;
        private ContainerFillerLogger p_Logger;
    }
}
