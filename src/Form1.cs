/*
 * Edits the fixed-size scenario records of an ATTACK.OUT file through eleven number boxes, one
 * record at a time, and moves the same records to and from .XML files. ImportATTACK and OpenXML
 * each build a new list of int arrays and hand it to ShowScenarios, which fills the scenario list
 * and selects the first record. Selecting a record copies its values into the boxes, and each
 * change in a box writes back into that record. ExportATTACK and SaveXML write the list out, and
 * the save buttons call TakeShownValues first so that typed numbers reach the list. The other
 * forms read and set public fields here to pass file names and the save mode.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ATTACK.OUT_Editor_Special_Awesome
{
    /// <summary>
    /// Main window: opens the four file dialogs and edits the scenario table of ATTACK.OUT, one
    /// record at a time.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class Form1 : Form
    {
        private IContainer components;
        internal Button Button1;
        internal Button Button2;
        internal Button Button3;
        internal Button Button4;
        internal Label Label12;
        internal ComboBox ComboBox1;
        internal Label Label1;
        internal Label Label2;
        internal Label Label3;
        internal Label Label4;
        internal Label Label5;
        internal Label Label6;
        internal Label Label7;
        internal Label Label8;
        internal Label Label9;
        internal Label Label10;
        internal Label Label11;
        internal NumericUpDown NumericUpDown1;
        internal NumericUpDown NumericUpDown2;
        internal NumericUpDown NumericUpDown3;
        internal NumericUpDown NumericUpDown4;
        internal NumericUpDown NumericUpDown5;
        internal NumericUpDown NumericUpDown6;
        internal NumericUpDown NumericUpDown7;
        internal NumericUpDown NumericUpDown8;
        internal NumericUpDown NumericUpDown9;
        internal NumericUpDown NumericUpDown10;
        internal NumericUpDown NumericUpDown11;

        /// <summary>
        /// Form3 reads and sets these: whether it starts on "Overwrite Existing XML", and the name
        /// it offers to save under.
        /// </summary>
        public bool Overwrite;
        public string ChosenXML;
        public int ChosenXMLIndex;

        // The scenario table starts at this offset of ATTACK.OUT and holds records of this size.
        private const int TableStart = 0x10938;
        private const int RecordSize = 0x18;

        // Offset in the record, byte count and .XML name of each editable field, in the order of
        // NumericUpDown1 to NumericUpDown11.
        private static readonly int[] FieldOffsets = { 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x09, 0x0B, 0x12, 0x14, 0x16 };
        /// <summary>
        /// Two-byte fields are little-endian, and each box's Maximum (255 or 65535) matches its
        /// byte count. Record bytes at no listed offset are never written, such as 0x00 and 0x01,
        /// which hold the scenario number, or 0x0D to 0x11.
        /// </summary>
        private static readonly int[] FieldSizes = { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1, 2 };
        private static readonly string[] FieldNames = { "MapNumber", "Weather", "DayOrNight", "FirstMusicFile", "SecondMusicFile", "ENTDEntry", "FirstSquadGrid", "SecondSquadGrid", "NextScenario", "WhatFollows", "EventScript" };

        /// <summary>
        /// A box's place in this array is its field index, which NumericUpDown_ValueChanged looks
        /// up.
        /// </summary>
        private NumericUpDown[] FieldBoxes;

        /// <summary>
        /// The editor's records in table order, each holding its 11 field values; record i has the
        /// scenario number i + 1.
        /// </summary>
        private List<int[]> Scenarios;

        public Form1()
        {
            Overwrite = false;
            ChosenXML = "";
            // Starting empty matches the empty ComboBox1, whose index of -1 makes the box handlers
            // skip writing until records are loaded.
            Scenarios = new List<int[]>();
            InitializeComponent();
            // Built only after InitializeComponent, because the boxes are null before it runs.
            FieldBoxes = new NumericUpDown[] { NumericUpDown1, NumericUpDown2, NumericUpDown3, NumericUpDown4, NumericUpDown5, NumericUpDown6, NumericUpDown7, NumericUpDown8, NumericUpDown9, NumericUpDown10, NumericUpDown11 };
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null) components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            Button1 = new Button();
            Button2 = new Button();
            Button3 = new Button();
            Button4 = new Button();
            Label12 = new Label();
            ComboBox1 = new ComboBox();
            Label1 = new Label();
            Label2 = new Label();
            Label3 = new Label();
            Label4 = new Label();
            Label5 = new Label();
            Label6 = new Label();
            Label7 = new Label();
            Label8 = new Label();
            Label9 = new Label();
            Label10 = new Label();
            Label11 = new Label();
            NumericUpDown1 = new NumericUpDown();
            NumericUpDown2 = new NumericUpDown();
            NumericUpDown3 = new NumericUpDown();
            NumericUpDown4 = new NumericUpDown();
            NumericUpDown5 = new NumericUpDown();
            NumericUpDown6 = new NumericUpDown();
            NumericUpDown7 = new NumericUpDown();
            NumericUpDown8 = new NumericUpDown();
            NumericUpDown9 = new NumericUpDown();
            NumericUpDown10 = new NumericUpDown();
            NumericUpDown11 = new NumericUpDown();
            SuspendLayout();
            //
            // Button1
            //
            Button1.Location = new Point(4, 4);
            Button1.Name = "Button1";
            Button1.Size = new Size(127, 24);
            Button1.TabIndex = 0;
            Button1.Text = "&Open .OUT";
            Button1.UseVisualStyleBackColor = true;
            Button1.Click += Button1_Click;
            //
            // Button2
            //
            Button2.Location = new Point(136, 4);
            Button2.Name = "Button2";
            Button2.Size = new Size(127, 24);
            Button2.TabIndex = 1;
            Button2.Text = "&Save .OUT";
            Button2.UseVisualStyleBackColor = true;
            Button2.Click += Button2_Click;
            //
            // Button3
            //
            Button3.Location = new Point(268, 4);
            Button3.Name = "Button3";
            Button3.Size = new Size(127, 24);
            Button3.TabIndex = 2;
            Button3.Text = "Open .&XML";
            Button3.UseVisualStyleBackColor = true;
            Button3.Click += Button3_Click;
            //
            // Button4
            //
            Button4.Location = new Point(400, 4);
            Button4.Name = "Button4";
            Button4.Size = new Size(127, 24);
            Button4.TabIndex = 3;
            Button4.Text = "Save .X&ML";
            Button4.UseVisualStyleBackColor = true;
            Button4.Click += Button4_Click;
            //
            // Label12
            //
            Label12.Location = new Point(4, 37);
            Label12.Name = "Label12";
            Label12.Size = new Size(160, 16);
            Label12.TabIndex = 4;
            Label12.Text = "Scenario";
            //
            // ComboBox1
            //
            ComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            ComboBox1.FormattingEnabled = true;
            ComboBox1.Location = new Point(170, 34);
            ComboBox1.Name = "ComboBox1";
            ComboBox1.Size = new Size(90, 22);
            ComboBox1.TabIndex = 5;
            ComboBox1.SelectedIndexChanged += ComboBox1_SelectedIndexChanged;
            //
            // Label1
            //
            Label1.Location = new Point(4, 66);
            Label1.Name = "Label1";
            Label1.Size = new Size(160, 16);
            Label1.TabIndex = 7;
            Label1.Text = "Map Number";
            //
            // NumericUpDown1
            //
            NumericUpDown1.Location = new Point(170, 62);
            NumericUpDown1.Maximum = new decimal(255);
            NumericUpDown1.Name = "NumericUpDown1";
            NumericUpDown1.Size = new Size(90, 20);
            NumericUpDown1.TabIndex = 8;
            NumericUpDown1.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label2
            //
            Label2.Location = new Point(4, 92);
            Label2.Name = "Label2";
            Label2.Size = new Size(160, 16);
            Label2.TabIndex = 9;
            Label2.Text = "Weather";
            //
            // NumericUpDown2
            //
            NumericUpDown2.Location = new Point(170, 88);
            NumericUpDown2.Maximum = new decimal(255);
            NumericUpDown2.Name = "NumericUpDown2";
            NumericUpDown2.Size = new Size(90, 20);
            NumericUpDown2.TabIndex = 10;
            NumericUpDown2.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label3
            //
            Label3.Location = new Point(4, 118);
            Label3.Name = "Label3";
            Label3.Size = new Size(160, 16);
            Label3.TabIndex = 11;
            Label3.Text = "Day or Night";
            //
            // NumericUpDown3
            //
            NumericUpDown3.Location = new Point(170, 114);
            NumericUpDown3.Maximum = new decimal(255);
            NumericUpDown3.Name = "NumericUpDown3";
            NumericUpDown3.Size = new Size(90, 20);
            NumericUpDown3.TabIndex = 12;
            NumericUpDown3.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label4
            //
            Label4.Location = new Point(4, 144);
            Label4.Name = "Label4";
            Label4.Size = new Size(160, 16);
            Label4.TabIndex = 13;
            Label4.Text = "First Music";
            //
            // NumericUpDown4
            //
            NumericUpDown4.Location = new Point(170, 140);
            NumericUpDown4.Maximum = new decimal(255);
            NumericUpDown4.Name = "NumericUpDown4";
            NumericUpDown4.Size = new Size(90, 20);
            NumericUpDown4.TabIndex = 14;
            NumericUpDown4.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label5
            //
            Label5.Location = new Point(4, 170);
            Label5.Name = "Label5";
            Label5.Size = new Size(160, 16);
            Label5.TabIndex = 15;
            Label5.Text = "Second Music";
            //
            // NumericUpDown5
            //
            NumericUpDown5.Location = new Point(170, 166);
            NumericUpDown5.Maximum = new decimal(255);
            NumericUpDown5.Name = "NumericUpDown5";
            NumericUpDown5.Size = new Size(90, 20);
            NumericUpDown5.TabIndex = 16;
            NumericUpDown5.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label6
            //
            Label6.Location = new Point(4, 196);
            Label6.Name = "Label6";
            Label6.Size = new Size(160, 16);
            Label6.TabIndex = 17;
            Label6.Text = "ENTD Entry";
            //
            // NumericUpDown6
            //
            NumericUpDown6.Location = new Point(170, 192);
            NumericUpDown6.Maximum = new decimal(65535);
            NumericUpDown6.Name = "NumericUpDown6";
            NumericUpDown6.Size = new Size(90, 20);
            NumericUpDown6.TabIndex = 18;
            NumericUpDown6.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label7
            //
            Label7.Location = new Point(268, 66);
            Label7.Name = "Label7";
            Label7.Size = new Size(160, 16);
            Label7.TabIndex = 19;
            Label7.Text = "First Squad Grid";
            //
            // NumericUpDown7
            //
            NumericUpDown7.Location = new Point(434, 62);
            NumericUpDown7.Maximum = new decimal(65535);
            NumericUpDown7.Name = "NumericUpDown7";
            NumericUpDown7.Size = new Size(90, 20);
            NumericUpDown7.TabIndex = 20;
            NumericUpDown7.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label8
            //
            Label8.Location = new Point(268, 92);
            Label8.Name = "Label8";
            Label8.Size = new Size(160, 16);
            Label8.TabIndex = 21;
            Label8.Text = "Second Squad Grid";
            //
            // NumericUpDown8
            //
            NumericUpDown8.Location = new Point(434, 88);
            NumericUpDown8.Maximum = new decimal(65535);
            NumericUpDown8.Name = "NumericUpDown8";
            NumericUpDown8.Size = new Size(90, 20);
            NumericUpDown8.TabIndex = 22;
            NumericUpDown8.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label9
            //
            Label9.Location = new Point(268, 118);
            Label9.Name = "Label9";
            Label9.Size = new Size(160, 16);
            Label9.TabIndex = 23;
            Label9.Text = "Next Scenario";
            //
            // NumericUpDown9
            //
            NumericUpDown9.Location = new Point(434, 114);
            NumericUpDown9.Maximum = new decimal(65535);
            NumericUpDown9.Name = "NumericUpDown9";
            NumericUpDown9.Size = new Size(90, 20);
            NumericUpDown9.TabIndex = 24;
            NumericUpDown9.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label10
            //
            Label10.Location = new Point(268, 144);
            Label10.Name = "Label10";
            Label10.Size = new Size(160, 16);
            Label10.TabIndex = 25;
            Label10.Text = "What Follows";
            //
            // NumericUpDown10
            //
            NumericUpDown10.Location = new Point(434, 140);
            NumericUpDown10.Maximum = new decimal(255);
            NumericUpDown10.Name = "NumericUpDown10";
            NumericUpDown10.Size = new Size(90, 20);
            NumericUpDown10.TabIndex = 26;
            NumericUpDown10.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Label11
            //
            Label11.Location = new Point(268, 170);
            Label11.Name = "Label11";
            Label11.Size = new Size(160, 16);
            Label11.TabIndex = 27;
            Label11.Text = "Event Script";
            //
            // NumericUpDown11
            //
            NumericUpDown11.Location = new Point(434, 166);
            NumericUpDown11.Maximum = new decimal(65535);
            NumericUpDown11.Name = "NumericUpDown11";
            NumericUpDown11.Size = new Size(90, 20);
            NumericUpDown11.TabIndex = 28;
            NumericUpDown11.ValueChanged += NumericUpDown_ValueChanged;
            //
            // Form1
            //
            AutoScaleDimensions = new SizeF(7f, 14f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(531, 218);
            Controls.Add(Button1);
            Controls.Add(Button2);
            Controls.Add(Button3);
            Controls.Add(Button4);
            Controls.Add(Label12);
            Controls.Add(ComboBox1);
            Controls.Add(Label1);
            Controls.Add(NumericUpDown1);
            Controls.Add(Label2);
            Controls.Add(NumericUpDown2);
            Controls.Add(Label3);
            Controls.Add(NumericUpDown3);
            Controls.Add(Label4);
            Controls.Add(NumericUpDown4);
            Controls.Add(Label5);
            Controls.Add(NumericUpDown5);
            Controls.Add(Label6);
            Controls.Add(NumericUpDown6);
            Controls.Add(Label7);
            Controls.Add(NumericUpDown7);
            Controls.Add(Label8);
            Controls.Add(NumericUpDown8);
            Controls.Add(Label9);
            Controls.Add(NumericUpDown9);
            Controls.Add(Label10);
            Controls.Add(NumericUpDown10);
            Controls.Add(Label11);
            Controls.Add(NumericUpDown11);
            Font = new Font("Courier New", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ATTACK.OUT Editor Special Awesome";
            ResumeLayout(false);
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            My.MyProject.Forms.Form4.Show();
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            // Takes the typed numbers into Scenarios before the save dialog opens, so the .OUT
            // written from it holds what the boxes display.
            TakeShownValues();
            My.MyProject.Forms.Form5.Show();
        }

        private void Button3_Click(object sender, EventArgs e)
        {
            My.MyProject.Forms.Form2.Show();
        }

        private void Button4_Click(object sender, EventArgs e)
        {
            TakeShownValues();
            My.MyProject.Forms.Form3.Show();
        }

        /// <summary>
        /// Reads the scenario table of the .OUT chosen in Form4 into the editor. It ends before the
        /// first record whose number is not its place in the table, or that does not fit whole.
        /// </summary>
        public void ImportATTACK()
        {
            // Form4.OUTChosen supplies the base name, and ".OUT" is appended to it in the .OUT
            // Directory.
            byte[] data = File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + @"\.OUT Directory\" + My.MyProject.Forms.Form4.OUTChosen + ".OUT");
            List<int[]> table = new List<int[]>();
            // The loop stops at the first record that would run past the end of the data, or whose
            // first two bytes, read little-endian, differ from its expected number. For example,
            // the record at 0x10950 is taken only if its bytes are 02 00, because table.Count is
            // then 1.
            for (int pos = TableStart; pos + RecordSize <= data.Length && data[pos] + (data[pos + 1] << 8) == table.Count + 1; pos += RecordSize)
            {
                int[] record = new int[FieldOffsets.Length];
                for (int f = 0; f < record.Length; f++)
                {
                    int at = pos + FieldOffsets[f];
                    // Two-byte values combine low byte first: bytes 0x34 0x12 give 0x1234, which
                    // is 4660.
                    record[f] = FieldSizes[f] == 1 ? data[at] : data[at] + (data[at + 1] << 8);
                }
                table.Add(record);
            }
            // With no records the message is shown, and Scenarios and the display keep whatever
            // they held before.
            if (table.Count == 0)
                Interaction.MsgBox("This .OUT file holds no scenario table.", Constants.vbOKOnly, "ATTACK.OUT Editor Special Awesome");
            else ShowScenarios(table);
        }

        /// <summary>
        /// Writes the editor's records into the .OUT chosen in Form5, in place: only the 11 fields
        /// of each record change, every other byte of the file stays.
        /// </summary>
        public void ExportATTACK()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + @"\.OUT Directory\" + My.MyProject.Forms.Form5.OUTChosen + ".OUT";
            byte[] data = File.ReadAllBytes(path);
            // The end of the last record must lie inside the file, and the loop below writes only
            // within records, so no index runs past the array. With an empty list nothing is
            // changed, and the file is written back as it was read.
            if (TableStart + Scenarios.Count * RecordSize > data.Length)
            {
                Interaction.MsgBox("This .OUT file is too short for the editor's scenario table.", Constants.vbOKOnly, "ATTACK.OUT Editor Special Awesome");
                return;
            }
            for (int i = 0; i < Scenarios.Count; i++)
                for (int f = 0; f < FieldOffsets.Length; f++)
                {
                    int at = TableStart + i * RecordSize + FieldOffsets[f];
                    // The cast keeps the low eight bits and the shift supplies the high byte,
                    // which reverses the read in ImportATTACK.
                    data[at] = (byte)Scenarios[i][f];
                    if (FieldSizes[f] == 2) data[at + 1] = (byte)(Scenarios[i][f] >> 8);
                }
            File.WriteAllBytes(path, data);
        }

        /// <summary>
        /// Writes the editor's records to ChosenXML in the .XML Directory, replacing a file of that
        /// name.
        /// </summary>
        public void SaveXML()
        {
            using (XmlWriter writer = XmlWriter.Create(AppDomain.CurrentDomain.BaseDirectory + @"\.XML Directory\" + ChosenXML + ".XML", new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("ScenarioTable");
                for (int i = 0; i < Scenarios.Count; i++)
                {
                    writer.WriteStartElement("Scenario");
                    // ScenarioNumber comes from the record's place in the list, not from stored
                    // data, and OpenXML never reads it back.
                    writer.WriteElementString("ScenarioNumber", (i + 1).ToString());
                    for (int f = 0; f < FieldNames.Length; f++)
                        writer.WriteElementString(FieldNames[f], Scenarios[i][f].ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads the records of the .XML chosen in Form2 into the editor, and makes that name the
        /// one Form3 offers to save under.
        /// </summary>
        public void OpenXML()
        {
            XmlDocument document = new XmlDocument();
            using (FileStream stream = File.OpenRead(AppDomain.CurrentDomain.BaseDirectory + @"\.XML Directory\" + My.MyProject.Forms.Form2.XMLChosen + ".XML"))
                document.Load(stream);
            List<int[]> table = new List<int[]>();
            // Records are taken in document order, so a file's own ScenarioNumber values do not
            // change the number a record gets. Each field is found by element name, so the order
            // of fields inside a Scenario does not matter.
            foreach (XmlNode scenario in document.SelectNodes("/ScenarioTable/Scenario"))
            {
                int[] record = new int[FieldNames.Length];
                for (int f = 0; f < record.Length; f++)
                    record[f] = int.Parse(scenario[FieldNames[f]].InnerText);
                table.Add(record);
            }
            ChosenXML = My.MyProject.Forms.Form2.XMLChosen;
            ShowScenarios(table);
        }

        /// <summary>
        /// Both saves first take in the number each box shows: under Mono a click on a button
        /// leaves the focus in the box being typed into, which may not have taken the number yet.
        /// </summary>
        private void TakeShownValues()
        {
            decimal shown;
            foreach (NumericUpDown box in FieldBoxes)
                if (decimal.TryParse(box.Text, out shown) && shown >= box.Minimum && shown <= box.Maximum) box.Value = shown;
        }

        private void ShowScenarios(List<int[]> table)
        {
            ComboBox1.Items.Clear();
            // Scenarios is replaced before any item is selected, so the selection handler reads
            // the new table. Selecting index 0 then loads record 1 into the boxes.
            Scenarios = table;
            // The item at index i shows i + 1, matching the numbering of the records.
            for (int i = 1; i <= table.Count; i++) ComboBox1.Items.Add(i);
            if (table.Count > 0) ComboBox1.SelectedIndex = 0;
        }

        private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 means no record is selected, as happens while the list is empty.
            if (ComboBox1.SelectedIndex < 0) return;
            int[] record = Scenarios[ComboBox1.SelectedIndex];
            // Setting Value raises ValueChanged for each box, which writes the same number back
            // into this record. Value throws for a number outside the box's Minimum to Maximum, so
            // every record value must fit its box.
            for (int f = 0; f < FieldBoxes.Length; f++) FieldBoxes[f].Value = record[f];
        }

        /// <summary>
        /// Each box writes only its own field, so showing a record one box at a time never mixes in
        /// the values of the record shown before.
        /// </summary>
        private void NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The sender's place in FieldBoxes gives the field index, so this one handler serves
            // all eleven boxes.
            if (ComboBox1.SelectedIndex >= 0)
                Scenarios[ComboBox1.SelectedIndex][Array.IndexOf(FieldBoxes, sender)] = (int)((NumericUpDown)sender).Value;
        }
    }
}
