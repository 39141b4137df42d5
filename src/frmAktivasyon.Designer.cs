namespace TaltaFen
{
    partial class frmAktivasyon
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
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_PINOlustur = new System.Windows.Forms.Button();
            this.txt_YeniPINTekrar = new System.Windows.Forms.TextBox();
            this.txt_YeniPIN = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lbl_Acıklama = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btn_AktDogrula = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txt_AktivasyonKodu = new System.Windows.Forms.TextBox();
            this.lbl_Acıklama2 = new System.Windows.Forms.Label();
            this.btn_SmsGonder = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.errorProvider_Aktivasyon = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider_PINOlustur = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider_Aktivasyon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider_PINOlustur)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btn_PINOlustur);
            this.groupBox1.Controls.Add(this.txt_YeniPINTekrar);
            this.groupBox1.Controls.Add(this.txt_YeniPIN);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.groupBox1.Location = new System.Drawing.Point(10, 162);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(243, 137);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "PIN Değiştirme";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label6.Location = new System.Drawing.Point(112, 63);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(10, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = ":";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label1.Location = new System.Drawing.Point(112, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = ":";
            // 
            // btn_PINOlustur
            // 
            this.btn_PINOlustur.AutoSize = true;
            this.btn_PINOlustur.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.btn_PINOlustur.Location = new System.Drawing.Point(126, 96);
            this.btn_PINOlustur.Name = "btn_PINOlustur";
            this.btn_PINOlustur.Size = new System.Drawing.Size(75, 23);
            this.btn_PINOlustur.TabIndex = 6;
            this.btn_PINOlustur.Text = "Değiştir";
            this.btn_PINOlustur.UseVisualStyleBackColor = true;
            this.btn_PINOlustur.Click += new System.EventHandler(this.btn_PINOlustur_Click);
            // 
            // txt_YeniPINTekrar
            // 
            this.txt_YeniPINTekrar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.txt_YeniPINTekrar.Location = new System.Drawing.Point(126, 60);
            this.txt_YeniPINTekrar.Name = "txt_YeniPINTekrar";
            this.txt_YeniPINTekrar.Size = new System.Drawing.Size(100, 20);
            this.txt_YeniPINTekrar.TabIndex = 5;
            this.txt_YeniPINTekrar.UseSystemPasswordChar = true;
            // 
            // txt_YeniPIN
            // 
            this.txt_YeniPIN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.txt_YeniPIN.Location = new System.Drawing.Point(126, 28);
            this.txt_YeniPIN.Name = "txt_YeniPIN";
            this.txt_YeniPIN.Size = new System.Drawing.Size(100, 20);
            this.txt_YeniPIN.TabIndex = 4;
            this.txt_YeniPIN.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label3.Location = new System.Drawing.Point(6, 63);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Yeni PIN (Tekrar)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label2.Location = new System.Drawing.Point(6, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Yeni PIN";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lbl_Acıklama);
            this.groupBox4.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.groupBox4.Location = new System.Drawing.Point(259, 162);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(169, 137);
            this.groupBox4.TabIndex = 7;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Açıklamalar";
            // 
            // lbl_Acıklama
            // 
            this.lbl_Acıklama.AutoSize = true;
            this.lbl_Acıklama.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbl_Acıklama.Location = new System.Drawing.Point(6, 32);
            this.lbl_Acıklama.Name = "lbl_Acıklama";
            this.lbl_Acıklama.Size = new System.Drawing.Size(32, 13);
            this.lbl_Acıklama.TabIndex = 11;
            this.lbl_Acıklama.Text = "label";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btn_AktDogrula);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txt_AktivasyonKodu);
            this.groupBox2.Controls.Add(this.lbl_Acıklama2);
            this.groupBox2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.groupBox2.Location = new System.Drawing.Point(10, 86);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(418, 70);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Aktivasyon";
            // 
            // btn_AktDogrula
            // 
            this.btn_AktDogrula.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.btn_AktDogrula.Location = new System.Drawing.Point(258, 36);
            this.btn_AktDogrula.Name = "btn_AktDogrula";
            this.btn_AktDogrula.Size = new System.Drawing.Size(75, 23);
            this.btn_AktDogrula.TabIndex = 16;
            this.btn_AktDogrula.Text = "Doğrula";
            this.btn_AktDogrula.UseVisualStyleBackColor = true;
            this.btn_AktDogrula.Click += new System.EventHandler(this.btn_AktDogrula_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label5.Location = new System.Drawing.Point(112, 42);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(10, 13);
            this.label5.TabIndex = 15;
            this.label5.Text = ":";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label4.Location = new System.Drawing.Point(5, 42);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(92, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Aktivasyon Kodu";
            // 
            // txt_AktivasyonKodu
            // 
            this.txt_AktivasyonKodu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.txt_AktivasyonKodu.Location = new System.Drawing.Point(126, 39);
            this.txt_AktivasyonKodu.Name = "txt_AktivasyonKodu";
            this.txt_AktivasyonKodu.Size = new System.Drawing.Size(100, 20);
            this.txt_AktivasyonKodu.TabIndex = 13;
            // 
            // lbl_Acıklama2
            // 
            this.lbl_Acıklama2.AutoSize = true;
            this.lbl_Acıklama2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbl_Acıklama2.Location = new System.Drawing.Point(6, 20);
            this.lbl_Acıklama2.Name = "lbl_Acıklama2";
            this.lbl_Acıklama2.Size = new System.Drawing.Size(32, 13);
            this.lbl_Acıklama2.TabIndex = 12;
            this.lbl_Acıklama2.Text = "label";
            // 
            // btn_SmsGonder
            // 
            this.btn_SmsGonder.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.btn_SmsGonder.Location = new System.Drawing.Point(258, 32);
            this.btn_SmsGonder.Name = "btn_SmsGonder";
            this.btn_SmsGonder.Size = new System.Drawing.Size(75, 23);
            this.btn_SmsGonder.TabIndex = 0;
            this.btn_SmsGonder.Text = "Gönder";
            this.btn_SmsGonder.UseVisualStyleBackColor = true;
            this.btn_SmsGonder.Click += new System.EventHandler(this.btn_SmsGonder_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label7.Location = new System.Drawing.Point(6, 20);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(38, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "label7";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.btn_SmsGonder);
            this.groupBox3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.groupBox3.Location = new System.Drawing.Point(12, 2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(416, 78);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "SMS";
            // 
            // errorProvider_Aktivasyon
            // 
            this.errorProvider_Aktivasyon.ContainerControl = this;
            // 
            // errorProvider_PINOlustur
            // 
            this.errorProvider_PINOlustur.ContainerControl = this;
            // 
            // frmAktivasyon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 302);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmAktivasyon";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmAktivasyon";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAktivasyon_FormClosing);
            this.Load += new System.EventHandler(this.frmAktivasyon_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider_Aktivasyon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider_PINOlustur)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_PINOlustur;
        private System.Windows.Forms.TextBox txt_YeniPINTekrar;
        private System.Windows.Forms.TextBox txt_YeniPIN;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label lbl_Acıklama;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lbl_Acıklama2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txt_AktivasyonKodu;
        private System.Windows.Forms.Button btn_AktDogrula;
        private System.Windows.Forms.Button btn_SmsGonder;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ErrorProvider errorProvider_Aktivasyon;
        private System.Windows.Forms.ErrorProvider errorProvider_PINOlustur;
    }
}
