/*
 * Content placed in a Dialog: keeps its container and handles the shown event.
 */
using System;
using System.ComponentModel;

namespace Brironor.WebControls
{
    public interface IDialogContent
    {
        Dialog Container { get; set; }
        void DialogShowed(object sender, EventArgs e);
    }
}
