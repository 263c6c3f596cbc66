using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WELLATO.XForms.Controls.Mvvm
{
    /// <summary>
    /// Command running an action or an asynchronous function. Unless created with doNotLock,
    /// the command is locked (cannot execute) until its run has finished, so it is not started twice.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Func<object, Task> _execute;
        private readonly Func<object, bool> _canExecute;
        private readonly bool _doNotLock;
        private bool _isRunning;

        public RelayCommand(Action execute, Func<bool> canExecute = null, bool doNotLock = false)
            : this(Wrap(execute), canExecute == null ? (Func<object, bool>)null : _ => canExecute(), doNotLock)
        {
        }

        public RelayCommand(Func<Task> execute, Func<bool> canExecute = null, bool doNotLock = false)
            : this(execute == null ? null : (Func<object, Task>)(_ => execute()), canExecute == null ? (Func<object, bool>)null : _ => canExecute(), doNotLock)
        {
        }

        protected RelayCommand(Func<object, Task> execute, Func<object, bool> canExecute, bool doNotLock)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
            _doNotLock = doNotLock;
        }

        public event EventHandler CanExecuteChanged;

        public bool IsRunning => _isRunning;

        public bool CanExecute(object parameter)
        {
            return !_isRunning && (_canExecute == null || _canExecute(parameter));
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public async Task ExecuteAsync(object parameter)
        {
            if (!CanExecute(parameter)) return;

            if (_doNotLock)
            {
                await _execute(parameter);
                return;
            }

            SetRunning(true);
            try
            {
                await _execute(parameter);
            }
            finally
            {
                SetRunning(false);
            }
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetRunning(bool isRunning)
        {
            _isRunning = isRunning;
            RaiseCanExecuteChanged();
        }

        private static Func<object, Task> Wrap(Action execute)
        {
            if (execute == null) return null;
            return _ =>
            {
                execute();
                return Task.CompletedTask;
            };
        }
    }

    /// <summary>
    /// <see cref="RelayCommand"/> taking a parameter of type <typeparamref name="T"/>.
    /// </summary>
    public class RelayCommand<T> : RelayCommand
    {
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
            : base(execute == null ? null : (Func<object, Task>)(p =>
                  {
                      execute(Cast(p));
                      return Task.CompletedTask;
                  }),
                  canExecute == null ? (Func<object, bool>)null : p => canExecute(Cast(p)), doNotLock)
        {
        }

        public RelayCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
            : base(execute == null ? null : (Func<object, Task>)(p => execute(Cast(p))),
                  canExecute == null ? (Func<object, bool>)null : p => canExecute(Cast(p)), doNotLock)
        {
        }

        private static T Cast(object parameter)
        {
            return parameter is T value ? value : default(T);
        }
    }
}
