/*
 * Shows a modal dialog that collects a SQL Server login and password and hands them back to the
 * caller. GetLogin creates the form and blocks in ShowDialog. It then reads the two fields that
 * the button handlers filled in just before closing. OK copies the text boxes into the fields, and
 * Cancel sets both to null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace iMerge
{
	/// <summary>
	/// Dialog asking for a SQL Server login and password.
	/// </summary>
	public class InstallStoredProcForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private Button bnOK;
		private TextBox txtPassword;
		private Label label1;
		private TextBox txtLogin;
		private Label label3;
		private Label label4;
		private Button bnCancel;
		/// <summary>
		/// Both fields start as empty strings rather than null, so a null result can only come from
		/// the Cancel handler.
		/// </summary>
		private string _password = "";
		private string _login = "";

		public InstallStoredProcForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}		

		public InstallStoredProcForm( string tableToChange )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		internal string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		internal string Login
		{
			get { return _login; }
			set { _login = value; }
		}

		/// <summary>
		/// The password box is cleared every time the form loads. The login box starts as "sa".
		/// </summary>
		private void InstallStoredProcForm_Load(object sender, System.EventArgs e)
		{
			txtPassword.Text = "";
		}

		private void bnOK_Click(object sender, System.EventArgs e)
		{
			// The values are copied here, before Close, because GetLogin reads the fields only
			// after ShowDialog returns.
			Password = txtPassword.Text;
			Login = txtLogin.Text;

			this.Close();
		}

		private void bnCancel_Click(object sender, System.EventArgs e)
		{
			// Null is the cancel signal that GetSALogin checks for. OK leaves strings, which may
			// be empty.
			Password = null;
			Login = null;

			this.Close();
		}

		/// <summary>
		/// Blocks until the modal dialog closes. Returns { login, password }, and both are null
		/// after Cancel.
		/// </summary>
		public static string[] GetLogin()
		{
			using (var frm = new InstallStoredProcForm())
			{
				// The DialogResult is ignored, so OK and Cancel are told apart only by whether the
				// returned strings are null.
				frm.ShowDialog();

				// The fields are read inside the using block, before the form is disposed.
				return new string[]{frm._login,frm._password};
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is freed only on an explicit Dispose call, not from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.bnOK = new System.Windows.Forms.Button();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtLogin = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.bnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // bnOK
            // 
            this.bnOK.BackColor = System.Drawing.Color.RoyalBlue;
            this.bnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bnOK.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.bnOK.Location = new System.Drawing.Point(152, 103);
            this.bnOK.Name = "bnOK";
            this.bnOK.Size = new System.Drawing.Size(82, 23);
            this.bnOK.TabIndex = 2;
            this.bnOK.Text = "Ok";
            this.bnOK.UseVisualStyleBackColor = false;
            this.bnOK.Click += new System.EventHandler(this.bnOK_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(159, 70);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(156, 20);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(267, 33);
            this.label1.TabIndex = 6;
            this.label1.Text = "Please enter your sa password:";
            // 
            // txtLogin
            // 
            this.txtLogin.Location = new System.Drawing.Point(159, 44);
            this.txtLogin.Name = "txtLogin";
            this.txtLogin.Size = new System.Drawing.Size(156, 20);
            this.txtLogin.TabIndex = 7;
            this.txtLogin.Text = "sa";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(67, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(36, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Login:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(67, 73);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Password:";
            // 
            // bnCancel
            // 
            this.bnCancel.BackColor = System.Drawing.Color.DimGray;
            this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bnCancel.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.bnCancel.Location = new System.Drawing.Point(240, 102);
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.Size = new System.Drawing.Size(75, 23);
            this.bnCancel.TabIndex = 10;
            this.bnCancel.Text = "Cancel";
            this.bnCancel.UseVisualStyleBackColor = false;
            this.bnCancel.Click += new System.EventHandler(this.bnCancel_Click);
            // 
            // InstallStoredProcForm
            // 
            this.AcceptButton = this.bnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(322, 136);
            this.ControlBox = false;
            this.Controls.Add(this.bnCancel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtLogin);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.bnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InstallStoredProcForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Enter sa Password";
            this.Load += new System.EventHandler(this.InstallStoredProcForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion	
	}
}
