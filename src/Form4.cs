/*
 * Lists the .OUT files in the ".OUT Directory" folder next to the executable and lets the user
 * pick one to open. On load and on Refresh, the combo box is filled with each file name minus its
 * extension. Choosing an entry copies its text into the public OUTChosen field. The Open button
 * acts only when OUTChosen is not empty: it calls ImportATTACK on the default Form1 instance and
 * then closes this form. The refresh and open shortcuts reuse the button handlers through
 * PerformClick.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ATTACK.OUT_Editor_Special_Awesome
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class Form4 : Form
    {
        private IContainer components;
        /// <summary>
        /// Button4 closes the form, Button3 opens the chosen file, Button1 refreshes the list and
        /// ComboBox1 holds the file names.
        /// </summary>
        internal Button Button4;
        internal Button Button3;
        internal Button Button1;
        internal ComboBox ComboBox1;

        /// <summary>
        /// An empty string means nothing is chosen; the value is set from the combo box selection
        /// and cleared by Refresh when the chosen file has vanished.
        /// </summary>
        public string OUTChosen;

        public Form4()
        {
            // Handlers are attached before InitializeComponent, and OUTChosen starts empty so Open
            // refuses until the user picks an entry.
            Load += Form4_Load;
            KeyDown += Form4_KeyDown;
            OUTChosen = "";
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // InitializeComponent does not assign components, so this null check is what stops
                // the call from throwing.
                if (disposing && components != null) components.Dispose();
            }
            finally
            {
                // This sits in finally so the base form is released even if disposing the
                // components throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Minimum and maximum size are both 419 by 101, which together with the fixed border and
        /// no maximize box keeps the window one size; KeyPreview lets Form4_KeyDown see keys before
        /// the focused control does.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form4));
            Button4 = new Button();
            Button3 = new Button();
            Button1 = new Button();
            ComboBox1 = new ComboBox();
            SuspendLayout();
            //
            // Button4
            //
            Button4.Font = new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            Button4.Location = new Point(271, 33);
            Button4.Name = "Button4";
            Button4.Size = new Size(127, 24);
            Button4.TabIndex = 16;
            Button4.Text = "C&lose";
            Button4.UseVisualStyleBackColor = true;
            Button4.Click += Button4_Click;
            //
            // Button3
            //
            Button3.Font = new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            Button3.Location = new Point(3, 33);
            Button3.Name = "Button3";
            Button3.Size = new Size(263, 24);
            Button3.TabIndex = 15;
            Button3.Text = "&Open Chosen .OUT!";
            Button3.UseVisualStyleBackColor = true;
            Button3.Click += Button3_Click;
            //
            // Button1
            //
            Button1.Font = new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            Button1.Location = new Point(271, 4);
            Button1.Name = "Button1";
            Button1.Size = new Size(127, 24);
            Button1.TabIndex = 14;
            Button1.Text = "&Refresh Folder";
            Button1.UseVisualStyleBackColor = true;
            Button1.Click += Button1_Click;
            //
            // ComboBox1
            //
            ComboBox1.Font = new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            ComboBox1.FormattingEnabled = true;
            ComboBox1.Location = new Point(4, 5);
            ComboBox1.Name = "ComboBox1";
            ComboBox1.Size = new Size(261, 22);
            ComboBox1.TabIndex = 13;
            ComboBox1.Text = "Choose .OUT to Load!";
            ComboBox1.SelectedIndexChanged += ComboBox1_SelectedIndexChanged;
            //
            // Form4
            //
            AutoScaleDimensions = new SizeF(7f, 14f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(403, 62);
            Controls.Add(Button4);
            Controls.Add(Button3);
            Controls.Add(Button1);
            Controls.Add(ComboBox1);
            Font = new Font("Courier New", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = false;
            MaximumSize = new Size(419, 101);
            MinimumSize = new Size(419, 101);
            Name = "Form4";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ATTACK.OUT Editor Special Awesome";
            ResumeLayout(false);
        }

        /// <summary>
        /// Runs when the form loads and adds to the list without clearing it first, unlike
        /// Button1_Click.
        /// </summary>
        private void Form4_Load(object sender, System.EventArgs e)
        {
            if (System.IO.Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\.OUT Directory\"))
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + @"\.OUT Directory\");
                System.IO.FileInfo[] fi = di.GetFiles("*.OUT");
                foreach (System.IO.FileInfo fiFile in fi)
                {
                    // Drops the last four characters, the .OUT extension, so BOSS.OUT is listed as
                    // BOSS; every name matched by the pattern is at least four characters long, so
                    // Remove never gets a negative index.
                    string name = fiFile.Name.Remove(fiFile.Name.Length - 4);
                    ComboBox1.Items.Add(name);
                }
            }
            else
            {
                // A missing folder only shows a message; the list stays empty and the form stays
                // open.
                Interaction.MsgBox(".OUT Directory is missing!", Constants.vbOKOnly, "ATTACK.OUT Editor Special Awesome by SampleModder");
            }
        }

        private void Button3_Click(object sender, System.EventArgs e)
        {
            if (OUTChosen != "")
            {
                // Close runs only after ImportATTACK returns, so this form and OUTChosen still
                // exist while it runs.
                My.MyProject.Forms.Form1.ImportATTACK();
                Close();
            }
            else Interaction.MsgBox("Please choose a valid .OUT file to load.", Constants.vbOKOnly, "ATTACK.OUT Editor Special Awesome by SampleModder");
        }

        private void Button4_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Rebuilds the list and keeps OUTChosen only if a file with exactly that name, compared
        /// case-sensitively, is still present.
        /// </summary>
        private void Button1_Click(object sender, System.EventArgs e)
        {
            ComboBox1.Items.Clear();
            // Starts true so that a missing or empty folder also clears the choice.
            bool choiceIsGone = true;
            if (System.IO.Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\.OUT Directory\"))
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + @"\.OUT Directory\");
                System.IO.FileInfo[] fi = di.GetFiles("*.OUT");
                foreach (System.IO.FileInfo fiFile in fi)
                {
                    string name = fiFile.Name.Remove(fiFile.Name.Length - 4);
                    ComboBox1.Items.Add(name);
                    if (name == OUTChosen) choiceIsGone = false;
                }
            }
            else
            {
                Interaction.MsgBox(".OUT Directory is missing!", Constants.vbOKOnly, "ATTACK.OUT Editor Special Awesome by SampleModder");
            }
            // Example: OUTChosen is BOSS and BOSS.OUT was deleted, so no name matches, the flag
            // stays true, OUTChosen becomes empty and Open now refuses.
            if (choiceIsGone) OUTChosen = "";
        }

        /// <summary>
        /// F4 and F5 match with any modifiers, but the letter shortcuts need Ctrl alone, so
        /// Ctrl+Shift+R does nothing; SuppressKeyPress stops the key from also reaching the combo
        /// box.
        /// </summary>
        private void Form4_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
            {
                Close();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }

            else if (e.KeyCode == Keys.F5)
            {
                Button1.PerformClick();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.Modifiers == Keys.Control)
                switch (e.KeyCode.ToString())
                {
                    case "R":
                    case "r":
                        Button1.PerformClick();
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        break;

                    case "O":
                    case "o":
                        Button3.PerformClick();
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        break;

                    case "L":
                    case "l":
                        Close();
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        break;
                }
        }

        private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Convert.ToString returns an empty string for a null SelectedItem, so losing the
            // selection resets OUTChosen to the no-choice value.
            OUTChosen = System.Convert.ToString(ComboBox1.SelectedItem);
        }
    }
}
