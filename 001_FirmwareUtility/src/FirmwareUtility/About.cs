/*
 * Fills and shows a fixed-size About dialog. The constructor builds the controls first, then fills
 * them from the Vendor, Product and VendorCompany resources and from the running assembly's
 * version. The logo is chosen by an exact match of the Vendor resource against two strings, and
 * any other value gets the third logo.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace FirmwareUtility
{
    /// <summary>
    /// The info button's About box: the vendor's logo, the product, the tool's version and the vendor.
    /// </summary>
    public class About : Form
    {
        private System.Windows.Forms.PictureBox logoPictureBox;
        private System.Windows.Forms.Label lbProduct;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.Label lbVendor;
        private System.Windows.Forms.Button btnOk;

        public About()
        {
            // The controls are created here, so every assignment below needs this call to come
            // first or it throws a NullReferenceException.
            InitializeComponent();
            string vendor = global::FirmwareUtility.Properties.Resources.Vendor;
            string product = global::FirmwareUtility.Properties.Resources.Product;
            // The comparison is exact and case-sensitive, so any other spelling, or an empty
            // Vendor, falls to the last logo.
            if (vendor == "RENRILIO")
                logoPictureBox.Image = global::FirmwareUtility.Properties.Resources.renrilio_info_logo;
            else if (vendor == "Dalvetia")
                logoPictureBox.Image = global::FirmwareUtility.Properties.Resources.Dalvetia_info_logo;
            else
                logoPictureBox.Image = global::FirmwareUtility.Properties.Resources.daltevik_info_logo;
            this.Text = "About " + product + " Firmware Update Tool";
            lbProduct.Text = product + " Firmware Update Tool";
            lbVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
            lbVendor.Text = global::FirmwareUtility.Properties.Resources.VendorCompany;
        }

        private void InitializeComponent()
        {
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.lbProduct = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbVendor = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Location = new System.Drawing.Point(12, 12);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(128, 64);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.logoPictureBox.TabIndex = 0;
            this.logoPictureBox.TabStop = false;
            // 
            // lbProduct
            // 
            this.lbProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lbProduct.Location = new System.Drawing.Point(150, 12);
            this.lbProduct.Name = "lbProduct";
            this.lbProduct.Size = new System.Drawing.Size(270, 20);
            this.lbProduct.TabIndex = 1;
            // 
            // lbVersion
            // 
            this.lbVersion.Location = new System.Drawing.Point(150, 36);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(270, 18);
            this.lbVersion.TabIndex = 2;
            // 
            // lbVendor
            // 
            this.lbVendor.Location = new System.Drawing.Point(150, 58);
            this.lbVendor.Name = "lbVendor";
            this.lbVendor.Size = new System.Drawing.Size(270, 18);
            this.lbVendor.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(345, 88);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // About
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(432, 123);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbVendor);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbProduct);
            this.Controls.Add(this.logoPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
