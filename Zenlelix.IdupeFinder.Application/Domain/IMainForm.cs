/*
 * Contract for the main window: its status text, a checkbox-click flag, modal display and
 * disposal.
 */
using System;
using System.Windows.Forms;

namespace Zenlelix.IdupeFinder.Application.Domain
{
    public interface IMainForm : IDisposable
    {
        string StatusLabelText { get; set; }
        bool ManualCheckboxClick { get; set; }
        DialogResult ShowDialog();
    }
}
