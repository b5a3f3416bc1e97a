// Stands in for MvvmLightLibs (GalaSoft.MvvmLight): RelayCommand runs its action.
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight
{
    public interface ICleanup
    {
    }
}

namespace GalaSoft.MvvmLight.Command
{
    public class RelayCommand : ICommand
    {
        readonly Action execute;

        /// <summary>
        /// Holds the action strongly and ignores keepTargetAlive, whereas MvvmLight holds it weakly
        /// unless that flag is set.
        /// </summary>
        public RelayCommand(Action execute, bool keepTargetAlive = false) => this.execute = execute ?? throw new ArgumentNullException(nameof(execute));

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }
}
