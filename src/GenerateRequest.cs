/*
 * A Windows Forms dialog that collects company name, email, computer name, server type, user count
 * and product type, checks them, and writes a license request file through LicensingManager. The
 * constructor pre-fills the computer name from the DNS host name, selects a default server type,
 * and loads product type names from productTypes.xml. If that file cannot be loaded from either
 * path, the constructor ends the process. On the OK click each field is checked and each failure
 * shows its own message. Only when every check passes does a save dialog open and the request file
 * get written; the form then closes on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.IO;
using Licensing;
using System.Xml.Linq;

namespace WindowsFormsApplication1
{
    public class GenerateRequest : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxEmail;
        private System.Windows.Forms.Label labelEmail;
        private System.Windows.Forms.TextBox textBoxComputerName;
        private System.Windows.Forms.Label labelComputerName;
        private System.Windows.Forms.SaveFileDialog saveFileDialogGenerateLicenseRequest;
        private System.Windows.Forms.Label labelLicensingNote;
        private System.Windows.Forms.Label labelServerType;
        private System.Windows.Forms.ComboBox comboBoxServerType;
        private System.Windows.Forms.Label labelUserCount;
        private System.Windows.Forms.TextBox textBoxUserCount;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedUsers;
        private System.Windows.Forms.ComboBox comboBoxProductType;
        private System.Windows.Forms.Label labelProductType;

        public GenerateRequest()
        {
            // This must run first, because the combo box items and every control field are created
            // in InitializeComponent.
            InitializeComponent();
            textBoxComputerName.Text = System.Net.Dns.GetHostName();
            // Index 1 selects "Production" from the three items added in InitializeComponent.
            comboBoxServerType.SelectedIndex = 1;
            comboBoxProductType.DropDownStyle = ComboBoxStyle.DropDownList;

            XDocument xmlProductTypes = null;
            try
            {
                // The file is first looked up relative to the current working directory, then
                // three directories up from it.
                xmlProductTypes = XDocument.Load(".//productTypes.xml");
            }
            catch (Exception)
            {
                try
                {
                    xmlProductTypes = XDocument.Load("..//..//..//productTypes.xml");
                }
                catch (Exception)
                {
                    MessageBox.Show("File is missing or corrupt:productTypes.xml");
                    // Exiting here matters: otherwise xmlProductTypes would stay null and the
                    // Descendants call below would throw.
                    System.Environment.Exit(0);
                }
            }
            List<string> productTypeNames = new List<string>();

            foreach (XElement productType in xmlProductTypes.Descendants("productType"))
            {
                // Value is the element's combined text, including the text of any child elements.
                productTypeNames.Add(productType.Value);
            }

            comboBoxProductType.Items.AddRange(productTypeNames.ToArray());
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
			// The trimmed values are written back into the text boxes, so the text later passed to
			// createLicenseRequestFile is trimmed too.
			textBoxComputerName.Text=textBoxComputerName.Text.Trim();
			textBoxEmail.Text=textBoxEmail.Text.Trim();
			bool boolCheckComputerName=true;
            bool boolCheckEmailAdd=textBoxEmail.TextLength>0;
			bool boolUserCount=false;
			bool boolProductType=false;

			// A mismatch is not fatal: pressing OK in the prompt keeps boolCheckComputerName true.
			if (!textBoxComputerName.Text.Equals(System.Net.Dns.GetHostName()))
            {
            	boolCheckComputerName=(MessageBox.Show("Computer Name does not match you Actual Computer Name.\nIt's Actual Value Should have been \""+System.Net.Dns.GetHostName()+"\".\nDo yo wish to proceed Anyway?","Incorrect Computer Name",MessageBoxButtons.OKCancel)==DialogResult.OK);
            }
			if (boolCheckEmailAdd)
            {
	            if (textBoxEmail.Text.Contains(" "))
	   	            boolCheckEmailAdd=false;		// does not contain space
	            else if (textBoxEmail.Text.IndexOf("@")<3)
	   	            boolCheckEmailAdd=false;	// atleast 3 characters before @
	            else if (textBoxEmail.Text.IndexOf("@") >= (textBoxEmail.Text.LastIndexOf(".") - 2))
	   	            boolCheckEmailAdd=false;	// atleast 2 characters between @ and .
	            else if (textBoxEmail.Text.LastIndexOf(".") >= (textBoxEmail.Text.Length - 2))
	   	            boolCheckEmailAdd=false;	// atleast 2 characters after . at the end
            }

            // The product combo is a DropDownList, so Text is non-empty only after an item is
            // chosen. This keeps SelectedItem non-null for the later ToString call.
            if (comboBoxProductType.Text.Length > 0)
            {
                boolProductType = true;
            }

			if (!boolCheckEmailAdd)
            {
            	MessageBox.Show("Wrong Email. Please Provide correct Email Id and try again.");
            }

            try
            {
                // int.Parse throws on empty, non-numeric or out-of-range text, and the catch
                // treats that as invalid. "-1" parses but fails the >= 0 test.
                if (int.Parse(textBoxUserCount.Text) >= 0)
                    boolUserCount=true;
            }
            catch (Exception)
            {
                boolUserCount = false;
            }
            if (!boolUserCount)
            {
                MessageBox.Show("The No. of users is invalid. Please fill a non negative integer value. ");
            }
            if (!boolProductType)
            {
                MessageBox.Show("Please select any one of the Product Type. ");
            }

			// Messages for the failing fields have already been shown. Declining the computer-name
			// prompt blocks the request without any further message.
			if (boolCheckComputerName && boolCheckEmailAdd && boolUserCount && boolProductType)
            {
            	saveFileDialogGenerateLicenseRequest.InitialDirectory=Application.StartupPath;
            	if (saveFileDialogGenerateLicenseRequest.ShowDialog().Equals(DialogResult.OK))
            	{
            		LicensingManager objLicensingManager=new LicensingManager();
            		// The checkbox state is passed as the text "True" or "False", alongside the
            		// raw user count text.
            		if (objLicensingManager.createLicenseRequestFile(textBoxName.Text,textBoxEmail.Text,textBoxComputerName.Text,comboBoxServerType.SelectedItem.ToString(),comboBoxProductType.SelectedItem.ToString(),textBoxUserCount.Text,checkBoxUnlimitedUsers.Checked.ToString(),saveFileDialogGenerateLicenseRequest.FileName))
            		{
            			MessageBox.Show("License Request Creation Successful at location\""+saveFileDialogGenerateLicenseRequest.FileName+"\".\nSend this file to email address as mentioned in the Installation Docs.\nNote: You will receive the License Key to the email address you provided above.");
            			this.Close();
            		}
            		else
            		{
            			// The form stays open on failure, so the user can pick another location
            			// and retry.
            			MessageBox.Show("License Creation Failed. Do check if you have permissions to write at the specified location.\nNote: Atleast One Connection adapter (Wired, Wireless, or LAN ...) is required for the License to be generated properly.");
            		}
            	}
            }
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only on explicit disposal, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.labelEmail = new System.Windows.Forms.Label();
            this.textBoxComputerName = new System.Windows.Forms.TextBox();
            this.labelComputerName = new System.Windows.Forms.Label();
            this.saveFileDialogGenerateLicenseRequest = new System.Windows.Forms.SaveFileDialog();
            this.labelLicensingNote = new System.Windows.Forms.Label();
            this.labelServerType = new System.Windows.Forms.Label();
            this.comboBoxServerType = new System.Windows.Forms.ComboBox();
            this.labelUserCount = new System.Windows.Forms.Label();
            this.textBoxUserCount = new System.Windows.Forms.TextBox();
            this.checkBoxUnlimitedUsers = new System.Windows.Forms.CheckBox();
            this.comboBoxProductType = new System.Windows.Forms.ComboBox();
            this.labelProductType = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(100, 280);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(139, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "Generate Request File";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(320, 280);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(50, 40);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(82, 13);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "Company Name";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(200, 40);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(300, 20);
            this.textBoxName.TabIndex = 3;
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.Location = new System.Drawing.Point(200, 80);
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxEmail.Size = new System.Drawing.Size(300, 20);
            this.textBoxEmail.TabIndex = 5;
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new System.Drawing.Point(50, 80);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new System.Drawing.Size(32, 13);
            this.labelEmail.TabIndex = 4;
            this.labelEmail.Text = "Email";
            // 
            // textBoxComputerName
            // 
            this.textBoxComputerName.Location = new System.Drawing.Point(200, 120);
            this.textBoxComputerName.Name = "textBoxComputerName";
            this.textBoxComputerName.Size = new System.Drawing.Size(300, 20);
            this.textBoxComputerName.TabIndex = 7;
            // 
            // labelComputerName
            // 
            this.labelComputerName.AutoSize = true;
            this.labelComputerName.Location = new System.Drawing.Point(50, 120);
            this.labelComputerName.Name = "labelComputerName";
            this.labelComputerName.Size = new System.Drawing.Size(83, 13);
            this.labelComputerName.TabIndex = 6;
            this.labelComputerName.Text = "Computer Name";
            // 
            // saveFileDialogGenerateLicenseRequest
            // 
            this.saveFileDialogGenerateLicenseRequest.DefaultExt = "xml";
            this.saveFileDialogGenerateLicenseRequest.FileName = "LicenseRequest";
            // 
            // labelLicensingNote
            // 
            this.labelLicensingNote.AutoSize = true;
            this.labelLicensingNote.Location = new System.Drawing.Point(12, 340);
            this.labelLicensingNote.Name = "labelLicensingNote";
            this.labelLicensingNote.Size = new System.Drawing.Size(337, 13);
            this.labelLicensingNote.TabIndex = 8;
            this.labelLicensingNote.Text = "Note: Execute this binary on the system that will be hosting the Project";
            // 
            // labelServerType
            // 
            this.labelServerType.AutoSize = true;
            this.labelServerType.Location = new System.Drawing.Point(50, 160);
            this.labelServerType.Name = "labelServerType";
            this.labelServerType.Size = new System.Drawing.Size(65, 13);
            this.labelServerType.TabIndex = 9;
            this.labelServerType.Text = "Server Type";
            // 
            // comboBoxServerType
            // 
            this.comboBoxServerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxServerType.Items.AddRange(new Object[] {
            "Development",
            "Production",
            "Test"});
            this.comboBoxServerType.Location = new System.Drawing.Point(200, 160);
            this.comboBoxServerType.Name = "comboBoxServerType";
            this.comboBoxServerType.Size = new System.Drawing.Size(300, 21);
            this.comboBoxServerType.TabIndex = 10;
            // 
            // labelUserCount
            // 
            this.labelUserCount.AutoSize = true;
            this.labelUserCount.Location = new System.Drawing.Point(50, 200);
            this.labelUserCount.Name = "labelUserCount";
            this.labelUserCount.Size = new System.Drawing.Size(65, 13);
            this.labelUserCount.TabIndex = 11;
            this.labelUserCount.Text = "No Of Users";
            // 
            // textBoxUserCount
            // 
            this.textBoxUserCount.Location = new System.Drawing.Point(200, 200);
            this.textBoxUserCount.Name = "textBoxUserCount";
            this.textBoxUserCount.Size = new System.Drawing.Size(200, 20);
            this.textBoxUserCount.TabIndex = 12;
            // 
            // checkBoxUnlimitedUsers
            // 
            this.checkBoxUnlimitedUsers.AutoSize = true;
            this.checkBoxUnlimitedUsers.Location = new System.Drawing.Point(405, 202);
            this.checkBoxUnlimitedUsers.Name = "checkBoxUnlimitedUsers";
            this.checkBoxUnlimitedUsers.Size = new System.Drawing.Size(99, 17);
            this.checkBoxUnlimitedUsers.TabIndex = 13;
            this.checkBoxUnlimitedUsers.Text = "Unlimited Users";
            this.checkBoxUnlimitedUsers.UseVisualStyleBackColor = true;
            this.checkBoxUnlimitedUsers.Visible = false;
            this.checkBoxUnlimitedUsers.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedUsers_CheckedChanged);
            // 
            // comboBoxProductType
            // 
            this.comboBoxProductType.Location = new System.Drawing.Point(200, 240);
            this.comboBoxProductType.Name = "comboBoxProductType";
            this.comboBoxProductType.Size = new System.Drawing.Size(300, 21);
            this.comboBoxProductType.TabIndex = 15;
            this.comboBoxProductType.SelectedIndexChanged += new System.EventHandler(this.comboBoxProductType_SelectedIndexChanged);
            // 
            // labelProductType
            // 
            this.labelProductType.AutoSize = true;
            this.labelProductType.Location = new System.Drawing.Point(50, 240);
            this.labelProductType.Name = "labelProductType";
            this.labelProductType.Size = new System.Drawing.Size(71, 13);
            this.labelProductType.TabIndex = 16;
            this.labelProductType.Text = "Product Type";
            // 
            // GenerateRequest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.labelProductType);
            this.Controls.Add(this.comboBoxProductType);
            this.Controls.Add(this.checkBoxUnlimitedUsers);
            this.Controls.Add(this.textBoxUserCount);
            this.Controls.Add(this.labelUserCount);
            this.Controls.Add(this.comboBoxServerType);
            this.Controls.Add(this.labelServerType);
            this.Controls.Add(this.labelLicensingNote);
            this.Controls.Add(this.textBoxComputerName);
            this.Controls.Add(this.labelComputerName);
            this.Controls.Add(this.textBoxEmail);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Name = "GenerateRequest";
            this.Text = "Generate License Request";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void checkBoxUnlimitedUsers_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box sets the count to "0", so the non-negative count check in
            // buttonOK_Click passes. Unchecking re-enables the box but leaves "0" in place.
            textBoxUserCount.Enabled = !checkBoxUnlimitedUsers.Checked;
            if (checkBoxUnlimitedUsers.Checked)
            {
                textBoxUserCount.Text = "0";
            }
        }

        private void comboBoxProductType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
