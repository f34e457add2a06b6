/*
 * Runs a command looked up by property name on the element's data context, passing the trigger
 * parameter through CanExecute and Execute.
 */
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Input;

namespace UI.WPFClient
{
    public class ExecuteCommandAction : TriggerAction<FrameworkElement>
    {
        public string TargetCommand { get; set; }

        protected override void Invoke(object parameter)
        {
            object dataContext = AssociatedObject.DataContext;
            if (dataContext != null)
            {
                ICommand command = dataContext.GetType().GetProperty(TargetCommand).GetValue(dataContext, null) as ICommand;
                // Nothing runs without a data context, when the named property holds no ICommand,
                // or when the command refuses.
                if (command != null && command.CanExecute(parameter))
                    command.Execute(parameter);
            }
        }
    }

}
