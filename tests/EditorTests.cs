/*
 * Exercises the editor's forms end to end by pressing their buttons and setting their lists and
 * number boxes. The constructor empties the .OUT and .XML folders beside the program and shows
 * Form1, and Dispose closes every open form. Each test then writes .OUT files whose table starts
 * at 0x10938, opens or saves them through Form4 and Form5, and checks the values shown or the
 * bytes written. Answering closes the message boxes that would otherwise block a click and returns
 * their text, so a null result means no box was shown. Test parallelization is off because every
 * test uses the same forms and folders.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ATTACK.OUT_Editor_Special_Awesome.My;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ATTACK.OUT_Editor_Special_Awesome.Tests
{
    /// <summary>
    /// Drives the forms as a user does, through their buttons and lists, on files made here in the
    /// two folders beside the program.
    /// </summary>
    public class EditorTests : IDisposable
    {
        // The two records of shared/ATTACK.OUT.md, and a record 2 whose fields all differ, with 0xEE
        // in the bytes that the editor neither shows nor writes.
        const string Record1 = "01003E000033340001000000000000000100000000000000";
        /// <summary>
        /// Record 2 differs from Record2Distinct in the fields the tests change, so a save or load
        /// that moves a value shows in the bytes.
        /// </summary>
        const string Record2 = "02003E000033340001000000000000000100030081000000";
        const string Record2Distinct = "02003E05013334100221033204EEEEEEEEEE030081EE4405";
        /// <summary>
        /// The values appear in the order that Shown reads NumericUpDown1 to NumericUpDown11.
        /// </summary>
        static readonly decimal[] Record1Values = { 62, 0, 0, 51, 52, 256, 0, 0, 0, 0, 0 };
        static readonly decimal[] Record2DistinctValues = { 62, 5, 1, 51, 52, 0x0210, 0x0321, 0x0432, 3, 0x81, 0x0544 };

        static readonly string OutFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".OUT Directory");
        static readonly string XmlFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".XML Directory");

        public EditorTests()
        {
            // Deleting and recreating both folders gives each test empty folders, so files left by
            // an earlier test never appear in a list.
            foreach (string folder in new[] { OutFolder, XmlFolder })
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
                Directory.CreateDirectory(folder);
            }
            MyProject.Forms.Form1.Show();
        }

        public void Dispose()
        {
            // The open forms are copied into a list first, because disposing a form removes it
            // from Application.OpenForms while the loop runs.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
        }

        /// <summary>
        /// An .OUT whose table holds the given records; the bytes before the table and after it are
        /// not zero, so that a write to the wrong place shows.
        /// </summary>
        static byte[] MakeOut(params string[] records)
        {
            // The cast to byte wraps (i * 7 + 1), so the filler varies from byte to byte and a
            // misplaced write changes some of it. The table starts right after these 0x10938
            // bytes, and the three 9 bytes follow it.
            byte[] before = Enumerable.Range(0, 0x10938).Select(i => (byte)(i * 7 + 1)).ToArray();
            return before.Concat(records.SelectMany(Hex)).Concat(new byte[] { 9, 9, 9 }).ToArray();
        }

        static byte[] Hex(string hex)
        {
            // Each pair of hex digits becomes one byte, so a 48-digit record gives 24 bytes.
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        static string OutPath(string name)
        {
            return Path.Combine(OutFolder, name + ".OUT");
        }

        static decimal[] Shown()
        {
            Form1 form1 = MyProject.Forms.Form1;
            return new[] { form1.NumericUpDown1, form1.NumericUpDown2, form1.NumericUpDown3, form1.NumericUpDown4, form1.NumericUpDown5, form1.NumericUpDown6, form1.NumericUpDown7, form1.NumericUpDown8, form1.NumericUpDown9, form1.NumericUpDown10, form1.NumericUpDown11 }.Select(box => box.Value).ToArray();
        }

        /// <summary>
        /// Runs the action while a timer closes each message box that it opens; returns the text of
        /// the last one, or null when none was shown.
        /// </summary>
        static string Answering(Action action)
        {
            string shown = null;
            // The timer ticks on the UI thread while the modal box runs its own message loop,
            // which is how a blocking box can be closed. If the action shows no box, the tick
            // either finds nothing or never runs, and the result stays null.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // The box's text is read by reflection from its non-public field
                        // msgbox_text, and only the text of the last box is kept.
                        shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        /// <summary>
        /// Open .OUT, choose the file, Open.
        /// </summary>
        static string OpenOut(string name)
        {
            MyProject.Forms.Form1.Button1.PerformClick();
            Form4 form4 = MyProject.Forms.Form4;
            form4.ComboBox1.SelectedItem = name;
            // Open is clicked inside Answering because a refusal is reported in a modal box.
            return Answering(form4.Button3.PerformClick);
        }

        /// <summary>
        /// Save .OUT, choose the file, Save.
        /// </summary>
        static string SaveOut(string name)
        {
            MyProject.Forms.Form1.Button2.PerformClick();
            Form5 form5 = MyProject.Forms.Form5;
            form5.ComboBox1.SelectedItem = name;
            return Answering(form5.Button3.PerformClick);
        }

        [Fact]
        public void OpenOutButtonOpensForm4ListingEachOutFileOnce()
        {
            File.WriteAllBytes(OutPath("ATTACK"), MakeOut(Record1));
            File.WriteAllBytes(OutPath("STAGE1"), MakeOut(Record1));
            // notes.txt has no .OUT extension and must stay out of the list.
            File.WriteAllText(Path.Combine(OutFolder, "notes.txt"), "");

            // A second opening checks that a fresh Form4 lists each file again with no duplicates
            // after the first one was disposed by Button4.
            for (int opening = 0; opening < 2; opening++)
            {
                MyProject.Forms.Form1.Button1.PerformClick();
                Form4 form4 = MyProject.Forms.Form4;
                Assert.True(form4.Visible);
                // The items are sorted before comparing, so the order of the directory listing
                // does not matter.
                Assert.Equal(new object[] { "ATTACK", "STAGE1" }, form4.ComboBox1.Items.Cast<object>().OrderBy(item => item));
                form4.Button4.PerformClick();
                Assert.True(form4.IsDisposed);
            }
        }

        [Fact]
        public void OpenOutShowsTheValuesOfEachRecord()
        {
            File.WriteAllBytes(OutPath("ATTACK"), MakeOut(Record1, Record2Distinct));

            Assert.Null(OpenOut("ATTACK"));

            Form1 form1 = MyProject.Forms.Form1;
            // Record numbers are listed as integers, and the first record is selected when the
            // file opens.
            Assert.Equal(new object[] { 1, 2 }, form1.ComboBox1.Items.Cast<object>());
            Assert.Equal(Record1Values, Shown());
            form1.ComboBox1.SelectedIndex = 1;
            Assert.Equal(Record2DistinctValues, Shown());
        }

        [Fact]
        public void TableEndsWhereTheNumberingBreaksOrTheFileEnds()
        {
            // In GAP the third record is numbered 4, which breaks the numbering. In CUT the third
            // record is numbered 3 but has only 20 bytes, plus the three trailing 9s, which is
            // fewer than 24. Both tables must stop after record 2.
            File.WriteAllBytes(OutPath("GAP"), MakeOut(Record1, Record2, "04" + Record2.Substring(2)));
            File.WriteAllBytes(OutPath("CUT"), MakeOut(Record1, Record2, "0300" + Record2.Substring(4, 36)));

            foreach (string name in new[] { "GAP", "CUT" })
            {
                Assert.Null(OpenOut(name));
                Assert.Equal(new object[] { 1, 2 }, MyProject.Forms.Form1.ComboBox1.Items.Cast<object>());
            }
        }

        [Fact]
        public void OpenOutRefusesAFileWithoutRecordsAndKeepsTheEditor()
        {
            File.WriteAllBytes(OutPath("ATTACK"), MakeOut(Record1, Record2Distinct));
            // SHORT ends 23 bytes after the table start, one byte short of a whole record.
            // SECOND's first record is numbered 2 rather than 1, and the editor must refuse it
            // too.
            File.WriteAllBytes(OutPath("SHORT"), MakeOut(Record1).Take(0x10938 + 23).ToArray());
            File.WriteAllBytes(OutPath("SECOND"), MakeOut(Record2));
            OpenOut("ATTACK");
            MyProject.Forms.Form1.ComboBox1.SelectedIndex = 1;

            Assert.Equal("This .OUT file holds no scenario table.", OpenOut("SHORT"));
            Assert.Equal("This .OUT file holds no scenario table.", OpenOut("SECOND"));
            // After both refusals the editor still holds ATTACK's table with record 2 selected.
            Assert.Equal(new object[] { 1, 2 }, MyProject.Forms.Form1.ComboBox1.Items.Cast<object>());
            Assert.Equal(Record2DistinctValues, Shown());

            MyProject.Forms.Form1.Button1.PerformClick();
            // Clicking Open with nothing chosen in Form4 gives its own message.
            Assert.Equal("Please choose a valid .OUT file to load.", Answering(MyProject.Forms.Form4.Button3.PerformClick));
        }

        [Fact]
        public void SaveOutWritesTheChangedFieldsOfTheRecordAndNothingElse()
        {
            byte[] original = MakeOut(Record1, Record2Distinct);
            File.WriteAllBytes(OutPath("ATTACK"), original);
            OpenOut("ATTACK");
            Form1 form1 = MyProject.Forms.Form1;
            form1.ComboBox1.SelectedIndex = 1;
            form1.NumericUpDown1.Value = 0x11;
            // Text is set instead of Value to check that typed text is taken up. The 34 is read as
            // decimal, so the record's fourth byte becomes 22 in hex.
            form1.NumericUpDown2.Text = "34";
            form1.NumericUpDown3.Value = 0;
            form1.NumericUpDown4.Value = 0x44;
            form1.NumericUpDown5.Value = 0x55;
            form1.NumericUpDown6.Value = 0x6677;
            form1.NumericUpDown7.Value = 0x1122;
            form1.NumericUpDown8.Value = 0x3344;
            form1.NumericUpDown9.Value = 5;
            form1.NumericUpDown10.Value = 0x82;
            form1.NumericUpDown11.Value = 0xABCD;

            Assert.Null(SaveOut("ATTACK"));

            // Only record 2's shown fields change. Its EE bytes, record 1 and the bytes around the
            // table stay as they were.
            byte[] expected = MakeOut(Record1, "02001122004455776622114433EEEEEEEEEE050082EECDAB");
            Assert.Equal(expected, File.ReadAllBytes(OutPath("ATTACK")));
        }

        [Fact]
        public void SaveOutRefusesAFileTooShortForTheRecords()
        {
            File.WriteAllBytes(OutPath("ATTACK"), MakeOut(Record1, Record2));
            // 40 bytes after the table start is less than the 48 that two records need, so the
            // save must fail and leave the file unchanged.
            byte[] shorter = MakeOut(Record1).Take(0x10938 + 40).ToArray();
            File.WriteAllBytes(OutPath("SHORT"), shorter);
            OpenOut("ATTACK");
            MyProject.Forms.Form1.NumericUpDown1.Value = 1;

            Assert.Equal("This .OUT file is too short for the editor's scenario table.", SaveOut("SHORT"));
            Assert.Equal(shorter, File.ReadAllBytes(OutPath("SHORT")));
        }

        [Fact]
        public void SavedXmlOpensBackIntoTheEditorAndSavesIntoAnOut()
        {
            File.WriteAllBytes(OutPath("ATTACK"), MakeOut(Record1, Record2Distinct));
            OpenOut("ATTACK");
            Form1 form1 = MyProject.Forms.Form1;
            form1.ComboBox1.SelectedIndex = 1;
            form1.NumericUpDown2.Value = 9;

            // Button4 opens Form3, which saves the editor's table as Fire.XML.
            form1.Button4.PerformClick();
            Form3 form3 = MyProject.Forms.Form3;
            form3.TextBox1.Text = "Fire";
            Assert.Null(Answering(form3.Button3.PerformClick));
            Assert.True(File.Exists(Path.Combine(XmlFolder, "Fire.XML")));

            // These edits and the cleared ChosenXML all differ from the saved XML, so the checks
            // below prove the load replaced them.
            form1.NumericUpDown2.Value = 1;
            form1.ComboBox1.SelectedIndex = 0;
            form1.NumericUpDown1.Value = 3;
            form1.ChosenXML = "";
            form1.Button3.PerformClick();
            Form2 form2 = MyProject.Forms.Form2;
            form2.ComboBox1.SelectedItem = "Fire";
            Assert.Null(Answering(form2.Button3.PerformClick));

            Assert.Equal("Fire", form1.ChosenXML);
            Assert.Equal(new object[] { 1, 2 }, form1.ComboBox1.Items.Cast<object>());
            Assert.Equal(Record1Values, Shown());
            form1.ComboBox1.SelectedIndex = 1;
            decimal[] saved = (decimal[])Record2DistinctValues.Clone();
            saved[1] = 9;
            Assert.Equal(saved, Shown());

            // ATTACK is rewritten with the plain Record 2, so only a save of the loaded table can
            // put 9 at that byte.
            File.WriteAllBytes(OutPath("ATTACK"), MakeOut(Record1, Record2));
            Assert.Null(SaveOut("ATTACK"));
            // 0x10950 is 0x10938 plus 24, the start of record 2, and offset 3 is the byte that
            // NumericUpDown2 writes.
            Assert.Equal(9, File.ReadAllBytes(OutPath("ATTACK"))[0x10950 + 3]);
        }

        [Fact]
        public void SaveXmlOverwritesTheChosenFileAndRefusesAnEmptyName()
        {
            File.WriteAllBytes(OutPath("ATTACK"), MakeOut(Record1, Record2Distinct));
            File.WriteAllText(Path.Combine(XmlFolder, "Old.XML"), "<ScenarioTable />");
            OpenOut("ATTACK");
            MyProject.Forms.Form1.Button4.PerformClick();
            Form3 form3 = MyProject.Forms.Form3;

            form3.TextBox1.Text = "";
            // An empty name with overwrite off is refused, and no file is created.
            Assert.Equal("Error with saving, settings invalid. Please try again.", Answering(form3.Button3.PerformClick));
            Assert.Equal(new[] { "Old.XML" }, Directory.GetFiles(XmlFolder).Select(Path.GetFileName));

            // CheckBox2 selects overwriting, and ComboBox1 then names the existing file to
            // replace.
            form3.CheckBox2.Checked = true;
            form3.ComboBox1.SelectedItem = "Old";
            Assert.Null(Answering(form3.Button3.PerformClick));
            Assert.True(MyProject.Forms.Form1.Overwrite);
            Assert.Equal(new[] { "Old.XML" }, Directory.GetFiles(XmlFolder).Select(Path.GetFileName));
            string saved = File.ReadAllText(Path.Combine(XmlFolder, "Old.XML"));
            Assert.Contains("<ScenarioNumber>2</ScenarioNumber>", saved);
            // 1348 is 0x0544, the last field of Record2Distinct, so the replaced file holds record
            // 2 of the table opened from ATTACK and not the old content.
            Assert.Contains("<EventScript>1348</EventScript>", saved);
        }
    }
}
