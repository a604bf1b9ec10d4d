/*
 * Shows a dialog asking the user to close the running instances of a process before continuing.
 * Everything it needs comes from the CloseProcessControl passed to the constructor, which supplies
 * the process name and instance count for the title and message. Its two buttons hand control back
 * to that controller: one asks it to close every instance, the other to abort.
 */
namespace Setup.UI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using global::Setup.Controllers;
	
	public class CloseProcessForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblMainText;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Button m_btnExit;
		
		private CloseProcessControl	m_Controller;
		
		public CloseProcessForm(CloseProcessControl cpc)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			m_Controller = cpc;
			
			Text = m_Controller.ProcessName + " running";
			
			// Only a count of exactly one gets the singular wording; any other count, including
			// zero, uses the plural message.
			if(m_Controller.NumberOfInstances == 1)
			{
				m_lblMainText.Text = "There is an instance of " + m_Controller.ProcessName + " running.\r" + 
														  "It must be closed in order to continue.\r\r" + 
														  "Please close it now, or click the close button";
			}
			else
			{
				m_lblMainText.Text = "There are " + m_Controller.NumberOfInstances + " instances of " + m_Controller.ProcessName + " running. \r" +
			                         "They must be closed in order to continue.\r\r" + 
			                         "Please close them now, or click the close button";
			}
			
			// Appended after either branch, so both messages end with this note.
			m_lblMainText.Text += "\r(You'll be asked to save an unsaved scene)";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CloseProcessForm));
			this.m_lblMainText = new System.Windows.Forms.Label();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_btnExit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lblMainText
			// 
			this.m_lblMainText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblMainText.Location = new System.Drawing.Point(8, 8);
			this.m_lblMainText.Name = "m_lblMainText";
			this.m_lblMainText.Size = new System.Drawing.Size(232, 72);
			this.m_lblMainText.TabIndex = 0;
			// 
			// m_btnClose
			// 
			this.m_btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnClose.Location = new System.Drawing.Point(136, 88);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(104, 24);
			this.m_btnClose.TabIndex = 1;
			this.m_btnClose.Text = "Close For Me";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_btnExit
			// 
			this.m_btnExit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnExit.Location = new System.Drawing.Point(8, 88);
			this.m_btnExit.Name = "m_btnExit";
			this.m_btnExit.Size = new System.Drawing.Size(104, 23);
			this.m_btnExit.TabIndex = 2;
			this.m_btnExit.Text = "Exit";
			this.m_btnExit.Click += new System.EventHandler(this.m_btnExit_Click);
			// 
			// CloseProcessForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(248, 118);
			this.Controls.Add(this.m_btnExit);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_lblMainText);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "CloseProcessForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CloseProcess";
			this.ResumeLayout(false);

		}
		#endregion

		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			// Relabelling and disabling the button keeps a second click from calling CloseAll
			// again; the form itself is not closed here.
			m_btnClose.Text = "Closing..";
			m_btnClose.Enabled = false;
			
			m_Controller.CloseAll();
		}

		private void m_btnExit_Click(object sender, System.EventArgs e)
		{
			// Only delegates to the controller; the form does not close itself.
			m_Controller.Abort();
		}
	}
}
