using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace iMerge.Tests
{
    /// <summary>
    /// Answers the modal windows the code under test opens, as a user would: message boxes get the
    /// next of the given answers (then OK/Yes), the sa sign-in is accepted as it is filled in
    /// ("sa"), an error window is read and closed. What each said is kept in Messages. A window
    /// nothing answers is closed after a while, so a test fails instead of waiting for ever.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Queue<string> _answers;
        private readonly Timer _timer = new Timer { Interval = 50 };
        public readonly List<string> Messages = new List<string>();
        public Func<Form, bool> Handler;
        /// <summary>The button to click for a message, where the test cares; null leaves it to the queue.</summary>
        public Func<string, string> Choose;
        private readonly HashSet<Form> _answered = new HashSet<Form>();
        private readonly Dictionary<Form, DateTime> _unanswered = new Dictionary<Form, DateTime>();

        public Dialogs(params string[] answers)
        {
            _answers = new Queue<string>(answers);
            _timer.Tick += (sender, e) => Answer();
            _timer.Start();
        }

        private void Answer()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
            {
                if (_answered.Contains(form))
                {
                    if (!_unanswered.ContainsKey(form)) _unanswered[form] = DateTime.Now;
                    else if (DateTime.Now - _unanswered[form] > TimeSpan.FromSeconds(30))
                    {
                        Messages.Add("unanswered: " + form.GetType().Name);
                        form.Close();
                    }
                    continue;
                }
                _answered.Add(form);
                if (Handler != null && Handler(form)) continue;
                var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    var message = (string)text.GetValue(form);
                    Messages.Add(message);
                    var answer = Choose?.Invoke(message) ?? (_answers.Count > 0 ? _answers.Dequeue() : null);
                    var buttons = form.Controls.OfType<Button>().ToList();
                    var button = buttons.FirstOrDefault(b => b.Text.Replace("&", "") == answer)
                                 ?? buttons.FirstOrDefault(b => b.Text.Replace("&", "") == "OK" || b.Text.Replace("&", "") == "Yes")
                                 ?? buttons.First();
                    button.PerformClick();
                }
                else if (form is Zenlelix.IdupeFinder.Application.Forms.Dialogs.ExceptionForm)
                {
                    Messages.Add(Field<Label>(form, "labelMessage").Text + "\n" + Field<TextBox>(form, "textBoxDetails").Text);
                    form.Close();
                }
                else if (form is InstallStoredProcForm)
                {
                    Field<Button>(form, "bnOK").PerformClick();
                }
            }
        }

        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
