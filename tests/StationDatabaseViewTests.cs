/*
 * Drives frmStationDatabaseView against a newly built station database that holds three stations.
 * ViewOfThreeStations deletes the database file, runs the install start-up, adds the stations and
 * shows the view. Grid and Click reach the view's private grid and click handlers by reflection.
 * Answer runs a Windows Forms timer on the test thread that closes each message box and keeps its
 * text. The first test edits one row, saves it, then deletes another row and checks both the
 * database and the grid. The second unticks a station and expects only the refusal message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// The toolbar's station database view on a new station database, driven through its own
    /// handlers, with its message boxes answered and read as a user would.
    /// </summary>
    [Collection("Station database")]
    public class StationDatabaseViewTests
    {
        /// <summary>Answers every message box shown on this thread, keeping its text, until disposed.</summary>
        internal static Timer Answer(DialogResult answer, List<string> texts)
        {
            // A Windows Forms timer ticks only while this thread pumps messages, and a modal
            // message box's own loop does that, so the tick runs while the box waits.
            Timer timer = new Timer { Interval = 50, Enabled = true };
            timer.Tick += (s, e) =>
            {
                // The open forms are copied first because answering a box closes it, which changes
                // Application.OpenForms during the loop.
                foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    // A form is treated as a message box only when its type has a private
                    // msgbox_text field; other forms, such as the view itself, are passed over.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Requiring DialogResult.None keeps a box that is still closing from being
                    // counted again on the next tick.
                    if (text != null && f.Visible && f.DialogResult == DialogResult.None)
                    {
                        texts.Add((string)text.GetValue(f));
                        // Setting DialogResult on a modal form ends its ShowDialog with that
                        // answer.
                        f.DialogResult = answer;
                    }
                }
            };
            // Answering stops only when the caller disposes the timer, here at the end of a using
            // block.
            return timer;
        }

        /// <summary>A new station database holding three stations; returns the view with them shown.</summary>
        static frmStationDatabaseView ViewOfThreeStations()
        {
            new RegistryManager().ComType = "";
            MachineDetails md = new MachineDetails();
            // Deleting the file first leaves the three stations added below as the view's only
            // rows, which the tests count on.
            File.Delete(md.DefaultInstallPath + md.StationDatabaseName);
            new Install().StartUp();
            DatabaseControl dc = new DatabaseControl();
            dc.Create_ActiveFieldStationDefault("0038E8680639", "Top paddock", "127.0.0.1", 4001);
            dc.Create_ActiveFieldStationDefault("0038E868063A", "Low paddock", "127.0.0.1", 4001);
            dc.Create_ActiveFieldStationDefault("0038E868063E", "Creek", "127.0.0.1", 4001);

            frmStationDatabaseView view = new frmStationDatabaseView(null);
            view.Show();
            // DoEvents lets the newly shown form finish loading its grid before the tests read it.
            Application.DoEvents();
            return view;
        }

        static DataGridView Grid(frmStationDatabaseView view)
        {
            return (DataGridView)view.Controls["dataGridView1"];
        }

        static void Click(frmStationDatabaseView view, string handler)
        {
            // Each handler is called with a null sender and empty arguments, as these handlers
            // don't read them.
            typeof(frmStationDatabaseView).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void EditIsSavedAndSelectedStationDeleted()
        {
            using (frmStationDatabaseView view = ViewOfThreeStations())
            {
                DataGridView grid = Grid(view);
                DatabaseControl dc = new DatabaseControl();
                Assert.Equal(3, grid.Rows.Count);
                int topId = dc.Read_IsRadioIDAvaliable("0038E8680639");
                int lowId = dc.Read_IsRadioIDAvaliable("0038E868063A");
                int creekId = dc.Read_IsRadioIDAvaliable("0038E868063E");
                // Rows are found by their Id cell rather than by position, as the grid's order
                // isn't relied on.
                DataGridViewRow top = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Id"].Value.Equals(topId));
                DataGridViewRow low = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Id"].Value.Equals(lowId));

                top.Cells["Station Name"].Value = "Top field";
                // Unticking Download here is checked later by the query for this Id with Download
                // = True returning no rows.
                top.Cells["Download"].Value = false;
                List<string> shown = new List<string>();
                // Both handlers ask a question first, and answering Yes lets the save and the
                // delete go ahead.
                using (Answer(DialogResult.Yes, shown))
                {
                    Click(view, "btnUpdateRecords_Click");
                    // The delete acts on the row of the current cell, so the low paddock row is
                    // made current before the click.
                    grid.CurrentCell = low.Cells["Station Name"];
                    Click(view, "btnDeleteRecord_Click");
                }

                Assert.Equal(2, shown.Count);   // the two questions, no error
                Assert.Equal("Top field", dc.Read_AllStationDetails(topId).StationName);
                Assert.Empty(dc.Read_StationDetails("Download = True AND Id = " + topId));
                Assert.Empty(dc.Read_StationDetails("Id = " + lowId));
                Assert.Single(dc.Read_StationDetails("Id = " + topId));
                // the grid, which Create CSV File writes out, shows the stations that remain
                Assert.Equal(new[] { topId, creekId }, grid.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["Id"].Value).OrderBy(i => i));
            }
        }

        [Fact]
        public void DownloadNowRefusesAStationNotTicked()
        {
            using (frmStationDatabaseView view = ViewOfThreeStations())
            {
                DataGridView grid = Grid(view);
                // The second row is made current and unticked so that Download Now is asked for a
                // station that isn't ticked.
                grid.CurrentCell = grid.Rows[1].Cells["Station Name"];
                grid.Rows[1].Cells["Download"].Value = false;
                List<string> shown = new List<string>();

                // the view has no owner here: a refusal never reaches it
                using (Answer(DialogResult.OK, shown))
                    Click(view, "btnDownloadNow_Click");

                // Exactly one box is expected, the not-ticked message, with no download question
                // before it.
                Assert.Equal(new[] { Messages.MANUAL_DOWNLOAD_STATION_NOT_TICKED }, shown);
            }
        }
    }
}
