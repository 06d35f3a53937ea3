/*
 * Builds a fixed, always-on-top form in code and shows it modally; each button's click handler
 * stores its own text in a captured local and closes the form, and that local is what the method
 * returns.
 */
using System.Drawing;
using System.Windows.Forms;

namespace iMerge
{
    /// <summary>
    /// A question with three answers; showCustomDialog returns the text of the button clicked,
    /// or an empty string when the dialog is closed another way.
    /// </summary>
    public static class CustomDialog
    {
        public static string showCustomDialog(string message, string button1Text, string button2Text, string button3Text)
        {
            string result = string.Empty;
            using (var form = new Form
            {
                Text = "iMerge",
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterScreen,
                MaximizeBox = false,
                MinimizeBox = false,
                TopMost = true,
                ClientSize = new Size(420, 130)
            })
            {
                form.Controls.Add(new Label { Text = message, Location = new Point(12, 9), Size = new Size(396, 70) });
                // Buttons are 125 wide with a 10-pixel gap, so x goes 12, 147, 282 and the last
                // button ends at 407, inside the 420-wide client area.
                var x = 12;
                foreach (var text in new[] { button1Text, button2Text, button3Text })
                {
                    var button = new Button { Text = text, Location = new Point(x, 92), Size = new Size(125, 25) };
                    // Two buttons given the same text return the same result, so callers can't
                    // tell them apart.
                    button.Click += (sender, e) => { result = ((Button)sender).Text; form.Close(); };
                    form.Controls.Add(button);
                    x += 135;
                }
                // ShowDialog blocks until a click handler or the user closes the form, so result
                // is final once the using block ends.
                form.ShowDialog();
            }
            return result;
        }
    }
}
