using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share one display and find dialogs among the open forms, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClearTaxpayerData.Tests
{
    /// <summary>
    /// Runs code on its own STA thread with a message loop, as the program's Main does, reads
    /// list boxes and answers the dialogs that open, the way a user would.
    /// </summary>
    static class FormDriver
    {
        public static Thread StartUiThread(ThreadStart start)
        {
            Thread ui = new Thread(start);
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            return ui;
        }

        /// <summary>
        /// Creates the form on a UI thread and runs it there; returns once it is shown.
        /// </summary>
        public static T Show<T>(Func<T> create) where T : Form
        {
            T form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            StartUiThread(() =>
            {
                form = create();
                // Mono's queue of BeginInvoke calls reorders them when it grows while wrapped (its
                // Grow copies the ring from index 0); growing it once while empty keeps their order.
                IntPtr handle = form.Handle;
                for (int i = 0; i < 1000; i++)
                    form.BeginInvoke(new MethodInvoker(() => { }));
                form.Shown += (s, e) => shown.Set();
                Application.Run(form);
            });
            Assert.True(shown.WaitOne(30000), "The form was not shown.");
            return form;
        }

        /// <summary>
        /// Runs f on the form's thread; a thread that no longer answers fails the test instead of
        /// hanging it.
        /// </summary>
        public static T Call<T>(Form form, Func<T> f)
        {
            IAsyncResult call = form.BeginInvoke(f);
            if (!call.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("The form's thread does not answer: " + form.Text);
            return (T)form.EndInvoke(call);
        }

        public static List<string> Lines(Form form, string listBoxName)
        {
            return Call(form, () =>
                ((ListBox)form.Controls[listBoxName]).Items.Cast<object>().Select(o => o.ToString()).ToList());
        }

        /// <summary>
        /// Waits until the status list shows a line that holds text, answering each dialog that
        /// opens meanwhile with the button that answer names.
        /// </summary>
        public static List<string> WaitForLine(Form form, string text, Func<Form, string> answer)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Form dialog = WaitForDialog(TimeSpan.Zero);
                if (dialog != null)
                    Click(dialog, answer(dialog));
                List<string> lines = Lines(form, "statusListBox");
                if (lines.Any(l => l.Contains(text)))
                    return lines;
                Thread.Sleep(100);
            }
            throw new TimeoutException("No line with \"" + text + "\":\n" + string.Join("\n", Lines(form, "statusListBox")));
        }

        /// <summary>
        /// The first visible form other than a status window, or null when none opens in time.
        /// </summary>
        public static Form WaitForDialog(TimeSpan timeout)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                try
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is StatusWindow) && f.Visible);
                    if (dialog != null)
                        return dialog;
                }
                catch (InvalidOperationException)
                {
                    // the collection changed while it was read; look again
                }
                Thread.Sleep(100);
            } while (watch.Elapsed < timeout);
            return null;
        }

        /// <summary>
        /// The text a message box shows: its caption and the strings it holds.
        /// </summary>
        public static string Text(Form dialog)
        {
            return dialog.Text + "\n" + string.Join("\n", dialog.GetType()
                .GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(f => f.FieldType == typeof(string))
                .Select(f => (string)f.GetValue(dialog)));
        }

        /// <summary>
        /// Clicks the dialog's button with that text and waits until the dialog has closed.
        /// </summary>
        public static void Click(Form dialog, string buttonText)
        {
            Call(dialog, () =>
            {
                dialog.Controls.OfType<Button>().First(b => b.Text == buttonText).PerformClick();
                return true;
            });
            Stopwatch watch = Stopwatch.StartNew();
            while (!dialog.IsDisposed && dialog.Visible && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(50);
        }

        public static void Close(Form form)
        {
            Call(form, () =>
            {
                form.Close();
                return true;
            });
            Stopwatch watch = Stopwatch.StartNew();
            while (!form.IsDisposed && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(50);
        }
    }
}
