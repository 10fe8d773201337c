/*
 * An ICommand that runs an async delegate and blocks re-entry while that delegate runs.
 * CanExecuteChanged is raised when a run starts and again when it ends, so bound controls can
 * disable and re-enable themselves. Exceptions go to either a supplied handler or the default
 * handler, which shows an alert on Application.Current.MainPage. Execute is async void, so callers
 * cannot await it or see its exceptions.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.Helpers
{
    public class AsyncCommand : ICommand
    {
        /// <summary>
        /// The only guard against overlapping runs. It is a plain field with no locking.
        /// </summary>
        private bool isRunning;
        private Func<Task> actionToDo;
        private Action<Exception> errorHandler;
        private Func<object, Task> actionToDoWithParameter;

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return !isRunning;
        }

        /// <summary>
        /// This constructor sets no delegate, so Execute only toggles isRunning and raises the
        /// events.
        /// </summary>
        public AsyncCommand()
        {
        }

        public AsyncCommand(Func<Task> myAsyncFunction)
        {
            actionToDo = myAsyncFunction;
            errorHandler = AsyncCommandErrorHandler;
        }

        public AsyncCommand(Func<object, Task> myAsyncFunction)
        {
            actionToDoWithParameter = myAsyncFunction;
            errorHandler = AsyncCommandErrorHandler;
        }

        /// <summary>
        /// If myErrorHandler is null, exceptions are swallowed silently because the handler is
        /// invoked with ?. below.
        /// </summary>
        public AsyncCommand(Func<Task> myAsyncFunction,  Action<Exception> myErrorHandler)
        {
            actionToDo = myAsyncFunction;
            errorHandler = myErrorHandler;
        }

        public AsyncCommand(Func<object, Task> myAsyncFunction, Action<Exception> myErrorHandler)
        {
            actionToDoWithParameter = myAsyncFunction;
            errorHandler = myErrorHandler;
        }

        public async void Execute(object parameter)
        {
            if (isRunning)
                return;

            isRunning = true;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);

            try
            {
                // Each constructor sets only one of the two delegates, so in practice just one of
                // these branches runs.
                if (actionToDo != null)
                {
                    await actionToDo();
                }

                if (actionToDoWithParameter != null)
                {
                    await actionToDoWithParameter(parameter);
                }
            }
            catch(Exception ex)
            {
                errorHandler?.Invoke(ex);
            }
            finally
            {
                // Resetting in finally makes the command usable again even after a failure.
                isRunning = false;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void AsyncCommandErrorHandler(Exception obj)
        {
            // DisplayAlert is not awaited. The exception message is also written to debug output.
            Application.Current.MainPage.DisplayAlert(ApiResource.FaultTitle, ApiResource.FaultBody, ApiResource.OK);
            var text = string.Format("AsyncCommand Default Exception Handler - Exception Message: {0}", obj.Message);
            System.Diagnostics.Debug.WriteLine(text);
        }
    }
}
