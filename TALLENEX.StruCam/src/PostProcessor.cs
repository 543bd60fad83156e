using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Interfaces;
using TALLENEX.StruCam.Utility;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// The post-processor plug-in: writes the CAM file of every mark in the options it is given.
    /// Its role is the name of this assembly's file, so Plugin(folder, "TALLENEX.StruCam") loads it.
    /// </summary>
    [Plugin("TALLENEX.StruCam")]
    public class PostProcessor : IPlugIn
    {
        /// <summary>
        /// Newest CAM file version the writer knows.
        /// </summary>
        private const int CamVersion = 30;

        public event OutputTextEventHandler OutputTextEvent;

        public event ProgressEventHandler ProgressEvent;

        /// <summary>
        /// Writes a CAM file for each mark of the ObjectOptions in eventArgs.Argument into its
        /// output directory, then reports the summary.
        /// </summary>
        public void RunCmd(object sender, DoWorkEventArgs eventArgs)
        {
            ObjectOptions options = (ObjectOptions)eventArgs.Argument;
            OutputTextEventHandler forward = (s, e) => OutputTextEvent?.Invoke(this, e);
            Output.MessageEvent += forward;
            try
            {
                Output.OutputMessage(GeneralStrings.Header, false);
                List<ErrorLog> log = new List<ErrorLog>();
                int done = 0;
                foreach (MarkRecord record in options.MarkRecordList)
                {
                    Output.OutputMessage(GeneralStrings.PROCESSINGMARK + " " + record.Mark, false);
                    string camFile = Path.Combine(options.OutputDirectory, record.Mark + ".cam");
                    try
                    {
                        new CamWriter(record.Piece).Write(camFile, CamVersion);
                        log.Add(new ErrorLog(record.Mark, ErrorLog.ErrorLevel.Success));
                    }
                    catch (Exception ex)
                    {
                        log.Add(new ErrorLog(record.Mark, ErrorLog.ErrorLevel.Error, "CAM file not written: " + camFile + ": " + ex.Message));
                    }
                    done++;
                    ProgressEvent?.Invoke(this, new OutputProgressEventArgs(done * 100 / options.MarkRecordList.Count));
                }
                WriteSummary(log);
            }
            finally
            {
                Output.MessageEvent -= forward;
            }
        }

        /// <summary>
        /// Reports the numbers of errors and warnings and each problem by mark.
        /// </summary>
        private static void WriteSummary(List<ErrorLog> log)
        {
            Output.OutputMessage(GeneralStrings.Summary, false);
            List<ErrorLog> problems = log.Where(entry => entry.Level != ErrorLog.ErrorLevel.Success).ToList();
            problems.Sort();
            if (problems.Count == 0)
            {
                Output.OutputMessage(GeneralStrings.NoErrorsOrWarnings, false);
            }
            else
            {
                int errors = problems.Count(entry => entry.Level == ErrorLog.ErrorLevel.Error);
                Output.OutputMessage(String.Format(CultureInfo.InvariantCulture, GeneralStrings.NumberofErrorsFound, errors), errors > 0);
                Output.OutputMessage(String.Format(CultureInfo.InvariantCulture, GeneralStrings.NumberofWarningsFound, problems.Count - errors), false);
                foreach (ErrorLog entry in problems)
                {
                    Output.OutputMessage(entry.Mark + ": " + entry.Message, entry.Level == ErrorLog.ErrorLevel.Error);
                }
            }
            Output.OutputMessage(GeneralStrings.ProcessingComplete, false);
        }

        /// <summary>
        /// Shows the ObjectOptions in eventArgs.Argument for editing in a modal window; the
        /// DialogResult (OK or Cancel) goes back in eventArgs.Result.
        /// </summary>
        public void RunOptions(object sender, DoWorkEventArgs eventArgs)
        {
            using (Form form = new Form())
            {
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = ok.Height };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = eventArgs.Argument });
                form.Controls.Add(buttons);
                form.Text = GeneralStrings.Header;
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.StartPosition = FormStartPosition.CenterScreen;
                eventArgs.Result = form.ShowDialog();
            }
        }
    }
}
