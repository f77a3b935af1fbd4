/*
 * Lets the user choose where Form1's records are saved as .XML: either a new name typed into
 * TextBox1, or an existing file picked from ComboBox1, which lists the .XML Directory. The two
 * check boxes are kept opposite through their CheckedChanged handlers. These handlers enable the
 * matching controls and copy the mode to Form1.Overwrite, so the dialog reopens in the same mode.
 * Save copies the chosen name into Form1.ChosenXML, calls Form1.SaveXML and closes. Keyboard
 * shortcuts repeat the buttons and check boxes.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ATTACK.OUT_Editor_Special_Awesome
{
	[DesignerGenerated]
	public class Form3 : Form
	{
		/// <summary>
		/// Holds the existing file name picked in ComboBox1, without its extension. Empty means
		/// nothing is picked, which Save treats as invalid in overwrite mode.
		/// </summary>
		public string XMLChosen;

		private IContainer components;

		[AccessedThroughProperty("Button4")]
		private Button _Button4;

		[AccessedThroughProperty("Button3")]
		private Button _Button3;

		[AccessedThroughProperty("Button1")]
		private Button _Button1;

		[AccessedThroughProperty("ComboBox1")]
		private ComboBox _ComboBox1;

		[AccessedThroughProperty("TextBox1")]
		private TextBox _TextBox1;

		[AccessedThroughProperty("CheckBox2")]
		private CheckBox _CheckBox2;

		[AccessedThroughProperty("CheckBox1")]
		private CheckBox _CheckBox1;

		public Form3()
		{
			// Both handlers are attached before InitializeComponent. KeyDown sees keys typed in
			// any control because InitializeComponent sets KeyPreview.
			base.Load += Form3_Load;
			this.KeyDown += Form3_KeyDown;
			XMLChosen = "";
			this.InitializeComponent();
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3));
			Button4 = new Button();
			Button3 = new Button();
			Button1 = new Button();
			ComboBox1 = new ComboBox();
			TextBox1 = new TextBox();
			CheckBox2 = new CheckBox();
			CheckBox1 = new CheckBox();
			SuspendLayout();
			Button4.Location = new Point(302, 61);
			Button4.Name = "Button4";
			Button4.Size = new Size(140, 26);
			Button4.TabIndex = 19;
			Button4.Text = "Cance&l";
			Button4.UseVisualStyleBackColor = true;
			Button3.Location = new Point(2, 61);
			Button3.Name = "Button3";
			Button3.Size = new Size(140, 26);
			Button3.TabIndex = 18;
			Button3.Text = "&Save XML";
			Button3.UseVisualStyleBackColor = true;
			Button1.Location = new Point(152, 61);
			Button1.Name = "Button1";
			Button1.Size = new Size(140, 26);
			Button1.TabIndex = 16;
			Button1.Text = "&Refresh .XML";
			Button1.UseVisualStyleBackColor = true;
			ComboBox1.FormattingEnabled = true;
			ComboBox1.Location = new Point(3, 33);
			ComboBox1.Name = "ComboBox1";
			ComboBox1.Size = new Size(256, 22);
			ComboBox1.TabIndex = 15;
			ComboBox1.Text = "Choose .XML to Overwrite!";
			TextBox1.Location = new Point(3, 5);
			TextBox1.Name = "TextBox1";
			TextBox1.Size = new Size(256, 20);
			TextBox1.TabIndex = 14;
			TextBox1.Text = "New .XML Name Entry";
			CheckBox2.AutoSize = true;
			CheckBox2.Location = new Point(265, 35);
			CheckBox2.Name = "CheckBox2";
			CheckBox2.Size = new Size(180, 18);
			CheckBox2.TabIndex = 13;
			CheckBox2.Text = "&Overwrite Existing XML";
			CheckBox2.UseVisualStyleBackColor = true;
			CheckBox1.AutoSize = true;
			CheckBox1.Location = new Point(265, 6);
			CheckBox1.Name = "CheckBox1";
			CheckBox1.Size = new Size(110, 18);
			CheckBox1.TabIndex = 12;
			CheckBox1.Text = "Save &New XML";
			CheckBox1.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new SizeF(7f, 14f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(447, 92);
			base.Controls.Add(Button4);
			base.Controls.Add(Button3);
			base.Controls.Add(Button1);
			base.Controls.Add(ComboBox1);
			base.Controls.Add(TextBox1);
			base.Controls.Add(CheckBox2);
			base.Controls.Add(CheckBox1);
			base.Font = new Font("Courier New", 8.25f);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.Name = "Form3";
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "ATTACK.OUT Editor Special Awesome";
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Each control property detaches its handler from the control it held before attaching it
		/// to the new one. Assigning a control in InitializeComponent is therefore what wires its
		/// event, and a replacement never leaves the handler on two controls. The synchronized
		/// setter locks on the form instance.
		/// </summary>
		internal virtual Button Button4
		{
			get
			{
				return _Button4;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler withEventsField_Click = Button4_Click;
				if (_Button4 != null)
				{
					_Button4.Click -= withEventsField_Click;
				}
				_Button4 = value;
				if (_Button4 != null)
				{
					_Button4.Click += withEventsField_Click;
				}
			}
		}

		internal virtual Button Button3
		{
			get
			{
				return _Button3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler withEventsField_Click = Button3_Click;
				if (_Button3 != null)
				{
					_Button3.Click -= withEventsField_Click;
				}
				_Button3 = value;
				if (_Button3 != null)
				{
					_Button3.Click += withEventsField_Click;
				}
			}
		}

		internal virtual Button Button1
		{
			get
			{
				return _Button1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler withEventsField_Click = Button1_Click;
				if (_Button1 != null)
				{
					_Button1.Click -= withEventsField_Click;
				}
				_Button1 = value;
				if (_Button1 != null)
				{
					_Button1.Click += withEventsField_Click;
				}
			}
		}

		internal virtual ComboBox ComboBox1
		{
			get
			{
				return _ComboBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler withEventsField_SelectedIndexChanged = ComboBox1_SelectedIndexChanged;
				if (_ComboBox1 != null)
				{
					_ComboBox1.SelectedIndexChanged -= withEventsField_SelectedIndexChanged;
				}
				_ComboBox1 = value;
				if (_ComboBox1 != null)
				{
					_ComboBox1.SelectedIndexChanged += withEventsField_SelectedIndexChanged;
				}
			}
		}

		internal virtual TextBox TextBox1
		{
			get
			{
				return _TextBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler withEventsField_TextChanged = TextBox1_TextChanged;
				if (_TextBox1 != null)
				{
					_TextBox1.TextChanged -= withEventsField_TextChanged;
				}
				_TextBox1 = value;
				if (_TextBox1 != null)
				{
					_TextBox1.TextChanged += withEventsField_TextChanged;
				}
			}
		}

		internal virtual CheckBox CheckBox2
		{
			get
			{
				return _CheckBox2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler withEventsField_CheckedChanged = CheckBox2_CheckedChanged;
				if (_CheckBox2 != null)
				{
					_CheckBox2.CheckedChanged -= withEventsField_CheckedChanged;
				}
				_CheckBox2 = value;
				if (_CheckBox2 != null)
				{
					_CheckBox2.CheckedChanged += withEventsField_CheckedChanged;
				}
			}
		}

		internal virtual CheckBox CheckBox1
		{
			get
			{
				return _CheckBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler withEventsField_CheckedChanged = CheckBox1_CheckedChanged;
				if (_CheckBox1 != null)
				{
					_CheckBox1.CheckedChanged -= withEventsField_CheckedChanged;
				}
				_CheckBox1 = value;
				if (_CheckBox1 != null)
				{
					_CheckBox1.CheckedChanged += withEventsField_CheckedChanged;
				}
			}
		}

		private void Form3_Load(object sender, EventArgs e)
		{
			if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\.XML Directory\\"))
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "\\.XML Directory\\");
				FileInfo[] files = directoryInfo.GetFiles("*.XML");
				foreach (FileInfo fileInfo in files)
				{
					// Drops the last four characters, the extension: Campaign.XML becomes
					// Campaign, and SaveXML adds the extension back.
					string name = fileInfo.Name.Remove(fileInfo.Name.Length - 4);
					ComboBox1.Items.Add(name);
				}
			}
			else
			{
				// Without the directory the list stays empty, so only a new name can be saved.
				Interaction.MsgBox(".XML Directory is missing!", MsgBoxStyle.OkOnly, "ATTACK.OUT Editor Special Awesome by PelriLio");
			}
			if (!My.MyProject.Forms.Form1.Overwrite)
			{
				CheckBox1.Checked = true;
				TextBox1.Enabled = true;
				// In either mode the text box shows Form1.ChosenXML, the name of the last .XML
				// opened or saved, so a new save defaults to it.
				TextBox1.Text = My.MyProject.Forms.Form1.ChosenXML;
				ComboBox1.Enabled = false;
				Button1.Enabled = false;
				My.MyProject.Forms.Form1.ChosenXMLIndex = ComboBox1.SelectedIndex;
			}
			else
			{
				CheckBox2.Checked = true;
				TextBox1.Enabled = false;
				TextBox1.Text = My.MyProject.Forms.Form1.ChosenXML;
				ComboBox1.Enabled = true;
				Button1.Enabled = true;
				My.MyProject.Forms.Form1.ChosenXMLIndex = ComboBox1.SelectedIndex;
			}
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			ComboBox1.Items.Clear();
			// Stays true unless the refreshed list still holds the picked name, compared
			// case-sensitively. For example, if Alpha was picked and its file is gone, XMLChosen
			// becomes empty, and Save in overwrite mode reports invalid settings.
			bool choiceIsGone = true;
			if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\.XML Directory\\"))
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "\\.XML Directory\\");
				FileInfo[] files = directoryInfo.GetFiles("*.XML");
				foreach (FileInfo fileInfo in files)
				{
					string name = fileInfo.Name.Remove(fileInfo.Name.Length - 4);
					ComboBox1.Items.Add(name);
					if (Operators.CompareString(name, XMLChosen, TextCompare: false) == 0)
					{
						choiceIsGone = false;
					}
				}
			}
			else
			{
				// A missing directory leaves the list empty, which also clears the choice.
				Interaction.MsgBox(".XML Directory is missing!", MsgBoxStyle.OkOnly, "ATTACK.OUT Editor Special Awesome by PelriLio");
			}
			if (choiceIsGone)
			{
				XMLChosen = "";
			}
		}

		private void CheckBox1_CheckedChanged(object sender, EventArgs e)
		{
			if (CheckBox1.Checked)
			{
				TextBox1.Enabled = true;
				// Unchecking CheckBox2 raises its handler, which sets CheckBox1 checked again.
				// CheckedChanged fires only when the value changes, so the two handlers stop after
				// one round with exactly one box checked.
				CheckBox2.Checked = false;
				ComboBox1.Enabled = false;
				Button1.Enabled = false;
				My.MyProject.Forms.Form1.Overwrite = false;
			}
			else
			{
				TextBox1.Enabled = false;
				CheckBox2.Checked = true;
				ComboBox1.Enabled = true;
				Button1.Enabled = true;
				My.MyProject.Forms.Form1.Overwrite = true;
			}
		}

		private void CheckBox2_CheckedChanged(object sender, EventArgs e)
		{
			if (CheckBox2.Checked)
			{
				TextBox1.Enabled = false;
				CheckBox1.Checked = false;
				ComboBox1.Enabled = true;
				Button1.Enabled = true;
				// Form3_Load reads Form1.Overwrite to choose the starting mode the next time the
				// dialog opens.
				My.MyProject.Forms.Form1.Overwrite = true;
			}
			else
			{
				TextBox1.Enabled = true;
				CheckBox1.Checked = true;
				ComboBox1.Enabled = false;
				Button1.Enabled = false;
				My.MyProject.Forms.Form1.Overwrite = false;
			}
		}

		private void Button4_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void Form3_KeyDown(object sender, KeyEventArgs e)
		{
			// F4 closes and F5 refreshes. Handled and SuppressKeyPress keep the key from also
			// reaching the focused control, such as TextBox1.
			if (e.KeyCode == Keys.F4)
			{
				Close();
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
			else
			{
				if (e.KeyCode == Keys.F5)
				{
					Button1.PerformClick();
					e.Handled = true;
					e.SuppressKeyPress = true;
				}
				else if (e.Modifiers == Keys.Control)
				{
					if (e.KeyCode.ToString() == "O" || e.KeyCode.ToString() == "o")
					{
						// Toggling CheckBox2 also flips CheckBox1 through the CheckedChanged
						// handlers, so Ctrl+O and Ctrl+N each switch between the two modes.
						if (CheckBox2.Checked)
						{
							CheckBox2.Checked = false;
						}
						else
						{
							CheckBox2.Checked = true;
						}
						e.Handled = true;
						e.SuppressKeyPress = true;
					}
					else if (e.KeyCode.ToString() == "N" || e.KeyCode.ToString() == "n")
					{
						if (CheckBox1.Checked)
						{
							CheckBox1.Checked = false;
						}
						else
						{
							CheckBox1.Checked = true;
						}
						e.Handled = true;
						e.SuppressKeyPress = true;
					}
					else if (e.KeyCode.ToString() == "R" || e.KeyCode.ToString() == "r")
					{
						Button1.PerformClick();
						e.Handled = true;
						e.SuppressKeyPress = true;
					}
					else if (e.KeyCode.ToString() == "S" || e.KeyCode.ToString() == "s")
					{
						// Ctrl+S goes through Button3, so the same checks as a click apply.
						Button3.PerformClick();
						e.Handled = true;
						e.SuppressKeyPress = true;
					}
					else if (e.KeyCode.ToString() == "L" || e.KeyCode.ToString() == "l")
					{
						Close();
						e.Handled = true;
						e.SuppressKeyPress = true;
					}
				}
			}
		}

		private void Button3_Click(object sender, EventArgs e)
		{
			// Overwrite mode needs a name picked from the list, and new mode needs a non-empty
			// typed name. Anything else shows a message and keeps the dialog open.
			if (CheckBox2.Checked & (Operators.CompareString(XMLChosen, "", TextCompare: false) != 0))
			{
				// Form1.SaveXML builds its file name from ChosenXML, so ChosenXML must be set
				// before the call.
				My.MyProject.Forms.Form1.ChosenXML = XMLChosen;
				My.MyProject.Forms.Form1.ChosenXMLIndex = ComboBox1.SelectedIndex;
				My.MyProject.Forms.Form1.SaveXML();
				Close();
			}
			else if (CheckBox1.Checked & (Operators.CompareString(TextBox1.Text, "", TextCompare: false) != 0))
			{
				// The typed text is used as the file name as it stands; for example, Mine is saved
				// as Mine.XML.
				My.MyProject.Forms.Form1.ChosenXML = TextBox1.Text;
				My.MyProject.Forms.Form1.ChosenXMLIndex = ComboBox1.SelectedIndex;
				My.MyProject.Forms.Form1.SaveXML();
				Close();
			}
			else
			{
				Interaction.MsgBox("Error with saving, settings invalid. Please try again.", MsgBoxStyle.OkOnly, "ATTACK.OUT Editor Special Awesome by PelriLio");
			}
		}

		private void TextBox1_TextChanged(object sender, EventArgs e)
		{
		}

		private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only a selection from the list sets the name. The selected item, a name from the
			// directory listing, is converted to a string for XMLChosen.
			XMLChosen = Conversions.ToString(ComboBox1.SelectedItem);
		}
	}
}
