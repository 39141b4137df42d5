namespace TaltaFen
{
    partial class frmAnaEkran
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmi_Aktivasyon = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_BlokajKaldir = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_Ayarlar = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_ProxyAyarlari = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_ServisYenidenBaslat = new System.Windows.Forms.ToolStripMenuItem();
            this.tscmb_Okuyucular = new System.Windows.Forms.ToolStripComboBox();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_Aktivasyon,
            this.tsmi_BlokajKaldir,
            this.tsmi_Ayarlar,
            this.tscmb_Okuyucular});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(600, 27);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // tsmi_Aktivasyon
            // 
            this.tsmi_Aktivasyon.Name = "tsmi_Aktivasyon";
            this.tsmi_Aktivasyon.Size = new System.Drawing.Size(78, 23);
            this.tsmi_Aktivasyon.Text = "Aktivasyon";
            this.tsmi_Aktivasyon.Click += new System.EventHandler(this.tsmi_Aktivasyon_Click);
            // 
            // tsmi_BlokajKaldir
            // 
            this.tsmi_BlokajKaldir.Name = "tsmi_BlokajKaldir";
            this.tsmi_BlokajKaldir.Size = new System.Drawing.Size(90, 23);
            this.tsmi_BlokajKaldir.Text = "Blokaj Kaldır";
            this.tsmi_BlokajKaldir.Click += new System.EventHandler(this.tsmi_BlokajKaldir_Click);
            // 
            // tsmi_Ayarlar
            // 
            this.tsmi_Ayarlar.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_ProxyAyarlari,
            this.tsmi_ServisYenidenBaslat});
            this.tsmi_Ayarlar.Name = "tsmi_Ayarlar";
            this.tsmi_Ayarlar.Size = new System.Drawing.Size(60, 23);
            this.tsmi_Ayarlar.Text = "Ayarlar";
            // 
            // tsmi_ProxyAyarlari
            // 
            this.tsmi_ProxyAyarlari.Name = "tsmi_ProxyAyarlari";
            this.tsmi_ProxyAyarlari.Size = new System.Drawing.Size(260, 22);
            this.tsmi_ProxyAyarlari.Text = "Proxy Ayarları";
            this.tsmi_ProxyAyarlari.Click += new System.EventHandler(this.tsmi_ProxyAyarlari_Click);
            // 
            // tsmi_ServisYenidenBaslat
            // 
            this.tsmi_ServisYenidenBaslat.Name = "tsmi_ServisYenidenBaslat";
            this.tsmi_ServisYenidenBaslat.Size = new System.Drawing.Size(260, 22);
            this.tsmi_ServisYenidenBaslat.Text = "Kart Servislerini Yeniden Başlat";
            this.tsmi_ServisYenidenBaslat.Click += new System.EventHandler(this.tsmi_ServisYenidenBaslat_Click);
            // 
            // tscmb_Okuyucular
            // 
            this.tscmb_Okuyucular.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscmb_Okuyucular.Name = "tscmb_Okuyucular";
            this.tscmb_Okuyucular.Size = new System.Drawing.Size(220, 23);
            this.tscmb_Okuyucular.SelectedIndexChanged += new System.EventHandler(this.tscmb_Okuyucular_SelectedIndexChanged);
            // 
            // frmAnaEkran
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 335);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmAnaEkran";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PALMA";
            this.Load += new System.EventHandler(this.frmAnaEkran_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmi_Aktivasyon;
        private System.Windows.Forms.ToolStripMenuItem tsmi_BlokajKaldir;
        private System.Windows.Forms.ToolStripMenuItem tsmi_Ayarlar;
        private System.Windows.Forms.ToolStripMenuItem tsmi_ProxyAyarlari;
        private System.Windows.Forms.ToolStripMenuItem tsmi_ServisYenidenBaslat;
        private System.Windows.Forms.ToolStripComboBox tscmb_Okuyucular;
    }
}
