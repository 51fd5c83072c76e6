using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The dialogs and message boxes share one UI thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuariRen.Tests
{
    /// <summary>
    /// Answers the modal windows that the code under test opens, as a user would: while a modal
    /// loop runs, each open form is handed to the answer every 100 ms. Dispose to stop.
    /// </summary>
    internal static class Ui
    {
        public static Timer Answer(Action<Form> answer)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) => { foreach (var form in Application.OpenForms.Cast<Form>().ToList()) answer(form); };
            timer.Start();
            return timer;
        }

        public static Timer Click(string buttonText)
        {
            return Answer(form => Click(form, buttonText));
        }

        public static void Click(Form form, string buttonText)
        {
            foreach (var button in form.Controls.OfType<Button>().Where(b => b.Text == buttonText).ToList()) button.PerformClick();
        }

        public static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
