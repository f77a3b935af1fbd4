/*
 * A small fixed-size picker dialog that lists the .XML files in a ".XML Directory" folder under
 * the application's base directory and shows each file name without its extension. Picking an
 * entry in the combo box stores that name in the public XMLChosen field. The open button then
 * calls OpenXML on the project's Form1 instance and closes the dialog. The refresh button rebuilds
 * the list and clears XMLChosen if the stored name is no longer listed. Because KeyPreview is on,
 * the form's KeyDown handler sees keys first and maps function keys and Ctrl shortcuts onto the
 * same actions as the buttons.
 */
using System;
using Microsoft.VisualBasic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ATTACK.OUT_Editor_Special_Awesome
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class Form2 : System.Windows.Forms.Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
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

        // Required by the Windows Form Designer
        private global::System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("Button4")]
        private System.Windows.Forms.Button _Button4;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("Button3")]
        private System.Windows.Forms.Button _Button3;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("Button1")]
        private System.Windows.Forms.Button _Button1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("ComboBox1")]
        private System.Windows.Forms.ComboBox _ComboBox1;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Form2));
            this.Button4 = new System.Windows.Forms.Button();
            this.Button3 = new System.Windows.Forms.Button();
            this.Button1 = new System.Windows.Forms.Button();
            this.ComboBox1 = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // Button4
            // 
            this.Button4.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button4.Location = new System.Drawing.Point(271, 33);
            this.Button4.Name = "Button4";
            this.Button4.Size = new System.Drawing.Size(127, 24);
            this.Button4.TabIndex = 12;
            this.Button4.Text = "C&lose";
            this.Button4.UseVisualStyleBackColor = true;
            // 
            // Button3
            // 
            this.Button3.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button3.Location = new System.Drawing.Point(3, 33);
            this.Button3.Name = "Button3";
            this.Button3.Size = new System.Drawing.Size(263, 24);
            this.Button3.TabIndex = 11;
            this.Button3.Text = "&Open Chosen .XML!";
            this.Button3.UseVisualStyleBackColor = true;
            // 
            // Button1
            // 
            this.Button1.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button1.Location = new System.Drawing.Point(271, 4);
            this.Button1.Name = "Button1";
            this.Button1.Size = new System.Drawing.Size(127, 24);
            this.Button1.TabIndex = 8;
            this.Button1.Text = "&Refresh Folder";
            this.Button1.UseVisualStyleBackColor = true;
            // 
            // ComboBox1
            // 
            this.ComboBox1.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBox1.FormattingEnabled = true;
            this.ComboBox1.Location = new System.Drawing.Point(4, 5);
            this.ComboBox1.Name = "ComboBox1";
            this.ComboBox1.Size = new System.Drawing.Size(261, 22);
            this.ComboBox1.TabIndex = 7;
            this.ComboBox1.Text = "Choose .XML to Load!";
            // 
            // Form2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(403, 62);
            this.Controls.Add(this.Button4);
            this.Controls.Add(this.Button3);
            this.Controls.Add(this.Button1);
            this.Controls.Add(this.ComboBox1);
            this.Font = new System.Drawing.Font("Courier New", 8.25f);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(419, 101);
            this.MinimumSize = new System.Drawing.Size(419, 101);
            this.Name = "Form2";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ATTACK.OUT Editor Special Awesome";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The setter detaches Button4_Click from the old button before storing the new one and
        /// then attaches it to the new one, so swapping the control never leaves the handler on a
        /// stale button or attached twice; Synchronized locks on this instance while it runs.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button4 { get { return _Button4; } [MethodImpl(MethodImplOptions.Synchronized)]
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

        /// <summary>
        /// Same rewiring pattern as Button4, for Button3_Click.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button3 { get { return _Button3; } [MethodImpl(MethodImplOptions.Synchronized)]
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

        /// <summary>
        /// Same rewiring pattern as Button4, for Button1_Click.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button1 { get { return _Button1; } [MethodImpl(MethodImplOptions.Synchronized)]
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

        /// <summary>
        /// Same rewiring pattern, here for SelectedIndexChanged, which is what keeps XMLChosen in
        /// step with the combo box.
        /// </summary>
        internal virtual System.Windows.Forms.ComboBox ComboBox1 { get { return _ComboBox1; } [MethodImpl(MethodImplOptions.Synchronized)]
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

        /// <summary>
        /// Holds the chosen file name without its extension; an empty string means nothing is
        /// chosen, and Button3_Click refuses to open in that state.
        /// </summary>
        public string XMLChosen;

        public Form2()
        {
            Load += new EventHandler(Form2_Load);
            KeyDown += new KeyEventHandler(Form2_KeyDown);
            // Starting empty makes the open button show a prompt instead of opening until the user
            // makes a selection.
            XMLChosen = "";
            InitializeComponent();
        }

        private void Form2_Load(object sender, EventArgs e)
        {
            if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\.XML Directory\"))
            {
                var info = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + @"\.XML Directory\");
                // GetFiles returns only the top level of the folder, so XML files in subfolders
                // are not listed.
                var files = info.GetFiles("*.XML");
                foreach (var fi in files)
                {
                    // Drops the last four characters, which are the extension, so "Moves.xml" is
                    // listed as "Moves".
                    string name = fi.Name.Remove(fi.Name.Length - 4);
                    ComboBox1.Items.Add(name);
                }
            }
            else
            {
                Interaction.MsgBox(".XML Directory is missing!", MsgBoxStyle.OkOnly, "ATTACK.OUT Editor Special Awesome by SampleAuthor");
            }
        }

        /// <summary>
        /// OpenXML runs before Close, so the dialog and its XMLChosen value still exist while Form1
        /// handles the call.
        /// </summary>
        private void Button3_Click(object sender, EventArgs e)
        {
            if (XMLChosen != "")
            {
                ATTACK.OUT_Editor_Special_Awesome.My.MyProject.Forms.Form1.OpenXML();
                this.Close();
            }
            else
            {
                Interaction.MsgBox("Please choose a valid .XML file to load.", MsgBoxStyle.OkOnly, "ATTACK.OUT Editor Special Awesome by SampleAuthor");
            }
        }

        private void Button4_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            ComboBox1.Items.Clear();
            // Starts true, so XMLChosen is cleared when the directory is missing or the name is
            // not found. For example, if "Moves" was chosen and a refresh lists only "Hits", the
            // flag stays true and XMLChosen becomes "".
            bool choiceIsGone = true;
            if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\.XML Directory\"))
            {
                var info = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + @"\.XML Directory\");
                var files = info.GetFiles("*.XML");
                foreach (var fi in files)
                {
                    string name = fi.Name.Remove(fi.Name.Length - 4);
                    ComboBox1.Items.Add(name);
                    if (name == XMLChosen)
                        choiceIsGone = false;
                }
            }
            else
            {
                Interaction.MsgBox(".XML Directory is missing!", MsgBoxStyle.OkOnly, "ATTACK.OUT Editor Special Awesome by SampleAuthor");
            }
            if (choiceIsGone)
                XMLChosen = "";
        }

        /// <summary>
        /// F4 and Ctrl+L close the dialog, F5 and Ctrl+R refresh the list, and Ctrl+O opens the
        /// chosen file. Modifiers must equal Control exactly, so Ctrl+Shift+R does nothing here.
        /// </summary>
        private void Form2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
            {
                Close();
                // Handled and SuppressKeyPress stop the key from also reaching the focused
                // control, such as the combo box.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.F5)
            {
                // PerformClick goes through Button1_Click, so the keyboard and the mouse share one
                // refresh path.
                Button1.PerformClick();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.Modifiers == Keys.Control)
            {
                // KeyCode names for letter keys are upper-case, so the "R" comparison is the one
                // that matches here.
                if (e.KeyCode.ToString() == "R" | e.KeyCode.ToString() == "r")
                {
                    Button1.PerformClick();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyCode.ToString() == "O" | e.KeyCode.ToString() == "o")
                {
                    Button3.PerformClick();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyCode.ToString() == "L" | e.KeyCode.ToString() == "l")
                {
                    Close();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }
        }

        private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Convert.ToString turns a null SelectedItem into an empty string, so clearing the
            // selection also marks nothing as chosen.
            XMLChosen = Convert.ToString(ComboBox1.SelectedItem);
        }
    }
}
