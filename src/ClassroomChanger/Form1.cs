/*
 * Lets a user view and change the classroom name stored in the registry. At construction,
 * ReadAddress loads the current name and sets the static SetTutor, SetStudent and SetRound flags
 * for each registry entry that holds a value. FillCrossroadList then fills the drop-down from
 * Roundabout.Finder; the combo box is shown when that list has entries, otherwise the text box is.
 * buttonApply_Click, also reached by pressing Enter in either box, writes the name back only to
 * the entries the flags mark. It then, for programs found running, restarts the StudyServer
 * service list, kills student processes and adds a restart notice for the tutor. ReadAddress must
 * run before applying, because its flags decide which entries are written.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using ClassroomChanger.GUI;
using Pridelio;
using ClassroomChanger.Settings;
using System.Resources;
using System.Threading;

namespace ClassroomChanger
{
	public class Form1 : PridelioFormTemplate, ILocalizable
	{
		private System.Windows.Forms.Label labelInfo;
		private bool m_AppClosing;
		private System.ComponentModel.IContainer components;
		private ResourceManager m_ImgRes;
		private bool m_MoveWindow;
		private bool m_ResizeWindow;
		private Point m_MouseDownPoint;
		private bool m_Raise;
		
		private bool m_Close;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.ProgressBar progressRestart;
		private System.Windows.Forms.ComboBox comboName;
		private System.Windows.Forms.TextBox textName;
		/// <summary>
		/// Set by ReadAddress and read by buttonApply_Click; each is true when its registry entry
		/// held a value, and only flagged entries are written or checked for running programs.
		/// Being static, they are shared by every instance of the form.
		/// </summary>
		public static bool SetTutor;
		public static bool SetStudent;
		public static bool SetRound;
		
		public Form1()
		{
			// Stays false if any step below throws, so the finally block disposes the half-built
			// form before the exception leaves the constructor.
			bool overrideDispose = false;
			try
			{
				m_MoveWindow = false;
				m_ResizeWindow = false;

				InitializeComponent();
				InitializeComponents();

				labelCaption.Visible = true;
				Strings.AddLocalizationInterface(this);

				// The same uppercased name goes into both boxes, since either one may end up
				// visible.
				textName.Text = ReadAddress();
				comboName.Text = textName.Text;

				FillCrossroadList();
				
				// Both boxes sit at the same location, so one is hidden: the text box when servers
				// were found, the combo box otherwise.
				if(comboName.Items.Count > 0)
				{
					textName.Visible = false;
				}
				else
				{
					comboName.Visible = false;
				}
				// Pins the client area to 400x140 once the inherited InitializeComponents has run.
				base.ClientSize = new Size( 400, 140 );

				
				GC.KeepAlive( this );
				overrideDispose = true;
			}
			finally
			{
				if( !overrideDispose ) base.Dispose( true );
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose( bool a_Disposing ) { if( a_Disposing ) {try { DisposeComponents(); } finally { base.Dispose( true ); } } else base.Dispose( false );
		}

		/// <summary>
		/// Called from Dispose(true) before the base form is disposed; it also suppresses
		/// finalization of the form.
		/// </summary>
		private void DisposeComponents() { if( components != null ) components.Dispose(); GC.SuppressFinalize( this ); }

		#region ILocalizable Members

		/// <summary>
		/// Called through Strings when this form registers and whenever the localization changes;
		/// each text falls back to its English default when no translation is loaded.
		/// </summary>
		public virtual void InitializeStrings()
		{
			setText = Strings.Get("MAIN_CAPTION", "Classroom changer");
			labelInfo.Text = Strings.Get("MAIN_INFO_NAME", "Fill in the name of that classroom which this computer will be using");
			buttonApply.Text = Strings.Get("BTN_APPLY", "Apply");
			GC.KeepAlive( this );
		}

		private System.Boolean EnableResizeWindow
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get {return m_ResizeWindow;}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set { m_ResizeWindow = value; }
		} 

		
		#endregion

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.labelInfo = new System.Windows.Forms.Label();
			this.buttonApply = new System.Windows.Forms.Button();
			this.progressRestart = new System.Windows.Forms.ProgressBar();
			this.comboName = new System.Windows.Forms.ComboBox();
			this.textName = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.AutoSize = true;
			this.labelInfo.Location = new System.Drawing.Point(12, 56);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(304, 13);
			this.labelInfo.TabIndex = 0;
			this.labelInfo.Text = "Fill in the name of the classroom that this computer will be using";
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(15, 98);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(75, 23);
			this.buttonApply.TabIndex = 2;
			this.buttonApply.Text = "Apply";
			this.buttonApply.UseVisualStyleBackColor = true;
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// progressRestart
			// 
			this.progressRestart.Location = new System.Drawing.Point(96, 98);
			this.progressRestart.Maximum = 5;
			this.progressRestart.Name = "progressRestart";
			this.progressRestart.Size = new System.Drawing.Size(292, 23);
			this.progressRestart.TabIndex = 3;
			// 
			// comboName
			// 
			this.comboName.FormattingEnabled = true;
			this.comboName.Location = new System.Drawing.Point(15, 71);
			this.comboName.Name = "comboName";
			this.comboName.Size = new System.Drawing.Size(373, 21);
			this.comboName.TabIndex = 4;
			this.comboName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textName_KeyPress);
			// 
			// textName
			// 
			this.textName.Location = new System.Drawing.Point(15, 71);
			this.textName.Name = "textName";
			this.textName.Size = new System.Drawing.Size(376, 20);
			this.textName.TabIndex = 5;
			this.textName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textName_KeyPress);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
			this.ClientSize = new System.Drawing.Size(400, 140);
			this.Controls.Add(this.textName);
			this.Controls.Add(this.comboName);
			this.Controls.Add(this.progressRestart);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.labelInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(400, 300);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(400, 140);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 140);
			this.Name = "Form1";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region Functions

		/// <summary>
		/// Runs on the constructing thread, so building the form takes at least two seconds;
		/// whatever GetServerList returns after that fixed wait is what the list shows, and an
		/// empty result switches the form to the text box.
		/// </summary>
		private void FillCrossroadList()
		{
			// Create a new Finder
			Roundabout.Finder finder = new Roundabout.Finder();
			finder.Run = true;

			// Wait for Finder to retrieve data
			System.Threading.Thread.Sleep(2000);

			Roundabout.Finder.LookupItem[] serverList = finder.GetServerList();

			for(int i=0;i < serverList.Length;i++)
			{
				comboName.Items.Add(serverList[i].Name);
			}

			finder.Run = false;
			GC.KeepAlive(this);
		}
		#endregion

		private bool EnableMovingOfWindow
		{
			get
			{
				return m_MoveWindow;
			}
			set
			{
				m_MoveWindow = value;
			}
		}

		// This function reads Roundabout address from registry
		private string ReadAddress()
		{
			// Stays empty when none of the three entries exists, so the boxes start blank.
			string str = "";

			// Read Crossroad address from registry
			string address_Tutor = Settings.Registry.GetStr( Settings.Registry.REG_TUTOR(), Settings.Registry.REG_TUTOR_SERVERNAME, Settings.Registry.REG_XRD_INVALID_NAME);
			string address_Student = Settings.Registry.GetStr( Settings.Registry.REG_STUDENT(), Settings.Registry.REG_STUDENT_SERVERNAME, Settings.Registry.REG_XRD_INVALID_NAME);
			string address_Round = Settings.Registry.GetStr( Settings.Registry.REG_ROUNDABOUT(), Settings.Registry.REG_ROUND_SERVERNAME, Settings.Registry.REG_XRD_INVALID_NAME);			

			// The flags are cleared on every read, so pressing Escape also refreshes them from the
			// registry.
			SetRound = false;
			SetStudent = SetRound;
			SetTutor = SetRound;
			
			// The checks run tutor, student, then server, and each later hit overwrites str: with
			// tutor "ROOM1" and server "room2" both set, the result is "ROOM2", and SetTutor and
			// SetRound are both true.
			if(!address_Tutor.Equals(Settings.Registry.REG_XRD_INVALID_NAME))
			{
				SetTutor = true;
				str = address_Tutor;
			}
			if(!address_Student.Equals(Settings.Registry.REG_XRD_INVALID_NAME))
			{
				SetStudent = true;
				str = address_Student;
			}

			if(!address_Round.Equals(Settings.Registry.REG_XRD_INVALID_NAME))
			{
				SetRound = true;
				str = address_Round;
			}
			
			string str2 = str.ToUpperInvariant();

			GC.KeepAlive( this );
			return str2;
		}
	
		/// <summary>
		/// Any exception from the registry writes, the service calls or killing processes lands in
		/// the catch, which reports it as missing administrator rights; entries written before the
		/// failure stay written.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			// Write the new name into registry
			string name;

			progressRestart.Value = 0;
			bool tutorRunning = false, studentRunning = false, roundaboutRunning = false;

			// The name is stored uppercased, matching how ReadAddress displays it.
			if(comboName.Visible)
				name = comboName.Text.ToUpperInvariant();
			else
				name = textName.Text.ToUpperInvariant();

			try
			{
				// Save the name
				if(SetTutor)
				{Settings.Registry.SetStr(Settings.Registry.REG_TUTOR(), Settings.Registry.REG_TUTOR_SERVERNAME, name);}
				if(SetStudent)
				{Settings.Registry.SetStr(Settings.Registry.REG_STUDENT(), Settings.Registry.REG_STUDENT_SERVERNAME, name);}
				if(SetRound)
				{Settings.Registry.SetStr(Settings.Registry.REG_ROUNDABOUT(), Settings.Registry.REG_ROUND_SERVERNAME, name);}

				// Running state is checked only for the programs whose entry was just written.
				if(SetTutor)
				{
					tutorRunning = Module1.IsProcessRunning("Tutor");
				}

				if(SetStudent)
				{
					studentRunning = Module1.IsProcessRunning("Student");
				}

				if(SetRound)
				{
					roundaboutRunning = Module1.IsProcessRunning("StudyServer");
				}

				string infoText = Strings.Get( "MAIN_INFO_SUCCESS", "Classroom name changed succesfully!" );

				if(roundaboutRunning)
				{
					ArrayList services = new ArrayList();
					
					Module1.GenerateStartServices("StudyServer", ref services);

					// The bar counts the list step, the stop and each start: with three services
					// Maximum is 5, and Value goes 1, 2, then 3 to 5 as each service starts.
					progressRestart.Maximum = services.Count+2;
					progressRestart.Value = 1;

					Module1.StopService("StudyServer");
	
					progressRestart.Value = progressRestart.Value + 1;
					
					for(int i=0;i<services.Count;i++)
					{
						Module1.StartService(services[i] as String);
						progressRestart.Value = progressRestart.Value + 1;							
					}	
				}

				if(studentRunning)
				{
					// Names are compared lowercased, so any casing of "student" matches, and every
					// matching process is killed, not just the first.
					Process[] ps = Process.GetProcesses();
					for(int i=0; i<ps.Length;i++)
					{	
						if (ps[i].ProcessName.ToLowerInvariant() == "student")
						{
							ps[i].Kill();
						}
					}
				}

				// The tutor program is not touched; the user is only told to restart it.
				if(tutorRunning)
				{
					infoText = infoText + "\n\n" + Strings.Get( "MAIN_INFO_RESTART_TUTOR", "You must restart Study Tutor application to use the changed server." );
				}

				// Jumps to full even when nothing was restarted, in which case Maximum is still
				// the designer value of 5.
				progressRestart.Value = progressRestart.Maximum; // Done

				MessageBox.Show(
					infoText,
					Strings.Get("MAIN_NAME", "Pridelio Study Classroom changer"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);

				progressRestart.Value = 0; // Clear

				// Closes the form after a successful change; the catch path leaves it open for
				// another try.
				Dispose();
			}
			catch(Exception)
			{
				MessageBox.Show(
					Strings.Get("ERROR_NON_ADMIN", "Changing classroom needs Administrator rights. Make sure you are logged in as an Administrator."),
					Strings.Get("MAIN_NAME", "Pridelio Study Classroom changer"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Shared by both boxes. Enter applies the change, and Escape discards the edit by
		/// reloading the stored name into whichever box is visible.
		/// </summary>
		private void textName_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch(e.KeyChar)
			{
				case (char)Keys.Enter:
				{
					buttonApply_Click(sender,e);
					break;
				}
				case (char)Keys.Escape:
				{
					if(comboName.Visible)
						comboName.Text = ReadAddress();
					else
						textName.Text = ReadAddress();

					break;
				}
			}
		}
	}
}
