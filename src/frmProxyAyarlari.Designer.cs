namespace TaltaFen
{
    partial class frmProxyAyarlari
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
            this.rdbtn_ProxyYok = new System.Windows.Forms.RadioButton();
            this.rdbtn_SistemProxy = new System.Windows.Forms.RadioButton();
            this.rdbtn_KayitliProxy = new System.Windows.Forms.RadioButton();
            this.groupBox_KayitliProxy = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txt_Proxy = new System.Windows.Forms.TextBox();
            this.txt_Port = new System.Windows.Forms.TextBox();
            this.txt_KullaniciAdi = new System.Windows.Forms.TextBox();
            this.txt_Sifre = new System.Windows.Forms.TextBox();
            this.btn_Kaydet = new System.Windows.Forms.Button();
            this.groupBox_KayitliProxy.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbtn_ProxyYok
            // 
            this.rdbtn_ProxyYok.AutoSize = true;
            this.rdbtn_ProxyYok.Location = new System.Drawing.Point(12, 12);
            this.rdbtn_ProxyYok.Name = "rdbtn_ProxyYok";
            this.rdbtn_ProxyYok.Size = new System.Drawing.Size(73, 17);
            this.rdbtn_ProxyYok.TabIndex = 0;
            this.rdbtn_ProxyYok.Text = "Proxy yok";
            this.rdbtn_ProxyYok.CheckedChanged += new System.EventHandler(this.rdbtn_CheckedChanged);
            // 
            // rdbtn_SistemProxy
            // 
            this.rdbtn_SistemProxy.AutoSize = true;
            this.rdbtn_SistemProxy.Location = new System.Drawing.Point(12, 35);
            this.rdbtn_SistemProxy.Name = "rdbtn_SistemProxy";
            this.rdbtn_SistemProxy.Size = new System.Drawing.Size(170, 17);
            this.rdbtn_SistemProxy.TabIndex = 1;
            this.rdbtn_SistemProxy.Text = "Sistem proxy ayarlarını kullan";
            this.rdbtn_SistemProxy.CheckedChanged += new System.EventHandler(this.rdbtn_CheckedChanged);
            // 
            // rdbtn_KayitliProxy
            // 
            this.rdbtn_KayitliProxy.AutoSize = true;
            this.rdbtn_KayitliProxy.Location = new System.Drawing.Point(12, 58);
            this.rdbtn_KayitliProxy.Name = "rdbtn_KayitliProxy";
            this.rdbtn_KayitliProxy.Size = new System.Drawing.Size(170, 17);
            this.rdbtn_KayitliProxy.TabIndex = 2;
            this.rdbtn_KayitliProxy.Text = "Aşağıdaki proxy ayarlarını kullan";
            this.rdbtn_KayitliProxy.CheckedChanged += new System.EventHandler(this.rdbtn_CheckedChanged);
            // 
            // groupBox_KayitliProxy
            // 
            this.groupBox_KayitliProxy.Controls.Add(this.label1);
            this.groupBox_KayitliProxy.Controls.Add(this.txt_Proxy);
            this.groupBox_KayitliProxy.Controls.Add(this.label2);
            this.groupBox_KayitliProxy.Controls.Add(this.txt_Port);
            this.groupBox_KayitliProxy.Controls.Add(this.label3);
            this.groupBox_KayitliProxy.Controls.Add(this.txt_KullaniciAdi);
            this.groupBox_KayitliProxy.Controls.Add(this.label4);
            this.groupBox_KayitliProxy.Controls.Add(this.txt_Sifre);
            this.groupBox_KayitliProxy.Location = new System.Drawing.Point(12, 81);
            this.groupBox_KayitliProxy.Name = "groupBox_KayitliProxy";
            this.groupBox_KayitliProxy.Size = new System.Drawing.Size(300, 130);
            this.groupBox_KayitliProxy.TabIndex = 3;
            this.groupBox_KayitliProxy.TabStop = false;
            this.groupBox_KayitliProxy.Text = "Proxy";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Text = "Adres :";
            // 
            // txt_Proxy
            // 
            this.txt_Proxy.Location = new System.Drawing.Point(100, 19);
            this.txt_Proxy.Name = "txt_Proxy";
            this.txt_Proxy.Size = new System.Drawing.Size(190, 20);
            this.txt_Proxy.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 48);
            this.label2.Name = "label2";
            this.label2.Text = "Port :";
            // 
            // txt_Port
            // 
            this.txt_Port.Location = new System.Drawing.Point(100, 45);
            this.txt_Port.Name = "txt_Port";
            this.txt_Port.Size = new System.Drawing.Size(60, 20);
            this.txt_Port.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 74);
            this.label3.Name = "label3";
            this.label3.Text = "Kullanıcı Adı :";
            // 
            // txt_KullaniciAdi
            // 
            this.txt_KullaniciAdi.Location = new System.Drawing.Point(100, 71);
            this.txt_KullaniciAdi.Name = "txt_KullaniciAdi";
            this.txt_KullaniciAdi.Size = new System.Drawing.Size(190, 20);
            this.txt_KullaniciAdi.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 100);
            this.label4.Name = "label4";
            this.label4.Text = "Şifre :";
            // 
            // txt_Sifre
            // 
            this.txt_Sifre.Location = new System.Drawing.Point(100, 97);
            this.txt_Sifre.Name = "txt_Sifre";
            this.txt_Sifre.PasswordChar = '*';
            this.txt_Sifre.Size = new System.Drawing.Size(190, 20);
            this.txt_Sifre.TabIndex = 3;
            // 
            // btn_Kaydet
            // 
            this.btn_Kaydet.Location = new System.Drawing.Point(237, 220);
            this.btn_Kaydet.Name = "btn_Kaydet";
            this.btn_Kaydet.Size = new System.Drawing.Size(75, 23);
            this.btn_Kaydet.TabIndex = 4;
            this.btn_Kaydet.Text = "Kaydet";
            this.btn_Kaydet.UseVisualStyleBackColor = true;
            this.btn_Kaydet.Click += new System.EventHandler(this.btn_Kaydet_Click);
            // 
            // frmProxyAyarlari
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 255);
            this.Controls.Add(this.rdbtn_ProxyYok);
            this.Controls.Add(this.rdbtn_SistemProxy);
            this.Controls.Add(this.rdbtn_KayitliProxy);
            this.Controls.Add(this.groupBox_KayitliProxy);
            this.Controls.Add(this.btn_Kaydet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProxyAyarlari";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Proxy Ayarları";
            this.Load += new System.EventHandler(this.frmProxyAyarlari_Load);
            this.groupBox_KayitliProxy.ResumeLayout(false);
            this.groupBox_KayitliProxy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rdbtn_ProxyYok;
        private System.Windows.Forms.RadioButton rdbtn_SistemProxy;
        private System.Windows.Forms.RadioButton rdbtn_KayitliProxy;
        private System.Windows.Forms.GroupBox groupBox_KayitliProxy;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txt_Proxy;
        private System.Windows.Forms.TextBox txt_Port;
        private System.Windows.Forms.TextBox txt_KullaniciAdi;
        private System.Windows.Forms.TextBox txt_Sifre;
        private System.Windows.Forms.Button btn_Kaydet;
    }
}
