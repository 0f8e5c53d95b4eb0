/*
 * Shows a timestamped log of test messages in a four-column list view that fills the control. The
 * shorter AddMessage overloads pass empty strings for a missing test name or description. Every
 * message then goes through Invoke to the thread that owns the list view, so worker threads can
 * log safely. Each new row is scrolled into view and repainted at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace draviTra
{
	public class LogForm : System.Windows.Forms.UserControl
	{
        private delegate void AddMessageDelegate(string opCode, string testName, string description);
        private System.ComponentModel.IContainer components;

        public LogForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
		}

		
        public void AddMessage(string opCode)
        {
            AddMessage(opCode, "");
        }
        public void AddMessage(string opCode, string testName)
        {
            AddMessage(opCode, testName, "");
        }

        // Simple function to just add a mesage to the GUI window
        private void AddMessageInvoked(string opCode, string testName, string description)
        {
            // The array order must match the column order set in InitializeComponent (Time,
            // Result, Data, Test), so description lands under Data and testName under Test.
            listView.Items.Add(new ListViewItem(new string[] {System.DateTime.Now.ToLongTimeString(),
                opCode, description, testName}));
            // Making the newest row the top item keeps the latest message visible as the list
            // grows.
            listView.TopItem = listView.Items[listView.Items.Count - 1];
            // Update repaints now instead of waiting for the message loop, so rows appear while a
            // long test is still running.
            listView.Update();

        }
        public void AddMessage(string opCode, string testName, string description)
        {
            // Invoke runs the add on the UI thread and waits for it to finish, so rows appear in
            // call order.
            listView.Invoke(new AddMessageDelegate(this.AddMessageInvoked),
                new Object[] {opCode, testName, description});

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
            this.listView = new System.Windows.Forms.ListView();
            this.timeStamp = new System.Windows.Forms.ColumnHeader();
            this.result = new System.Windows.Forms.ColumnHeader();
            this.description = new System.Windows.Forms.ColumnHeader();
            this.whichTest = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.timeStamp,
            this.result,
            this.description,
            this.whichTest});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(376, 227);
            this.listView.TabIndex = 0;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // timeStamp
            // 
            this.timeStamp.Text = "Time";
            this.timeStamp.Width = 54;
            // 
            // result
            // 
            this.result.Text = "Result";
            // 
            // description
            // 
            this.description.Text = "Data";
            this.description.Width = 80;
            // 
            // whichTest
            // 
            this.whichTest.Text = "Test";
            this.whichTest.Width = 320;
            // 
            // LogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView);
            this.Name = "LogForm";
            this.Size = new System.Drawing.Size(376, 227);
            this.ResumeLayout(false);

		}
		#endregion

        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader timeStamp;
        private System.Windows.Forms.ColumnHeader result;
        private System.Windows.Forms.ColumnHeader description;
        private System.Windows.Forms.ColumnHeader whichTest;
	}
}
